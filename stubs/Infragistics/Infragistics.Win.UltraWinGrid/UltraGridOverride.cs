// Stands in for Infragistics.Win.UltraWinGrid.UltraGridOverride: the behaviour and appearance settings
// of a layout or of one band (a band's own setting wins over the layout's where it is not Default).
// Every change makes the grid show itself again with the new settings.
using System;

namespace Infragistics.Win.UltraWinGrid
{
	public class UltraGridOverride
	{
		AllowAddNew allowAddNew;
		DefaultableBoolean allowDelete, allowGroupBy, allowRowFiltering, allowUpdate, cellMultiLine, rowSelectors;
		CellClickAction cellClickAction;
		ColumnAutoSizeMode columnAutoSizeMode;
		FilterUIType filterUIType;
		FixedRowIndicator fixedRowIndicator;
		HeaderClickAction headerClickAction;
		RowFilterAction rowFilterAction;
		RowSelectorHeaderStyle rowSelectorHeaderStyle;
		RowSelectorNumberStyle rowSelectorNumberStyle;
		SelectType selectTypeCell, selectTypeCol, selectTypeRow;
		SpecialRowSeparator specialRowSeparator;
		Appearance fixedCellAppearance, fixedHeaderAppearance, fixedRowCellAppearance, groupByRowAppearance,
			headerAppearance, rowAlternateAppearance, rowAppearance, specialRowSeparatorAppearance;

		/// <summary>Raised after any setting changed.</summary>
		internal event EventHandler Changed;

		void Set<T>(ref T field, T value)
		{
			if (!Equals(field, value))
			{
				field = value;
				Changed?.Invoke(this, EventArgs.Empty);
			}
		}

		void SetAppearance(ref Appearance field, Appearance value)
		{
			if (field != null)
				field.Changed -= OnAppearanceChanged;
			field = value;
			if (field != null)
				field.Changed += OnAppearanceChanged;
			Changed?.Invoke(this, EventArgs.Empty);
		}

		void OnAppearanceChanged(object sender, EventArgs e)
		{
			Changed?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>Takes over the settings of <paramref name="source"/> (a designer's band template).</summary>
		internal void CopyFrom(UltraGridOverride source)
		{
			allowAddNew = source.allowAddNew;
			allowDelete = source.allowDelete;
			allowGroupBy = source.allowGroupBy;
			allowRowFiltering = source.allowRowFiltering;
			allowUpdate = source.allowUpdate;
			cellMultiLine = source.cellMultiLine;
			rowSelectors = source.rowSelectors;
			cellClickAction = source.cellClickAction;
			columnAutoSizeMode = source.columnAutoSizeMode;
			filterUIType = source.filterUIType;
			fixedRowIndicator = source.fixedRowIndicator;
			headerClickAction = source.headerClickAction;
			rowFilterAction = source.rowFilterAction;
			rowSelectorHeaderStyle = source.rowSelectorHeaderStyle;
			rowSelectorNumberStyle = source.rowSelectorNumberStyle;
			selectTypeCell = source.selectTypeCell;
			selectTypeCol = source.selectTypeCol;
			selectTypeRow = source.selectTypeRow;
			specialRowSeparator = source.specialRowSeparator;
			fixedCellAppearance = source.fixedCellAppearance;
			fixedHeaderAppearance = source.fixedHeaderAppearance;
			fixedRowCellAppearance = source.fixedRowCellAppearance;
			groupByRowAppearance = source.groupByRowAppearance;
			headerAppearance = source.headerAppearance;
			rowAlternateAppearance = source.rowAlternateAppearance;
			rowAppearance = source.rowAppearance;
			specialRowSeparatorAppearance = source.specialRowSeparatorAppearance;
		}

		public AllowAddNew AllowAddNew { get => allowAddNew; set => Set(ref allowAddNew, value); }
		public DefaultableBoolean AllowDelete { get => allowDelete; set => Set(ref allowDelete, value); }
		public DefaultableBoolean AllowGroupBy { get => allowGroupBy; set => Set(ref allowGroupBy, value); }
		public DefaultableBoolean AllowRowFiltering { get => allowRowFiltering; set => Set(ref allowRowFiltering, value); }
		public DefaultableBoolean AllowUpdate { get => allowUpdate; set => Set(ref allowUpdate, value); }
		public CellClickAction CellClickAction { get => cellClickAction; set => Set(ref cellClickAction, value); }
		public DefaultableBoolean CellMultiLine { get => cellMultiLine; set => Set(ref cellMultiLine, value); }
		public ColumnAutoSizeMode ColumnAutoSizeMode { get => columnAutoSizeMode; set => Set(ref columnAutoSizeMode, value); }
		public FilterUIType FilterUIType { get => filterUIType; set => Set(ref filterUIType, value); }
		public FixedRowIndicator FixedRowIndicator { get => fixedRowIndicator; set => Set(ref fixedRowIndicator, value); }
		public HeaderClickAction HeaderClickAction { get => headerClickAction; set => Set(ref headerClickAction, value); }
		public RowFilterAction RowFilterAction { get => rowFilterAction; set => Set(ref rowFilterAction, value); }
		public RowSelectorHeaderStyle RowSelectorHeaderStyle { get => rowSelectorHeaderStyle; set => Set(ref rowSelectorHeaderStyle, value); }
		public RowSelectorNumberStyle RowSelectorNumberStyle { get => rowSelectorNumberStyle; set => Set(ref rowSelectorNumberStyle, value); }
		public DefaultableBoolean RowSelectors { get => rowSelectors; set => Set(ref rowSelectors, value); }
		public SelectType SelectTypeCell { get => selectTypeCell; set => Set(ref selectTypeCell, value); }
		public SelectType SelectTypeCol { get => selectTypeCol; set => Set(ref selectTypeCol, value); }
		public SelectType SelectTypeRow { get => selectTypeRow; set => Set(ref selectTypeRow, value); }
		public SpecialRowSeparator SpecialRowSeparator { get => specialRowSeparator; set => Set(ref specialRowSeparator, value); }

		/// <summary>
		/// These getters give null until an appearance is set, unlike Infragistics, which makes one
		/// on first read, so Override.RowAppearance.BackColor = ... throws here.
		/// </summary>
		public Appearance FixedCellAppearance { get => fixedCellAppearance; set => SetAppearance(ref fixedCellAppearance, value); }
		public Appearance FixedHeaderAppearance { get => fixedHeaderAppearance; set => SetAppearance(ref fixedHeaderAppearance, value); }
		public Appearance FixedRowCellAppearance { get => fixedRowCellAppearance; set => SetAppearance(ref fixedRowCellAppearance, value); }
		public Appearance GroupByRowAppearance { get => groupByRowAppearance; set => SetAppearance(ref groupByRowAppearance, value); }
		public Appearance HeaderAppearance { get => headerAppearance; set => SetAppearance(ref headerAppearance, value); }
		public Appearance RowAlternateAppearance { get => rowAlternateAppearance; set => SetAppearance(ref rowAlternateAppearance, value); }
		public Appearance RowAppearance { get => rowAppearance; set => SetAppearance(ref rowAppearance, value); }
		public Appearance SpecialRowSeparatorAppearance { get => specialRowSeparatorAppearance; set => SetAppearance(ref specialRowSeparatorAppearance, value); }
	}
}
