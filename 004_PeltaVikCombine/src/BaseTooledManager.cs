/*
 * Manager that also answers toolbar clicks and ties its update nesting to ToolManager. Clicks go
 * to a handler method that ToolManager.GetToolHandler finds for this instance, cached per key in
 * toolbarHash. Only the outermost BeginUpdate, and the EndUpdate that brings the count back to
 * zero, are forwarded to ToolManager.Instance.
 */
using System.Collections;
using System.Reflection;

using Infragistics.Win.UltraWinToolbars;
using PeltaVik.Combine;

namespace PeltaVik.Combine
{
	/// <summary>
	/// Summary description for BaseTooledManager.
	/// </summary>
	public class BaseTooledManager : PeltaVik.Combine.BaseManager, IUltraToolbarHandler
	{
		protected Hashtable toolbarHash = new Hashtable();

		public BaseTooledManager(MainForm mainForm)
			: base(mainForm)
		{
		}

		#region IUltraToolbarHandler Members

		public virtual bool HandleToolClick(ToolClickEventArgs e)
		{
			MethodInfo mi;
			if (toolbarHash.ContainsKey(e.Tool.Key))
			{
				mi = (MethodInfo)toolbarHash[e.Tool.Key];
			}
			else
			{
				mi = ToolManager.GetToolHandler(this, e.Tool.Key);
				if (null != mi)
				{
					toolbarHash.Add(e.Tool.Key, mi);
				}
			}
			if (null != mi)
			{
				mi.Invoke(this, new object[] { e });
				return true;
			}
			return false;
		}

		public virtual bool UpdateTools()
		{
			return true;
		}

		#endregion

		#region BeginUpdate / EndUpdate

		public override uint BeginUpdate()
		{
			uint nCount = base.BeginUpdate();
			// Forwards only on the transition from 0 to 1. Nested calls such as Begin, Begin, End,
			// End therefore suspend ToolManager once and resume it once.
			if (1 == nCount)
			{
				ToolManager.Instance.BeginUpdate();
			}
			return nCount;
		}
		public override uint EndUpdate()
		{
			uint nCount = base.EndUpdate();
			if (0 == nCount)
			{
				ToolManager.Instance.EndUpdate();
			}
			return nCount;
		}

		#endregion
	}
}
