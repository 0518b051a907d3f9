/*
 * User control counterpart of BaseForm that handles toolbar clicks the same way. The active nested
 * BaseUserControl is tried first, so a click can descend through a chain of nested controls. If
 * none handles it, a reflection-found method carrying a matching UltraToolHandlerAttribute is
 * invoked and cached by key. OnLoad records whether the display has 8 bits per pixel or fewer and
 * passes that to the Colors256 hook, and entering or leaving the control asks UIManager to
 * refresh.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;

using Infragistics.Win;
using Infragistics.Win.UltraWinToolbars;
using PeltaVik.UI;
using PeltaVik.UI.UltraToolbarExs;
using PeltaVik.Imaging;

namespace PeltaVik.Combine
{
	/// <summary>
	/// Summary description for BaseUserControl.
	/// </summary>
	public class BaseUserControl : System.Windows.Forms.UserControl, IUltraToolbarHandler
	{
		protected bool _Is256Color;
		public bool Is256Color { get => _Is256Color; }
		System.ComponentModel.Container components = null;

		/// <summary>
		/// Per-instance cache from key to handler. Keys with no handler are not stored, so their
		/// lookups are repeated on each click.
		/// </summary>
		private readonly System.Collections.Generic.Dictionary<string, MethodInfo> toolbarHash = new System.Collections.Generic.Dictionary<string, MethodInfo>();

		public BaseUserControl()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		#region IUltraToolbarHandler Members

		/// <summary>
		/// Each nested active BaseUserControl runs this same method before the outer control tries
		/// its own handlers, so the innermost match wins.
		/// </summary>
		public virtual bool HandleToolClick(ToolClickEventArgs e)
		{
			BaseUserControl buc;
			if ((buc = ActiveControl as BaseUserControl) != null && buc.HandleToolClick(e))
			{
				return true;
			}
			MethodInfo mi = null;
			if (toolbarHash.ContainsKey(e.Tool.Key))
			{
				mi = toolbarHash[e.Tool.Key];
			}
			else
			{
				mi = GetToolbarHandler(e.Tool.Key);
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

		protected override void OnLoad(EventArgs e)
		{
			// WEB - need to create a (usable) handle for GetDisplayBPP
			IntPtr h = Handle;
			
			int bpp = Display.GetDisplayBPP();
			_Is256Color = (bpp <= 8);

			// Called before base.OnLoad so that overrides adjust colors before Load handlers run.
			Colors256(_Is256Color);

			base.OnLoad(e);
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		protected override void OnEnter(EventArgs e)
		{
			UIManager.Instance.Update();

			base.OnEnter (e);
		}

		protected override void OnLeave(EventArgs e)
		{
			UIManager.Instance.Update();

			base.OnLeave (e);
		}

		protected virtual void Colors256(bool is256)
		{
		}
		
		#region Handle Tool Clicks

		/// <summary>
		/// The search covers public methods declared on subclasses and compares keys ordinally and
		/// case-sensitively. Returns null when nothing matches.
		/// </summary>
		protected MethodInfo GetToolbarHandler(string key)
		{
			MethodInfo mi = null;
			MethodInfo[] mis = GetType().GetMethods();
			foreach (MethodInfo m in mis)
			{
				object[] atts = m.GetCustomAttributes(typeof(UltraToolHandlerAttribute), false);
				if (null != atts && atts.Length > 0)
				{
					foreach (object att in atts)
					{
						UltraToolHandlerAttribute toolatt = (UltraToolHandlerAttribute)att;
						if (key == toolatt.Key)
						{
							mi = m;
							break;
						}
					}
				}
			}
			return mi;
		}

		protected bool PropagateToolClick(object[] objects, ToolClickEventArgs e)
		{
			return PropagateToolClick(objects, e, true);
		}
		/// <summary>
		/// Visits handler objects in array order and, when firstHandledOnly is set, stops at the
		/// first one that returns true; otherwise all elements see the click.
		/// </summary>
		protected bool PropagateToolClick(object[] objects, ToolClickEventArgs e, bool firstHandledOnly)
		{
			bool bHandled = false;
			bool bTool = false;
			foreach (object o in objects)
			{
				if (o is IUltraToolbarHandler)
				{
					bTool = ((IUltraToolbarHandler)o).HandleToolClick(e);
				}
				if (bTool)
				{
					bHandled = true;
					if (firstHandledOnly)
					{
						break;
					}
				}
			}
			return bHandled;
		}

		#endregion

		protected void ResetTools(UltraToolbarsManager utm)
		{
		}
		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion
	}
}
