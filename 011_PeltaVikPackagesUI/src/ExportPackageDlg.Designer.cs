namespace PeltaVik.Packages.UI
{
    partial class ExportPackageDlg
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor _folderName;
        private System.Windows.Forms.Button _ok;
        private System.Windows.Forms.Button _cancel;
        private System.Windows.Forms.FolderBrowserDialog folderDlg;
        private System.Windows.Forms.CheckBox _autoNum;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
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
            Infragistics.Win.UltraWinEditors.EditorButton editorButton1 = new Infragistics.Win.UltraWinEditors.EditorButton();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ExportPackageDlg));
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            this._autoNum = new System.Windows.Forms.CheckBox();
            this._ok = new System.Windows.Forms.Button();
            this._cancel = new System.Windows.Forms.Button();
            this._folderName = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.folderDlg = new System.Windows.Forms.FolderBrowserDialog();
            this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
            ((System.ComponentModel.ISupportInitialize)(this._folderName)).BeginInit();
            this.SuspendLayout();
            // 
            // _autoNum
            // 
            this._autoNum.Checked = true;
            this._autoNum.CheckState = System.Windows.Forms.CheckState.Checked;
            this._autoNum.Location = new System.Drawing.Point(13, 18);
            this._autoNum.Name = "_autoNum";
            this._autoNum.Size = new System.Drawing.Size(275, 24);
            this._autoNum.TabIndex = 0;
            this._autoNum.Text = "Include AutoNumbering in Folder and File names";
            // 
            // _ok
            // 
            this._ok.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._ok.DialogResult = System.Windows.Forms.DialogResult.OK;
            this._ok.Location = new System.Drawing.Point(285, 115);
            this._ok.Name = "_ok";
            this._ok.Size = new System.Drawing.Size(69, 23);
            this._ok.TabIndex = 2;
            this._ok.Text = "OK";
            // 
            // _cancel
            // 
            this._cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._cancel.Location = new System.Drawing.Point(364, 115);
            this._cancel.Name = "_cancel";
            this._cancel.Size = new System.Drawing.Size(69, 23);
            this._cancel.TabIndex = 3;
            this._cancel.Text = "Cancel";
            // 
            // _folderName
            // 
            this._folderName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left
                        | System.Windows.Forms.AnchorStyles.Right)));
            appearance1.Image = ((object)(resources.GetObject("appearance1.Image")));
            editorButton1.Appearance = appearance1;
            this._folderName.ButtonsRight.Add(editorButton1);
            this._folderName.Location = new System.Drawing.Point(13, 76);
            this._folderName.Name = "_folderName";
            this._folderName.Size = new System.Drawing.Size(420, 21);
            this._folderName.TabIndex = 1;
            this._folderName.EditorButtonClick += new Infragistics.Win.UltraWinEditors.EditorButtonEventHandler(this._folderName_EditorButtonClick);
            this._folderName.ValueChanged += new System.EventHandler(this._folderName_ValueChanged);
            // 
            // ultraLabel1
            // 
            appearance2.TextVAlign = Infragistics.Win.VAlign.Bottom;
            this.ultraLabel1.Appearance = appearance2;
            this.ultraLabel1.Location = new System.Drawing.Point(13, 57);
            this.ultraLabel1.Name = "ultraLabel1";
            this.ultraLabel1.Size = new System.Drawing.Size(100, 17);
            this.ultraLabel1.TabIndex = 4;
            this.ultraLabel1.Text = "Export to Folder:";
            // 
            // ExportPackageDlg
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(450, 151);
            this.Controls.Add(this._cancel);
            this.Controls.Add(this._ok);
            this.Controls.Add(this._folderName);
            this.Controls.Add(this._autoNum);
            this.Controls.Add(this.ultraLabel1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(800, 180);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(297, 180);
            this.Name = "ExportPackageDlg";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Export Scripts";
            ((System.ComponentModel.ISupportInitialize)(this._folderName)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
        private Infragistics.Win.Misc.UltraLabel ultraLabel1;
    }
}
