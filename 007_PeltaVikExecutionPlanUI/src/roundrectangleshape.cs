namespace PeltaVik.ExecutionPlan.UI
{
    using System.Drawing;
    using System.Drawing.Drawing2D;

    /// <summary>
    /// Class representing a Round Rectangle.
    /// </summary>
    internal class RoundRectangleShape : RectangleShape
    {
        /// <summary>
        /// -1 is a sentinel for an automatic arc of 20% of the shorter edge; other values are used
        /// as the arc size as given.
        /// </summary>
        private int arcLength = -1;

        /// <summary>
        /// Gets or sets the length of the arcs of the shape, one for each corner.
        /// </summary>
        /// <value>
        /// The length of the arc.
        /// </value>
        /// <remarks>
        /// The default value is -1, in which we will arc 20% of the length of the shorter edge.
        /// </remarks>
        public virtual int ArcLength
        {
            get
            {
                return this.arcLength;
            }

            set
            {
                if (value != this.arcLength)
                {
                    this.arcLength = value;
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PeltaVik.ExecutionPlan.UI.RoundRectangleShape"/> class.
        /// </summary>
        public RoundRectangleShape()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PeltaVik.ExecutionPlan.UI.RoundRectangleShape"/> class.
        /// </summary>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        public RoundRectangleShape(int width, int height)
        {
            // Only the stored size is set here; while AutoSize stays true (the default), Size
            // reads back DefaultSize and ignores this value.
            this.Size = new Size(width, height);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PeltaVik.ExecutionPlan.UI.RoundRectangleShape"/> class.
        /// </summary>
        /// <param name="size">The size.</param>
        public RoundRectangleShape(Size size)
        {
            this.Size = size;
        }

        /// <summary>
        /// Draws the rectangle portion of the shape.
        /// </summary>
        /// <param name="g">The graphics used to draw the shape.</param>
        /// <param name="clipRectangle">The clip rectangle to adhere to when drawing shapes.</param>
        public override void DrawRectangle(Graphics g, Rectangle clipRectangle)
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

            // The same path serves shadow, fill and both outlines, so it is built once and
            // disposed at the end.
            GraphicsPath path = this.BuildGraphicsPath();
            if (null == path)
            {
                // A null path means an empty size, so nothing is painted and the smoothing mode is
                // left untouched.
                return;
            }

            Appearance app = this.GetAppearance();

            // Set the smoothing mode for a default pleasant snappy appearance.
            SmoothingMode orig = g.SmoothingMode;
            // Antialiasing smooths the curved corners; the original mode is restored after all
            // painting so later drawing on this Graphics is unaffected.
            g.SmoothingMode = SmoothingMode.AntiAlias;

            // Paint shadow.
            if (FillStyle.None != app.ShadowFillStyle)
            {
                // The state is saved so the shadow offset does not move the shared path for the
                // fill and outlines that follow.
                GraphicsState origState = g.Save();
                Brush shadowBrush = this.GetShadowBrush(app, bounds);

                // Move the shadow 8 pixels to the right and 6 pixels down.
                g.TranslateTransform(8.0f, 6.0f);

                // Paint the rectangle.
                g.FillPath(shadowBrush, path);

                // Cleanup.
                shadowBrush.Dispose();
                g.Restore(origState);
            }

            // Paint background.
            if (FillStyle.None != app.BackFillStyle)
            {
                Brush backBrush = this.GetBackBrush(app, bounds);
                g.FillPath(backBrush, path);

                // Cleanup.
                backBrush.Dispose();
            }

            // Paint foreground.
            if (FillStyle.None != app.ForeFillStyle)
            {
                Pen forePen = new Pen(Color.Black, app.ForeLineWidth);
                forePen.Brush = this.GetForeBrush(app, bounds);

                // Paint the rectangle.
                g.DrawPath(forePen, path);

                // Cleanup.
                forePen.Brush.Dispose();
                forePen.Dispose();
            }

            // Paint the line.
            if (FillStyle.None != app.LineFillStyle)
            {
                Pen linePen = new Pen(Color.Black, app.LineLineWidth);
                linePen.Brush = this.GetLineBrush(app, bounds);

                // Paint the rectangle.
                g.DrawPath(linePen, path);

                // Cleanup.
                linePen.Brush.Dispose();
                linePen.Dispose();
            }

            // The path is created anew on each draw, so it is disposed here and no path object
            // outlives the call.
            path.Dispose();

            g.SmoothingMode = orig;
        }

        /// <summary>
        /// Creates a new <see cref="GraphicsPath"/> for the round rectangle.
        /// </summary>
        /// <returns>A graphics path object.</returns>
        public GraphicsPath BuildGraphicsPath()
        {
            Point origin = this.Location;
            Size size = this.Size;
            if (Size.Empty == size)
            {
                return null;
            }

            GraphicsPath path = new GraphicsPath();
            // The arc value is the side of the square each corner arc is drawn in, so the corner
            // radius is half of it.
            int cornerLength = this.ArcLength;
            if (-1 == cornerLength)
            {
                // Equal sides take the height branch; both give the same value then.
                if (size.Width < size.Height)
                {
                    // Arc is 20% of the width.
                    cornerLength = (int)(size.Width * 0.2);
                }
                else
                {
                    // Arc is 20% of the height.
                    cornerLength = (int)(size.Height * 0.2);
                }
            }

            if (0 == cornerLength)
            {
                // No arc to draw, so the outline is a plain rectangle.
                path.AddRectangle(new Rectangle(origin, size));
                return path;
            }

            // Angles are in degrees clockwise from the positive x axis; the four sweeps of 90
            // trace the outline clockwise from the left side.
            path.AddArc(origin.X, origin.Y, cornerLength, cornerLength, 180, 90); // Top-left.
            // Example: at X 10 with width 100 and arc 20, this corner's box spans X 90 to 110,
            // flush with the right edge.
            path.AddArc(origin.X + size.Width - cornerLength, origin.Y, cornerLength, cornerLength, 270, 90); // Top-right.
            path.AddArc(origin.X + size.Width - cornerLength, origin.Y + size.Height - cornerLength, cornerLength, cornerLength, 0, 90); // Bottom-right.
            path.AddArc(origin.X, origin.Y + size.Height - cornerLength, cornerLength, cornerLength, 90, 90); // Bottom-left.
            // Closing the figure adds the straight left edge back to the first arc; the other
            // straight edges come from AddArc joining each new arc to the last.
            path.CloseFigure();

            return path;
        }
    }
}
