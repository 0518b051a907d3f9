// Part of the UltraWinToolbars stand-in (Infragistics NetAdvantage): watches the keys pressed in the application and
// hands a shortcut to the toolbars managers whose DockWithinContainer holds the focused control, innermost first.
using System.Collections.Generic;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinToolbars
{
	internal sealed class ToolbarShortcutFilter : IMessageFilter
	{
		private const int WM_KEYDOWN = 0x100;
		private const int WM_SYSKEYDOWN = 0x104;

		private static readonly ToolbarShortcutFilter Instance = new ToolbarShortcutFilter();
		private static readonly List<UltraToolbarsManager> Managers = new List<UltraToolbarsManager>();
		private static bool added;

		internal static void Register(UltraToolbarsManager manager)
		{
			if (!Managers.Contains(manager))
			{
				Managers.Add(manager);
			}
			if (!added)
			{
				Application.AddMessageFilter(Instance);
				added = true;
			}
		}

		internal static void Unregister(UltraToolbarsManager manager)
		{
			Managers.Remove(manager);
		}

		public bool PreFilterMessage(ref Message m)
		{
			if (WM_KEYDOWN != m.Msg && WM_SYSKEYDOWN != m.Msg)
			{
				return false;
			}
			Keys keys = ((Keys)(int)(long)m.WParam & Keys.KeyCode) | Control.ModifierKeys;
			return ProcessKey(Control.FromChildHandle(m.HWnd), keys);
		}

		/// <summary>Offers <paramref name="keys"/> to the managers of the containers around <paramref name="target"/>.</summary>
		internal static bool ProcessKey(Control target, Keys keys)
		{
			for (Control control = target; null != control; control = control.Parent)
			{
				foreach (UltraToolbarsManager manager in Managers.ToArray())
				{
					if (manager.DockWithinContainer == control && manager.ProcessShortcut(keys))
					{
						return true;
					}
				}
			}
			return false;
		}
	}
}
