// Stands in for Infragistics.Win.UltraWinGrid.UltraGridLayout: the grid's DisplayLayout: its bands and
// rows, the layout-wide override settings, the view style (plain or Outlook group-by), fixed headers,
// and Save/Load of the user's layout (column order, widths, hidden columns, sorting, grouping and
// filters) to and from a stream.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Infragistics.Win.UltraWinGrid
{
	public class UltraGridLayout
	{
		const string LayoutMark = "UltraGridLayout";
		const int LayoutVersion = 1;

		Appearance appearance;
		ViewStyle viewStyle = ViewStyle.MultiBand;
		ViewStyleBand viewStyleBand = ViewStyleBand.Vertical;
		bool useFixedHeaders;
		UltraGridUIElement uiElement;

		internal UltraGridLayout(UltraGrid grid)
		{
			Grid = grid;
			Override = new UltraGridOverride();
			Override.Changed += (s, e) => Grid.OnLayoutChanged();
			Bands = new BandsCollection();
			BandsSerializer = new BandsSerializer();
			GroupByBox = new GroupByBox(this);
			Rows = new RowsCollection(null, null);
		}

		public UltraGrid Grid { get; }

		/// <summary>The colours of the grid's background and border.</summary>
		public Appearance Appearance
		{
			get => appearance ?? (Appearance = new Appearance());
			set
			{
				if (appearance != null)
					appearance.Changed -= OnAppearanceChanged;
				appearance = value;
				if (appearance != null)
					appearance.Changed += OnAppearanceChanged;
				Grid.OnLayoutChanged();
			}
		}

		void OnAppearanceChanged(object sender, EventArgs e)
		{
			Grid.OnLayoutChanged();
		}

		public BandsSerializer BandsSerializer { get; }

		public BandsCollection Bands { get; }

		public GroupByBox GroupByBox { get; }

		/// <summary>When rows are made; this grid makes the rows of a list as it is bound in both cases.</summary>
		public LoadStyle LoadStyle { get; set; }

		/// <summary>How many column scroll regions the user may split the grid into; this grid shows one.</summary>
		public int MaxColScrollRegions { get; set; }

		/// <summary>How many row scroll regions the user may split the grid into; this grid shows one.</summary>
		public int MaxRowScrollRegions { get; set; }

		public UltraGridOverride Override { get; }

		public ScrollBounds ScrollBounds { get; set; }

		public ScrollStyle ScrollStyle { get; set; }

		/// <summary>SingleBand shows the first band only (child relations make no bands); takes effect at binding.</summary>
		public ViewStyle ViewStyle
		{
			get => viewStyle;
			set => viewStyle = value;
		}

		/// <summary>OutlookGroupBy groups the rows by the group-by columns and shows the group-by box.</summary>
		public ViewStyleBand ViewStyleBand
		{
			get => viewStyleBand;
			set
			{
				if (viewStyleBand == value)
					return;
				viewStyleBand = value;
				if (value != ViewStyleBand.OutlookGroupBy)
				{
					// The group-by columns stay sort columns of their bands.
					foreach (UltraGridBand band in Bands)
						foreach (UltraGridColumn column in band.GroupByColumns)
							column.IsGroupByColumn = false;
				}
				foreach (UltraGridBand band in Bands)
					band.RefreshRows();
				Grid.OnRowsChanged();
				Grid.OnLayoutChanged();
			}
		}

		/// <summary>When true, the column headers offer a pin that fixes the column at the left.</summary>
		public bool UseFixedHeaders
		{
			get => useFixedHeaders;
			set
			{
				if (useFixedHeaders != value)
				{
					useFixedHeaders = value;
					foreach (UltraGridBand band in Bands)
						band.OnColumnsChanged(true);
					if (Bands.Count == 0)
						Grid.OnLayoutChanged();
				}
			}
		}

		/// <summary>The rows of the first band (empty while nothing is bound).</summary>
		public RowsCollection Rows { get; internal set; }

		/// <summary>The element covering the grid, for finding what lies under a point.</summary>
		public UltraGridUIElement UIElement => uiElement ?? (uiElement = new UltraGridUIElement(Grid));

		/// <summary>Scrolls the grid back to its first column.</summary>
		public void ResetColScrollRegions()
		{
			Grid.ScrollToFirstColumn();
		}

		/// <summary>Scrolls the grid back to its first row.</summary>
		public void ResetRowScrollRegions()
		{
			Grid.ScrollToFirstRow();
		}

		/// <summary>Writes the layout (settings, and per band the columns, sorting, grouping and filters) to <paramref name="stream"/>.</summary>
		public void Save(Stream stream)
		{
			using (BinaryWriter writer = new BinaryWriter(stream, Encoding.UTF8, true))
			{
				writer.Write(LayoutMark);
				writer.Write(LayoutVersion);
				writer.Write((int)viewStyleBand);
				writer.Write(useFixedHeaders);
				writer.Write((int)Override.AllowRowFiltering);
				writer.Write((int)Override.FilterUIType);
				writer.Write((int)Override.FixedRowIndicator);
				writer.Write((int)Override.HeaderClickAction);
				writer.Write(Bands.Count);
				foreach (UltraGridBand band in Bands)
				{
					writer.Write(band.Key ?? string.Empty);
					writer.Write(band.OrderedColumns.Count);
					foreach (UltraGridColumn column in band.OrderedColumns)
					{
						writer.Write(column.Key);
						writer.Write(column.Header.Caption);
						writer.Write(column.Hidden);
						writer.Write(column.Width);
						writer.Write(column.Header.Fixed);
					}
					writer.Write(band.SortedColumns.Count);
					foreach (UltraGridColumn column in band.SortedColumns)
					{
						writer.Write(column.Key);
						writer.Write((int)column.SortIndicator);
						writer.Write(column.IsGroupByColumn);
					}
					writer.Write((int)band.ColumnFilters.LogicalOperator);
					List<ColumnFilter> filters = new List<ColumnFilter>();
					foreach (ColumnFilter filter in band.ColumnFilters)
						if (filter.FilterConditions.Count != 0)
							filters.Add(filter);
					writer.Write(filters.Count);
					foreach (ColumnFilter filter in filters)
					{
						writer.Write(filter.Column.Key);
						writer.Write((int)filter.LogicalOperator);
						writer.Write(filter.FilterConditions.Count);
						foreach (FilterCondition condition in filter.FilterConditions)
						{
							writer.Write((int)condition.ComparisionOperator);
							bool blank = condition.CompareValue == null || condition.CompareValue is DBNull;
							writer.Write(blank);
							if (!blank)
								writer.Write(condition.CompareValue as string ?? filter.Column.GetText(condition.CompareValue));
						}
					}
				}
			}
		}

		/// <summary>
		/// Reads a layout written by Save from <paramref name="stream"/> and applies it to the bands
		/// of the same keys (columns matched by key; those the layout does not name stay as they are).
		/// </summary>
		public void Load(Stream stream)
		{
			Grid.BeginUpdate();
			try
			{
				using (BinaryReader reader = new BinaryReader(stream, Encoding.UTF8, true))
				{
					if (reader.ReadString() != LayoutMark || reader.ReadInt32() != LayoutVersion)
						throw new InvalidDataException("The stream holds no grid layout.");
					ViewStyleBand loadedViewStyleBand = (ViewStyleBand)reader.ReadInt32();
					bool loadedUseFixedHeaders = reader.ReadBoolean();
					Override.AllowRowFiltering = (DefaultableBoolean)reader.ReadInt32();
					Override.FilterUIType = (FilterUIType)reader.ReadInt32();
					Override.FixedRowIndicator = (FixedRowIndicator)reader.ReadInt32();
					Override.HeaderClickAction = (HeaderClickAction)reader.ReadInt32();

					int bandCount = reader.ReadInt32();
					for (int b = 0; b < bandCount; b++)
					{
						string key = reader.ReadString();
						UltraGridBand band = null;
						foreach (UltraGridBand candidate in Bands)
							if (string.Equals(candidate.Key, key, StringComparison.OrdinalIgnoreCase))
								band = candidate;
						if (band == null && b < Bands.Count)
							band = Bands[b];
						LoadBand(reader, band);
					}

					useFixedHeaders = loadedUseFixedHeaders;
					viewStyleBand = loadedViewStyleBand;
				}
				foreach (UltraGridBand band in Bands)
				{
					band.RefreshRows();
					band.OnColumnsChanged(true);
				}
				Grid.OnRowsChanged();
			}
			finally
			{
				Grid.EndUpdate();
			}
		}

		static void LoadBand(BinaryReader reader, UltraGridBand band)
		{
			List<UltraGridColumn> order = new List<UltraGridColumn>();
			int columnCount = reader.ReadInt32();
			for (int c = 0; c < columnCount; c++)
			{
				string key = reader.ReadString();
				string caption = reader.ReadString();
				bool hidden = reader.ReadBoolean();
				int width = reader.ReadInt32();
				bool isFixed = reader.ReadBoolean();
				UltraGridColumn column = band?.Columns.Find(key);
				if (column == null)
					continue;
				order.Add(column);
				if (caption != column.Header.Caption)
					column.Header.Caption = caption;
				column.Hidden = hidden;
				column.Width = width;
				column.Header.Fixed = isFixed;
			}
			band?.SetOrder(order);

			band?.ClearSort();
			int sortCount = reader.ReadInt32();
			for (int s = 0; s < sortCount; s++)
			{
				string key = reader.ReadString();
				SortIndicator direction = (SortIndicator)reader.ReadInt32();
				bool groupBy = reader.ReadBoolean();
				UltraGridColumn column = band?.Columns.Find(key);
				if (column != null)
					band.SetSort(column, direction, true, groupBy);
			}

			FilterLogicalOperator bandOperator = (FilterLogicalOperator)reader.ReadInt32();
			List<ColumnFilter> filters = new List<ColumnFilter>();
			int filterCount = reader.ReadInt32();
			for (int f = 0; f < filterCount; f++)
			{
				string key = reader.ReadString();
				FilterLogicalOperator filterOperator = (FilterLogicalOperator)reader.ReadInt32();
				UltraGridColumn column = band?.Columns.Find(key);
				ColumnFilter filter = column != null ? band.ColumnFilters[column].Clone() : null;
				filter?.FilterConditions.Clear();
				if (filter != null)
					filter.LogicalOperator = filterOperator;
				int conditionCount = reader.ReadInt32();
				for (int i = 0; i < conditionCount; i++)
				{
					FilterComparisionOperator comparision = (FilterComparisionOperator)reader.ReadInt32();
					object value = reader.ReadBoolean() ? (object)DBNull.Value : reader.ReadString();
					filter?.FilterConditions.Add(comparision, value);
				}
				if (filter != null)
					filters.Add(filter);
			}
			if (band != null)
			{
				band.ColumnFilters.ClearAllFilters();
				band.ColumnFilters.LogicalOperator = bandOperator;
				foreach (ColumnFilter filter in filters)
					band.ColumnFilters.Replace(filter);
			}
		}
	}
}
