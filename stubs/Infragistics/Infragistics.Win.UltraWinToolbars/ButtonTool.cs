// Stands in for Infragistics.Win.UltraWinToolbars.ButtonTool (Infragistics NetAdvantage): a command button, shown as a
// ToolStripButton on a toolbar and a ToolStripMenuItem in a menu; clicking it raises ToolClick with its key.
namespace Infragistics.Win.UltraWinToolbars
{
	public class ButtonTool : ToolBase
	{
		public ButtonTool(string key) : base(key)
		{
		}

		protected override ToolBase CreateInstanceCore()
		{
			return new ButtonTool(this.Key);
		}
	}
}
