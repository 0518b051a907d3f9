using System;

namespace PeltaVik.UI.UltraTreeExs
{
	/// <summary>
	/// What an UltraTreeEx does when a node is double clicked. Default leaves it to the tree's own
	/// NodeDoubleClickAction. Every other value raises UltraTreeEx.NodeDoubleClicked in its place;
	/// the named values say what the window's handler of that event does with the node.
	/// </summary>
	public enum NodeDoubleClickActionEx
	{
		Default = 0,
		FireNodeDoubleClickedEvent = 1,
		/// <summary>The handler opens the item (a snippet, a script).</summary>
		OpenItem = FireNodeDoubleClickedEvent,
		/// <summary>The handler shows the properties of the item's job.</summary>
		ExecuteJobProperties = FireNodeDoubleClickedEvent,
		/// <summary>The handler toggles the node's expansion.</summary>
		ToggleExpansion = FireNodeDoubleClickedEvent,
		/// <summary>The handler acts on the activated node.</summary>
		NodeActivated = FireNodeDoubleClickedEvent
	}
}
