// Stands in for ActiproSoftware.Wizard.WizardPageCancelEventArgs and its handler: a button of a
// page was clicked, or the wizard is about to show a page; a handler may cancel the move.
namespace ActiproSoftware.Wizard
{
	using System.ComponentModel;

	public delegate void WizardPageCancelEventHandler(object sender, WizardPageCancelEventArgs e);

	public class WizardPageCancelEventArgs : CancelEventArgs
	{
		internal WizardPageCancelEventArgs(WizardPage page)
		{
			this.Page = page;
		}

		/// <summary>The page whose button was clicked, or the page about to be shown.</summary>
		public WizardPage Page { get; private set; }
	}
}
