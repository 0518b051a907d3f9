// Stands in for Infragistics.Win.Misc.UltraGroupBox: a captioned frame for other controls (on
// System.Windows.Forms.GroupBox).
using System.ComponentModel;
using System.Windows.Forms;

namespace Infragistics.Win.Misc
{
	public partial class UltraGroupBox : GroupBox, ISupportInitialize
	{
		/// <summary>Whether the frame is drawn by the system theme (else flat).</summary>
		public bool SupportThemes
		{
			get => FlatStyle != FlatStyle.Flat;
			set => FlatStyle = value ? FlatStyle.Standard : FlatStyle.Flat;
		}

		void ISupportInitialize.BeginInit()
		{
		}

		void ISupportInitialize.EndInit()
		{
		}
	}
}
