// Stands in for Infragistics.Win.UltraWinStatusBar.UltraStatusBar: a status bar (on
// System.Windows.Forms.StatusStrip) of keyed panels (Panels), each showing text with an image and
// tooltip, a control, or the date or time.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinStatusBar
{
	public partial class UltraStatusBar : StatusStrip, ISupportInitialize
	{
		readonly StatusPanelsCollection panels;
		readonly Dictionary<UltraStatusPanel, ToolStripItem> items = new Dictionary<UltraStatusPanel, ToolStripItem>();
		Timer clock;
		AppearanceBase panelAppearance;

		public UltraStatusBar()
		{
			panels = new StatusPanelsCollection(this);
			ShowItemToolTips = true;
			SizingGrip = false;
			// Keeps the height its designer gives it (Mono's table layout would size a StatusStrip to its items stacked).
			AutoSize = false;
			// Takes its form's font, as the control does (a StatusStrip starts with the menu font, larger under Mono,
			// and the panels' texts outgrew their widths).
			ResetFont();
		}

		/// <summary>Controls added by the designer are shown by the panels that name them (Control style).</summary>
		protected override ControlCollection CreateControlsInstance() => new ControlCollection(this);

		public StatusPanelsCollection Panels => panels;

		public ViewStyle ViewStyle { get; set; }

		/// <summary>Whether panel texts break into more lines (the panels' WrapText comes first).</summary>
		public bool WrapText { get; set; } = true;

		/// <summary>The appearance all panels start from.</summary>
		public AppearanceBase PanelAppearance
		{
			get
			{
				if (panelAppearance == null)
					PanelAppearance = new Appearance();
				return panelAppearance;
			}
			set
			{
				panelAppearance = value;
				if (panelAppearance != null)
					panelAppearance.Changed += (s, e) => UpdateAll();
				UpdateAll();
			}
		}

		void UpdateAll()
		{
			foreach (UltraStatusPanel panel in panels)
				UpdatePanel(panel);
		}

		internal void OnPanelAdded(UltraStatusPanel panel)
		{
			panel.Changed += Panel_Changed;
			UpdatePanel(panel);
		}

		void Panel_Changed(object sender, EventArgs e)
		{
			UpdatePanel((UltraStatusPanel)sender);
		}

		/// <summary>Makes the panel's ToolStripItem show what the panel holds now.</summary>
		void UpdatePanel(UltraStatusPanel panel)
		{
			items.TryGetValue(panel, out ToolStripItem item);
			bool wantsHost = panel.ShowsControl;
			if (item != null && (item is ToolStripControlHost) != wantsHost
				|| item is ToolStripControlHost host && host.Control != panel.Control)
			{
				Items.Remove(item);
				item.Dispose();
				item = null;
			}
			if (item == null)
			{
				item = wantsHost ? new ToolStripControlHost(panel.Control) : (ToolStripItem)new ToolStripStatusLabel();
				items[panel] = item;
				Items.Insert(Math.Min(Items.Count, panels.IndexOf(panel)), item);
			}
			item.Name = panel.Key;
			item.Visible = panel.Visible;
			item.ToolTipText = panel.ToolTipText;
			item.AutoSize = panel.SizingMode == PanelSizingMode.Automatic || panel.SizingMode == PanelSizingMode.Default && !wantsHost;
			if (!item.AutoSize)
				item.Width = Math.Max(panel.Width, panel.MinWidth);
			if (item is ToolStripStatusLabel label)
			{
				label.Spring = panel.SizingMode == PanelSizingMode.Spring;
				label.Text = panel.DisplayText;
				label.TextAlign = ContentAlignment.MiddleLeft;
				label.ImageAlign = ContentAlignment.MiddleLeft;
				label.BorderSides = ToolStripStatusLabelBorderSides.None;
				AppearanceBase appearance = panel.HasAppearance ? panel.Appearance : panelAppearance;
				Image image = panel.HasAppearance ? panel.Appearance.ResolveImage(ImageList) : null;
				if (image == null && panelAppearance != null)
					image = panelAppearance.ResolveImage(ImageList);
				label.Image = image;
				if (appearance != null)
				{
					label.TextAlign = appearance.ResolveTextAlign(ContentAlignment.MiddleLeft);
					label.ForeColor = appearance.ForeColor.IsEmpty ? ForeColor : appearance.ForeColor;
					if (!appearance.BackColor.IsEmpty)
						label.BackColor = appearance.BackColor;
					label.Font = appearance.ResolveFont(Font);
				}
				if (!item.AutoSize && panel.MinWidth > 0 && label.Spring)
					label.Width = Math.Max(label.Width, panel.MinWidth);
			}
			if (panel.Style == PanelStyle.Date || panel.Style == PanelStyle.Time)
				StartClock();
		}

		/// <summary>Keeps the Date and Time panels current.</summary>
		void StartClock()
		{
			if (clock != null)
				return;
			clock = new Timer { Interval = 1000 };
			clock.Tick += (s, e) =>
			{
				foreach (UltraStatusPanel panel in panels)
					if ((panel.Style == PanelStyle.Date || panel.Style == PanelStyle.Time) && items.TryGetValue(panel, out ToolStripItem item))
						item.Text = panel.DisplayText;
			};
			clock.Start();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				clock?.Dispose();
			base.Dispose(disposing);
		}

		void ISupportInitialize.BeginInit()
		{
			SuspendLayout();
		}

		void ISupportInitialize.EndInit()
		{
			UpdateAll();
			ResumeLayout();
		}
	}
}
