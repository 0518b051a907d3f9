namespace PeltaVik.ExecutionPlan.UI
{
    using System.Drawing;
    using System.Drawing.Drawing2D;

    /// <summary>
    /// Class representing a Rectangle.
    /// </summary>
    internal class RectangleShape : GroupShape
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PeltaVik.ExecutionPlan.UI.RectangleShape"/> class.
        /// </summary>
        public RectangleShape()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PeltaVik.ExecutionPlan.UI.RectangleShape"/> class.
        /// </summary>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        public RectangleShape(int width, int height)
        {
            // Only the stored size is set here; while AutoSize stays true (the default), Size
            // reads back DefaultSize and ignores this value.
            this.Size = new Size(width, height);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PeltaVik.ExecutionPlan.UI.RectangleShape"/> class.
        /// </summary>
        /// <param name="size">The size.</param>
        public RectangleShape(Size size)
        {
            // Only the stored size is set here; while AutoSize stays true (the default), Size
            // reads back DefaultSize and ignores this value.
            this.Size = size;
        }

        /// <summary>
        /// Draws the shape.
        /// </summary>
        /// <param name="g">The graphics used to draw the shape.</param>
        /// <param name="clipRectangle">The clip rectangle to adhere to when drawing shapes.</param>
        public override void DrawShape(Graphics g, Rectangle clipRectangle)
        {
            // Draw our rectangle.
            this.DrawRectangle(g, clipRectangle);

            // Call our parent so that any nested shapes get drawn.
            base.DrawShape(g, clipRectangle);
        }

        /// <summary>
        /// Draws the rectangle portion of the shape.
        /// </summary>
        /// <param name="g">The graphics used to draw the shape.</param>
        /// <param name="clipRectangle">The clip rectangle to adhere to when drawing shapes.</param>
        public virtual void DrawRectangle(Graphics g, Rectangle clipRectangle)
        {
            // Get our location and size.
            Rectangle bounds = new Rectangle(this.Location, this.Size);

            // Do not paint ourselves if we do not intersect the clip rectangle.
            if (Rectangle.Empty != clipRectangle && !clipRectangle.IntersectsWith(bounds))
            {
                // An empty clip rectangle means draw unconditionally, so this early exit happens
                // only for a real clip that misses the bounds.
                return;
            }

            // Hot tracking wins over selection, so a selected shape under the mouse paints with
            // its hot-tracked look.
            Appearance app = this.GetAppearance();

            // Paint shadow.
            if (FillStyle.None != app.ShadowFillStyle)
            {
                // The state is saved so the shadow offset does not shift the fill and outlines
                // painted after it.
                GraphicsState origState = g.Save();
                // The brush is built for the unshifted bounds while the fill is translated, so a
                // gradient shadow is sampled 8 by 6 pixels off its own area.
                Brush shadowBrush = this.GetShadowBrush(app, bounds);

                // Move the shadow 8 pixels to the right and 6 pixels down.
                g.TranslateTransform(8.0f, 6.0f);

                // Paint the rectangle.
                g.FillRectangle(shadowBrush, bounds);

                // Cleanup.
                shadowBrush.Dispose();
                // Restoring here returns the transform to its value before the shadow, so the fill
                // below lands on the true bounds.
                g.Restore(origState);
            }

            // Paint background.
            if (FillStyle.None != app.BackFillStyle)
            {
                // The fill comes after the shadow so it covers the shadow's overlap and only the
                // offset strip of shadow stays visible.
                Brush backBrush = this.GetBackBrush(app, bounds);
                g.FillRectangle(backBrush, bounds);

                // Cleanup.
                backBrush.Dispose();
            }

            // Paint foreground.
            if (FillStyle.None != app.ForeFillStyle)
            {
                // Black is only a placeholder; the brush assigned next replaces it as the pen's
                // colour source.
                Pen forePen = new Pen(Color.Black, app.ForeLineWidth);
                forePen.Brush = this.GetForeBrush(app, bounds);

                // Paint the rectangle.
                g.DrawRectangle(forePen, bounds);

                // Cleanup.
                forePen.Brush.Dispose();
                // The brush is disposed separately because disposing the pen is not relied on to
                // free a brush assigned to it.
                forePen.Dispose();
            }

            // Paint the line.
            if (FillStyle.None != app.LineFillStyle)
            {
                // This outline is drawn after the fore outline with its own width, so where both
                // are on, the later line paints over the earlier one.
                Pen linePen = new Pen(Color.Black, app.LineLineWidth);
                linePen.Brush = this.GetLineBrush(app, bounds);

                // Paint the rectangle.
                g.DrawRectangle(linePen, bounds);

                // Cleanup.
                linePen.Brush.Dispose();
                linePen.Dispose();
            }
        }
    }
}
