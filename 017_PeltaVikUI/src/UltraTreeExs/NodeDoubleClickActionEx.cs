using System;

namespace PeltaVik.UI.UltraTreeExs
{
	/// <summary>
	/// What an UltraTreeEx does when a node is double clicked. Default and NodeActivated leave it
	/// to the tree's own NodeDoubleClickAction. FireNodeDoubleClickedEvent raises
	/// UltraTreeEx.NodeDoubleClicked in its place; OpenItem, ExecuteJobProperties and
	/// ToggleExpansion do the same and say what the window's handler of that event does.
	/// </summary>
	public enum NodeDoubleClickActionEx
	{
		Default = 0,
		FireNodeDoubleClickedEvent = 1,
		/// <summary>The handler opens the item (a snippet, a script).</summary>
		OpenItem = FireNodeDoubleClickedEvent,
		/// <summary>The handler runs the item's own action (a package script opens).</summary>
		ExecuteJobProperties = FireNodeDoubleClickedEvent,
		/// <summary>The handler toggles the node's expansion.</summary>
		ToggleExpansion = FireNodeDoubleClickedEvent,
		/// <summary>The node is activated and the tree's own double-click action runs.</summary>
		NodeActivated = 2
	}
}
