// Stands in for Infragistics.Win.UltraWinToolbars.ToolbarSettings (Infragistics NetAdvantage): the settings of one
// toolbar (UltraToolbar.Settings) or the defaults of all toolbars of a manager (UltraToolbarsManager.ToolbarSettings).
// A toolbar's Default values fall back to the manager's.
namespace Infragistics.Win.UltraWinToolbars
{
	public class ToolbarSettings
	{
		private readonly UltraToolbarsManager manager;
		private readonly UltraToolbar toolbar;
		private DefaultableBoolean fillEntireRow = DefaultableBoolean.Default;
		private GrabHandleStyle grabHandleStyle = GrabHandleStyle.Default;
		private int paddingLeft = -1;

		internal ToolbarSettings(UltraToolbarsManager manager)
		{
			this.manager = manager;
		}

		internal ToolbarSettings(UltraToolbar toolbar)
		{
			this.toolbar = toolbar;
		}

		public DefaultableBoolean AllowHiding { get; set; } = DefaultableBoolean.Default;

		public DefaultableBoolean AllowFloating { get; set; } = DefaultableBoolean.Default;

		public DefaultableBoolean AllowCustomize { get; set; } = DefaultableBoolean.Default;

		public DefaultableBoolean AllowDockTop { get; set; } = DefaultableBoolean.Default;

		public DefaultableBoolean AllowDockBottom { get; set; } = DefaultableBoolean.Default;

		public DefaultableBoolean AllowDockLeft { get; set; } = DefaultableBoolean.Default;

		public DefaultableBoolean AllowDockRight { get; set; } = DefaultableBoolean.Default;

		public Appearance Appearance { get; set; }

		public ToolDisplayStyle ToolDisplayStyle { get; set; } = ToolDisplayStyle.Default;

		/// <summary>Whether the toolbar takes its whole row of the dock area.</summary>
		public DefaultableBoolean FillEntireRow
		{
			get { return this.fillEntireRow; }
			set { this.fillEntireRow = value; this.Invalidate(); }
		}

		public GrabHandleStyle GrabHandleStyle
		{
			get { return this.grabHandleStyle; }
			set { this.grabHandleStyle = value; this.Invalidate(); }
		}

		/// <summary>Space left of the first tool, in pixels; -1 for the default.</summary>
		public int PaddingLeft
		{
			get { return this.paddingLeft; }
			set { this.paddingLeft = value; this.Invalidate(); }
		}

		private UltraToolbarsManager Manager
		{
			get { return this.manager ?? this.toolbar?.ToolbarsManager; }
		}

		private ToolbarSettings Defaults
		{
			get { return null == this.toolbar ? null : this.Manager?.ToolbarSettings; }
		}

		internal bool FillEntireRowResolved
		{
			get
			{
				DefaultableBoolean value = this.fillEntireRow;
				if (DefaultableBoolean.Default == value && null != this.Defaults)
				{
					value = this.Defaults.fillEntireRow;
				}
				return DefaultableBoolean.True == value;
			}
		}

		internal GrabHandleStyle GrabHandleStyleResolved
		{
			get
			{
				GrabHandleStyle value = this.grabHandleStyle;
				if (GrabHandleStyle.Default == value && null != this.Defaults)
				{
					value = this.Defaults.grabHandleStyle;
				}
				return value;
			}
		}

		internal int PaddingLeftResolved
		{
			get
			{
				int value = this.paddingLeft;
				if (value < 0 && null != this.Defaults)
				{
					value = this.Defaults.paddingLeft;
				}
				return value < 0 ? 0 : value;
			}
		}

		private void Invalidate()
		{
			this.Manager?.InvalidateToolbars();
		}
	}
}
