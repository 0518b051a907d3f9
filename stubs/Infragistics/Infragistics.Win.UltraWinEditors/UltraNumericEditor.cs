// Stands in for Infragistics.Win.UltraWinEditors.UltraNumericEditor: a whole-number editor with
// spin buttons (on System.Windows.Forms.NumericUpDown) whose MaskInput ("nnnn": up to four digits)
// and MinValue bound the value; Value is the number as an int.
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Infragistics.Win.UltraWinMaskedEdit;

namespace Infragistics.Win.UltraWinEditors
{
	public partial class UltraNumericEditor : NumericUpDown
	{
		string maskInput;
		bool spinWrap;

		public UltraNumericEditor()
		{
			Maximum = int.MaxValue;
		}

		/// <summary>The number (an int).</summary>
		public new object Value
		{
			get => decimal.ToInt32(base.Value);
			set
			{
				decimal number = value == null || value == DBNull.Value ? Minimum : Convert.ToDecimal(value);
				base.Value = Math.Max(Minimum, Math.Min(Maximum, number));
			}
		}

		public object MinValue
		{
			get => decimal.ToInt32(Minimum);
			set => Minimum = Convert.ToDecimal(value);
		}

		/// <summary>The input mask: one 'n' per digit allowed (so "nnnn" allows up to 9999).</summary>
		public string MaskInput
		{
			get => maskInput;
			set
			{
				maskInput = value;
				int digits = 0;
				foreach (char c in value ?? string.Empty)
					if (c == 'n' || c == '#' || c == '9')
						digits++;
				if (digits > 0 && digits < 10)
					Maximum = (decimal)Math.Pow(10, digits) - 1;
				DecimalPlaces = 0;
			}
		}

		/// <summary>Spinning past the maximum goes to the minimum and the other way round.</summary>
		public bool SpinWrap
		{
			get => spinWrap;
			set => spinWrap = value;
		}

		public override void UpButton()
		{
			if (spinWrap && base.Value >= Maximum)
				base.Value = Minimum;
			else
				base.UpButton();
		}

		public override void DownButton()
		{
			if (spinWrap && base.Value <= Minimum)
				base.Value = Maximum;
			else
				base.DownButton();
		}

		public MaskMode MaskDisplayMode { get; set; }

		public char PromptChar { get; set; } = '_';

		public ButtonDisplayStyle SpinButtonDisplayStyle { get; set; }

		public MaskedEditTabNavigation TabNavigation { get; set; }

		public bool AlwaysInEditMode { get; set; }

		public EmbeddableElementDisplayStyle DisplayStyle { get; set; }
	}
}
