// Stands in for ActiproSoftware.Wizard.WizardPage: a page of a wizard, a panel holding the page's
// controls, with its caption, description and header image (interior pages), and the state of
// the wizard's buttons while it is shown; it raises the events of the buttons clicked on it.
namespace ActiproSoftware.Wizard
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using ActiproSoftware.Drawing;

	public class WizardPage : Panel
	{
		private WizardButtonEnabledDefault nextButtonEnabled = WizardButtonEnabledDefault.Default;
		private WizardButtonEnabledDefault backButtonEnabled = WizardButtonEnabledDefault.Default;
		private WizardButtonEnabledDefault finishButtonEnabled = WizardButtonEnabledDefault.Default;
		private BackgroundFill backgroundFill;
		private string pageCaption = string.Empty;
		private string pageDescription = string.Empty;

		public WizardPage()
		{
			IsInteriorPage = true;
			PageTitleBarText = string.Empty;
		}

		public event WizardPageCancelEventHandler NextButtonClick;

		public event WizardPageCancelEventHandler BackButtonClick;

		public event EventHandler HelpButtonClick;

		/// <summary>Whether the page shows the wizard's header band (caption, description, image).</summary>
		public bool IsInteriorPage { get; set; }

		public string PageCaption
		{
			get { return pageCaption; }
			set
			{
				pageCaption = value ?? string.Empty;
				Wizard?.UpdateChrome();
			}
		}

		public string PageDescription
		{
			get { return pageDescription; }
			set
			{
				pageDescription = value ?? string.Empty;
				Wizard?.UpdateChrome();
			}
		}

		/// <summary>The text the form's title bar shows while the page is shown (empty keeps the form's).</summary>
		public string PageTitleBarText { get; set; }

		public Image InteriorPageHeaderImage { get; set; }

		public WizardButtonEnabledDefault NextButtonEnabled
		{
			get { return nextButtonEnabled; }
			set
			{
				nextButtonEnabled = value;
				Wizard?.UpdateButtons();
			}
		}

		public WizardButtonEnabledDefault BackButtonEnabled
		{
			get { return backButtonEnabled; }
			set
			{
				backButtonEnabled = value;
				Wizard?.UpdateButtons();
			}
		}

		public WizardButtonEnabledDefault FinishButtonEnabled
		{
			get { return finishButtonEnabled; }
			set
			{
				finishButtonEnabled = value;
				Wizard?.UpdateButtons();
			}
		}

		/// <summary>Paints the page's background (over its BackColor).</summary>
		public BackgroundFill BackgroundFill
		{
			get { return backgroundFill; }
			set
			{
				backgroundFill = value;
				Invalidate();
			}
		}

		internal Wizard Wizard { get; set; }

		protected override void OnPaintBackground(PaintEventArgs e)
		{
			if (backgroundFill != null)
				backgroundFill.Draw(e.Graphics, ClientRectangle);
			else
				base.OnPaintBackground(e);
		}

		internal bool RaiseNextButtonClick()
		{
			WizardPageCancelEventArgs e = new WizardPageCancelEventArgs(this);
			NextButtonClick?.Invoke(this, e);
			return !e.Cancel;
		}

		internal bool RaiseBackButtonClick()
		{
			WizardPageCancelEventArgs e = new WizardPageCancelEventArgs(this);
			BackButtonClick?.Invoke(this, e);
			return !e.Cancel;
		}

		internal void RaiseHelpButtonClick()
		{
			HelpButtonClick?.Invoke(this, EventArgs.Empty);
		}
	}
}
