// Stands in for Infragistics.Win.UltraWinToolbars.ToolsCollection (Infragistics NetAdvantage): the tools of a toolbars
// manager (the root tools), of a toolbar or of a popup menu. A toolbar or menu takes instances of the manager's tools
// (AddTool/InsertTool by key, or AddRange of tool objects as the designer writes); removing a manager's tool removes its
// instances everywhere.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Infragistics.Win.UltraWinToolbars
{
	public class ToolsCollection : IEnumerable<ToolBase>
	{
		private readonly List<ToolBase> tools = new List<ToolBase>();

		internal ToolsCollection(object owner)
		{
			this.Owner = owner;
		}

		/// <summary>The UltraToolbarsManager, UltraToolbar or PopupMenuTool holding the tools.</summary>
		internal object Owner { get; }

		internal UltraToolbarsManager Manager
		{
			get
			{
				if (this.Owner is UltraToolbarsManager manager)
				{
					return manager;
				}
				if (this.Owner is UltraToolbar toolbar)
				{
					return toolbar.ToolbarsManager;
				}
				return (this.Owner as ToolBase)?.ToolbarsManager;
			}
		}

		private bool IsRoot
		{
			get { return this.Owner is UltraToolbarsManager; }
		}

		public int Count
		{
			get { return this.tools.Count; }
		}

		public ToolBase this[int index]
		{
			get { return this.tools[index]; }
		}

		public ToolBase this[string key]
		{
			get
			{
				ToolBase tool;
				if (!this.TryGetTool(key, out tool))
				{
					throw new KeyNotFoundException("No tool has the key '" + key + "'.");
				}
				return tool;
			}
		}

		internal bool TryGetTool(string key, out ToolBase tool)
		{
			tool = this.tools.Find(t => t.Key == key);
			return null != tool;
		}

		public bool Exists(string key)
		{
			ToolBase tool;
			return this.TryGetTool(key, out tool);
		}

		public bool Contains(ToolBase tool)
		{
			return this.tools.Contains(tool);
		}

		public int IndexOf(ToolBase tool)
		{
			return this.tools.IndexOf(tool);
		}

		public int IndexOf(string key)
		{
			return this.tools.FindIndex(t => t.Key == key);
		}

		public int Add(ToolBase tool)
		{
			this.Insert(this.tools.Count, tool);
			return this.tools.Count - 1;
		}

		public void AddRange(ToolBase[] tools)
		{
			foreach (ToolBase tool in tools)
			{
				this.InsertCore(this.tools.Count, tool);
			}
			this.OnChanged();
		}

		public void Insert(int index, ToolBase tool)
		{
			this.InsertCore(index, tool);
			this.OnChanged();
		}

		private void InsertCore(int index, ToolBase tool)
		{
			if (null == tool)
			{
				throw new ArgumentNullException("tool");
			}
			if (this.IsRoot && this.Exists(tool.Key))
			{
				throw new ArgumentException("A tool with the key '" + tool.Key + "' already exists.", "tool");
			}
			tool.ParentCollection?.tools.Remove(tool);
			tool.ParentCollection = this;
			this.tools.Insert(index, tool);
		}

		/// <summary>Places an instance of the manager's tool <paramref name="key"/> at the end.</summary>
		public ToolBase AddTool(string key)
		{
			return this.InsertTool(this.tools.Count, key);
		}

		/// <summary>Places an instance of the manager's tool <paramref name="key"/> at <paramref name="index"/>.</summary>
		public ToolBase InsertTool(int index, string key)
		{
			UltraToolbarsManager manager = this.Manager;
			if (null == manager)
			{
				throw new InvalidOperationException("The collection does not belong to a toolbars manager yet.");
			}
			ToolBase instance = manager.Tools[key].CreateInstance();
			this.Insert(index, instance);
			return instance;
		}

		public void AddToolRange(string[] keys)
		{
			foreach (string key in keys)
			{
				this.AddTool(key);
			}
		}

		public void Remove(ToolBase tool)
		{
			if (this.tools.Remove(tool))
			{
				UltraToolbarsManager manager = this.Manager;
				tool.ParentCollection = null;
				if (this.IsRoot && null != manager)
				{
					manager.RemoveInstancesOf(tool.Key);
				}
				this.OnChanged();
			}
		}

		public void RemoveAt(int index)
		{
			this.Remove(this.tools[index]);
		}

		public void Clear()
		{
			foreach (ToolBase tool in this.tools.ToArray())
			{
				this.Remove(tool);
			}
		}

		/// <summary>Removes every tool of <paramref name="key"/> without raising a change.</summary>
		internal void RemoveKey(string key)
		{
			foreach (ToolBase tool in this.tools.FindAll(t => t.Key == key))
			{
				this.tools.Remove(tool);
				tool.ParentCollection = null;
			}
		}

		private void OnChanged()
		{
			this.Manager?.MergePendingState();
			this.Manager?.InvalidateToolbars();
		}

		public IEnumerator<ToolBase> GetEnumerator()
		{
			return this.tools.ToList().GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}
	}
}
