// Stands in for Infragistics.Win.ValueListItem: one entry of a value list: the value it stands for
// (DataValue) and the text shown for it (DisplayText).
using System;

namespace Infragistics.Win
{
	public partial class ValueListItem : Infragistics.Shared.SubObjectBase
	{
		object dataValue;
		string displayText;
		Appearance appearance;

		public ValueListItem()
		{
		}

		internal ValueListItem(object dataValue)
		{
			this.dataValue = dataValue;
		}

		internal ValueListItem(object dataValue, string displayText)
		{
			this.dataValue = dataValue;
			this.displayText = displayText;
		}

		/// <summary>Raised when DataValue or DisplayText changes, so the list showing the item can refresh it.</summary>
		internal event EventHandler Changed;

		public object DataValue
		{
			get => dataValue;
			set { dataValue = value; Changed?.Invoke(this, EventArgs.Empty); }
		}

		/// <summary>The text shown; the data value's text while none is set.</summary>
		public string DisplayText
		{
			get => displayText ?? (dataValue == null ? string.Empty : dataValue.ToString());
			set { displayText = value; Changed?.Invoke(this, EventArgs.Empty); }
		}

		public Appearance Appearance
		{
			get => appearance ?? (appearance = new Appearance());
			set => appearance = value;
		}

		/// <summary>The list the item belongs to (null while in none).</summary>
		internal ValueList ValueList { get; set; }

		public override string ToString() => DisplayText;
	}
}
