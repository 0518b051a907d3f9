using System;
using System.Drawing;
using System.Windows.Forms;

namespace PeltaVik.UI
{
	/// <summary>
	/// How a CollapsibleSplitter draws its collapse button.
	/// </summary>
	public enum VisualStyles
	{
		/// <summary>
		/// A raised button with an arrow and a row of grip dots.
		/// </summary>
		XP
	}

	/// <summary>
	/// A splitter with a button in its middle that hides ControlToHide (collapse) and shows it again
	/// (expand); dragging the rest of the splitter sizes the control as a Splitter does. Written from
	/// its caller, Combine's advanced scripting dialog.
	/// </summary>
	public class CollapsibleSplitter : Splitter
	{
		private const int ButtonLength = 80;

		private Control controlToHide;
		private Border3DStyle borderStyle3D = Border3DStyle.Flat;
		private VisualStyles visualStyle = VisualStyles.XP;
		private Timer animationTimer;
		private int expandedSize;
		private bool collapsing;

		/// <summary>
		/// Milliseconds between two steps of an animated collapse or expand.
		/// </summary>
		public int AnimationDelay { get; set; } = 20;

		/// <summary>
		/// Pixels the control shrinks or grows by at each step of an animation.
		/// </summary>
		public int AnimationStep { get; set; } = 20;

		public bool UseAnimations { get; set; }

		/// <summary>
		/// When set, collapsing makes the form smaller by the control's size (and expanding larger)
		/// instead of giving the room to the other controls.
		/// </summary>
		public bool ExpandParentForm { get; set; }

		public Control ControlToHide
		{
			get { return controlToHide; }
			set { controlToHide = value; Invalidate(); }
		}

		public Border3DStyle BorderStyle3D
		{
			get { return borderStyle3D; }
			set { borderStyle3D = value; Invalidate(); }
		}

		public VisualStyles VisualStyle
		{
			get { return visualStyle; }
			set { visualStyle = value; Invalidate(); }
		}

		private bool IsCollapsed
		{
			get { return null != controlToHide && !controlToHide.Visible; }
		}

		private bool IsVertical
		{
			get { return DockStyle.Left == Dock || DockStyle.Right == Dock; }
		}

		private Rectangle ButtonRectangle
		{
			get
			{
				Rectangle r = ClientRectangle;
				if (IsVertical)
				{
					int length = Math.Min(ButtonLength, r.Height);
					return new Rectangle(r.X, r.Y + (r.Height - length) / 2, r.Width, length);
				}
				int width = Math.Min(ButtonLength, r.Width);
				return new Rectangle(r.X + (r.Width - width) / 2, r.Y, width, r.Height);
			}
		}

		private int ControlSize
		{
			get { return IsVertical ? controlToHide.Width : controlToHide.Height; }
			set
			{
				if (IsVertical)
					controlToHide.Width = value;
				else
					controlToHide.Height = value;
			}
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			if (null != controlToHide && MouseButtons.Left == e.Button && ButtonRectangle.Contains(e.Location))
			{
				ToggleState();
				return;
			}
			// A collapsed control is not sized by dragging.
			if (!IsCollapsed)
			{
				base.OnMouseDown(e);
			}
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			Cursor = (null != controlToHide && (IsCollapsed || ButtonRectangle.Contains(e.Location))) ? Cursors.Hand : (IsVertical ? Cursors.VSplit : Cursors.HSplit);
			base.OnMouseMove(e);
		}

		/// <summary>
		/// Collapses an expanded control and expands a collapsed one.
		/// </summary>
		private void ToggleState()
		{
			if (null != animationTimer)
			{
				return;
			}
			collapsing = !IsCollapsed;
			if (collapsing)
			{
				expandedSize = ControlSize;
			}
			ResizeParentForm(collapsing ? -expandedSize : expandedSize);
			if (UseAnimations && 0 < AnimationStep)
			{
				if (!collapsing)
				{
					ControlSize = 0;
					controlToHide.Visible = true;
				}
				animationTimer = new Timer { Interval = Math.Max(1, AnimationDelay) };
				animationTimer.Tick += AnimationTimer_Tick;
				animationTimer.Start();
			}
			else
			{
				controlToHide.Visible = !collapsing;
				Invalidate();
			}
		}

		private void AnimationTimer_Tick(object sender, EventArgs e)
		{
			int size = collapsing ? ControlSize - AnimationStep : ControlSize + AnimationStep;
			bool done = collapsing ? size <= 0 : size >= expandedSize;
			if (!done)
			{
				ControlSize = size;
				return;
			}
			animationTimer.Stop();
			animationTimer.Dispose();
			animationTimer = null;
			// A collapsed control keeps its size for the next expand.
			ControlSize = expandedSize;
			controlToHide.Visible = !collapsing;
			Invalidate();
		}

		private void ResizeParentForm(int delta)
		{
			Form form = FindForm();
			if (!ExpandParentForm || null == form)
			{
				return;
			}
			if (IsVertical)
				form.Width += delta;
			else
				form.Height += delta;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			ControlPaint.DrawBorder3D(e.Graphics, ClientRectangle, borderStyle3D);
			if (null == controlToHide)
			{
				return;
			}

			// XP: a raised button with an arrow pointing the way the control will go, and grip
			// dots along the rest of it.
			Rectangle button = ButtonRectangle;
			using (Brush back = new SolidBrush(SystemColors.ControlLightLight))
			{
				e.Graphics.FillRectangle(back, button);
			}
			ControlPaint.DrawBorder3D(e.Graphics, button, Border3DStyle.RaisedInner);

			bool towardsControl = !IsCollapsed;
			bool controlBefore = DockStyle.Left == Dock || DockStyle.Top == Dock;
			bool pointBack = towardsControl == controlBefore;
			Point[] arrow;
			if (IsVertical)
			{
				int x = button.X + button.Width / 2, y = button.Y + 4;
				arrow = pointBack
					? new[] { new Point(x + 2, y), new Point(x + 2, y + 6), new Point(x - 1, y + 3) }
					: new[] { new Point(x - 1, y), new Point(x - 1, y + 6), new Point(x + 2, y + 3) };
			}
			else
			{
				int x = button.X + 4, y = button.Y + button.Height / 2;
				arrow = pointBack
					? new[] { new Point(x, y + 2), new Point(x + 6, y + 2), new Point(x + 3, y - 1) }
					: new[] { new Point(x, y - 1), new Point(x + 6, y - 1), new Point(x + 3, y + 2) };
			}
			e.Graphics.FillPolygon(SystemBrushes.ControlDarkDark, arrow);

			for (int i = 14; i < (IsVertical ? button.Height : button.Width) - 4; i += 3)
			{
				Rectangle dot = IsVertical
					? new Rectangle(button.X + button.Width / 2 - 1, button.Y + i, 2, 2)
					: new Rectangle(button.X + i, button.Y + button.Height / 2 - 1, 2, 2);
				e.Graphics.FillRectangle(SystemBrushes.ControlDark, dot);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && null != animationTimer)
			{
				animationTimer.Dispose();
				animationTimer = null;
			}
			base.Dispose(disposing);
		}
	}
}
