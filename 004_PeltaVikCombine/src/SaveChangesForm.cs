using System;
using System.Drawing;
using System.Windows.Forms;

using PeltaVik.Combine.Documents;

namespace PeltaVik.Combine
{
	/// <summary>
	/// Asks whether to save the changes of modified documents before their windows close. The
	/// answer is kept in each listed document's SaveOnCloseAction (Save, DoNotSave, or for a single
	/// document CancelClose), which the document's window acts on as it closes. Cancel leaves the
	/// documents as they are and returns DialogResult.Cancel.
	/// </summary>
	public class SaveChangesForm : Form
	{
		private readonly OpenDocumentCollection documents = new OpenDocumentCollection();
		private readonly bool singleDocument;
		private ListBox documentsList;
		private Label promptLabel;
		private Button yesButton;
		private Button noButton;
		private Button cancelButton;

		/// <summary>
		/// Offers the modified open documents, or every open document with
		/// <paramref name="includeUnmodified"/>.
		/// </summary>
		public SaveChangesForm(bool includeUnmodified)
			: this(includeUnmodified, (Form)null)
		{
		}

		/// <summary>
		/// As SaveChangesForm(bool), leaving out the document open in <paramref name="excludeForm"/>.
		/// </summary>
		public SaveChangesForm(bool includeUnmodified, Form excludeForm)
		{
			foreach (OpenDocument document in DocumentManager.Instance.Documents)
			{
				if ((includeUnmodified || document.Modified)
					&& (null == excludeForm || DocumentManager.Instance.GetForm(document) != excludeForm))
				{
					documents.Add(document);
				}
			}
			InitializeComponent();
		}

		public SaveChangesForm(OpenDocumentCollection documents, bool includeUnmodified)
		{
			foreach (OpenDocument document in documents)
			{
				if (includeUnmodified || document.Modified)
				{
					this.documents.Add(document);
				}
			}
			InitializeComponent();
		}

		/// <summary>
		/// Offers the modified open documents of <paramref name="documentType"/>.
		/// </summary>
		public SaveChangesForm(Type documentType)
		{
			foreach (OpenDocument document in DocumentManager.Instance.Documents)
			{
				if (document.Modified && documentType.IsInstanceOfType(document))
				{
					documents.Add(document);
				}
			}
			InitializeComponent();
		}

		/// <summary>
		/// Asks about one document; its Cancel keeps the document's window open (CancelClose).
		/// </summary>
		public SaveChangesForm(OpenDocument document)
		{
			documents.Add(document);
			singleDocument = true;
			InitializeComponent();
		}

		/// <summary>
		/// The documents the form asks about.
		/// </summary>
		public OpenDocumentCollection Documents
		{
			get { return documents; }
		}

		private void InitializeComponent()
		{
			this.promptLabel = new Label();
			this.documentsList = new ListBox();
			this.yesButton = new Button();
			this.noButton = new Button();
			this.cancelButton = new Button();
			this.SuspendLayout();

			this.promptLabel.AutoSize = true;
			this.promptLabel.Location = new Point(12, 12);
			this.promptLabel.Name = "promptLabel";
			this.promptLabel.Text = "Save changes to the following items?";

			this.documentsList.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.documentsList.IntegralHeight = false;
			this.documentsList.Location = new Point(12, 32);
			this.documentsList.Name = "documentsList";
			this.documentsList.SelectionMode = SelectionMode.None;
			this.documentsList.Size = new Size(360, 150);
			foreach (OpenDocument document in documents)
			{
				this.documentsList.Items.Add(document.DisplayName);
			}

			this.yesButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.yesButton.Location = new Point(135, 192);
			this.yesButton.Name = "yesButton";
			this.yesButton.Size = new Size(75, 23);
			this.yesButton.Text = "&Yes";
			this.yesButton.Click += new EventHandler(this.yesButton_Click);

			this.noButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.noButton.Location = new Point(216, 192);
			this.noButton.Name = "noButton";
			this.noButton.Size = new Size(75, 23);
			this.noButton.Text = "&No";
			this.noButton.Click += new EventHandler(this.noButton_Click);

			this.cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.cancelButton.Location = new Point(297, 192);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new Size(75, 23);
			this.cancelButton.Text = "Cancel";
			this.cancelButton.Click += new EventHandler(this.cancelButton_Click);

			this.AcceptButton = this.yesButton;
			this.ClientSize = new Size(384, 227);
			this.Controls.Add(this.promptLabel);
			this.Controls.Add(this.documentsList);
			this.Controls.Add(this.yesButton);
			this.Controls.Add(this.noButton);
			this.Controls.Add(this.cancelButton);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SaveChangesForm";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Combine";
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private void SetAction(SaveOnCloseAction action)
		{
			foreach (OpenDocument document in documents)
			{
				document.SaveOnCloseAction = action;
			}
		}

		private void yesButton_Click(object sender, EventArgs e)
		{
			SetAction(SaveOnCloseAction.Save);
			this.DialogResult = DialogResult.Yes;
		}

		private void noButton_Click(object sender, EventArgs e)
		{
			SetAction(SaveOnCloseAction.DoNotSave);
			this.DialogResult = DialogResult.No;
		}

		private void cancelButton_Click(object sender, EventArgs e)
		{
			// Only a single document's window is told to stay open; for a list the caller stops
			// on DialogResult.Cancel.
			if (singleDocument)
			{
				SetAction(SaveOnCloseAction.CancelClose);
			}
			this.DialogResult = DialogResult.Cancel;
		}
	}
}
