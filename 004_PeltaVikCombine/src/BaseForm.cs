/*
 * Base form that routes toolbar clicks and reports a low-color display. A click goes first to the
 * active child control when it is a BaseUserControl. Otherwise it goes to a public method on the
 * concrete form type marked with UltraToolHandlerAttribute whose Key matches the tool key; that
 * reflection lookup is cached per key in toolbarHash. OnLoad measures display bit depth and passes
 * the result to the Colors256 hook, and activating, deactivating or entering the form asks
 * UIManager to refresh. Dock panes are shown, flown out or toggled closed through ShowDockPane.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinToolbars;
using PeltaVik.UI;
using PeltaVik.UI.UltraToolbarExs;
using PeltaVik.Imaging;

namespace PeltaVik.Combine
{
	/// <summary>
	/// Summary description for BaseForm.
	/// </summary>
	public class BaseForm : System.Windows.Forms.Form, IUltraToolbarHandler
	{
		/// <summary>
		/// Set in OnLoad to true when the display reports 8 bits per pixel or fewer, so it stays
		/// false until the form has loaded.
		/// </summary>
		protected bool _Is256Color;
		private readonly System.ComponentModel.IContainer components;
        public bool Is256Color { get => _Is256Color; }
		/// <summary>
		/// Maps a tool key to the handler found by GetToolbarHandler. Only keys that resolved to a
		/// method are stored, so an unhandled key is searched for again on every click.
		/// </summary>
		protected System.Collections.Generic.Dictionary<string, MethodInfo> toolbarHash = new System.Collections.Generic.Dictionary<string, MethodInfo>();

		public BaseForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

		}

		#region IUltraToolbarHandler Members

		/// <summary>
		/// Returns true when the click was handled, which lets callers stop propagation. The active
		/// child control gets the first chance, so a control-level handler takes precedence over a
		/// form-level one for the same key.
		/// </summary>
		public virtual bool HandleToolClick(ToolClickEventArgs e)
		{
			BaseUserControl f;
			if ((f = ActiveControl as BaseUserControl) != null && f.HandleToolClick(e))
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
				// The handler is invoked with the event args as its only argument, so a marked
				// method must accept a single ToolClickEventArgs parameter or Invoke throws.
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

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}

			base.Dispose(disposing);
		}

		#region OnLoad / OnActivated / OnDeactivate

		protected override void OnLoad(EventArgs e)
		{
			// WEB - need to create a (usable) handle for GetDisplayBPP
			IntPtr h = Handle;
			
			int bpp = Display.GetDisplayBPP();
			// For example, 8 bpp gives true, while 16 or 32 bpp give false.
			_Is256Color = (bpp <= 8);

			// Runs before base.OnLoad, so a subclass's Colors256 override sees the color mode
			// before any Load event handlers run.
			Colors256(_Is256Color);
			
			base.OnLoad(e);
		}

		protected override void OnActivated(EventArgs e)
		{
			UIManager.Instance.Update();

			base.OnActivated(e);
		}

		protected override void OnDeactivate(EventArgs e)
		{
			UIManager.Instance.Update();

			base.OnDeactivate(e);
		}

		#endregion

		#region OnEnter / OnLeave

		protected override void OnEnter(EventArgs e)
		{
			UIManager.Instance.Update();

			base.OnEnter(e);
		}

		protected override void OnLeave(EventArgs e)
		{
			base.OnLeave(e);
		}

		#endregion

		#region Show

		protected virtual void Colors256(bool is256)
		{
		}

		#endregion

		#region Dock Panes

		/// <summary>
		/// With closeIfShowing, a visible or flown-out pane is closed and nothing else happens,
		/// which gives toggle behaviour. Otherwise the pane is shown. When activate is false it is
		/// only made the selected tab and, if unpinned, flown out; activating it also refreshes
		/// UIManager.
		/// </summary>
		protected void ShowDockPane(DockableControlPane pane, bool activate, bool closeIfShowing)
		{
			if (null != pane)
			{
				if (closeIfShowing)
				{
					if (pane.IsVisible || pane.IsFlyoutPaneDisplayed)
					{
						pane.Close(false);
						return;
					}
				}
				pane.Show();
				if (!activate)
				{
					pane.IsSelectedTab = true;
					if (!pane.Pinned)
					{
						pane.Flyout(true, false);
					}
				}
				else
				{
					pane.Activate();
                    UIManager.Instance.Update();
				}
			}
		}
		
		#endregion

		#region Handle ToolClicks

		/// <summary>
		/// Scans the public methods of the runtime type, including those declared on subclasses,
		/// for an UltraToolHandlerAttribute whose Key equals key by ordinal, case-sensitive
		/// comparison. Returns null when nothing matches.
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
		/// Offers the click to each element that implements IUltraToolbarHandler, in array order.
		/// With firstHandledOnly the loop stops at the first handler that returns true; otherwise
		/// every later element still gets the click, and the result is true once any has handled
		/// it.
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

		#region Designer generated code

		private void InitializeComponent()
		{
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(208, 158);
			this.Name = "BaseForm";
		}
		#endregion
	}
}
