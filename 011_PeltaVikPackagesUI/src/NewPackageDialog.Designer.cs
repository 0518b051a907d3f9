namespace PeltaVik.Packages.UI
{
    partial class NewPackageDialog
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinEditors.EditorButton editorButton1 = new Infragistics.Win.UltraWinEditors.EditorButton("reset");
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinEditors.EditorButton editorButton3 = new Infragistics.Win.UltraWinEditors.EditorButton("browse");
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinEditors.EditorButton editorButton2 = new Infragistics.Win.UltraWinEditors.EditorButton("reset");
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinEditors.EditorButton editorButton4 = new Infragistics.Win.UltraWinEditors.EditorButton("browse");
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NewPackageDialog));
            this.cancelButton = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.nameLabel = new System.Windows.Forms.Label();
            this.nameText = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.ultraLabel1 = new System.Windows.Forms.Label();
            this.locationText = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.createSubFolderCheck = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            ((System.ComponentModel.ISupportInitialize)(this.nameText)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.locationText)).BeginInit();
            this.SuspendLayout();
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(446, 109);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 7;
            this.cancelButton.Text = "Cancel";
            // 
            // okButton
            // 
            this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.okButton.Location = new System.Drawing.Point(365, 109);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 6;
            this.okButton.Text = "OK";
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // nameLabel
            // 
            this.nameLabel.Location = new System.Drawing.Point(12, 12);
            this.nameLabel.Name = "nameLabel";
            this.nameLabel.Size = new System.Drawing.Size(75, 19);
            this.nameLabel.TabIndex = 0;
            this.nameLabel.Text = "&Name:";
            // 
            // nameText
            // 
            this.nameText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            appearance3.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            this.nameText.Appearance = appearance3;
            appearance5.TextHAlign = Infragistics.Win.HAlign.Center;
            editorButton1.Appearance = appearance5;
            editorButton1.Key = "reset";
            editorButton1.Text = "Reset";
            appearance4.TextHAlign = Infragistics.Win.HAlign.Center;
            editorButton3.Appearance = appearance4;
            editorButton3.Key = "browse";
            editorButton3.Text = "...";
            this.nameText.ButtonsRight.Add(editorButton1);
            this.nameText.ButtonsRight.Add(editorButton3);
            this.nameText.Location = new System.Drawing.Point(93, 12);
            this.nameText.Name = "nameText";
            this.nameText.Size = new System.Drawing.Size(428, 21);
            this.nameText.TabIndex = 1;
            this.nameText.TextChanged += new System.EventHandler(this.nameText_TextChanged);
            this.nameText.EditorButtonClick += new Infragistics.Win.UltraWinEditors.EditorButtonEventHandler(this.nameText_EditorButtonClick);
            // 
            // ultraLabel1
            // 
            this.ultraLabel1.Location = new System.Drawing.Point(12, 41);
            this.ultraLabel1.Name = "ultraLabel1";
            this.ultraLabel1.Size = new System.Drawing.Size(75, 19);
            this.ultraLabel1.TabIndex = 2;
            this.ultraLabel1.Text = "&Location:";
            // 
            // locationText
            // 
            this.locationText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            appearance1.TextTrimming = Infragistics.Win.TextTrimming.EllipsisWord;
            this.locationText.Appearance = appearance1;
            appearance2.ImageHAlign = Infragistics.Win.HAlign.Center;
            editorButton2.Appearance = appearance2;
            editorButton2.Key = "reset";
            editorButton2.Text = "Reset";
            appearance6.TextHAlign = Infragistics.Win.HAlign.Center;
            editorButton4.Appearance = appearance6;
            editorButton4.Key = "browse";
            editorButton4.Text = "...";
            this.locationText.ButtonsRight.Add(editorButton2);
            this.locationText.ButtonsRight.Add(editorButton4);
            this.locationText.Location = new System.Drawing.Point(93, 39);
            this.locationText.Name = "locationText";
            this.locationText.Size = new System.Drawing.Size(428, 21);
            this.locationText.TabIndex = 3;
            this.locationText.TextChanged += new System.EventHandler(this.locationText_TextChanged);
            this.locationText.EditorButtonClick += new Infragistics.Win.UltraWinEditors.EditorButtonEventHandler(this.locationText_EditorButtonClick);
            // 
            // createSubFolderCheck
            // 
            this.createSubFolderCheck.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.createSubFolderCheck.Location = new System.Drawing.Point(93, 66);
            this.createSubFolderCheck.Name = "createSubFolderCheck";
            this.createSubFolderCheck.Size = new System.Drawing.Size(428, 20);
            this.createSubFolderCheck.TabIndex = 4;
            this.createSubFolderCheck.Text = "&Create directory for Package (recommended)";
            this.createSubFolderCheck.UseMnemonics = true;
            // 
            // NewPackageDialog2
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(533, 144);
            this.Controls.Add(this.createSubFolderCheck);
            this.Controls.Add(this.locationText);
            this.Controls.Add(this.ultraLabel1);
            this.Controls.Add(this.nameText);
            this.Controls.Add(this.nameLabel);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(836, 178);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(480, 178);
            this.Name = "NewPackageDialog2";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "New Package";
            ((System.ComponentModel.ISupportInitialize)(this.nameText)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.locationText)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Label nameLabel;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor nameText;
        private System.Windows.Forms.Label ultraLabel1;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor locationText;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor createSubFolderCheck;
    }
}
