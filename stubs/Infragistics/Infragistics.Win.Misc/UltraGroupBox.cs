// Stands in for Infragistics.Win.Misc.UltraGroupBox: a captioned frame for other controls (on
// System.Windows.Forms.GroupBox).
using System.ComponentModel;
using System.Windows.Forms;

namespace Infragistics.Win.Misc
{
	public partial class UltraGroupBox : GroupBox, ISupportInitialize
	{
		AppearanceBase appearance;

		/// <summary>Whether the frame is drawn by the system theme (else flat).</summary>
		public bool SupportThemes
		{
			get => FlatStyle != FlatStyle.Flat;
			set => FlatStyle = value ? FlatStyle.Standard : FlatStyle.Flat;
		}

		public AppearanceBase Appearance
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

		void ISupportInitialize.BeginInit()
		{
		}

		void ISupportInitialize.EndInit()
		{
		}
	}
}
