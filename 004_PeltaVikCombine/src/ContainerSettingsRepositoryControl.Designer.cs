namespace PeltaVik.Combine
{
    partial class ContainerSettingsRepositoryControl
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
            this.reloadGroupBox = new Infragistics.Win.Misc.UltraGroupBox();
            this.reloadScriptCheck = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.reloadPackageCheck = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            ((System.ComponentModel.ISupportInitialize)(this.reloadGroupBox)).BeginInit();
            this.reloadGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // reloadGroupBox
            // 
            this.reloadGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.reloadGroupBox.Controls.Add(this.reloadScriptCheck);
            this.reloadGroupBox.Controls.Add(this.reloadPackageCheck);
            this.reloadGroupBox.Location = new System.Drawing.Point(3, 3);
            this.reloadGroupBox.Name = "reloadGroupBox";
            this.reloadGroupBox.Size = new System.Drawing.Size(336, 73);
            this.reloadGroupBox.SupportThemes = false;
            this.reloadGroupBox.TabIndex = 0;
            this.reloadGroupBox.Text = "Reload Repository";
            // 
            // reloadScriptCheck
            // 
            this.reloadScriptCheck.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.reloadScriptCheck.Location = new System.Drawing.Point(16, 41);
            this.reloadScriptCheck.Name = "reloadScriptCheck";
            this.reloadScriptCheck.Size = new System.Drawing.Size(314, 20);
            this.reloadScriptCheck.TabIndex = 1;
            this.reloadScriptCheck.Text = "Before Script Execution";
            this.reloadScriptCheck.CheckedChanged += new System.EventHandler(this.reloadScriptCheck_CheckedChanged);
            // 
            // reloadPackageCheck
            // 
            this.reloadPackageCheck.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.reloadPackageCheck.Location = new System.Drawing.Point(16, 19);
            this.reloadPackageCheck.Name = "reloadPackageCheck";
            this.reloadPackageCheck.Size = new System.Drawing.Size(314, 20);
            this.reloadPackageCheck.TabIndex = 0;
            this.reloadPackageCheck.Text = "Before Package Execution";
            this.reloadPackageCheck.CheckedChanged += new System.EventHandler(this.reloadPackageCheck_CheckedChanged);
            // 
            // ContainerSettingsRepositoryControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.reloadGroupBox);
            this.Name = "ContainerSettingsRepositoryControl";
            this.Size = new System.Drawing.Size(342, 157);
            ((System.ComponentModel.ISupportInitialize)(this.reloadGroupBox)).EndInit();
            this.reloadGroupBox.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
        private Infragistics.Win.Misc.UltraGroupBox reloadGroupBox;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor reloadScriptCheck;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor reloadPackageCheck;
    }
}
