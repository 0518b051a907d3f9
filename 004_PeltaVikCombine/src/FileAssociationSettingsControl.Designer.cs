namespace PeltaVik.Combine {
    
    
    /// <summary>
    /// A control that can be hooked up to a FileAssociationSettings
    /// objects, displaying options for every file type supported
    /// for the integration with the Windows Explorer.
    /// </summary>
    public partial class FileAssociationSettingsControl {
        
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (this.components != null)) {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        
        #region Component Designer generated code
        
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            this.combineExtGroupBox = new Infragistics.Win.Misc.UltraGroupBox();
            this.cscCheck = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.creCheck = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.cpaCheck = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.mainLabel = new Infragistics.Win.Misc.UltraLabel();
            this.sqlExtGroupBox = new Infragistics.Win.Misc.UltraGroupBox();
            this.trnCheck = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.sqlCheck = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            ((System.ComponentModel.ISupportInitialize)(this.combineExtGroupBox)).BeginInit();
            this.combineExtGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sqlExtGroupBox)).BeginInit();
            this.sqlExtGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // combineExtGroupBox
            // 
            this.combineExtGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.combineExtGroupBox.Controls.Add(this.cscCheck);
            this.combineExtGroupBox.Controls.Add(this.creCheck);
            this.combineExtGroupBox.Controls.Add(this.cpaCheck);
            this.combineExtGroupBox.Location = new System.Drawing.Point(3, 45);
            this.combineExtGroupBox.Name = "combineExtGroupBox";
            this.combineExtGroupBox.Size = new System.Drawing.Size(297, 91);
            this.combineExtGroupBox.SupportThemes = false;
            this.combineExtGroupBox.TabIndex = 1;
            this.combineExtGroupBox.Text = "Combine Extensions";
            // 
            // cscCheck
            // 
            this.cscCheck.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cscCheck.Location = new System.Drawing.Point(16, 63);
            this.cscCheck.Name = "cscCheck";
            this.cscCheck.Size = new System.Drawing.Size(275, 20);
            this.cscCheck.TabIndex = 2;
            this.cscCheck.Text = "Combine Source Control Files (*.csc)";
            this.cscCheck.CheckedChanged += new System.EventHandler(this.cscCheck_CheckedChanged);
            // 
            // creCheck
            // 
            this.creCheck.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.creCheck.Location = new System.Drawing.Point(16, 41);
            this.creCheck.Name = "creCheck";
            this.creCheck.Size = new System.Drawing.Size(275, 20);
            this.creCheck.TabIndex = 1;
            this.creCheck.Text = "Combine Result Files (*.cre)";
            this.creCheck.CheckedChanged += new System.EventHandler(this.creCheck_CheckedChanged);
            // 
            // cpaCheck
            // 
            this.cpaCheck.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cpaCheck.Location = new System.Drawing.Point(16, 19);
            this.cpaCheck.Name = "cpaCheck";
            this.cpaCheck.Size = new System.Drawing.Size(275, 20);
            this.cpaCheck.TabIndex = 0;
            this.cpaCheck.Text = "Combine Package Files (*.cpa)";
            this.cpaCheck.CheckedChanged += new System.EventHandler(this.cpaCheck_CheckedChanged);
            // 
            // mainLabel
            // 
            this.mainLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            appearance1.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            this.mainLabel.Appearance = appearance1;
            this.mainLabel.Location = new System.Drawing.Point(3, 3);
            this.mainLabel.Name = "mainLabel";
            this.mainLabel.Size = new System.Drawing.Size(294, 36);
            this.mainLabel.TabIndex = 0;
            this.mainLabel.Text = "Pick the extensions that Combine should be associated with:";
            // 
            // sqlExtGroupBox
            // 
            this.sqlExtGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.sqlExtGroupBox.Controls.Add(this.trnCheck);
            this.sqlExtGroupBox.Controls.Add(this.sqlCheck);
            this.sqlExtGroupBox.Location = new System.Drawing.Point(3, 142);
            this.sqlExtGroupBox.Name = "sqlExtGroupBox";
            this.sqlExtGroupBox.Size = new System.Drawing.Size(297, 70);
            this.sqlExtGroupBox.SupportThemes = false;
            this.sqlExtGroupBox.TabIndex = 2;
            this.sqlExtGroupBox.Text = "SQL Extensions";
            // 
            // trnCheck
            // 
            this.trnCheck.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.trnCheck.Location = new System.Drawing.Point(16, 41);
            this.trnCheck.Name = "trnCheck";
            this.trnCheck.Size = new System.Drawing.Size(275, 20);
            this.trnCheck.TabIndex = 1;
            this.trnCheck.Text = "TRN Script Files (*.trn)";
            this.trnCheck.CheckedChanged += new System.EventHandler(this.trnCheck_CheckedChanged);
            // 
            // sqlCheck
            // 
            this.sqlCheck.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.sqlCheck.Location = new System.Drawing.Point(16, 19);
            this.sqlCheck.Name = "sqlCheck";
            this.sqlCheck.Size = new System.Drawing.Size(275, 20);
            this.sqlCheck.TabIndex = 0;
            this.sqlCheck.Text = "SQL Script Files (*.sql)";
            this.sqlCheck.CheckedChanged += new System.EventHandler(this.sqlCheck_CheckedChanged);
            // 
            // FileAssociationSettingsControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.sqlExtGroupBox);
            this.Controls.Add(this.mainLabel);
            this.Controls.Add(this.combineExtGroupBox);
            this.Name = "FileAssociationSettingsControl";
            this.Size = new System.Drawing.Size(300, 237);
            ((System.ComponentModel.ISupportInitialize)(this.combineExtGroupBox)).EndInit();
            this.combineExtGroupBox.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.sqlExtGroupBox)).EndInit();
            this.sqlExtGroupBox.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
        private Infragistics.Win.Misc.UltraGroupBox combineExtGroupBox;
        private Infragistics.Win.Misc.UltraLabel mainLabel;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor creCheck;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor cpaCheck;
        private Infragistics.Win.Misc.UltraGroupBox sqlExtGroupBox;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor trnCheck;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor sqlCheck;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor cscCheck;
    }
}
