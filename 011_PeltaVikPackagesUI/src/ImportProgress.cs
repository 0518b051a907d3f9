/*
 * Shows a small status window during a file import. The constructor subscribes to the dialog's
 * per-file and completion events. Each file event rewrites the label with the current and total
 * counts, and the completion event closes the window. Either handler may run off the UI thread.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PeltaVik.Packages.UI
{
	/// <summary>
	/// Summary description for ImportProgress.
	/// </summary>
	public class ImportProgress : System.Windows.Forms.Form
	{
		private delegate void OnImportDoneDelegate(object sender, EventArgs e);
		private delegate void OnImportFileDelegate(object sender, ImportFileEventArgs e);

		public System.Windows.Forms.Label Message;
		private System.Windows.Forms.PictureBox pictureBox1;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ImportProgress(ImportFilesDlg dlg)
		{
			InitializeComponent();

			dlg.ImportFile += new ImportFileEventHandler(OnImportFile);
			dlg.ImportDone += new EventHandler(OnImportDone);
		}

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


		private void OnImportFile(object sender, ImportFileEventArgs e)
		{
			// Off the UI thread, the handler re-posts itself with BeginInvoke and returns, so the
			// label is only touched on the form's thread.
			if (InvokeRequired)
			{
				OnImportFileDelegate d = OnImportFile;
				BeginInvoke(d, new object[] { sender, e });
				return;
			}
			// Current 3 and Total 10 give "Importing file 3 of 10...".
			Message.Text = string.Format ("Importing file {0} of {1}...", e.Current, e.Total);
		}

		private void OnImportDone(object sender, EventArgs e)
		{
			if (InvokeRequired)
			{
				OnImportDoneDelegate d = OnImportDone;
				BeginInvoke(d, new object[] { sender, e });
				return;
			}
			Close();
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ImportProgress));
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.Message = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// pictureBox1
			// 
			this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.Location = new System.Drawing.Point(39, 31);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(35, 35);
			this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.pictureBox1.TabIndex = 1;
			this.pictureBox1.TabStop = false;
			// 
			// Message
			// 
			this.Message.Location = new System.Drawing.Point(78, 37);
			this.Message.Name = "Message";
			this.Message.Size = new System.Drawing.Size(214, 23);
			this.Message.TabIndex = 2;
			// 
			// ImportProgress
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.White;
			this.ClientSize = new System.Drawing.Size(329, 96);
			this.Controls.Add(this.Message);
			this.Controls.Add(this.pictureBox1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.HelpButton = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ImportProgress";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Importing Files...";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
