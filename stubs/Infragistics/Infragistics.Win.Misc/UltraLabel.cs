// Stands in for Infragistics.Win.Misc.UltraLabel: a label (on System.Windows.Forms.Label) drawn with
// its Appearance (colours, alignment, image, trimming), with or without wrapping, and an outer border.
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.Misc
{
	public partial class UltraLabel : Label, ISupportInitialize
	{
		AppearanceBase appearance;
		bool wrapText = true;
		UIElementBorderStyle borderStyleOuter;

		public AppearanceBase Appearance
		{
			get
			{
				if (appearance == null)
					Appearance = new Infragistics.Win.Appearance();
				return appearance;
			}
			set
			{
				appearance = value;
				if (appearance != null)
				{
					appearance.Changed += (s, e) => { appearance?.ApplyTo(this); Invalidate(); };
					appearance.ApplyTo(this);
				}
				Invalidate();
			}
		}

		/// <summary>Whether text that is too long breaks into more lines (else it is cut, with the Appearance's trimming).</summary>
		public bool WrapText
		{
			get => wrapText;
			set
			{
				wrapText = value;
				Invalidate();
			}
		}

		/// <summary>The border drawn around the label.</summary>
		public UIElementBorderStyle BorderStyleOuter
		{
			get => borderStyleOuter;
			set
			{
				borderStyleOuter = value;
				// Only InsetSoft (here) and Etched (in OnPaint) draw a border in this stub. Other
				// styles, which Infragistics draws, show none.
				BorderStyle = value == UIElementBorderStyle.InsetSoft ? BorderStyle.Fixed3D : BorderStyle.None;
				Invalidate();
			}
		}

		/// <summary>Space between the border and the text.</summary>
		public Size InnerBorderPadding
		{
			get => new Size(Padding.Left, Padding.Top);
			set => Padding = new Padding(value.Width, value.Height, value.Width, value.Height);
		}

		/// <summary>GDI draws with TextRenderer, GDIPlus with Graphics.DrawString.</summary>
		public TextRenderingMode TextRenderingMode
		{
			get => UseCompatibleTextRendering ? TextRenderingMode.GDIPlus : TextRenderingMode.GDI;
			set => UseCompatibleTextRendering = value == TextRenderingMode.GDIPlus;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			if (borderStyleOuter == UIElementBorderStyle.Etched)
				ControlPaint.DrawBorder3D(e.Graphics, ClientRectangle, Border3DStyle.Etched);
			if (wrapText)
			{
				base.OnPaint(e);
				return;
			}
			// One line, cut as the appearance says.
			Rectangle bounds = new Rectangle(Padding.Left, Padding.Top, ClientSize.Width - Padding.Horizontal, ClientSize.Height - Padding.Vertical);
			if (Image != null)
				e.Graphics.DrawImage(Image, LayoutImage(bounds, Image.Size, ImageAlign));
			TextFormatFlags flags = TextFormatFlags.SingleLine | (!UseMnemonic ? TextFormatFlags.NoPrefix : ShowKeyboardCues ? TextFormatFlags.Default : TextFormatFlags.HidePrefix);
			ContentAlignment align = TextAlign;
			if ((align & (ContentAlignment.TopCenter | ContentAlignment.MiddleCenter | ContentAlignment.BottomCenter)) != 0) flags |= TextFormatFlags.HorizontalCenter;
			else if ((align & (ContentAlignment.TopRight | ContentAlignment.MiddleRight | ContentAlignment.BottomRight)) != 0) flags |= TextFormatFlags.Right;
			if ((align & (ContentAlignment.MiddleLeft | ContentAlignment.MiddleCenter | ContentAlignment.MiddleRight)) != 0) flags |= TextFormatFlags.VerticalCenter;
			else if ((align & (ContentAlignment.BottomLeft | ContentAlignment.BottomCenter | ContentAlignment.BottomRight)) != 0) flags |= TextFormatFlags.Bottom;
			TextTrimming trimming = appearance?.TextTrimming ?? TextTrimming.Default;
			if (trimming == TextTrimming.EllipsisPath) flags |= TextFormatFlags.PathEllipsis;
			else if (trimming == TextTrimming.EllipsisWord) flags |= TextFormatFlags.WordEllipsis;
			else if (trimming != TextTrimming.Default) flags |= TextFormatFlags.EndEllipsis;
			TextRenderer.DrawText(e.Graphics, Text, Font, bounds, Enabled ? ForeColor : SystemColors.GrayText, flags);
		}

		static Rectangle LayoutImage(Rectangle bounds, Size size, ContentAlignment align)
		{
			int x = bounds.Left, y = bounds.Top;
			if ((align & (ContentAlignment.TopCenter | ContentAlignment.MiddleCenter | ContentAlignment.BottomCenter)) != 0) x += (bounds.Width - size.Width) / 2;
			else if ((align & (ContentAlignment.TopRight | ContentAlignment.MiddleRight | ContentAlignment.BottomRight)) != 0) x = bounds.Right - size.Width;
			if ((align & (ContentAlignment.MiddleLeft | ContentAlignment.MiddleCenter | ContentAlignment.MiddleRight)) != 0) y += (bounds.Height - size.Height) / 2;
			else if ((align & (ContentAlignment.BottomLeft | ContentAlignment.BottomCenter | ContentAlignment.BottomRight)) != 0) y = bounds.Bottom - size.Height;
			return new Rectangle(new Point(x, y), size);
		}

		void ISupportInitialize.BeginInit()
		{
		}

		void ISupportInitialize.EndInit()
		{
		}
	}
}
