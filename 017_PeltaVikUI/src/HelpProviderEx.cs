using System.Windows.Forms;

namespace PeltaVik.UI
{
	/// <summary>
	/// A help provider that can be switched off as a whole: while Enabled is false, no control it
	/// serves shows its help.
	/// </summary>
	public class HelpProviderEx : HelpProvider
	{
		public bool Enabled { get; set; } = true;

		public override bool GetShowHelp(Control ctl)
		{
			return this.Enabled && base.GetShowHelp(ctl);
		}
	}
}
