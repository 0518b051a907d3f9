// Stands in for Infragistics.Win.UltraWinToolbars.UltraToolbar (Infragistics NetAdvantage): a toolbar of a toolbars
// manager, shown as a ToolStrip (a MenuStrip for the main menu bar) in the dock area of its DockedPosition.
using System.Drawing;

namespace Infragistics.Win.UltraWinToolbars
{
	public class UltraToolbar
	{
		private bool visible = true;
		private DockedPosition dockedPosition = DockedPosition.Top;
		private int dockedRow;
		private int dockedColumn;
		private bool isMainMenuBar;
		private string text;

		public UltraToolbar(string key)
		{
			this.Key = key;
			this.NonInheritedTools = new ToolsCollection(this);
			this.Settings = new ToolbarSettings(this);
		}

		public string Key { get; }

		public UltraToolbarsManager ToolbarsManager { get; internal set; }

		/// <summary>The tools placed on this toolbar.</summary>
		public ToolsCollection NonInheritedTools { get; }

		public ToolsCollection Tools
		{
			get { return this.NonInheritedTools; }
		}

		public ToolbarSettings Settings { get; }

		public string Text
		{
			get { return this.text ?? this.Key; }
			set { this.text = value; this.Invalidate(); }
		}

		public bool Visible
		{
			get { return this.visible; }
			set
			{
				if (this.visible != value)
				{
					this.visible = value;
					this.Invalidate();
				}
			}
		}

		public DockedPosition DockedPosition
		{
			get { return this.dockedPosition; }
			set { this.dockedPosition = value; this.Invalidate(); }
		}

		public int DockedRow
		{
			get { return this.dockedRow; }
			set { this.dockedRow = value; this.Invalidate(); }
		}

		public int DockedColumn
		{
			get { return this.dockedColumn; }
			set { this.dockedColumn = value; this.Invalidate(); }
		}

		public bool IsMainMenuBar
		{
			get { return this.isMainMenuBar; }
			set { this.isMainMenuBar = value; this.Invalidate(); }
		}

		public bool ShowInToolbarList { get; set; } = true;

		public Point FloatingLocation { get; set; }

		public Size FloatingSize { get; set; }

		/// <summary>Docks the toolbar at <paramref name="position"/>, in row <paramref name="row"/> at place <paramref name="column"/>.</summary>
		public void Reposition(DockedPosition position, int row, int column)
		{
			this.dockedPosition = position;
			this.dockedRow = row;
			this.dockedColumn = column;
			this.Invalidate();
		}

		private void Invalidate()
		{
			this.ToolbarsManager?.InvalidateToolbars();
		}
	}
}
