// Stands in for Infragistics.Win.UltraWinDock.DockablePaneBase (Infragistics NetAdvantage): what dock areas and control
// panes share: an id, a text and a size.
using System;
using System.Drawing;

namespace Infragistics.Win.UltraWinDock
{
	public abstract class DockablePaneBase
	{
		private string text = string.Empty;

		protected DockablePaneBase(Guid id)
		{
			this.Id = id;
			this.Settings = new PaneSettings();
		}

		public Guid Id { get; }

		public string Key { get; set; } = string.Empty;

		public string Text
		{
			get { return this.text; }
			set { this.text = value ?? string.Empty; this.Manager?.Invalidate(); }
		}

		public PaneSettings Settings { get; }

		public virtual Size Size { get; set; }

		public UltraDockManager Manager { get; internal set; }
	}
}
