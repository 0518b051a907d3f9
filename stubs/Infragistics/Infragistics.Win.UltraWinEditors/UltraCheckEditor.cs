// Stands in for Infragistics.Win.UltraWinEditors.UltraCheckEditor: a check box (on
// System.Windows.Forms.CheckBox) with an Appearance.
using System.ComponentModel;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinEditors
{
	public partial class UltraCheckEditor : CheckBox, ISupportInitialize
	{
		AppearanceBase appearance;

		public new AppearanceBase Appearance
		{
			get
			{
				if (appearance == null)
					Appearance = new Infragistics.Win.Appearance();
				return appearance;
			}
			set
			{
				appearance = value;
				if (appearance != null)
				{
					appearance.Changed += (s, e) => appearance?.ApplyTo(this);
					appearance.ApplyTo(this);
				}
			}
		}

		/// <summary>Whether an ampersand in the text marks the access key.</summary>
		public bool UseMnemonics
		{
			get => UseMnemonic;
			set => UseMnemonic = value;
		}

		void ISupportInitialize.BeginInit()
		{
		}

		void ISupportInitialize.EndInit()
		{
		}
	}
}
