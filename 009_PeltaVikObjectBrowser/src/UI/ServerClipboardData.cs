using System;
using System.Collections.Generic;
using PeltaVik.ObjectBrowser.MsSql;

namespace PeltaVik.ObjectBrowser.UI
{
	/// <summary>
	/// The object browser's servers and server groups cut or copied to the clipboard, kept as
	/// CombineServerInfo entries (connection and nested groups, as the saved server list keeps
	/// them) so that pasting adds new servers and groups.
	/// </summary>
	[Serializable]
	public class ServerClipboardData
	{
		private readonly List<CombineServerInfo> items = new List<CombineServerInfo>();

		/// <summary>
		/// Adds the node's server or group (with what it holds); other nodes, or none, add nothing.
		/// </summary>
		public void AddNode(ObjectBrowserTreeNodeEx node)
		{
			ObjectBase objectBase = node?.ObjectBase;
			if (objectBase is Server)
			{
				items.Add(CombineServerInfo.Create((Server)objectBase));
			}
			else if (objectBase is CombineGroup)
			{
				items.Add(CombineServerInfo.Create((CombineGroup)objectBase));
			}
			else if (objectBase is RegisteredServerGroup2005)
			{
				items.Add(CombineServerInfo.Create((RegisteredServerGroup2005)objectBase));
			}
			else if (objectBase is RegisteredServerGroup)
			{
				items.Add(CombineServerInfo.Create((RegisteredServerGroup)objectBase));
			}
		}

		/// <summary>
		/// The entries in the order their nodes were added.
		/// </summary>
		public List<CombineServerInfo> Items
		{
			get { return items; }
		}
	}
}
