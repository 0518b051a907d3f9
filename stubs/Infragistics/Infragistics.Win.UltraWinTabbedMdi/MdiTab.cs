// Stands in for Infragistics.Win.UltraWinTabbedMdi.MdiTab (Infragistics NetAdvantage): the tab of one MDI child form in
// a tab group of the tabbed MDI manager.
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinTabbedMdi
{
	public class MdiTab
	{
		internal MdiTab(UltraTabbedMdiManager manager, Form form)
		{
			this.Manager = manager;
			this.Form = form;
			this.Settings = new MdiTabSettings(this);
		}

		public Form Form { get; }

		public UltraTabbedMdiManager Manager { get; }

		public MdiTabGroup TabGroup { get; internal set; }

		public MdiTabSettings Settings { get; }

		public string Text
		{
			get { return this.Form.Text; }
		}

		public bool IsActive
		{
			get { return this.Manager.ActiveTab == this; }
		}

		/// <summary>The tab's button in the tab strip.</summary>
		internal ToolStripButton Button { get; set; }

		/// <summary>Scrolls the tab strip so this tab can be seen: a tab pushed into the overflow moves to the front.</summary>
		public void EnsureTabInView()
		{
			ToolStripButton button = this.Button;
			if (null != button && button.IsOnOverflow && null != this.TabGroup)
			{
				this.TabGroup.Tabs.Remove(this);
				this.TabGroup.Tabs.Insert(0, this);
				this.Manager.Arrange();
				this.Manager.RaiseTabGroupScrolled(this.TabGroup);
			}
		}

		/// <summary>Moves the tab into a new group at <paramref name="position"/>.</summary>
		public void MoveToNewGroup(MdiTabGroupPosition position)
		{
			this.Manager.MoveTab(this, position, true);
		}

		/// <summary>Moves the tab into the existing group at <paramref name="position"/>.</summary>
		public void MoveToGroup(MdiTabGroupPosition position)
		{
			this.Manager.MoveTab(this, position, false);
		}

		public void Activate()
		{
			this.Form.Activate();
		}

		public void Close()
		{
			this.Form.Close();
		}

		internal void Refresh()
		{
			ToolStripButton button = this.Button;
			if (null != button)
			{
				button.Text = this.Form.Text;
				button.Image = this.Settings.TabAppearance.Image as Image;
			}
		}
	}
}
