/*
 * Draws an outline span glyph for the Actipro SyntaxEditor as a right-pointing triangle in the
 * indicator's color, shaded inside with a lighter gradient. The constructors chain to the base
 * with black, the default line style and an empty name when these are left out. DrawGlyph centers
 * a square in the given bounds, outlines the triangle, fills it, and puts the caller's smoothing
 * mode back in a finally block.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using ActiproSoftware.SyntaxEditor;

namespace PeltaVik.UI.Editor
{
    public class ArrowOutlineSpanIndicator : OutlineSpanIndicator
    {
        public override bool HasGlyph { get { return true; } }

        public ArrowOutlineSpanIndicator()
            : this(System.Drawing.Color.Black)
        {
        }
        public ArrowOutlineSpanIndicator(System.Drawing.Color color)
            : this(color, HighlightingStyleLineStyle.Default)
        {
        }
        public ArrowOutlineSpanIndicator(System.Drawing.Color color, HighlightingStyleLineStyle lineStyle)
            : this("", color, lineStyle)
        {
        }
        public ArrowOutlineSpanIndicator(string name, System.Drawing.Color color, HighlightingStyleLineStyle lineStyle)
            : base(name, color, lineStyle)
        {
        }

        /// <summary>
        /// Blends the colors linearly: percentage 0 gives color1 and 1 gives color2. For example,
        /// red 200 toward 255 at 0.2 gives 200 + 11 = 211. Alpha is dropped, so the result is
        /// opaque.
        /// </summary>
        public static Color FromMix(Color color1, Color color2, float percentage)
        {
            byte r = (byte)(color1.R - (color1.R - color2.R) * percentage);
            byte g = (byte)(color1.G - (color1.G - color2.G) * percentage);
            byte b = (byte)(color1.B - (color1.B - color2.B) * percentage);
            return Color.FromArgb(r, g, b);
        }
        public override void DrawGlyph(PaintEventArgs e, Rectangle bounds)
        {
            // Get the graphics
            Graphics graphics = e.Graphics;

            //Compute the size of the largest square to center
            int size = Math.Min(bounds.Width - 3, bounds.Height - 2);
            // For bounds 13 by 16, size is min(10, 14) = 10, so the square's offset is 1 across
            // and 3 down.
            Rectangle rect = new Rectangle(bounds.Left + (bounds.Width - size) / 2, bounds.Top + (bounds.Height - size) / 2, size, size);

            SmoothingMode oldSmoothingMode = graphics.SmoothingMode;
            graphics.SmoothingMode = SmoothingMode.AntiAlias;

            try
            {
                Point point1 = new Point(rect.Left, rect.Top);
                // The tip sits at the right edge, halfway down.
                Point point2 = new Point(rect.Right, rect.Bottom - rect.Height / 2);
                Point point3 = new Point(rect.Left, rect.Bottom);
                Point[] points = new Point[] { point1, point2, point3 };
                using (Pen pen = new Pen(this.Color))
                {
                    graphics.DrawPolygon(pen, points);
                }
                using (GraphicsPath graphicsPath = new GraphicsPath())
                {
                    graphicsPath.AddPolygon(points);
                    using (PathGradientBrush brush = new PathGradientBrush(graphicsPath))
                    {
                        brush.CenterColor = FromMix(ControlPaint.Light(this.Color), System.Drawing.Color.White, 0.7f);
                        brush.SurroundColors = new Color[] { FromMix(this.Color, System.Drawing.Color.White, 0.2f) };
                        // Puts the light center a third of the way in from the top-left, so the
                        // glyph looks lit from that corner.
                        brush.CenterPoint = new Point(rect.X + rect.Width / 3, rect.Y + rect.Height / 3);
                        // A path gradient brush paints only inside its path, so only the triangle
                        // within the rectangle is filled.
                        graphics.FillRectangle(brush, rect);
                    }
                }
            }
            finally
            {
                graphics.SmoothingMode = oldSmoothingMode;
            }
        }
    }
}
