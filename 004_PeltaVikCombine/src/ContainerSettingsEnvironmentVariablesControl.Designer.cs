namespace PeltaVik.Combine
{
    partial class ContainerSettingsEnvironmentVariablesControl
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
            this.previewGroupBox = new Infragistics.Win.Misc.UltraGroupBox();
            this.bookmarkCheck = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.markerCheck = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.emptyCheck = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            ((System.ComponentModel.ISupportInitialize)(this.previewGroupBox)).BeginInit();
            this.previewGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // previewGroupBox
            // 
            this.previewGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.previewGroupBox.Controls.Add(this.bookmarkCheck);
            this.previewGroupBox.Controls.Add(this.markerCheck);
            this.previewGroupBox.Location = new System.Drawing.Point(3, 3);
            this.previewGroupBox.Name = "previewGroupBox";
            this.previewGroupBox.Size = new System.Drawing.Size(336, 73);
            this.previewGroupBox.SupportThemes = false;
            this.previewGroupBox.TabIndex = 0;
            this.previewGroupBox.Text = "Preview Options";
            // 
            // bookmarkCheck
            // 
            this.bookmarkCheck.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.bookmarkCheck.Location = new System.Drawing.Point(16, 41);
            this.bookmarkCheck.Name = "bookmarkCheck";
            this.bookmarkCheck.Size = new System.Drawing.Size(314, 20);
            this.bookmarkCheck.TabIndex = 1;
            this.bookmarkCheck.Text = "Use Bookmarks on affected lines";
            this.bookmarkCheck.CheckedChanged += new System.EventHandler(this.bookmarkCheck_CheckedChanged);
            // 
            // markerCheck
            // 
            this.markerCheck.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.markerCheck.Location = new System.Drawing.Point(16, 19);
            this.markerCheck.Name = "markerCheck";
            this.markerCheck.Size = new System.Drawing.Size(314, 20);
            this.markerCheck.TabIndex = 0;
            this.markerCheck.Text = "Mark Variable replacements and missing values";
            this.markerCheck.CheckedChanged += new System.EventHandler(this.markerCheck_CheckedChanged);
            // 
            // emptyCheck
            // 
            this.emptyCheck.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.emptyCheck.Location = new System.Drawing.Point(10, 87);
            this.emptyCheck.Name = "emptyCheck";
            this.emptyCheck.Size = new System.Drawing.Size(314, 20);
            this.emptyCheck.TabIndex = 1;
            this.emptyCheck.Text = "Allow Variables to have empty/blank values";
            this.emptyCheck.CheckedChanged += new System.EventHandler(this.emptyCheck_CheckedChanged);
            // 
            // ContainerSettingsEnvironmentVariablesControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.emptyCheck);
            this.Controls.Add(this.previewGroupBox);
            this.Name = "ContainerSettingsEnvironmentVariablesControl";
            this.Size = new System.Drawing.Size(342, 157);
            ((System.ComponentModel.ISupportInitialize)(this.previewGroupBox)).EndInit();
            this.previewGroupBox.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private Infragistics.Win.Misc.UltraGroupBox previewGroupBox;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor bookmarkCheck;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor markerCheck;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor emptyCheck;
    }
}
