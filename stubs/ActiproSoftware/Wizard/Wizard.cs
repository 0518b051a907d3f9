// Stands in for ActiproSoftware.Wizard.Wizard: a control that shows its pages one at a time, with
// a header band for interior pages and a bar of Help, Back, Next, Finish and Cancel buttons. Next
// and Back raise the page's button events (which may cancel the move), then SelectionChanging
// (which may cancel it too) and SelectionChanged; Finish and Cancel raise the wizard's events.
namespace ActiproSoftware.Wizard
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;

	public class Wizard : Control, ISupportInitialize
	{
		private const int ButtonBarHeight = 39;
		private readonly WizardPageCollection pages;
		private readonly Stack<WizardPage> visited = new Stack<WizardPage>();
		private readonly Panel header = new Panel();
		private readonly Label captionLabel = new Label();
		private readonly Label descriptionLabel = new Label();
		private readonly PictureBox headerImage = new PictureBox();
		private readonly Panel buttonBar = new Panel();
		private readonly Button helpButton = new Button();
		private readonly Button backButton = new Button();
		private readonly Button nextButton = new Button();
		private readonly Button finishButton = new Button();
		private readonly Button cancelButton = new Button();
		private WindowsClassicWizardRenderer renderer = new WindowsClassicWizardRenderer();
		private WizardPage selectedPage;
		private int initializing;
		private string formTitle;

		public Wizard()
		{
			pages = new WizardPageCollection(this);
			FinishButtonDialogResult = DialogResult.OK;

			captionLabel.Font = new Font(Font, FontStyle.Bold);
			captionLabel.AutoSize = false;
			captionLabel.SetBounds(16, 10, 400, 18);
			descriptionLabel.AutoSize = false;
			descriptionLabel.SetBounds(32, 30, 400, 28);
			headerImage.SizeMode = PictureBoxSizeMode.CenterImage;
			header.Controls.Add(captionLabel);
			header.Controls.Add(descriptionLabel);
			header.Controls.Add(headerImage);

			SetUpButton(helpButton, "&Help", (s, e) => OnHelpButtonClick());
			SetUpButton(backButton, "< &Back", (s, e) => GoBack());
			SetUpButton(nextButton, "&Next >", (s, e) => GoNext());
			SetUpButton(finishButton, "&Finish", (s, e) => OnFinishButtonClick());
			SetUpButton(cancelButton, "Cancel", (s, e) => CancelButtonClick?.Invoke(this, EventArgs.Empty));
			Controls.Add(header);
			Controls.Add(buttonBar);
			ApplyRenderer();
		}

		#region Events

		public event EventHandler CancelButtonClick;

		public event EventHandler FinishButtonClick;

		public event EventHandler HelpButtonClick;

		/// <summary>Raised before a page is shown; the event's page is the page about to be shown.</summary>
		public event WizardPageCancelEventHandler SelectionChanging;

		public event EventHandler SelectionChanged;

		#endregion

		#region Properties

		public WizardPageCollection Pages
		{
			get { return pages; }
		}

		[Browsable(false)]
		public WizardPage SelectedPage
		{
			get { return selectedPage; }
			set { SelectPage(value, true); }
		}

		[Browsable(false)]
		public int SelectedIndex
		{
			get { return (selectedPage != null) ? pages.IndexOf(selectedPage) : -1; }
			set
			{
				if ((value < 0) || (value >= pages.Count))
					throw new ArgumentOutOfRangeException("value");
				SelectPage(pages[value], true);
			}
		}

		public WindowsClassicWizardRenderer Renderer
		{
			get { return renderer; }
			set
			{
				renderer = value ?? new WindowsClassicWizardRenderer();
				ApplyRenderer();
			}
		}

		/// <summary>The result the form gets when Finish is clicked (None leaves it to the handlers).</summary>
		public DialogResult FinishButtonDialogResult { get; set; }

		/// <summary>Which button the form's accept button is.</summary>
		public WizardAcceptButtonDefault FormAcceptButton { get; set; }

		/// <summary>Which button the form's cancel button is.</summary>
		public WizardCancelButtonDefault FormCancelButton { get; set; }

		public WizardPageSequenceType PageSequenceType { get; set; }

		#endregion

		#region ISupportInitialize

		public void BeginInit()
		{
			initializing++;
		}

		public void EndInit()
		{
			initializing--;
			if ((initializing == 0) && (selectedPage == null) && (pages.Count > 0))
				SelectPage(pages[0], false);
			LayoutWizard();
		}

		#endregion

		#region Navigation

		/// <summary>Shows a page after SelectionChanging allowed it; returns whether it is shown.</summary>
		private bool SelectPage(WizardPage page, bool remember)
		{
			if ((page == null) || (page == selectedPage) || !pages.Contains(page))
				return false;
			WizardPageCancelEventArgs e = new WizardPageCancelEventArgs(page);
			SelectionChanging?.Invoke(this, e);
			if (e.Cancel)
				return false;
			if (remember && (selectedPage != null))
				visited.Push(selectedPage);
			WizardPage previous = selectedPage;
			selectedPage = page;
			page.Visible = true;
			page.BringToFront();
			if (previous != null)
				previous.Visible = false;
			LayoutWizard();
			UpdateChrome();
			SelectionChanged?.Invoke(this, EventArgs.Empty);
			return true;
		}

		private void GoNext()
		{
			if ((selectedPage == null) || !nextButton.Enabled)
				return;
			WizardPage page = selectedPage;
			if (!page.RaiseNextButtonClick() || (selectedPage != page))
				return;
			int index = pages.IndexOf(page);
			if (index + 1 < pages.Count)
				SelectPage(pages[index + 1], true);
		}

		private void GoBack()
		{
			if ((selectedPage == null) || !backButton.Enabled)
				return;
			WizardPage page = selectedPage;
			if (!page.RaiseBackButtonClick() || (selectedPage != page))
				return;
			WizardPage target = null;
			if ((PageSequenceType == WizardPageSequenceType.Stack) && (visited.Count > 0))
				target = visited.Pop();
			else
			{
				int index = pages.IndexOf(page);
				if (index > 0)
					target = pages[index - 1];
			}
			if (target != null)
				SelectPage(target, false);
		}

		private void OnFinishButtonClick()
		{
			Form form = FindForm();
			if ((form != null) && (FinishButtonDialogResult != DialogResult.None))
				form.DialogResult = FinishButtonDialogResult;
			FinishButtonClick?.Invoke(this, EventArgs.Empty);
		}

		private void OnHelpButtonClick()
		{
			selectedPage?.RaiseHelpButtonClick();
			HelpButtonClick?.Invoke(this, EventArgs.Empty);
		}

		#endregion

		#region Layout and State

		internal void OnPageAdded(WizardPage page)
		{
			page.Wizard = this;
			page.Visible = false;
			Controls.Add(page);
			if ((initializing == 0) && (selectedPage == null))
				SelectPage(page, false);
		}

		internal void OnPageRemoved(WizardPage page)
		{
			Controls.Remove(page);
			page.Wizard = null;
			if (selectedPage == page)
			{
				selectedPage = null;
				if (pages.Count > 0)
					SelectPage(pages[0], false);
			}
		}

		/// <summary>Updates the header, the buttons and the form's title and default buttons for the page shown.</summary>
		internal void UpdateChrome()
		{
			if (selectedPage == null)
				return;
			header.Visible = selectedPage.IsInteriorPage;
			captionLabel.Text = selectedPage.PageCaption;
			descriptionLabel.Text = selectedPage.PageDescription;
			headerImage.Image = selectedPage.InteriorPageHeaderImage;
			Form form = FindForm();
			if (form != null)
			{
				if (formTitle == null)
					formTitle = form.Text;
				form.Text = string.IsNullOrEmpty(selectedPage.PageTitleBarText) ? formTitle : selectedPage.PageTitleBarText;
			}
			UpdateButtons();
		}

		internal void UpdateButtons()
		{
			if (selectedPage == null)
				return;
			int index = pages.IndexOf(selectedPage);
			// A completion page (a welcome-style page after the first) ends the wizard
			bool completionPage = !selectedPage.IsInteriorPage && (index > 0);
			bool lastPage = index == pages.Count - 1;
			nextButton.Enabled = Resolve(selectedPage.NextButtonEnabled, !lastPage && !completionPage);
			backButton.Enabled = Resolve(selectedPage.BackButtonEnabled, (PageSequenceType == WizardPageSequenceType.Stack) ? visited.Count > 0 : index > 0);
			finishButton.Enabled = Resolve(selectedPage.FinishButtonEnabled, lastPage || completionPage);

			Form form = FindForm();
			if (form != null)
			{
				switch (FormAcceptButton)
				{
					case WizardAcceptButtonDefault.Finish:
					case WizardAcceptButtonDefault.FinishButton:
						form.AcceptButton = finishButton;
						break;
					case WizardAcceptButtonDefault.NextOrFinish:
						form.AcceptButton = nextButton.Enabled ? nextButton : finishButton;
						break;
				}
				if (FormCancelButton != WizardCancelButtonDefault.None)
					form.CancelButton = cancelButton;
			}
		}

		private static bool Resolve(WizardButtonEnabledDefault value, bool byDefault)
		{
			switch (value)
			{
				case WizardButtonEnabledDefault.True:
					return true;
				case WizardButtonEnabledDefault.False:
					return false;
				default:
					return byDefault;
			}
		}

		private void SetUpButton(Button button, string text, EventHandler click)
		{
			button.Text = text;
			button.Size = new Size(75, 23);
			button.Click += click;
			buttonBar.Controls.Add(button);
		}

		private void ApplyRenderer()
		{
			header.BackColor = renderer.HeaderBackColor;
			buttonBar.BackColor = renderer.ButtonBarBackColor;
			LayoutWizard();
		}

		protected override void OnParentChanged(EventArgs e)
		{
			base.OnParentChanged(e);
			UpdateChrome();
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			LayoutWizard();
		}

		/// <summary>The form's scaling moves the bar and pages after the wizard's own resize: they are laid out again here, once it is done.</summary>
		protected override void OnLayout(LayoutEventArgs levent)
		{
			base.OnLayout(levent);
			LayoutWizard();
		}

		private void LayoutWizard()
		{
			Rectangle client = ClientRectangle;
			int headerHeight = renderer.HeaderHeight;
			buttonBar.SetBounds(0, Math.Max(0, client.Height - ButtonBarHeight), client.Width, ButtonBarHeight);
			header.SetBounds(0, 0, client.Width, headerHeight);
			headerImage.SetBounds(Math.Max(0, client.Width - headerHeight), 0, headerHeight, headerHeight);
			captionLabel.Width = descriptionLabel.Width = Math.Max(0, client.Width - headerHeight - 40);

			// Buttons right to left: Cancel, Finish, Next, Back; Help at the left
			int x = client.Width - 8;
			foreach (Button button in new Button[] { cancelButton, finishButton, nextButton, backButton })
			{
				x -= button.Width;
				button.Location = new Point(x, 8);
				x -= (button == nextButton) ? 0 : 6;
			}
			helpButton.Location = new Point(8, 8);

			if (selectedPage != null)
			{
				int bodyHeight = Math.Max(0, client.Height - ButtonBarHeight);
				if (selectedPage.IsInteriorPage)
					selectedPage.SetBounds(16, headerHeight + 16, Math.Max(0, client.Width - 32), Math.Max(0, bodyHeight - headerHeight - 32));
				else
					selectedPage.SetBounds(0, 0, client.Width, bodyHeight);
			}
		}

		#endregion
	}
}
