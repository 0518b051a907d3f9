// Stands in for Infragistics.Win.UltraWinToolbars.SharedProps (Infragistics NetAdvantage): the properties shared by
// every instance of a tool key in one toolbars manager (caption, image, enabled, shortcut...). A change shows at once
// in every menu item and toolbar button of that key.
using System.Collections.Generic;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinToolbars
{
	public class SharedProps
	{
		private readonly ToolBase owner;
		private string caption = string.Empty;
		private string toolTipText = string.Empty;
		private bool enabled = true;
		private bool visible = true;
		private Shortcut shortcut = Shortcut.None;
		private ToolDisplayStyle displayStyle = ToolDisplayStyle.Default;
		private bool spring;

		internal SharedProps(ToolBase owner)
		{
			this.owner = owner;
			this.AppearancesSmall = new ToolAppearances(this);
			this.AppearancesLarge = new ToolAppearances(this);
		}

		public string Caption
		{
			get { return this.caption; }
			set { this.caption = value ?? string.Empty; this.OnChanged(); }
		}

		public string Category { get; set; } = string.Empty;

		/// <summary>The name shown for the tool in customizing lists; falls back to the caption.</summary>
		public string CustomizerCaption { get; set; } = string.Empty;

		public bool Enabled
		{
			get { return this.enabled; }
			set
			{
				if (this.enabled != value)
				{
					this.enabled = value;
					this.OnChanged();
				}
			}
		}

		public bool Visible
		{
			get { return this.visible; }
			set
			{
				if (this.visible != value)
				{
					this.visible = value;
					this.owner.OnStructureChanged();
				}
			}
		}

		public Shortcut Shortcut
		{
			get { return this.shortcut; }
			set { this.shortcut = value; this.OnChanged(); }
		}

		public ToolDisplayStyle DisplayStyle
		{
			get { return this.displayStyle; }
			set { this.displayStyle = value; this.OnChanged(); }
		}

		public string ToolTipText
		{
			get { return this.toolTipText; }
			set { this.toolTipText = value ?? string.Empty; this.OnChanged(); }
		}

		/// <summary>Whether the tool stretches over the free width of its toolbar.</summary>
		public bool Spring
		{
			get { return this.spring; }
			set { this.spring = value; this.owner.OnStructureChanged(); }
		}

		public object Tag { get; set; }

		public ToolAppearances AppearancesSmall { get; }

		public ToolAppearances AppearancesLarge { get; }

		/// <summary>Every instance of this tool key: the manager's own tool and those on its toolbars and menus.</summary>
		public IEnumerable<ToolBase> ToolInstances
		{
			get { return this.owner.GetInstances(); }
		}

		public void ResetCaption()
		{
			this.Caption = string.Empty;
		}

		public void ResetToolTipText()
		{
			this.ToolTipText = string.Empty;
		}

		internal void OnChanged()
		{
			this.owner.RefreshItems();
		}
	}
}
