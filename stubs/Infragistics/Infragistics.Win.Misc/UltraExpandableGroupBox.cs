// Stands in for Infragistics.Win.Misc.UltraExpandableGroupBox: a group box (on
// System.Windows.Forms.GroupBox) that folds to its caption and opens to ExpandedSize when its
// caption is clicked, showing its UltraExpandableGroupBoxPanel only while expanded.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.Misc
{
	public partial class UltraExpandableGroupBox : GroupBox, ISupportInitialize
	{
		bool expanded = true;
		Size expandedSize;
		bool initializing;
		readonly GroupBoxPadding contentPadding = new GroupBoxPadding();

		public UltraExpandableGroupBox()
		{
			contentPadding.Changed += (s, e) => PlacePanel();
		}

		/// <summary>Raised before the box opens or folds; Cancel keeps it as it is.</summary>
		public event CancelEventHandler ExpandedStateChanging;

		/// <summary>Raised after the box opened or folded.</summary>
		public event EventHandler ExpandedStateChanged;

		public GroupBoxPadding ContentPadding => contentPadding;

		/// <summary>The size the box takes while expanded.</summary>
		public Size ExpandedSize
		{
			get => expandedSize.IsEmpty ? Size : expandedSize;
			set
			{
				expandedSize = value;
				if (expanded && !initializing)
					Size = value;
			}
		}

		/// <summary>The height of the folded box: its caption.</summary>
		int CollapsedHeight => Font.Height + 8;

		public bool Expanded
		{
			get => expanded;
			set
			{
				if (value == expanded)
					return;
				CancelEventArgs e = new CancelEventArgs();
				if (!initializing)
				{
					ExpandedStateChanging?.Invoke(this, e);
					if (e.Cancel)
						return;
				}
				if (!value && expanded && !initializing)
					expandedSize = Size;
				expanded = value;
				if (!initializing)
				{
					ApplyState();
					ExpandedStateChanged?.Invoke(this, EventArgs.Empty);
				}
			}
		}

		void ApplyState()
		{
			if (expanded)
				Size = ExpandedSize;
			else
				Size = new Size(Width, CollapsedHeight);
			PlacePanel();
			Invalidate();
		}

		/// <summary>Shows the panel inside the frame while expanded, hides it while folded.</summary>
		void PlacePanel()
		{
			foreach (Control child in Controls)
			{
				if (child is UltraExpandableGroupBoxPanel panel)
				{
					Rectangle area = DisplayRectangle;
					panel.SetBounds(area.Left + contentPadding.Left, area.Top,
						Math.Max(0, area.Width - contentPadding.Left - contentPadding.Right), area.Height);
					panel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
					panel.Visible = expanded;
				}
			}
		}

		protected override void OnControlAdded(ControlEventArgs e)
		{
			base.OnControlAdded(e);
			if (!initializing)
				PlacePanel();
		}

		protected override void OnMouseClick(MouseEventArgs e)
		{
			base.OnMouseClick(e);
			if (e.Button == MouseButtons.Left && e.Y < CollapsedHeight)
				Expanded = !Expanded;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			// The fold indicator at the right end of the caption.
			int size = Math.Max(6, Font.Height / 2);
			int x = Width - size - 8, y = (Font.Height - size) / 2 + 1;
			Point[] arrow = expanded
				? new[] { new Point(x, y + size), new Point(x + size, y + size), new Point(x + size / 2, y) }
				: new[] { new Point(x, y), new Point(x + size, y), new Point(x + size / 2, y + size) };
			using (SolidBrush brush = new SolidBrush(Enabled ? ForeColor : SystemColors.GrayText))
				e.Graphics.FillPolygon(brush, arrow);
		}

		void ISupportInitialize.BeginInit()
		{
			initializing = true;
		}

		void ISupportInitialize.EndInit()
		{
			initializing = false;
			if (!expanded && expandedSize.IsEmpty)
				expandedSize = Size;
			ApplyState();
		}
	}
}
