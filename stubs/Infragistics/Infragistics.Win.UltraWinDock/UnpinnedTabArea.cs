// Stands in for Infragistics.Win.UltraWinDock.UnpinnedTabArea (Infragistics NetAdvantage): the strip along a side of
// the host holding a tab for each unpinned pane of that side; clicking a tab flies its pane out (or back in).
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinDock
{
	public class UnpinnedTabArea : Panel
	{
		private const int Thickness = 22;

		public UltraDockManager Owner { get; set; }

		/// <summary>Shows a tab button per pane; the strip takes no room when there are none.</summary>
		internal void SetPanes(IList<DockableControlPane> panes)
		{
			this.SuspendLayout();
			foreach (Control child in new List<Control>(ToArray(this.Controls)))
			{
				this.Controls.Remove(child);
				child.Dispose();
			}
			bool vertical = DockStyle.Left == this.Dock || DockStyle.Right == this.Dock;
			// Docked children are laid out from the last one added, so the buttons go in reverse.
			for (int i = panes.Count - 1; i >= 0; i--)
			{
				DockableControlPane pane = panes[i];
				Button tab = new Button();
				tab.Text = pane.Text;
				tab.Tag = pane;
				tab.TabStop = false;
				tab.FlatStyle = FlatStyle.Flat;
				tab.Image = pane.Settings.Appearance?.Image as Image;
				tab.TextImageRelation = TextImageRelation.ImageBeforeText;
				if (vertical)
				{
					tab.Dock = DockStyle.Top;
					tab.Height = 24 + TextRenderer.MeasureText(pane.Text, this.Font).Width;
				}
				else
				{
					tab.Dock = DockStyle.Left;
					tab.Width = 24 + TextRenderer.MeasureText(pane.Text, this.Font).Width;
				}
				tab.Click += (sender, e) => this.Owner?.OnUnpinnedTabClick(pane);
				this.Controls.Add(tab);
			}
			int size = 0 == panes.Count ? 0 : Thickness;
			if (vertical)
			{
				this.Width = size;
			}
			else
			{
				this.Height = size;
			}
			this.ResumeLayout(true);
		}

		private static Control[] ToArray(ControlCollection controls)
		{
			Control[] array = new Control[controls.Count];
			controls.CopyTo(array, 0);
			return array;
		}
	}
}
