namespace PeltaVik.ExecutionPlan.UI
{
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;

    /// <summary>
    /// Abstract shape object rendering.
    /// </summary>
    internal abstract class Shape
    {
        /// <summary>
        /// Stays empty until SetDefaultSize runs, so an auto-sized shape reports an empty Size
        /// until then.
        /// </summary>
        private Size defaultSize = Size.Empty;
        /// <summary>
        /// Starts true, so a new shape counts as arranged until a default-size change clears it.
        /// </summary>
        private bool isArranged = true;
        private Size size = Size.Empty;

        private Appearance hotTrackedAppearance;
        private GroupShape parent;
        private Appearance selectedAppearance;
        private Appearance shapeAppearance;

        /// <summary>
        /// Gets or sets a value indicating whether this instance is sized
        /// automatically to the size of the Glyph if one is present.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is automatically size the shape;
        /// otherwise, <c>false</c>.
        /// </value>
        public virtual bool AutoSize { get; set; } = true;

        /// <summary>
        /// Gets the default size.
        /// </summary>
        /// <value>The default size.</value>
        /// <remarks>
        /// This only returns a valid value if the shape has been arranged or
        /// <see cref="ArrangeShape()"/> has been called.
        /// </remarks>
        public virtual Size DefaultSize
        {
            get
            {
                return this.defaultSize;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is hot tracked.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is hot tracked; otherwise, <c>false</c>.
        /// </value>
        public virtual bool HotTracked { get; set; }

        /// <summary>
        /// Gets the parent of this instance.
        /// </summary>
        /// <value>The parent of this instance.</value>
        public virtual GroupShape Parent
        {
            get
            {
                return this.parent;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is selected.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is selected; otherwise, <c>false</c>.
        /// </value>
        public virtual bool Selected { get; set; }

        /// <summary>
        /// Gets or sets the size.
        /// </summary>
        /// <value>The size.</value>
        public virtual Size Size
        {
            get
            {
                // While AutoSize is on, the stored size is ignored and the computed default size
                // is returned.
                return this.AutoSize ? this.DefaultSize : this.size;
            }

            set
            {
                this.size = value;
            }
        }

        /// <summary>
        /// Gets or sets the tag.
        /// </summary>
        /// <value>The tag.</value>
        public virtual object Tag { get; set; }

        /// <summary>
        /// Gets or sets the appearance information for when the shape is hot tracked.
        /// </summary>
        /// <value>
        /// The <see cref="Appearance"/> information.
        /// </value>
        public Appearance HotTrackedAppearance
        {
            get
            {
                if (null == this.hotTrackedAppearance)
                {
                    // Going through the setter links the new appearance to this shape and to
                    // ShapeAppearance as its root.
                    this.HotTrackedAppearance = new Appearance(this, this.ShapeAppearance);
                }

                return this.hotTrackedAppearance;
            }

            set
            {
                if (null != this.hotTrackedAppearance)
                {
                    // The old appearance is detached from this shape and from its root before it
                    // is replaced.
                    this.hotTrackedAppearance.SetShape(null);
                    this.hotTrackedAppearance.SetRootAppearance(null);
                }

                this.hotTrackedAppearance = value;
                if (null != this.hotTrackedAppearance)
                {
                    this.hotTrackedAppearance.SetShape(this);
                    this.hotTrackedAppearance.SetRootAppearance(this.ShapeAppearance);
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance has been arranged.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is arranged; otherwise, <c>false</c>.
        /// </value>
        public bool IsArranged
        {
            get
            {
                return this.isArranged;
            }
        }

        /// <summary>
        /// Gets or sets the appearance information for when the shape is selected.
        /// </summary>
        /// <value>
        /// The <see cref="Appearance"/> information.
        /// </value>
        public Appearance SelectedAppearance
        {
            get
            {
                if (null == this.selectedAppearance)
                {
                    // Going through the setter links the new appearance to this shape and to
                    // ShapeAppearance as its root.
                    this.SelectedAppearance = new Appearance(this, this.ShapeAppearance);
                }

                return this.selectedAppearance;
            }

            set
            {
                if (null != this.selectedAppearance)
                {
                    this.selectedAppearance.SetShape(null);
                    this.selectedAppearance.SetRootAppearance(null);
                }

                this.selectedAppearance = value;
                if (null != this.selectedAppearance)
                {
                    this.selectedAppearance.SetShape(this);
                    this.selectedAppearance.SetRootAppearance(this.ShapeAppearance);
                }
            }
        }

        /// <summary>
        /// Gets or sets the appearance information for the shape.
        /// </summary>
        /// <value>
        /// The <see cref="Appearance"/> information.
        /// </value>
        public Appearance ShapeAppearance
        {
            get
            {
                if (null == this.shapeAppearance)
                {
                    // Use the null constructor, because we ourselves could be an appearance.
                    this.ShapeAppearance = new Appearance(this, null);
                }

                return this.shapeAppearance;
            }

            set
            {
                if (null != this.shapeAppearance)
                {
                    // Unlike the hot-tracked and selected appearances, this one keeps no root, so
                    // only its shape link is cleared.
                    this.shapeAppearance.SetShape(null);
                }

                this.shapeAppearance = value;
                if (null != this.shapeAppearance)
                {
                    this.shapeAppearance.SetShape(this);
                }
            }
        }

        /// <summary>
        /// Gets or sets the horizontal alignment.
        /// </summary>
        /// <value>The horizontal alignment.</value>
        public virtual Alignment HorizontalAlignment { get; set; } = Alignment.Center;

        /// <summary>
        /// Gets or sets the key.
        /// </summary>
        /// <value>The key.</value>
        public virtual string Key { get; set; } = Guid.NewGuid().ToString();

        /// <summary>
        /// Gets or sets the location.
        /// </summary>
        /// <value>The location.</value>
        public virtual Point Location { get; set; } = Point.Empty;

        /// <summary>
        /// Gets or sets the vertical alignment.
        /// </summary>
        /// <value>The vertical alignment.</value>
        public virtual Alignment VerticalAlignment { get; set; } = Alignment.Center;

        /// <summary>
        /// Arranges the shape.
        /// </summary>
        /// <remarks>This method will only do something if the shape's size is "AutoSize".</remarks>
        public virtual void ArrangeShape()
        {
            // Uses the current location and size as the display box, so the alignment offsets are
            // zero and the shape only gets marked arranged.
            this.ArrangeShape(this.Location, this.Size);
        }

        /// <summary>
        /// Arranges the shape.
        /// </summary>
        /// <param name="location">The location of the top-left corner of the bounding box in which to arrange.</param>
        /// <param name="displaySize">The size of the bounding box in which to arrange.</param>
        /// <remarks>This method will only do something if the shape's size is "AutoSize".</remarks>
        public virtual void ArrangeShape(Point location, Size displaySize)
        {
            Size shapeSize = this.Size;

            if (Size.Empty == displaySize)
            {
                // An empty display box or shape size leaves the location and the arranged flag
                // unchanged.
                return;
            }

            if (Size.Empty == shapeSize)
            {
                return;
            }

            // A shape as wide as the box or wider keeps the given X whatever its alignment; Near
            // alignment always keeps it.
            if (shapeSize.Width < displaySize.Width)
            {
                if (Alignment.Center == this.HorizontalAlignment)
                {
                    // Center the shape.
                    location.X = location.X + (displaySize.Width / 2) - (shapeSize.Width / 2);
                }
                else if (Alignment.Far == this.HorizontalAlignment)
                {
                    // Push shape against the right side.
                    location.X = location.X + displaySize.Width - shapeSize.Width;
                }
            }

            if (shapeSize.Height < displaySize.Height)
            {
                if (Alignment.Center == this.VerticalAlignment)
                {
                    // Center the shape.
                    location.Y = location.Y + (displaySize.Height / 2) - (shapeSize.Height / 2);
                }
                else if (Alignment.Far == this.VerticalAlignment)
                {
                    // Push shape against the bottom.
                    location.Y = location.Y + displaySize.Height - shapeSize.Height;
                }
            }

            // Location is set after both axes are worked out, so the two offsets come from the
            // original corner and cannot stack.
            this.Location = location;
            this.SetIsArranged(true);
        }

        /// <summary>
        /// Draws the shape.
        /// </summary>
        /// <param name="g">The graphics used to draw the shape.</param>
        public virtual void DrawShape(Graphics g)
        {
            // Rectangle.Empty tells the drawing code to skip its clip-rectangle test.
            this.DrawShape(g, Rectangle.Empty);
        }

        /// <summary>
        /// Draws the shape.
        /// </summary>
        /// <param name="g">The graphics used to draw the shape.</param>
        /// <param name="clipRectangle">The clip rectangle to adhere to when drawing shapes.</param>
        public abstract void DrawShape(Graphics g, Rectangle clipRectangle);

        /// <summary>
        /// Finds the shape.
        /// </summary>
        /// <param name="point">The point.</param>
        /// <param name="tagType">Type of the tag.</param>
        /// <returns>The shape at the point, or null.</returns>
        public virtual Shape FindShape(Point point, Type tagType)
        {
            // First check if we contain the point.
            Rectangle bounds = new Rectangle(this.Location, this.Size);
            // Only this shape is tested; its tag's runtime type must equal tagType exactly, so a
            // tag of a derived type gives no match.
            if (bounds.Contains(point))
            {
                if (null != this.Tag && this.Tag.GetType() == tagType)
                {
                    return this;
                }
            }

            return null;
        }

        /// <summary>
        /// Used by nested shapes (or composite shapes) who wish to recompute
        /// their calculated default size based on supplemental shapes.
        /// </summary>
        /// <remarks>
        /// It is also used to force the recalculation of our default size when
        /// our own size has been invalidated.
        /// </remarks>
        public virtual void UpdateDefaultSize()
        {
            // Reset our default size to cause recalculation.
            this.SetDefaultSize(this.Size);
        }

        /// <summary>
        /// Sets whether we've been arranged.
        /// </summary>
        /// <param name="isArranged">if set to <c>true</c> we've been arranged.</param>
        protected internal virtual void SetIsArranged(bool isArranged)
        {
            // Setting the flag to its current value does nothing and notifies nobody.
            if (isArranged != this.isArranged)
            {
                this.isArranged = isArranged;
                // Only becoming unarranged is pushed up the parent chain; becoming arranged leaves
                // the parents' flags as they are.
                if (null != this.Parent && !this.isArranged)
                {
                    // Inform the parent that it no longer has all its children arranged.
                    this.Parent.SetIsArranged(isArranged);
                }
            }
        }

        /// <summary>
        /// Sets the compute size.
        /// </summary>
        /// <param name="defaultSize">The default size.</param>
        protected internal virtual void SetDefaultSize(Size defaultSize)
        {
            // An unchanged size returns early, which also stops the parent update chain from going
            // round again.
            if (defaultSize != this.defaultSize)
            {
                this.defaultSize = defaultSize;

                // Default size has changed, so we are unarranged.
                this.SetIsArranged(false);

                // Notify our parent, if any, that we've been updated.
                if (null != this.Parent)
                {
                    // Inform our parent so that they can compute their default size accordingly.
                    this.Parent.UpdateDefaultSize();
                }
            }
        }

        /// <summary>
        /// Sets the parent.
        /// </summary>
        /// <param name="parent">The parent.</param>
        protected internal virtual void SetParent(GroupShape parent)
        {
            // Only this shape's back reference changes; the parent's own list of children is not
            // touched here.
            this.parent = parent;
        }

        /// <summary>
        /// Gets the appropriate appearance.
        /// </summary>
        /// <returns>The current appearance.</returns>
        protected Appearance GetAppearance()
        {
            Appearance app;
            // The checks run in priority order: hot tracked, then selected, then the normal
            // appearance.
            if (this.HotTracked)
            {
                app = this.HotTrackedAppearance;
            }
            else if (this.Selected)
            {
                app = this.SelectedAppearance;
            }
            else
            {
                app = this.ShapeAppearance;
            }

            return app;
        }

        /// <summary>
        /// Gets the back brush.
        /// </summary>
        /// <param name="app">The app.</param>
        /// <param name="drawingRectangle">The drawing rectangle.</param>
        /// <returns>A new brush.</returns>
        protected Brush GetBackBrush(Appearance app, RectangleF drawingRectangle)
        {
            Brush backBrush;
            // Any fill style other than gradient or hatch, None included, falls through to a solid
            // brush of the first colour.
            if (FillStyle.LinearGradient == app.BackFillStyle)
            {
                // Create a linear gradient brush.
                backBrush = new LinearGradientBrush(drawingRectangle, Color.FromArgb(app.BackColorAlpha, app.BackColor), Color.FromArgb(app.BackColor2Alpha, app.BackColor2), app.BackLinearGradientAngle);
            }
            else if (FillStyle.Hatch == app.BackFillStyle)
            {
                // Create a hatch brush.
                backBrush = new HatchBrush(app.BackHatchStyle, Color.FromArgb(app.BackColorAlpha, app.BackColor), Color.FromArgb(app.BackColor2Alpha, app.BackColor2));
            }
            else
            {
                // Create a solid brush.
                backBrush = new SolidBrush(Color.FromArgb(app.BackColorAlpha, app.BackColor));
            }

            return backBrush;
        }

        /// <summary>
        /// Gets the fore brush.
        /// </summary>
        /// <param name="app">The app.</param>
        /// <param name="drawingRectangle">The drawing rectangle.</param>
        /// <returns>A new brush.</returns>
        protected Brush GetForeBrush(Appearance app, RectangleF drawingRectangle)
        {
            Brush foreBrush;
            if (FillStyle.LinearGradient == app.ForeFillStyle)
            {
                // Create a linear gradient brush.
                foreBrush = new LinearGradientBrush(drawingRectangle, Color.FromArgb(app.ForeColorAlpha, app.ForeColor), Color.FromArgb(app.ForeColor2Alpha, app.ForeColor2), app.ForeLinearGradientAngle);
            }
            else if (FillStyle.Hatch == app.ForeFillStyle)
            {
                // Create a hatch brush.
                foreBrush = new HatchBrush(app.ForeHatchStyle, Color.FromArgb(app.ForeColorAlpha, app.ForeColor), Color.FromArgb(app.ForeColor2Alpha, app.ForeColor2));
            }
            else
            {
                // Create a solid brush.
                foreBrush = new SolidBrush(Color.FromArgb(app.ForeColorAlpha, app.ForeColor));
            }

            return foreBrush;
        }

        /// <summary>
        /// Gets the line brush.
        /// </summary>
        /// <param name="app">The app.</param>
        /// <param name="drawingRectangle">The drawing rectangle.</param>
        /// <returns>A new brush.</returns>
        protected Brush GetLineBrush(Appearance app, RectangleF drawingRectangle)
        {
            Brush lineBrush;
            if (FillStyle.LinearGradient == app.LineFillStyle)
            {
                // Create a linear gradient brush.
                lineBrush = new LinearGradientBrush(drawingRectangle, Color.FromArgb(app.LineColorAlpha, app.LineColor), Color.FromArgb(app.LineColor2Alpha, app.LineColor2), app.LineLinearGradientAngle);
            }
            else if (FillStyle.Hatch == app.LineFillStyle)
            {
                // Create a hatch brush.
                lineBrush = new HatchBrush(app.LineHatchStyle, Color.FromArgb(app.LineColorAlpha, app.LineColor), Color.FromArgb(app.LineColor2Alpha, app.LineColor2));
            }
            else
            {
                // Create a solid brush.
                lineBrush = new SolidBrush(Color.FromArgb(app.LineColorAlpha, app.LineColor));
            }

            return lineBrush;
        }

        /// <summary>
        /// Gets the shadow brush.
        /// </summary>
        /// <param name="app">The app.</param>
        /// <param name="drawingRectangle">The drawing rectangle.</param>
        /// <returns>A new brush.</returns>
        protected Brush GetShadowBrush(Appearance app, RectangleF drawingRectangle)
        {
            Brush shadowBrush;
            if (FillStyle.LinearGradient == app.ShadowFillStyle)
            {
                // Create a linear gradient brush.
                shadowBrush = new LinearGradientBrush(drawingRectangle, Color.FromArgb(app.ShadowColorAlpha, app.ShadowColor), Color.FromArgb(app.ShadowColor2Alpha, app.ShadowColor2), app.ShadowLinearGradientAngle);
            }
            else if (FillStyle.Hatch == app.ShadowFillStyle)
            {
                // Create a hatch brush.
                shadowBrush = new HatchBrush(app.ShadowHatchStyle, Color.FromArgb(app.ShadowColorAlpha, app.ShadowColor), Color.FromArgb(app.ShadowColor2Alpha, app.ShadowColor2));
            }
            else
            {
                // Create a solid brush.
                shadowBrush = new SolidBrush(Color.FromArgb(app.ShadowColorAlpha, app.ShadowColor));
            }

            return shadowBrush;
        }
    }
}
