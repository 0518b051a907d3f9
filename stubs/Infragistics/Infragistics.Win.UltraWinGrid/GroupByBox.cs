// Stands in for Infragistics.Win.UltraWinGrid.GroupByBox: the settings of the box above the grid that
// shows the group-by columns in Outlook group-by view (column headers are dropped on it to group).
using System.Drawing;

namespace Infragistics.Win.UltraWinGrid
{
	public class GroupByBox
	{
		readonly UltraGridLayout layout;
		Color buttonConnectorColor = SystemColors.ControlDark;
		GroupByBoxStyle style;

		internal GroupByBox(UltraGridLayout layout)
		{
			this.layout = layout;
		}

		/// <summary>The colour of the lines joining the buttons of the group-by columns.</summary>
		public Color ButtonConnectorColor
		{
			get => buttonConnectorColor;
			set
			{
				buttonConnectorColor = value;
				layout.Grid?.OnLayoutChanged();
			}
		}

		/// <summary>Compact draws a lower box than Full.</summary>
		public GroupByBoxStyle Style
		{
			get => style;
			set
			{
				style = value;
				layout.Grid?.OnLayoutChanged();
			}
		}
	}
}
