// Stands in for Infragistics.Win.UltraWinToolTip.UltraToolTipInfo: the tooltip of one control: its
// text, title, icon and whether it shows.
using System;

namespace Infragistics.Win.UltraWinToolTip
{
	public partial class UltraToolTipInfo
	{
		string toolTipText, toolTipTitle;
		ToolTipImage toolTipImage;
		DefaultableBoolean enabled;

		public UltraToolTipInfo(string toolTipText, ToolTipImage toolTipImage, string toolTipTitle, DefaultableBoolean enabled)
		{
			this.toolTipText = toolTipText;
			this.toolTipImage = toolTipImage;
			this.toolTipTitle = toolTipTitle;
			this.enabled = enabled;
		}

		internal event EventHandler Changed;

		void Set<T>(ref T field, T value)
		{
			field = value;
			Changed?.Invoke(this, EventArgs.Empty);
		}

		public string ToolTipText { get => toolTipText; set => Set(ref toolTipText, value); }
		public string ToolTipTitle { get => toolTipTitle; set => Set(ref toolTipTitle, value); }
		public ToolTipImage ToolTipImage { get => toolTipImage; set => Set(ref toolTipImage, value); }

		/// <summary>False hides the tooltip; Default and True show it.</summary>
		internal DefaultableBoolean Enabled => enabled;
	}
}
