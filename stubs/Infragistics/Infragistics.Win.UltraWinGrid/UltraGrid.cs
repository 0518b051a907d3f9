// Stands in for Infragistics.Win.UltraWinGrid.UltraGrid: a grid bound to a list (a DataTable, DataView,
// a DataSet's first table, or any IListSource/IList), shown in a System.Windows.Forms.DataGridView. It
// holds the rows, columns and cells of the bound data in its DisplayLayout, sorts, filters and groups
// them, keeps the selection and the active row, follows changes of the bound list, and raises the
// events its callers handle. The group-by box shows above the rows in Outlook group-by view.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinGrid
{
	public class UltraGrid : Control, ISupportInitialize, UltraControlBase
	{
		readonly UltraGridLayout layout;
		readonly UltraGridView view;
		readonly GroupByBoxPanel groupByBox;
		object dataSource;
		string dataMember = string.Empty;
		IList list;
		IBindingList boundList;
		UltraGridRow activeRow;
		UltraGridFilterRow filterRow;
		List<UltraGridRow> display = new List<UltraGridRow>();
		int updateLevel;
		int initLevel;
		bool pendingRender;
		bool pendingSelection;
		Type pendingSelectionType;
		bool renderPosted;
		bool reloadPosted;

		public UltraGrid()
		{
			SetStyle(ControlStyles.Selectable, false);
			layout = new UltraGridLayout(this);
			Selected = new Selected(this);
			view = new UltraGridView(this);
			view.Dock = DockStyle.Fill;
			groupByBox = new GroupByBoxPanel(this);
			groupByBox.Dock = DockStyle.Top;
			groupByBox.Visible = false;
			Controls.Add(groupByBox);
			Controls.Add(view);
			view.BringToFront();
			ForwardEvents(view);
			ForwardEvents(groupByBox);
		}

		#region Events

		public event InitializeRowEventHandler InitializeRow;
		public event AfterSelectChangeEventHandler AfterSelectChange;
		public event BeforeSortChangeEventHandler BeforeSortChange;
		public event BandEventHandler AfterSortChange;
		public event AfterColPosChangedEventHandler AfterColPosChanged;
		public event BeforeRowFilterChangedEventHandler BeforeRowFilterChanged;
		public event AfterRowFilterChangedEventHandler AfterRowFilterChanged;
		public event BeforeColumnChooserDisplayedEventHandler BeforeColumnChooserDisplayed;

		#endregion

		#region Public members

		public UltraGridLayout DisplayLayout => layout;

		/// <summary>The bound object; setting it binds the grid anew (null empties it).</summary>
		public object DataSource
		{
			get => dataSource;
			set => SetDataBinding(value, dataMember);
		}

		/// <summary>The list of the DataSource to show (a DataSet's table name, or a property path).</summary>
		public string DataMember
		{
			get => dataMember;
			set => SetDataBinding(dataSource, value);
		}

		/// <summary>The rows of the first band.</summary>
		public RowsCollection Rows => layout.Rows;

		public Selected Selected { get; }

		/// <summary>The row holding the current cell (null for none).</summary>
		public UltraGridRow ActiveRow
		{
			get => activeRow;
			set
			{
				activeRow = value;
				if (value != null && value.DisplayIndex >= 0 && value.DisplayIndex < view.RowCount && !InvokeRequired)
					view.MakeCurrent(value.DisplayIndex);
			}
		}

		/// <summary>Binds the grid to <paramref name="dataSource"/>: makes its bands, columns and rows anew.</summary>
		public void SetDataBinding(object dataSource, string dataMember)
		{
			this.dataSource = dataSource;
			this.dataMember = dataMember ?? string.Empty;
			Bind();
		}

		/// <summary>Holds the display until EndUpdate; the changes made meanwhile show at once then.</summary>
		public void BeginUpdate()
		{
			updateLevel++;
		}

		public void EndUpdate()
		{
			if (updateLevel > 0 && --updateLevel == 0)
			{
				if (pendingRender)
					Render();
				if (pendingSelection)
				{
					pendingSelection = false;
					view.ShowSelection();
					RaiseAfterSelectChange(pendingSelectionType);
				}
			}
		}

		/// <summary>Raises BeforeColumnChooserDisplayed and, unless a handler cancels, shows the grid's own column chooser.</summary>
		public void ShowColumnChooser()
		{
			BeforeColumnChooserDisplayedEventArgs e = new BeforeColumnChooserDisplayedEventArgs();
			BeforeColumnChooserDisplayed?.Invoke(this, e);
			if (!e.Cancel && layout.Bands.Count != 0)
			{
				ColumnChooserDialog dialog = new ColumnChooserDialog(this);
				dialog.Show(FindForm());
			}
		}

		/// <summary>Gives the focus to the rows.</summary>
		public new bool Focus()
		{
			return view.Focus();
		}

		/// <summary>Shows the rows again (after Override settings such as the filter UI changed).</summary>
		public override void Refresh()
		{
			Render();
			base.Refresh();
		}

		void ISupportInitialize.BeginInit()
		{
			initLevel++;
		}

		void ISupportInitialize.EndInit()
		{
			if (initLevel > 0 && --initLevel == 0)
				OnLayoutChanged();
		}

		#endregion

		#region Binding

		/// <summary>The list a data source stands for (a DataSet's table, an IListSource's list, the member of it named).</summary>
		internal static IList ResolveList(object source, string member)
		{
			if (source == null)
				return null;
			if (source is DataSet set)
			{
				DataTable table = string.IsNullOrEmpty(member)
					? (set.Tables.Count != 0 ? set.Tables[0] : null)
					: set.Tables[member];
				return table?.DefaultView;
			}
			if (!string.IsNullOrEmpty(member))
				source = ListBindingHelper.GetList(source, member);
			if (source is IListSource listSource)
				source = listSource.GetList();
			if (source is IList sourceList)
				return sourceList;
			if (source is IEnumerable enumerable && !(source is string))
			{
				ArrayList items = new ArrayList();
				foreach (object item in enumerable)
					items.Add(item);
				return items;
			}
			return null;
		}

		static PropertyDescriptorCollection GetItemProperties(IList list, PropertyDescriptor[] accessors)
		{
			if (list is ITypedList typedList)
				return typedList.GetItemProperties(accessors);
			Type itemType = ListBindingHelper.GetListItemType(list);
			if ((itemType == null || itemType == typeof(object)) && list.Count != 0 && list[0] != null)
				return TypeDescriptor.GetProperties(list[0]);
			return TypeDescriptor.GetProperties(itemType ?? typeof(object));
		}

		static bool IsChildList(Type type)
		{
			return type != typeof(string) && !type.IsArray &&
				(typeof(IList).IsAssignableFrom(type) || typeof(IListSource).IsAssignableFrom(type));
		}

		void Bind()
		{
			if (boundList != null)
				boundList.ListChanged -= OnListChanged;
			boundList = null;
			Selected.Rows.Replace(new List<UltraGridRow>());
			Selected.Cells.Replace(new List<UltraGridCell>());
			Selected.Columns.Replace(new List<ColumnHeader>());
			activeRow = null;
			filterRow = null;
			layout.Bands.Clear();
			layout.Rows = new RowsCollection(null, null);

			list = ResolveList(dataSource, dataMember);
			if (list != null)
			{
				string key = list is ITypedList typedList ? typedList.GetListName(null) : dataMember;
				UltraGridBand band = CreateBand(key ?? string.Empty, null, GetItemProperties(list, null), new List<PropertyDescriptor>());
				RowsCollection rows = new RowsCollection(band, null);
				band.RegisterRows(rows);
				rows.Load(list);
				layout.Rows = rows;
				boundList = list as IBindingList;
				if (boundList != null)
					boundList.ListChanged += OnListChanged;
				OnRowsLoaded(rows);
			}
			view.BuildColumns();
			Render();
		}

		UltraGridBand CreateBand(string key, UltraGridBand parent, PropertyDescriptorCollection properties, List<PropertyDescriptor> accessors)
		{
			UltraGridBand band = new UltraGridBand(key, parent?.Index ?? -1);
			band.Index = layout.Bands.Count;
			band.ParentBand = parent;
			UltraGridBand template = layout.BandsSerializer.Find(band.Index);
			if (template != null)
				band.Override.CopyFrom(template.Override);
			band.Layout = layout;
			layout.Bands.Add(band);

			foreach (PropertyDescriptor property in properties)
			{
				if (IsChildList(property.PropertyType))
				{
					// A self-relation would nest without end: a few levels are shown.
					if (layout.ViewStyle == ViewStyle.MultiBand && accessors.Count < 4)
						band.ChildBandDescriptors.Add(property);
				}
				else
				{
					band.AddColumn(new UltraGridColumn(band, property, band.Columns.Count));
				}
			}

			foreach (PropertyDescriptor property in band.ChildBandDescriptors)
			{
				List<PropertyDescriptor> childAccessors = new List<PropertyDescriptor>(accessors) { property };
				PropertyDescriptorCollection childProperties = list is ITypedList typedList
					? typedList.GetItemProperties(childAccessors.ToArray())
					: TypeDescriptor.GetProperties(ListBindingHelper.GetListItemType(property.PropertyType));
				band.ChildBands.Add(CreateBand(property.Name, band, childProperties, childAccessors));
			}
			return band;
		}

		void OnListChanged(object sender, ListChangedEventArgs e)
		{
			if (InvokeRequired)
			{
				if (IsHandleCreated && !reloadPosted)
				{
					reloadPosted = true;
					BeginInvoke(new MethodInvoker(ReloadRows));
				}
				return;
			}
			switch (e.ListChangedType)
			{
				case ListChangedType.PropertyDescriptorAdded:
				case ListChangedType.PropertyDescriptorDeleted:
				case ListChangedType.PropertyDescriptorChanged:
					Bind();
					break;
				case ListChangedType.ItemChanged:
					foreach (UltraGridRow row in layout.Rows.DataRows)
					{
						if (row.ListIndex == e.NewIndex)
						{
							InitializeRow?.Invoke(this, new InitializeRowEventArgs(row, true));
							InvalidateRow(row);
						}
					}
					break;
				default:
					ReloadRows();
					break;
			}
		}

		/// <summary>Makes the rows anew from the bound list, keeping the bands, the selection and the active row.</summary>
		void ReloadRows()
		{
			reloadPosted = false;
			if (IsDisposed)
				return;
			if (layout.Bands.Count == 0 || list == null)
			{
				Bind();
				return;
			}
			object active = activeRow?.ListObject;
			List<object> selected = new List<object>();
			foreach (UltraGridRow row in Selected.Rows)
				selected.Add(row.ListObject);

			layout.Rows.Load(list);
			OnRowsLoaded(layout.Rows);

			activeRow = null;
			List<UltraGridRow> selectedRows = new List<UltraGridRow>();
			foreach (UltraGridRow row in layout.Rows.DataRows)
			{
				if (active != null && SameItem(row.ListObject, active))
					activeRow = row;
				if (selected.Exists(item => SameItem(row.ListObject, item)))
					selectedRows.Add(row);
			}
			bool changed = Selected.Rows.Replace(selectedRows) | Selected.Cells.Replace(new List<UltraGridCell>());
			Render();
			if (changed)
				RaiseAfterSelectChange(typeof(UltraGridRow));
		}

		static bool SameItem(object x, object y)
		{
			if (Equals(x, y))
				return true;
			return x is DataRowView viewX && y is DataRowView viewY && viewX.Row == viewY.Row;
		}

		internal void OnRowsLoaded(RowsCollection rows)
		{
			if (InitializeRow == null)
				return;
			foreach (UltraGridRow row in rows.DataRows)
				InitializeRow(this, new InitializeRowEventArgs(row, false));
		}

		#endregion

		#region Display

		internal UltraGridView View => view;

		/// <summary>The rows as shown, top to bottom (the filter row, fixed rows, then rows and open groups).</summary>
		internal List<UltraGridRow> DisplayRows => display;

		internal UltraGridFilterRow FilterRow => filterRow;

		internal UltraGridBand FirstBand => layout.Bands.Count != 0 ? layout.Bands[0] : null;

		internal bool IsInitializing => initLevel > 0;

		internal bool ShowsFilterRow
		{
			get
			{
				UltraGridBand band = FirstBand;
				return band != null && band.Resolve(o => o.AllowRowFiltering) == DefaultableBoolean.True &&
					band.Resolve(o => o.FilterUIType) == FilterUIType.FilterRow;
			}
		}

		internal bool ShowsFilterIcons
		{
			get
			{
				UltraGridBand band = FirstBand;
				return band != null && band.Resolve(o => o.AllowRowFiltering) == DefaultableBoolean.True &&
					band.Resolve(o => o.FilterUIType) != FilterUIType.FilterRow;
			}
		}

		/// <summary>Builds the list of shown rows and has the view show them.</summary>
		internal void Render()
		{
			if (updateLevel > 0 || initLevel > 0)
			{
				pendingRender = true;
				return;
			}
			pendingRender = false;
			foreach (UltraGridRow row in display)
				row.DisplayIndex = -1;

			List<UltraGridRow> rows = new List<UltraGridRow>();
			UltraGridBand band = FirstBand;
			if (band != null)
			{
				if (ShowsFilterRow)
				{
					if (filterRow == null)
						filterRow = new UltraGridFilterRow(band, layout.Rows);
					rows.Add(filterRow);
				}
				RowFilterAction filterAction = band.Resolve(o => o.RowFilterAction);
				bool hideFilteredOut = filterAction == RowFilterAction.Default || filterAction == RowFilterAction.HideFilteredOutRows;
				foreach (UltraGridRow row in layout.Rows.FixedRows)
					if (!(hideFilteredOut && row.IsFilteredOut))
						rows.Add(row);
				AddRows(rows, layout.Rows, hideFilteredOut);
			}
			for (int index = 0; index < rows.Count; index++)
				rows[index].DisplayIndex = index;
			display = rows;

			groupByBox.Visible = layout.ViewStyleBand == ViewStyleBand.OutlookGroupBy;
			groupByBox.UpdateBox();
			view.ShowRows(display.Count);
		}

		void AddRows(List<UltraGridRow> rows, RowsCollection source, bool hideFilteredOut)
		{
			FixedRowsCollection fixedRows = source.ParentRow == null ? source.FixedRows : null;
			foreach (UltraGridRow row in source)
			{
				if (hideFilteredOut && row.IsFilteredOut)
					continue;
				if (fixedRows != null && fixedRows.Contains(row))
					continue;
				rows.Add(row);
				if (row is UltraGridGroupByRow groupRow && groupRow.Expanded)
					AddRows(rows, groupRow.Rows, hideFilteredOut);
			}
		}

		/// <summary>Called when Override, appearance or view settings changed: shows the grid again soon.</summary>
		internal void OnLayoutChanged()
		{
			if (initLevel > 0)
				return;
			if (!IsHandleCreated)
			{
				view.ApplySettings();
				Render();
				return;
			}
			if (!renderPosted)
			{
				renderPosted = true;
				BeginInvoke(new MethodInvoker(() =>
				{
					renderPosted = false;
					if (IsDisposed)
						return;
					view.ApplySettings();
					Render();
				}));
			}
		}

		internal void OnColumnsChanged(UltraGridBand band, bool structure)
		{
			if (band != FirstBand || InvokeRequired)
				return;
			if (structure)
			{
				view.SyncColumns();
				Render();
			}
			else
			{
				view.UpdateHeaders();
			}
		}

		internal void OnRowsChanged()
		{
			if (InvokeRequired)
			{
				if (IsHandleCreated)
					BeginInvoke(new MethodInvoker(Render));
				return;
			}
			Render();
		}

		internal void InvalidateRow(UltraGridRow row)
		{
			if (row.DisplayIndex >= 0 && row.DisplayIndex < view.RowCount && !InvokeRequired)
				view.InvalidateRow(row.DisplayIndex);
		}

		/// <summary>The group-by box in screen coordinates (empty while it is hidden).</summary>
		internal Rectangle GroupByBoxBounds => groupByBox.Visible ? groupByBox.RectangleToScreen(groupByBox.ClientRectangle) : Rectangle.Empty;

		internal void ScrollToFirstColumn()
		{
			view.HorizontalScrollingOffset = 0;
		}

		internal void ScrollToFirstRow()
		{
			if (view.RowCount != 0)
				view.FirstDisplayedScrollingRowIndex = 0;
		}

		internal void SetActiveRowFromView(UltraGridRow row)
		{
			activeRow = row;
		}

		#endregion

		#region Selection, sorting, filtering, grouping (from the user or the code)

		internal void OnSelectionChangedByCode(Type type)
		{
			if (updateLevel > 0)
			{
				pendingSelection = true;
				pendingSelectionType = type;
				return;
			}
			if (!InvokeRequired)
				view.ShowSelection();
			RaiseAfterSelectChange(type);
		}

		internal void RaiseAfterSelectChange(Type type)
		{
			AfterSelectChange?.Invoke(this, new AfterSelectChangeEventArgs(type));
		}

		/// <summary>Sorts the band by <paramref name="column"/> as a header click asks, with BeforeSortChange and AfterSortChange.</summary>
		internal void SortByUser(UltraGridColumn column, bool add)
		{
			UltraGridBand band = column.Band;
			BeforeSortChangeEventArgs e = new BeforeSortChangeEventArgs(band);
			BeforeSortChange?.Invoke(this, e);
			if (e.Cancel)
				return;
			SortIndicator direction = column.SortIndicator == SortIndicator.Ascending ? SortIndicator.Descending : SortIndicator.Ascending;
			band.SetSort(column, direction, add, column.IsGroupByColumn);
			band.RefreshRows();
			view.UpdateHeaders();
			Render();
			AfterSortChange?.Invoke(this, new BandEventArgs(band));
		}

		/// <summary>Groups the band by <paramref name="column"/> (or ungroups it), as the group-by box asks.</summary>
		internal void GroupByUser(UltraGridColumn column, bool groupBy)
		{
			UltraGridBand band = column.Band;
			if (groupBy && band.Resolve(o => o.AllowGroupBy) == DefaultableBoolean.False)
				return;
			BeforeSortChangeEventArgs e = new BeforeSortChangeEventArgs(band);
			BeforeSortChange?.Invoke(this, e);
			if (e.Cancel)
				return;
			SortIndicator direction = column.SortIndicator == SortIndicator.None ? SortIndicator.Ascending : column.SortIndicator;
			band.SetSort(column, groupBy ? direction : SortIndicator.None, true, groupBy);
			band.RefreshRows();
			view.UpdateHeaders();
			Render();
			AfterSortChange?.Invoke(this, new BandEventArgs(band));
		}

		/// <summary>Puts <paramref name="newFilter"/> in force for its column, with BeforeRowFilterChanged and AfterRowFilterChanged.</summary>
		internal bool ChangeFilterByUser(ColumnFilter newFilter)
		{
			BeforeRowFilterChangedEventArgs e = new BeforeRowFilterChangedEventArgs(newFilter);
			BeforeRowFilterChanged?.Invoke(this, e);
			if (e.Cancel)
				return false;
			UltraGridBand band = newFilter.Column.Band;
			band.ColumnFilters.Replace(newFilter);
			band.RefreshRows();
			view.UpdateHeaders();
			Render();
			AfterRowFilterChanged?.Invoke(this, new AfterRowFilterChangedEventArgs(band.ColumnFilters[newFilter.Column]));
			return true;
		}

		/// <summary>Raised when the user moved or sized columns.</summary>
		internal void RaiseAfterColPosChanged(ColumnHeader[] headers)
		{
			AfterColPosChanged?.Invoke(this, new AfterColPosChangedEventArgs(headers));
		}

		#endregion

		#region Events of the inner controls

		void ForwardEvents(Control child)
		{
			child.MouseDown += (s, e) => OnMouseDown(Translate(child, e));
			child.MouseUp += (s, e) => OnMouseUp(Translate(child, e));
			child.MouseMove += (s, e) => OnMouseMove(Translate(child, e));
			child.MouseClick += (s, e) => OnMouseClick(Translate(child, e));
			child.MouseDoubleClick += (s, e) => OnMouseDoubleClick(Translate(child, e));
			child.Click += (s, e) => OnClick(e);
			child.DoubleClick += (s, e) => OnDoubleClick(e);
			child.KeyDown += (s, e) => OnKeyDown(e);
			child.KeyUp += (s, e) => OnKeyUp(e);
			child.KeyPress += (s, e) => OnKeyPress(e);
			child.GotFocus += (s, e) => OnGotFocus(e);
			child.LostFocus += (s, e) => OnLostFocus(e);
		}

		static MouseEventArgs Translate(Control child, MouseEventArgs e)
		{
			return new MouseEventArgs(e.Button, e.Clicks, e.X + child.Left, e.Y + child.Top, e.Delta);
		}

		protected override void OnContextMenuStripChanged(EventArgs e)
		{
			view.ContextMenuStrip = ContextMenuStrip;
			groupByBox.ContextMenuStrip = ContextMenuStrip;
			base.OnContextMenuStripChanged(e);
		}

		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			view.ApplySettings();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && boundList != null)
			{
				boundList.ListChanged -= OnListChanged;
				boundList = null;
			}
			base.Dispose(disposing);
		}

		#endregion
	}
}
