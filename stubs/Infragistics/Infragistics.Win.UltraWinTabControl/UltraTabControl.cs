// Stands in for Infragistics.Win.UltraWinTabControl.UltraTabControl: tabbed pages (on
// System.Windows.Forms.TabControl) described by UltraTabs (Tabs), each showing its
// UltraTabPageControl, plus a page of controls shared by all tabs (SharedControlsPage).
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinTabControl
{
	public partial class UltraTabControl : TabControl, ISupportInitialize
	{
		readonly UltraTabsCollection tabs;
		UltraTabSharedControlsPage sharedControlsPage;

		public UltraTabControl()
		{
			tabs = new UltraTabsCollection(this);
		}

		/// <summary>Takes the shared page aside (it is no tab); pages go in as the TabControl's.</summary>
		protected override Control.ControlCollection CreateControlsInstance() => new PagesCollection(this);

		sealed class PagesCollection : TabControl.ControlCollection
		{
			readonly UltraTabControl owner;

			internal PagesCollection(UltraTabControl owner)
				: base(owner)
			{
				this.owner = owner;
			}

			public override void Add(Control value)
			{
				if (value is UltraTabSharedControlsPage shared)
					owner.SharedControlsPage = shared;
				else
					base.Add(value);
			}
		}

		public UltraTabsCollection Tabs => tabs;

		/// <summary>The page whose controls show on every tab.</summary>
		public UltraTabSharedControlsPage SharedControlsPage
		{
			get => sharedControlsPage;
			set
			{
				sharedControlsPage = value;
				ShowSharedControls();
			}
		}

		internal void OnTabAdded(UltraTab tab)
		{
			tab.TabControl = this;
			tab.Changed += Tab_Changed;
			ShowTab(tab);
		}

		void Tab_Changed(object sender, EventArgs e) => ShowTab((UltraTab)sender);

		/// <summary>Puts the tab's page in its place among the TabPages, with the tab's text and image.</summary>
		void ShowTab(UltraTab tab)
		{
			UltraTabPageControl page = tab.TabPage;
			if (page == null)
				return;
			page.Text = tab.Text;
			if (tab.HasAppearance)
				page.ImageIndex = ImageIndexOf(tab.Appearance.Image);
			int index = 0;
			for (int i = 0; i < tab.Index; i++)
				if (tabs[i].TabPage != null && TabPages.Contains(tabs[i].TabPage))
					index++;
			if (TabPages.IndexOf(page) != index)
			{
				if (TabPages.Contains(page))
					TabPages.Remove(page);
				TabPages.Insert(Math.Min(index, TabPages.Count), page);
			}
		}

		int ImageIndexOf(object image)
		{
			switch (image)
			{
				case int index:
					return index;
				case string key:
					return ImageList == null ? -1 : ImageList.Images.IndexOfKey(key);
				case Image picture:
					if (ImageList == null)
						ImageList = new ImageList { ColorDepth = ColorDepth.Depth32Bit };
					string imageKey = "image:" + RuntimeHelpers.GetHashCode(picture);
					if (!ImageList.Images.ContainsKey(imageKey))
						ImageList.Images.Add(imageKey, picture);
					return ImageList.Images.IndexOfKey(imageKey);
				default:
					return -1;
			}
		}

		protected override void OnSelectedIndexChanged(EventArgs e)
		{
			ShowSharedControls();
			base.OnSelectedIndexChanged(e);
		}

		/// <summary>Moves the shared page onto the selected tab's page, behind its own controls.</summary>
		void ShowSharedControls()
		{
			if (sharedControlsPage == null || sharedControlsPage.Controls.Count == 0 || base.SelectedTab == null)
				return;
			if (sharedControlsPage.Parent != base.SelectedTab)
			{
				base.SelectedTab.Controls.Add(sharedControlsPage);
				sharedControlsPage.Dock = DockStyle.Fill;
				sharedControlsPage.SendToBack();
			}
		}

		void ISupportInitialize.BeginInit()
		{
		}

		void ISupportInitialize.EndInit()
		{
			foreach (UltraTab tab in tabs)
				ShowTab(tab);
			ShowSharedControls();
		}
	}
}
