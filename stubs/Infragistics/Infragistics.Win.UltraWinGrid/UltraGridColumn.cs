// Stands in for Infragistics.Win.UltraWinGrid.UltraGridColumn: one field of the band's rows (a
// property of the bound list's items), with its header, visibility, width, format and sort state.
using System;
using System.ComponentModel;

namespace Infragistics.Win.UltraWinGrid
{
	public class UltraGridColumn
	{
		readonly PropertyDescriptor descriptor;
		bool hidden;
		int width;
		string format;

		internal UltraGridColumn(UltraGridBand band, PropertyDescriptor descriptor, int index)
		{
			Band = band;
			this.descriptor = descriptor;
			Index = index;
			Header = new ColumnHeader(this);
		}

		public UltraGridBand Band { get; }

		/// <summary>The name of the bound property (for a DataTable, the column name).</summary>
		public string Key => descriptor.Name;

		/// <summary>The place of the column in the band's Columns (the order of the bound properties).</summary>
		public int Index { get; }

		public ColumnHeader Header { get; }

		public Type DataType => descriptor.PropertyType;

		/// <summary>The format string that cell texts of the column are made with (for IFormattable values).</summary>
		public string Format
		{
			get => format;
			set
			{
				format = value;
				Band.OnColumnsChanged(false);
			}
		}

		public bool Hidden
		{
			get => hidden;
			set
			{
				if (hidden != value)
				{
					hidden = value;
					Band.OnColumnsChanged(true);
				}
			}
		}

		public void ResetHidden()
		{
			Hidden = false;
		}

		/// <summary>The width in pixels; 0 until the grid has sized the column to its contents.</summary>
		public int Width
		{
			get => width;
			set
			{
				if (width != value)
				{
					width = value;
					Band.OnColumnsChanged(true);
				}
			}
		}

		/// <summary>Takes the width the grid measured or the user dragged, without showing the columns anew.</summary>
		internal void SetWidth(int value)
		{
			width = value;
		}

		/// <summary>Has the grid size the column to its contents again.</summary>
		public void ResetWidth()
		{
			Width = 0;
		}

		/// <summary>The sort direction of the column (None when the band is not sorted by it).</summary>
		internal SortIndicator SortIndicator { get; set; }

		/// <summary>True when the band's rows are grouped by this column.</summary>
		internal bool IsGroupByColumn { get; set; }

		internal object GetValue(object listObject)
		{
			return listObject == null ? null : descriptor.GetValue(listObject);
		}

		/// <summary>The text a value of this column shows as.</summary>
		internal string GetText(object value)
		{
			if (value == null || value is DBNull)
				return string.Empty;
			if (!string.IsNullOrEmpty(format) && value is IFormattable formattable)
				return formattable.ToString(format, null);
			if (value is byte[] bytes)
				return "0x" + BitConverter.ToString(bytes).Replace("-", string.Empty);
			return value.ToString();
		}

		public override string ToString()
		{
			return Key;
		}
	}
}
