// Stands in for Infragistics.Win.UltraWinEditors.UltraDateTimeEditor: a date and time editor (on
// System.Windows.Forms.DateTimePicker) shown by its MaskInput ("{date} {time}", "{date} {longtime}"),
// with editor buttons at its right; Value is the DateTime, or null while Nullable and cleared.
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using Infragistics.Win.UltraWinMaskedEdit;

namespace Infragistics.Win.UltraWinEditors
{
	public partial class UltraDateTimeEditor : DateTimePicker, ISupportInitialize
	{
		readonly EditorButtonsCollection buttonsRight;
		string maskInput;
		bool nullable = true;

		public UltraDateTimeEditor()
		{
			buttonsRight = new EditorButtonsCollection(this, b => OnEditorButtonClick(new EditorButtonEventArgs(b)), SystemInformation.VerticalScrollBarWidth);
		}

		public event EditorButtonEventHandler EditorButtonClick;

		void OnEditorButtonClick(EditorButtonEventArgs e) => EditorButtonClick?.Invoke(this, e);

		public EditorButtonsCollection ButtonsRight => buttonsRight;

		/// <summary>The date and time shown.</summary>
		public DateTime DateTime
		{
			get => base.Value;
			set
			{
				if (ShowCheckBox)
					Checked = true;
				base.Value = value < MinDate ? MinDate : value > MaxDate ? MaxDate : value;
			}
		}

		/// <summary>The DateTime, or null while Nullable and no date is set (its check box cleared).</summary>
		public new object Value
		{
			get => nullable && ShowCheckBox && !Checked ? null : (object)base.Value;
			set
			{
				if (value == null || value == DBNull.Value)
				{
					if (nullable)
					{
						ShowCheckBox = true;
						Checked = false;
					}
					return;
				}
				DateTime = Convert.ToDateTime(value, CultureInfo.CurrentCulture);
			}
		}

		public bool Nullable
		{
			get => nullable;
			set
			{
				nullable = value;
				if (!value)
					ShowCheckBox = false;
			}
		}

		/// <summary>"{date}", "{time}" and "{longtime}" stand for the culture's short date, short time and long time.</summary>
		public string MaskInput
		{
			get => maskInput;
			set
			{
				maskInput = value;
				DateTimeFormatInfo info = CultureInfo.CurrentCulture.DateTimeFormat;
				string format = (value ?? "{date}")
					.Replace("{date}", info.ShortDatePattern)
					.Replace("{longtime}", info.LongTimePattern)
					.Replace("{time}", info.ShortTimePattern);
				Format = DateTimePickerFormat.Custom;
				CustomFormat = format;
			}
		}

		public AppearanceBase ButtonAppearance { get; set; }

		public char PromptChar { get; set; } = '_';

		public ButtonDisplayStyle SpinButtonDisplayStyle { get; set; }

		public bool SpinWrap { get; set; }

		public MaskedEditTabNavigation TabNavigation { get; set; }

		public bool AlwaysInEditMode { get; set; }

		public EmbeddableElementDisplayStyle DisplayStyle { get; set; }

		void ISupportInitialize.BeginInit()
		{
		}

		void ISupportInitialize.EndInit()
		{
		}
	}
}
