/*
 * A Windows Forms dialog shows the open package's name and folder and lets the user pick or clear
 * the source control server and project that the package is bound to. On construction it fills the
 * fields from the package explorer's source control handler when a project is open there, and
 * otherwise from the package's source control file. Browse loads the selected provider and asks it
 * for a project path, while Unbind empties both fields and sets Unbound. Callers read
 * SourceControlServer, SourceControlProject and Unbound once the dialog closes. A handler this
 * dialog creates is released on close or unbind; a handler borrowed from the explorer is never
 * released here.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using log4net;
using PeltaVik.Configuration;
using PeltaVik.Diagnostics;
using PeltaVik.ObjectBrowser;
using PeltaVik.CYDEBEX;
using PeltaVik.UI.FormExs;

namespace PeltaVik.Combine
{
	public class ChangePackageSCCBindingDialog : Form
	{
		private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
		/// <summary>
		/// Holds either the explorer's handler, assigned at the end of InitializeControls, or one
		/// that sccBrowseButton_Click creates when this is still null.
		/// </summary>
		private SFCCIManaged sccManaged;
		/// <summary>
		/// True only when this dialog constructed sccManaged, so only then do OnClosing and
		/// resetButton_Click call Release on it.
		/// </summary>
		private bool sccCreated;
		/// <summary>
		/// Set by Unbind and never cleared by a later browse, so Unbound stays true even if a new
		/// project is picked afterwards.
		/// </summary>
		private bool unBound;

		private System.ComponentModel.IContainer components;
		private Infragistics.Win.Misc.UltraButton cancelButton;
		private Infragistics.Win.Misc.UltraButton okButton;
		private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox1;
		private Infragistics.Win.UltraWinEditors.UltraTextEditor packageNameText;
		private Infragistics.Win.Misc.UltraLabel ultraLabel2;
		private Infragistics.Win.Misc.UltraLabel ultraLabel1;
		private Infragistics.Win.UltraWinEditors.UltraTextEditor packageFolderText;
		private Infragistics.Win.Misc.UltraGroupBox browseSCCGroupBox;
		private Infragistics.Win.Misc.UltraButton sccBrowseButton;
		private Infragistics.Win.UltraWinEditors.UltraTextEditor sccProjectText;
		private Infragistics.Win.Misc.UltraLabel ultraLabel5;
		private Infragistics.Win.UltraWinEditors.UltraTextEditor sccServerText;
		private Infragistics.Win.Misc.UltraLabel ultraLabel4;
		private Infragistics.Win.Misc.UltraButton resetButton;


		public ChangePackageSCCBindingDialog(PackageExplorerControl packageExplorer)
		{
			InitializeComponent();

			// BEGIN DO NOT REMOVE
			if (!this.DesignMode)
			{
				// BEGIN DO NOT REMOVE
				FormSettings.Instance.RestoreState(this, false);
				// END DO NOT REMOVE

				InitializeControls(packageExplorer);
			}
			// END DO NOT REMOVE
		}

		public string SourceControlProject
		{
			get 
			{
				return this.sccProjectText.Text;
			}
		}

		public string SourceControlServer
		{
			get
			{
				return this.sccServerText.Text;
			}
		}

		public bool Unbound
		{
			get 
			{
				return unBound;
			}
		}

		#region Form Methods
		//BEGIN DO NOT REMOVE ==========================================================
		protected void InitializeControls(PackageExplorerControl packageExplorer)
		{
			try
			{
				// This local hides the field, and the field is assigned only after every text box
				// is filled; if anything throws first, the field stays null and browsing creates a
				// fresh handler.
				SFCCIManaged sccManaged = packageExplorer.SourceControlHandler;

				if (packageExplorer.Package != null)
				{
					packageNameText.Text = packageExplorer.Package.Name;
				}
				else
				{
					packageNameText.Text = "Package is not open";
				}

				// The handler's local path wins over the package file's directory; with neither
				// available the folder stays empty, which keeps the browse button disabled.
				if (sccManaged.ProjectOpen && sccManaged.LocalProjPath.Length != 0)
				{
					this.packageFolderText.Text = sccManaged.LocalProjPath;
				}
				else if (packageExplorer.Package != null)
				{
					this.packageFolderText.Text = System.IO.Path.GetDirectoryName(packageExplorer.PackageFile);
				}

				if (sccManaged.ProjectOpen)
				{
					this.sccServerText.Text = sccManaged.DatabaseName;
					this.sccProjectText.Text = sccManaged.ProjectName;
				}
				else
				{
					string server = string.Empty;
					string project = string.Empty;
					string labelVersion = string.Empty;
					string login = string.Empty;

					// Server and project are copied only when the file read succeeds; the label
					// and login values are read but not shown.
					if (packageExplorer.Package != null
						&& packageExplorer.PackageFile != null
						&& packageExplorer.PackageFile.Length > 0
						&& packageExplorer.ReadPackageSCCFile(packageExplorer.PackageFile, ref server, ref project, ref labelVersion, ref login))
					{
						this.sccServerText.Text = server;
						this.sccProjectText.Text = project;
					}
				}

				this.sccManaged = sccManaged;
				UpdateControls();
				this.sccBrowseButton.Select();
			}
			catch (Exception ex)
			{
				Lawg.StdExceptionProcessing("An error occurred while initializing dialog.", this, log, ex);
			}
		}

		/// <summary>
		/// Window placement is saved and an owned handler is released before the base closing logic
		/// runs.
		/// </summary>
		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{

			// BEGIN DO NOT REMOVE
			if (!this.DesignMode)
			{
				// BEGIN DO NOT REMOVE
				FormSettings.Instance.SaveState(this, false);
				// END DO NOT REMOVE

				if (this.sccManaged != null && this.sccCreated)
				{
					this.sccManaged.Release();
					this.sccManaged = null;
				}
			}
			// END DO NOT REMOVE

			base.OnClosing (e);
		}


		#endregion

		private void resetButton_Click(object sender, System.EventArgs e)
		{
			this.sccServerText.Text = string.Empty;
			this.sccProjectText.Text = string.Empty;
			this.unBound = true;

			// After release the field is null, so the next browse builds a new handler rather than
			// reusing a released one.
			if (this.sccManaged != null && this.sccCreated)
			{
				this.sccManaged.Release();
				this.sccManaged = null;
			}

			UpdateControls();
		}

		private void sccBrowseButton_Click(object sender, System.EventArgs e)
		{
			try
			{
				Cursor.Current = Cursors.WaitCursor;

				if (this.sccManaged == null) 
				{
					this.sccManaged = new SFCCIManaged(this.Handle, "ChangePackageSCCBindingDialog");
					this.sccCreated = true;
				}

				string project = this.sccProjectText.Text;
				string localPath = this.packageFolderText.Text;
				string server = this.sccServerText.Text;
                string providerDLLName = string.Empty;
				bool getLatest;
				bool allowChangePath;

				// Provider names match case-insensitively; with no match the DLL name stays empty
				// and is still passed to LoadProviderCCI.
				foreach (ProviderDescriptor pd in this.sccManaged.AvailableCCIProviderList)
				{
					if (pd != null && string.Compare(pd.ProviderName, SourceControlSettings.Instance.SelectedSCCProviderName, true) == 0)
					{
						providerDLLName = pd.DLLName;
						break;
					}
				}

				// Loading is skipped when the provider is already initialized, as it can be for a
				// handler borrowed from the explorer.
				if (!this.sccManaged.ProviderInitialized && !this.sccManaged.LoadProviderCCI(providerDLLName))
				{
					Cursor.Current = Cursors.Default;
					MessageBox.Show(this, 
						String.Format("Could not initialize the selected Source Control plug-in: {0}."
						, this.sccManaged.LastError)
						, "Combine", MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}

				getLatest = true;
				allowChangePath = this.sccManaged.ProviderRequiresAllowChangePathOnFolderMapSettingDialog;

				if (this.sccManaged.SccGetProjPathManaged(
					ref project, ref localPath, ref server, allowChangePath, ref getLatest, this.Handle))
				{
					// The provider's server and project are adjusted before display, and the
					// handler's DatabaseName is then set to match the shown server.
					this.sccManaged.PreparePathsAfterSccGetProjPath(ref server, ref project);
					this.sccServerText.Text = server;
					this.sccProjectText.Text = project;
					this.sccManaged.DatabaseName = this.sccServerText.Text;
				}
				else if (this.sccManaged.LastErrorNumber != 2)
				{
					// Reached only when the provider call failed with an error number other than
					// 2; failures with number 2 close silently without a message.
					Cursor.Current = Cursors.Default;
					MessageBox.Show(this, 
						String.Format(
							"Could not retrieve the project path from source control, or source control system could not be contacted. Please check your credentials and connectivity to the source control system.{0}Error description: {1}"
							, Environment.NewLine, this.sccManaged.LastError)
						, "Combine", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
			catch (Exception ex)
			{
				Lawg.StdExceptionProcessing("An error occurred while selecting source control project."
					, this, log, ex);
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}

			// Runs after the finally block even when an exception was logged, but not after the
			// early return on a provider load failure.
			UpdateControls();
		}

		protected void UpdateControls()
		{
			bool sccEnabled = false;

			// A provider name of "None", compared case-insensitively, disables the whole binding
			// group.
			if (String.Compare(SourceControlSettings.Instance.SelectedSCCProviderName, "None", true) != 0)
			{
				sccEnabled = true;
			}

			bool haveLocalDir = false;

			if (this.packageFolderText.Text.Length != 0 )
			{
				haveLocalDir = true;
			}

			bool haveProject = false;

			if (this.sccProjectText.Text.Length != 0 )
			{
				haveProject = true;
			}

			bool haveServer = false;

			if (this.sccServerText.Text.Length != 0 )
			{
				haveServer = true;
			}

			this.browseSCCGroupBox.Enabled = sccEnabled;
			this.sccBrowseButton.Enabled = haveLocalDir;
			// Unbind needs both a project and a server, so clearing them through Unbind disables
			// the Unbind button itself.
			this.resetButton.Enabled = haveProject && haveServer;
		}


		#region Windows Form Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChangePackageSCCBindingDialog));
            this.cancelButton = new Infragistics.Win.Misc.UltraButton();
            this.okButton = new Infragistics.Win.Misc.UltraButton();
            this.ultraGroupBox1 = new Infragistics.Win.Misc.UltraGroupBox();
            this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
            this.packageFolderText = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.packageNameText = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.ultraLabel2 = new Infragistics.Win.Misc.UltraLabel();
            this.browseSCCGroupBox = new Infragistics.Win.Misc.UltraGroupBox();
            this.resetButton = new Infragistics.Win.Misc.UltraButton();
            this.sccBrowseButton = new Infragistics.Win.Misc.UltraButton();
            this.sccProjectText = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.ultraLabel5 = new Infragistics.Win.Misc.UltraLabel();
            this.sccServerText = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.ultraLabel4 = new Infragistics.Win.Misc.UltraLabel();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).BeginInit();
            this.ultraGroupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.packageFolderText)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.packageNameText)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.browseSCCGroupBox)).BeginInit();
            this.browseSCCGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sccProjectText)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sccServerText)).BeginInit();
            this.SuspendLayout();
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(313, 235);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 7;
            this.cancelButton.Text = "Cancel";
            // 
            // okButton
            // 
            this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(232, 235);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 6;
            this.okButton.Text = "OK";
            // 
            // ultraGroupBox1
            // 
            this.ultraGroupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.ultraGroupBox1.Controls.Add(this.ultraLabel1);
            this.ultraGroupBox1.Controls.Add(this.packageFolderText);
            this.ultraGroupBox1.Controls.Add(this.packageNameText);
            this.ultraGroupBox1.Controls.Add(this.ultraLabel2);
            this.ultraGroupBox1.Location = new System.Drawing.Point(12, 132);
            this.ultraGroupBox1.Name = "ultraGroupBox1";
            this.ultraGroupBox1.Size = new System.Drawing.Size(376, 93);
            this.ultraGroupBox1.SupportThemes = false;
            this.ultraGroupBox1.TabIndex = 0;
            this.ultraGroupBox1.Text = "Package Information";
            // 
            // ultraLabel1
            // 
            appearance1.TextHAlign = Infragistics.Win.HAlign.Right;
            this.ultraLabel1.Appearance = appearance1;
            this.ultraLabel1.Location = new System.Drawing.Point(6, 55);
            this.ultraLabel1.Name = "ultraLabel1";
            this.ultraLabel1.Size = new System.Drawing.Size(52, 20);
            this.ultraLabel1.TabIndex = 2;
            this.ultraLabel1.Text = "Folder:";
            // 
            // packageFolderText
            // 
            this.packageFolderText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            appearance2.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            this.packageFolderText.Appearance = appearance2;
            this.packageFolderText.Location = new System.Drawing.Point(64, 55);
            this.packageFolderText.Name = "packageFolderText";
            this.packageFolderText.ReadOnly = true;
            this.packageFolderText.Size = new System.Drawing.Size(298, 21);
            this.packageFolderText.TabIndex = 5;
            // 
            // packageNameText
            // 
            this.packageNameText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            appearance3.TextTrimming = Infragistics.Win.TextTrimming.Word;
            this.packageNameText.Appearance = appearance3;
            this.packageNameText.Location = new System.Drawing.Point(64, 26);
            this.packageNameText.Name = "packageNameText";
            this.packageNameText.ReadOnly = true;
            this.packageNameText.Size = new System.Drawing.Size(201, 21);
            this.packageNameText.TabIndex = 4;
            // 
            // ultraLabel2
            // 
            appearance4.TextHAlign = Infragistics.Win.HAlign.Right;
            this.ultraLabel2.Appearance = appearance4;
            this.ultraLabel2.Location = new System.Drawing.Point(6, 29);
            this.ultraLabel2.Name = "ultraLabel2";
            this.ultraLabel2.Size = new System.Drawing.Size(52, 20);
            this.ultraLabel2.TabIndex = 0;
            this.ultraLabel2.Text = "Name:";
            // 
            // browseSCCGroupBox
            // 
            this.browseSCCGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.browseSCCGroupBox.Controls.Add(this.resetButton);
            this.browseSCCGroupBox.Controls.Add(this.sccBrowseButton);
            this.browseSCCGroupBox.Controls.Add(this.sccProjectText);
            this.browseSCCGroupBox.Controls.Add(this.ultraLabel5);
            this.browseSCCGroupBox.Controls.Add(this.sccServerText);
            this.browseSCCGroupBox.Controls.Add(this.ultraLabel4);
            this.browseSCCGroupBox.Location = new System.Drawing.Point(12, 8);
            this.browseSCCGroupBox.Name = "browseSCCGroupBox";
            this.browseSCCGroupBox.Size = new System.Drawing.Size(376, 118);
            this.browseSCCGroupBox.SupportThemes = false;
            this.browseSCCGroupBox.TabIndex = 1;
            this.browseSCCGroupBox.Text = "Source Control Binding";
            // 
            // resetButton
            // 
            this.resetButton.Location = new System.Drawing.Point(18, 83);
            this.resetButton.Name = "resetButton";
            this.resetButton.Size = new System.Drawing.Size(75, 23);
            this.resetButton.TabIndex = 3;
            this.resetButton.Text = "Unbind";
            this.resetButton.Click += new System.EventHandler(this.resetButton_Click);
            // 
            // sccBrowseButton
            // 
            this.sccBrowseButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.sccBrowseButton.Location = new System.Drawing.Point(346, 25);
            this.sccBrowseButton.Name = "sccBrowseButton";
            this.sccBrowseButton.Size = new System.Drawing.Size(24, 21);
            this.sccBrowseButton.TabIndex = 1;
            this.sccBrowseButton.Text = "...";
            this.sccBrowseButton.Click += new System.EventHandler(this.sccBrowseButton_Click);
            // 
            // sccProjectText
            // 
            this.sccProjectText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            appearance5.TextTrimming = Infragistics.Win.TextTrimming.Word;
            this.sccProjectText.Appearance = appearance5;
            this.sccProjectText.Location = new System.Drawing.Point(64, 52);
            this.sccProjectText.Name = "sccProjectText";
            this.sccProjectText.ReadOnly = true;
            this.sccProjectText.Size = new System.Drawing.Size(279, 21);
            this.sccProjectText.TabIndex = 2;
            // 
            // ultraLabel5
            // 
            appearance6.TextHAlign = Infragistics.Win.HAlign.Right;
            appearance6.TextVAlign = Infragistics.Win.VAlign.Middle;
            this.ultraLabel5.Appearance = appearance6;
            this.ultraLabel5.Location = new System.Drawing.Point(6, 54);
            this.ultraLabel5.Name = "ultraLabel5";
            this.ultraLabel5.Size = new System.Drawing.Size(52, 18);
            this.ultraLabel5.TabIndex = 3;
            this.ultraLabel5.Text = "Project:";
            // 
            // sccServerText
            // 
            this.sccServerText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            appearance7.TextTrimming = Infragistics.Win.TextTrimming.Word;
            this.sccServerText.Appearance = appearance7;
            this.sccServerText.Location = new System.Drawing.Point(64, 25);
            this.sccServerText.Name = "sccServerText";
            this.sccServerText.ReadOnly = true;
            this.sccServerText.Size = new System.Drawing.Size(279, 21);
            this.sccServerText.TabIndex = 0;
            // 
            // ultraLabel4
            // 
            appearance8.TextHAlign = Infragistics.Win.HAlign.Right;
            appearance8.TextVAlign = Infragistics.Win.VAlign.Middle;
            this.ultraLabel4.Appearance = appearance8;
            this.ultraLabel4.Location = new System.Drawing.Point(6, 28);
            this.ultraLabel4.Name = "ultraLabel4";
            this.ultraLabel4.Size = new System.Drawing.Size(52, 18);
            this.ultraLabel4.TabIndex = 0;
            this.ultraLabel4.Text = "Server:";
            // 
            // ChangePackageSCCBindingDialog
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(400, 270);
            this.Controls.Add(this.browseSCCGroupBox);
            this.Controls.Add(this.ultraGroupBox1);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(754, 304);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(408, 304);
            this.Name = "ChangePackageSCCBindingDialog";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Change Source Control Binding";
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).EndInit();
            this.ultraGroupBox1.ResumeLayout(false);
            this.ultraGroupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.packageFolderText)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.packageNameText)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.browseSCCGroupBox)).EndInit();
            this.browseSCCGroupBox.ResumeLayout(false);
            this.browseSCCGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sccProjectText)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sccServerText)).EndInit();
            this.ResumeLayout(false);

		}

		#endregion
	}
}
