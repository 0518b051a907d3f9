// Stands in for Infragistics.Win.UltraWinToolbars.InstanceProps (Infragistics NetAdvantage): the properties of one
// placement of a tool on a toolbar or menu (separator before it, visibility there).
namespace Infragistics.Win.UltraWinToolbars
{
	public class InstanceProps
	{
		private readonly ToolBase owner;
		private bool isFirstInGroup;
		private DefaultableBoolean visible = DefaultableBoolean.Default;

		internal InstanceProps(ToolBase owner)
		{
			this.owner = owner;
		}

		/// <summary>Draws a separator before this tool when tools precede it.</summary>
		public bool IsFirstInGroup
		{
			get { return this.isFirstInGroup; }
			set
			{
				if (this.isFirstInGroup != value)
				{
					this.isFirstInGroup = value;
					this.owner.OnInstanceChanged();
				}
			}
		}

		/// <summary>False hides this placement only; Default follows SharedProps.Visible.</summary>
		public DefaultableBoolean Visible
		{
			get { return this.visible; }
			set
			{
				if (this.visible != value)
				{
					this.visible = value;
					this.owner.OnInstanceChanged();
				}
			}
		}
	}
}
