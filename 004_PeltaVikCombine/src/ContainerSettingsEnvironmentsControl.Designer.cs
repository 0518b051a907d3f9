namespace PeltaVik.Combine
{
    partial class ContainerSettingsEnvironmentsControl
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.useEnvGroupBox = new Infragistics.Win.Misc.UltraGroupBox();
            this.useActiveEnvRadio = new System.Windows.Forms.RadioButton();
            this.promptForEnvRadio = new System.Windows.Forms.RadioButton();
            ((System.ComponentModel.ISupportInitialize)(this.useEnvGroupBox)).BeginInit();
            this.useEnvGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // useEnvGroupBox
            // 
            this.useEnvGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.useEnvGroupBox.Controls.Add(this.promptForEnvRadio);
            this.useEnvGroupBox.Controls.Add(this.useActiveEnvRadio);
            this.useEnvGroupBox.Location = new System.Drawing.Point(3, 3);
            this.useEnvGroupBox.Name = "useEnvGroupBox";
            this.useEnvGroupBox.Size = new System.Drawing.Size(336, 73);
            this.useEnvGroupBox.SupportThemes = false;
            this.useEnvGroupBox.TabIndex = 1;
            this.useEnvGroupBox.Text = "When Executing a Package";
            // 
            // useActiveEnvRadio
            // 
            this.useActiveEnvRadio.AutoSize = true;
            this.useActiveEnvRadio.Location = new System.Drawing.Point(16, 19);
            this.useActiveEnvRadio.Name = "useActiveEnvRadio";
            this.useActiveEnvRadio.Size = new System.Drawing.Size(139, 17);
            this.useActiveEnvRadio.TabIndex = 2;
            this.useActiveEnvRadio.TabStop = true;
            this.useActiveEnvRadio.Text = "Use Active Environment";
            this.useActiveEnvRadio.UseVisualStyleBackColor = true;
            this.useActiveEnvRadio.CheckedChanged += new System.EventHandler(this.useActiveEnvRadio_CheckedChanged);
            // 
            // promptForEnvRadio
            // 
            this.promptForEnvRadio.AutoSize = true;
            this.promptForEnvRadio.Location = new System.Drawing.Point(16, 41);
            this.promptForEnvRadio.Name = "promptForEnvRadio";
            this.promptForEnvRadio.Size = new System.Drawing.Size(135, 17);
            this.promptForEnvRadio.TabIndex = 3;
            this.promptForEnvRadio.TabStop = true;
            this.promptForEnvRadio.Text = "Prompt for Environment";
            this.promptForEnvRadio.UseVisualStyleBackColor = true;
            this.promptForEnvRadio.CheckedChanged += new System.EventHandler(this.promptForEnvRadio_CheckedChanged);
            // 
            // ContainerSettingsEnvironmentsControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.useEnvGroupBox);
            this.Name = "ContainerSettingsEnvironmentsControl";
            this.Size = new System.Drawing.Size(342, 157);
            ((System.ComponentModel.ISupportInitialize)(this.useEnvGroupBox)).EndInit();
            this.useEnvGroupBox.ResumeLayout(false);
            this.useEnvGroupBox.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private Infragistics.Win.Misc.UltraGroupBox useEnvGroupBox;
        private System.Windows.Forms.RadioButton promptForEnvRadio;
        private System.Windows.Forms.RadioButton useActiveEnvRadio;

    }
}
