// Stands in for Infragistics.Win.UltraWinStatusBar.UltraStatusPanel: a panel of an UltraStatusBar,
// found by Key, showing its text, a control, or the date or time; shown as a ToolStripStatusLabel
// (or a ToolStripControlHost for a control) of the StatusStrip.
using System;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinStatusBar
{
	public partial class UltraStatusPanel : Infragistics.Shared.KeyedSubObjectBase
	{
		string text = string.Empty, toolTipText;
		bool visible = true;
		int width = 100, minWidth;
		PanelSizingMode sizingMode;
		PanelStyle style;
		DefaultableBoolean wrapText;
		Control control;
		AppearanceBase appearance;
		DateTime shownAt = DateTime.Now;

		/// <summary>Raised when a setting changed, so the status bar shows the panel anew.</summary>
		internal event EventHandler Changed;

		void Set<T>(ref T field, T value)
		{
			field = value;
			Changed?.Invoke(this, EventArgs.Empty);
		}

		public string Text { get => text; set => Set(ref text, value ?? string.Empty); }
		public string ToolTipText { get => toolTipText; set => Set(ref toolTipText, value); }
		public bool Visible { get => visible; set => Set(ref visible, value); }
		public int Width { get => width; set => Set(ref width, value); }
		public int MinWidth { get => minWidth; set => Set(ref minWidth, value); }
		public PanelSizingMode SizingMode { get => sizingMode; set => Set(ref sizingMode, value); }
		public DefaultableBoolean WrapText { get => wrapText; set => Set(ref wrapText, value); }

		public PanelStyle Style
		{
			get => style;
			set
			{
				shownAt = DateTime.Now;
				Set(ref style, value);
			}
		}

		/// <summary>The control shown in the panel (for the Control and ControlContainer styles).</summary>
		public Control Control { get => control; set => Set(ref control, value); }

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
					appearance.Changed += (s, e) => Changed?.Invoke(this, EventArgs.Empty);
				Changed?.Invoke(this, EventArgs.Empty);
			}
		}

		internal bool HasAppearance => appearance != null;

		internal bool ShowsControl => control != null && (style == PanelStyle.Control || style == PanelStyle.ControlContainer);

		/// <summary>What the panel shows as text now (the date or time for those styles).</summary>
		internal string DisplayText
		{
			get
			{
				switch (style)
				{
					case PanelStyle.Date: return DateTime.Now.ToShortDateString();
					case PanelStyle.Time: return DateTime.Now.ToShortTimeString();
					case PanelStyle.StaticDate: return shownAt.ToShortDateString();
					case PanelStyle.StaticTime: return shownAt.ToShortTimeString();
					default: return text;
				}
			}
		}
	}
}
