// Stands in for the ActiproSoftware.Wizard enumerations: WizardButtonEnabledDefault,
// WizardAcceptButtonDefault, WizardCancelButtonDefault and WizardPageSequenceType.
namespace ActiproSoftware.Wizard
{
	/// <summary>Whether a page's button is enabled: forced on or off, or as the wizard decides.</summary>
	public enum WizardButtonEnabledDefault
	{
		Default,
		UseDefault,
		True,
		False,
	}

	/// <summary>Which wizard button the form's accept (Enter) button is.</summary>
	public enum WizardAcceptButtonDefault
	{
		None,
		Finish,
		FinishButton,
		NextOrFinish,
	}

	/// <summary>Which wizard button the form's cancel (Escape) button is.</summary>
	public enum WizardCancelButtonDefault
	{
		None,
		Cancel,
		CancelButton,
	}

	/// <summary>How Back finds the page to go to.</summary>
	public enum WizardPageSequenceType
	{
		/// <summary>The page before in the page order.</summary>
		Normal,
		/// <summary>The page shown before (the pages visited are kept on a stack).</summary>
		Stack,
	}
}
