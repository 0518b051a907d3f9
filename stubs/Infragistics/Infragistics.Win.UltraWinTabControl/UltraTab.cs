// Stands in for Infragistics.Win.UltraWinTabControl.UltraTab: a tab of an UltraTabControl, found by
// Key, with its text, appearance (image) and page of controls (TabPage).
using System;

namespace Infragistics.Win.UltraWinTabControl
{
	public partial class UltraTab : Infragistics.Shared.KeyedSubObjectBase
	{
		string text = string.Empty;
		UltraTabPageControl tabPage;
		AppearanceBase appearance;

		internal event EventHandler Changed;

		void OnChanged() => Changed?.Invoke(this, EventArgs.Empty);

		public string Text { get => text; set { text = value ?? string.Empty; OnChanged(); } }

		public UltraTabPageControl TabPage
		{
			get => tabPage;
			set
			{
				if (tabPage != null)
					tabPage.Tab = null;
				tabPage = value;
				if (tabPage != null)
					tabPage.Tab = this;
				OnChanged();
			}
		}

		public AppearanceBase Appearance
		{
			get
			{
				if (appearance == null)
					Appearance = new Appearance();
				return appearance;
			}
			set
			{
				appearance = value;
				if (appearance != null)
					appearance.Changed += (s, e) => OnChanged();
				OnChanged();
			}
		}

		internal bool HasAppearance => appearance != null;

		/// <summary>The control showing the tab (null while in none).</summary>
		internal UltraTabControl TabControl { get; set; }

		/// <summary>The tab's position, -1 while in no control.</summary>
		internal int Index => TabControl == null ? -1 : TabControl.Tabs.IndexOf(this);
	}
}
