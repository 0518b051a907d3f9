/*
 * Holds the drawing settings for one Shape (colors, alpha values, dash, fill and hatch styles,
 * gradient angles and line widths) for four groups: back, fore, line and shadow. Each setting can
 * be set on this object or passed on from another Appearance given as the root. Each public getter
 * checks a matching protected Has flag: if the flag holds, it returns the local field; if not, it
 * asks the root for the same property. That root may have its own root, so a lookup walks up the
 * chain until it finds an appearance that has the value set or that has no root. A setter stores
 * the value, raises the flag so later reads use it, and then calls NotifyShapeAppearanceChanged.
 */
using System.Drawing;

namespace PeltaVik.ExecutionPlan.UI
{
    /// <summary>
    /// Stores one Shape's drawing settings with per-property fallback to a root appearance. The
    /// public properties read through the chain each time they are called. A change made on the
    /// root later is therefore seen by every child that has not set that property itself.
    /// </summary>
    internal class Appearance
    {
        /// <summary>
        /// Back group fields. These are returned only when their Has flag is true or when there is
        /// no root. On a root-less appearance, the initial values here (black, fully opaque alpha
        /// 255, width 1, Solid fill) are the values callers see.
        /// </summary>
        private Color backColor = Color.Black;
        private Color backColor2 = Color.Black;
        /// <summary>
        /// Alpha values are plain ints, and no setter here range-checks them, so any int passed in
        /// is stored and returned unchanged.
        /// </summary>
        private int backColorAlpha = 255;
        private int backColor2Alpha = 255;
        /// <summary>
        /// No initializer, so this starts at the enum's zero value, which for
        /// System.Drawing.Drawing2D.DashStyle is Solid.
        /// </summary>
        private System.Drawing.Drawing2D.DashStyle backDashStyle;
        /// <summary>
        /// Starts at Solid. A root-less appearance reports Solid here until BackFillStyle is set.
        /// </summary>
        private FillStyle backFillStyle = FillStyle.Solid;
        /// <summary>
        /// No initializer, so this starts at HatchStyle's zero value, which is Horizontal in
        /// System.Drawing.Drawing2D.
        /// </summary>
        private System.Drawing.Drawing2D.HatchStyle backHatchStyle;
        /// <summary>
        /// Starts at 0f. A root-less appearance reports an angle of 0 until a value is assigned.
        /// </summary>
        private float backLinearGradientAngle;
        /// <summary>
        /// Starts at 1, so an appearance with no root reports a back line width of 1 until the
        /// width is set.
        /// </summary>
        private int backLineWidth = 1;

        /// <summary>
        /// Fore group fields, with the same defaults and fallback rules as the back group: black,
        /// alpha 255, Solid fill, width 1, and zero enum values for the dash and hatch styles.
        /// </summary>
        private Color foreColor = Color.Black;
        private Color foreColor2 = Color.Black;
        private int foreColorAlpha = 255;
        private int foreColor2Alpha = 255;
        private System.Drawing.Drawing2D.DashStyle foreDashStyle;
        private FillStyle foreFillStyle = FillStyle.Solid;
        private System.Drawing.Drawing2D.HatchStyle foreHatchStyle;
        private float foreLinearGradientAngle;
        private int foreLineWidth = 1;
        
        /// <summary>
        /// Line group fields, with the same defaults as the back and fore groups. The width field
        /// and property repeat the word Line (lineLineWidth, LineLineWidth) because the group name
        /// comes before the setting name.
        /// </summary>
        private Color lineColor = Color.Black;
        private Color lineColor2 = Color.Black;
        private int lineColorAlpha = 255;
        private int lineColor2Alpha = 255;
        private System.Drawing.Drawing2D.DashStyle lineDashStyle;
        private FillStyle lineFillStyle = FillStyle.Solid;
        private System.Drawing.Drawing2D.HatchStyle lineHatchStyle;
        private float lineLinearGradientAngle;
        private int lineLineWidth = 1;

        /// <summary>
        /// Shadow group fields. The colors, alpha values and width have the same defaults as the
        /// other groups.
        /// </summary>
        private Color shadowColor = Color.Black;
        private Color shadowColor2 = Color.Black;
        private int shadowColorAlpha = 255;
        private int shadowColor2Alpha = 255;
        private System.Drawing.Drawing2D.DashStyle shadowDashStyle;
        /// <summary>
        /// Unlike the back, fore and line fill styles, this has no initializer. It starts at the
        /// FillStyle enum's zero value, not explicitly at Solid.
        /// </summary>
        private FillStyle shadowFillStyle;
        private System.Drawing.Drawing2D.HatchStyle shadowHatchStyle;
        private float shadowLinearGradientAngle;
        private int shadowLineWidth = 1;

        /// <summary>
        /// One flag per back setting, set to true by the public setter once a value has been
        /// stored. All flags start false, so a new appearance with a root reads every setting from
        /// that root.
        /// </summary>
        private bool hasBackColor;
        private bool hasBackColor2;
        private bool hasBackColorAlpha;
        private bool hasBackColor2Alpha;
        private bool hasBackDashStyle;
        private bool hasBackFillStyle;
        private bool hasBackHatchStyle;
        private bool hasBackLinearGradientAngle;
        private bool hasBackLineWidth;

        /// <summary>
        /// Flags for the fore settings, set in the same way by the fore setters.
        /// </summary>
        private bool hasForeColor;
        private bool hasForeColor2;
        private bool hasForeColorAlpha;
        private bool hasForeColor2Alpha;
        private bool hasForeDashStyle;
        private bool hasForeFillStyle;
        private bool hasForeHatchStyle;
        private bool hasForeLinearGradientAngle;
        private bool hasForeLineWidth;

        /// <summary>
        /// Flags for the line settings, set in the same way by the line setters.
        /// </summary>
        private bool hasLineColor;
        private bool hasLineColor2;
        private bool hasLineColorAlpha;
        private bool hasLineColor2Alpha;
        private bool hasLineDashStyle;
        private bool hasLineFillStyle;
        private bool hasLineHatchStyle;
        private bool hasLineLinearGradientAngle;
        private bool hasLineLineWidth;

        /// <summary>
        /// Flags for the shadow settings, set in the same way by the shadow setters.
        /// </summary>
        private bool hasShadowColor;
        private bool hasShadowColor2;
        private bool hasShadowColorAlpha;
        private bool hasShadowColor2Alpha;
        private bool hasShadowDashStyle;
        private bool hasShadowFillStyle;
        private bool hasShadowHatchStyle;
        private bool hasShadowLinearGradientAngle;
        private bool hasShadowLineWidth;

        /// <summary>
        /// The appearance that unset properties are read from. When this is null, every Has
        /// property returns true, so all reads stay local and no lookup goes past this object.
        /// </summary>
        private Appearance rootAppearance;
        /// <summary>
        /// The Shape that owns this appearance. It is exposed only through the read-only Shape
        /// property and replaced only by SetShape. No getter or setter of the drawing settings
        /// reads it.
        /// </summary>
        private Shape shape;

        /// <summary>
        /// Worked case: if the child has not set BackColor and its root holds Red, reading the
        /// child returns Red. After child.BackColor = Blue, the child returns Blue and the root
        /// still returns Red.
        /// </summary>
        public virtual Color BackColor
        {
            get
            {
                // HasBackColor is true either when this object stored a value or when it has no
                // root. In both cases the local field is the answer.
                if (this.HasBackColor)
                {
                    return backColor;
                }
                else
                {
                    // Recursive step: the root runs this same getter, so the value may come from
                    // several levels up. The chain must end in an appearance whose root is null
                    // for the lookup to finish.
                    return this.rootAppearance.BackColor;
                }
            }
            set
            {
                // The assignment, the flag and the call all happen only when the incoming value
                // differs from the stored field. Color uses value equality here.
                if (value != backColor)
                {
                    backColor = value;
                    // Raising the flag after storing the value means every later read returns the
                    // local field and stops asking the root.
                    this.HasBackColor = true;
                    this.NotifyShapeAppearanceChanged();
                }
            }
        }

        /// <summary>
        /// The second back color uses the same local-or-root rule as BackColor, with its own field
        /// and flag. Setting one of the two colors does not mark the other as set.
        /// </summary>
        public virtual Color BackColor2
        {
            get
            {
                if (this.HasBackColor2)
                {
                    return backColor2;
                }
                else
                {
                    // The root answers only when HasBackColor2 is false, which means a root exists
                    // and this object has not stored its own second back color.
                    return this.rootAppearance.BackColor2;
                }
            }
            set
            {
                if (value != backColor2)
                {
                    backColor2 = value;
                    this.HasBackColor2 = true;
                    this.NotifyShapeAppearanceChanged();
                }
            }
        }

        /// <summary>
        /// Alpha for BackColor. It is resolved on its own, so a child can take its color from the
        /// root while keeping its own alpha, or the other way round.
        /// </summary>
        public virtual int BackColorAlpha
        {
            get
            {
                if (this.HasBackColorAlpha)
                {
                    return backColorAlpha;
                }
                else
                {
                    // Example: the root holds 128 and the child has never set BackColorAlpha, so
                    // the child reports 128. If the child then sets 200, it reports 200 from then
                    // on.
                    return this.rootAppearance.BackColorAlpha;
                }
            }
            set
            {
                if (value != backColorAlpha)
                {
                    backColorAlpha = value;
                    this.HasBackColorAlpha = true;
                    this.NotifyShapeAppearanceChanged();
                }
            }
        }

        /// <summary>
        /// Alpha paired with BackColor2, resolved separately from BackColorAlpha.
        /// </summary>
        public virtual int BackColor2Alpha
        {
            get
            {
                if (this.HasBackColor2Alpha)
                {
                    return backColor2Alpha;
                }
                else
                {
                    return this.rootAppearance.BackColor2Alpha;
                }
            }
            set
            {
                if (value != backColor2Alpha)
                {
                    backColor2Alpha = value;
                    this.HasBackColor2Alpha = true;
                    this.NotifyShapeAppearanceChanged();
                }
            }
        }

        /// <summary>
        /// Back dash style. It is read from the root unless set here, as with every other public
        /// property.
        /// </summary>
        public virtual System.Drawing.Drawing2D.DashStyle BackDashStyle
        {
            get
            {
                if (this.HasBackDashStyle)
                {
                    return backDashStyle;
                }
                else
                {
                    return this.rootAppearance.BackDashStyle;
                }
            }
            set
            {
                if (value != backDashStyle)
                {
                    backDashStyle = value;
                    this.HasBackDashStyle = true;
                    this.NotifyShapeAppearanceChanged();
                }
            }
        }

        /// <summary>
        /// Back fill style. For a root-less appearance this returns the Solid initial value until
        /// it is changed.
        /// </summary>
        public virtual FillStyle BackFillStyle
        {
            get
            {
                if (this.HasBackFillStyle)
                {
                    return backFillStyle;
                }
                else
                {
                    // Only reached when a root exists, because HasBackFillStyle returns true
                    // whenever rootAppearance is null.
                    return this.rootAppearance.BackFillStyle;
                }
            }
            set
            {
                if (value != backFillStyle)
                {
                    backFillStyle = value;
                    this.HasBackFillStyle = true;
                    this.NotifyShapeAppearanceChanged();
                }
            }
        }

        /// <summary>
        /// Back hatch style, resolved through HasBackHatchStyle. A root-less appearance reports the
        /// enum's zero value until set.
        /// </summary>
        public virtual System.Drawing.Drawing2D.HatchStyle BackHatchStyle
        {
            get
            {
                if (this.HasBackHatchStyle)
                {
                    return backHatchStyle;
                }
                else
                {
                    return this.rootAppearance.BackHatchStyle;
                }
            }
            set
            {
                if (value != backHatchStyle)
                {
                    backHatchStyle = value;
                    this.HasBackHatchStyle = true;
                    this.NotifyShapeAppearanceChanged();
                }
            }
        }

        /// <summary>
        /// Back gradient angle as a float.
        /// </summary>
        public virtual float BackLinearGradientAngle
        {
            get
            {
                if (this.HasBackLinearGradientAngle)
                {
                    return backLinearGradientAngle;
                }
                else
                {
                    return this.rootAppearance.BackLinearGradientAngle;
                }
            }
            set
            {
                // Floats are compared exactly with !=, so any value that differs from the stored
                // angle, even by a tiny amount, counts as a change.
                if (value != backLinearGradientAngle)
                {
                    backLinearGradientAngle = value;
                    this.HasBackLinearGradientAngle = true;
                    this.NotifyShapeAppearanceChanged();
                }
            }
        }

        /// <summary>
        /// Back line width as an int. The setter stores zero and negative values as given, without
        /// checks.
        /// </summary>
        public virtual int BackLineWidth
        {
            get
            {
                if (this.HasBackLineWidth)
                {
                    return backLineWidth;
                }
                else
                {
                    return this.rootAppearance.BackLineWidth;
                }
            }
            set
            {
                if (value != backLineWidth)
                {
                    backLineWidth = value;
                    this.HasBackLineWidth = true;
                    this.NotifyShapeAppearanceChanged();
                }
            }
        }

        /// <summary>
        /// Fore color, resolved like BackColor but with its own field and HasForeColor flag,
        /// independent of the back group.
        /// </summary>
        public virtual Color ForeColor
        {
            get
            {
                if (this.HasForeColor)
                {
                    return foreColor;
                }
                else
                {
                    // A child that sets only BackColor still reads ForeColor from its root,
                    // because each property has its own flag.
                    return this.rootAppearance.ForeColor;
                }
            }
            set
            {
                if (value != foreColor)
                {
                    foreColor = value;
                    this.HasForeColor = true;
                    this.NotifyShapeAppearanceChanged();
                }
            }
        }

        /// <summary>
        /// Second fore color, resolved separately from ForeColor.
        /// </summary>
        public virtual Color ForeColor2
        {
            get
            {
                if (this.HasForeColor2)
                {
                    return foreColor2;
                }
                else
                {
                    return this.rootAppearance.ForeColor2;
                }
            }
            set
            {
                if (value != foreColor2)
                {
                    foreColor2 = value;
                    this.HasForeColor2 = true;
                    this.NotifyShapeAppearanceChanged();
                }
            }
        }

        /// <summary>
        /// Alpha paired with ForeColor. Example: in a chain child, middle, root where only root set
        /// 64, reading child asks middle, middle asks root, and 64 is returned.
        /// </summary>
        public virtual int ForeColorAlpha
        {
            get
            {
                if (this.HasForeColorAlpha)
                {
                    return foreColorAlpha;
                }
                else
                {
                    return this.rootAppearance.ForeColorAlpha;
                }
            }
            set
            {
                if (value != foreColorAlpha)
                {
                    foreColorAlpha = value;
                    this.HasForeColorAlpha = true;
                    this.NotifyShapeAppearanceChanged();
                }
            }
        }

        /// <summary>
        /// Alpha paired with ForeColor2, with its own flag.
        /// </summary>
        public virtual int ForeColor2Alpha
        {
            get
            {
                if (this.HasForeColor2Alpha)
                {
                    return foreColor2Alpha;
                }
                else
                {
                    return this.rootAppearance.ForeColor2Alpha;
                }
            }
            set
            {
                if (value != foreColor2Alpha)
                {
                    foreColor2Alpha = value;
                    this.HasForeColor2Alpha = true;
                    this.NotifyShapeAppearanceChanged();
                }
            }
        }

        /// <summary>
        /// Fore dash style. On a root-less appearance it starts at the enum's zero value.
        /// </summary>
        public virtual System.Drawing.Drawing2D.DashStyle ForeDashStyle
        {
            get
            {
                if (this.HasForeDashStyle)
                {
                    return foreDashStyle;
                }
                else
                {
                    return this.rootAppearance.ForeDashStyle;
                }
            }
            set
            {
                if (value != foreDashStyle)
                {
                    foreDashStyle = value;
                    this.HasForeDashStyle = true;
                    this.NotifyShapeAppearanceChanged();
                }
            }
        }

        /// <summary>
        /// Fore fill style. A root-less appearance starts with Solid.
        /// </summary>
        public virtual FillStyle ForeFillStyle
        {
            get
            {
                if (this.HasForeFillStyle)
                {
                    return foreFillStyle;
                }
                else
                {
                    return this.rootAppearance.ForeFillStyle;
                }
            }
            set
            {
                if (value != foreFillStyle)
                {
                    foreFillStyle = value;
                    this.HasForeFillStyle = true;
                    this.NotifyShapeAppearanceChanged();
                }
            }
        }

        /// <summary>
        /// Fore hatch style, resolved through HasForeHatchStyle.
        /// </summary>
        public virtual System.Drawing.Drawing2D.HatchStyle ForeHatchStyle
        {
            get
            {
                if (this.HasForeHatchStyle)
                {
                    return foreHatchStyle;
                }
                else
                {
                    return this.rootAppearance.ForeHatchStyle;
                }
            }
            set
            {
                if (value != foreHatchStyle)
                {
                    foreHatchStyle = value;
                    this.HasForeHatchStyle = true;
                    this.NotifyShapeAppearanceChanged();
                }
            }
        }

        /// <summary>
        /// Fore gradient angle. The setter's exact float comparison works as it does for
        /// BackLinearGradientAngle.
        /// </summary>
        public virtual float ForeLinearGradientAngle
        {
            get
            {
                if (this.HasForeLinearGradientAngle)
                {
                    return foreLinearGradientAngle;
                }
                else
                {
                    return this.rootAppearance.ForeLinearGradientAngle;
                }
            }
            set
            {
                if (value != foreLinearGradientAngle)
                {
                    foreLinearGradientAngle = value;
                    this.HasForeLinearGradientAngle = true;
                    this.NotifyShapeAppearanceChanged();
                }
            }
        }

        /// <summary>
        /// Fore line width. The root-less default is 1.
        /// </summary>
        public virtual int ForeLineWidth
        {
            get
            {
                if (this.HasForeLineWidth)
                {
                    return foreLineWidth;
                }
                else
                {
                    return this.rootAppearance.ForeLineWidth;
                }
            }
            set
            {
                if (value != foreLineWidth)
                {
                    foreLineWidth = value;
                    this.HasForeLineWidth = true;
                    this.NotifyShapeAppearanceChanged();
                }
            }
        }

        /// <summary>
        /// Line color, read from this object or from the root through HasLineColor.
        /// </summary>
        public virtual Color LineColor
        {
            get
            {
                if (this.HasLineColor)
                {
                    return lineColor;
                }
                else
                {
                    return this.rootAppearance.LineColor;
                }
            }
            set
            {
                if (value != lineColor)
                {
                    lineColor = value;
                    this.HasLineColor = true;
                    this.NotifyShapeAppearanceChanged();
                }
            }
        }

        /// <summary>
        /// Second line color, resolved separately from LineColor.
        /// </summary>
        public virtual Color LineColor2
        {
            get
            {
                if (this.HasLineColor2)
                {
                    return lineColor2;
                }
                else
                {
                    return this.rootAppearance.LineColor2;
                }
            }
            set
            {
                if (value != lineColor2)
                {
                    lineColor2 = value;
                    this.HasLineColor2 = true;
                    this.NotifyShapeAppearanceChanged();
                }
            }
        }

        /// <summary>
        /// Alpha paired with LineColor.
        /// </summary>
        public virtual int LineColorAlpha
        {
            get
            {
                if (this.HasLineColorAlpha)
                {
                    return lineColorAlpha;
                }
                else
                {
                    return this.rootAppearance.LineColorAlpha;
                }
            }
            set
            {
                if (value != lineColorAlpha)
                {
                    lineColorAlpha = value;
                    this.HasLineColorAlpha = true;
                    this.NotifyShapeAppearanceChanged();
                }
            }
        }

        /// <summary>
        /// Alpha paired with LineColor2.
        /// </summary>
        public virtual int LineColor2Alpha
        {
            get
            {
                if (this.HasLineColor2Alpha)
                {
                    return lineColor2Alpha;
                }
                else
                {
                    return this.rootAppearance.LineColor2Alpha;
                }
            }
            set
            {
                if (value != lineColor2Alpha)
                {
                    lineColor2Alpha = value;
                    this.HasLineColor2Alpha = true;
                    this.NotifyShapeAppearanceChanged();
                }
            }
        }

        /// <summary>
        /// Line dash style, with the same local-or-root lookup.
        /// </summary>
        public virtual System.Drawing.Drawing2D.DashStyle LineDashStyle
        {
            get
            {
                if (this.HasLineDashStyle)
                {
                    return lineDashStyle;
                }
                else
                {
                    return this.rootAppearance.LineDashStyle;
                }
            }
            set
            {
                if (value != lineDashStyle)
                {
                    lineDashStyle = value;
                    this.HasLineDashStyle = true;
                    this.NotifyShapeAppearanceChanged();
                }
            }
        }

        /// <summary>
        /// Line fill style. A root-less appearance starts with Solid.
        /// </summary>
        public virtual FillStyle LineFillStyle
        {
            get
            {
                if (this.HasLineFillStyle)
                {
                    return lineFillStyle;
                }
                else
                {
                    return this.rootAppearance.LineFillStyle;
                }
            }
            set
            {
                if (value != lineFillStyle)
                {
                    lineFillStyle = value;
                    this.HasLineFillStyle = true;
                    this.NotifyShapeAppearanceChanged();
                }
            }
        }

        /// <summary>
        /// Line hatch style, resolved through HasLineHatchStyle.
        /// </summary>
        public virtual System.Drawing.Drawing2D.HatchStyle LineHatchStyle
        {
            get
            {
                if (this.HasLineHatchStyle)
                {
                    return lineHatchStyle;
                }
                else
                {
                    return this.rootAppearance.LineHatchStyle;
                }
            }
            set
            {
                if (value != lineHatchStyle)
                {
                    lineHatchStyle = value;
                    this.HasLineHatchStyle = true;
                    this.NotifyShapeAppearanceChanged();
                }
            }
        }

        /// <summary>
        /// Line gradient angle, stored as a float and compared exactly in the setter.
        /// </summary>
        public virtual float LineLinearGradientAngle
        {
            get
            {
                if (this.HasLineLinearGradientAngle)
                {
                    return lineLinearGradientAngle;
                }
                else
                {
                    return this.rootAppearance.LineLinearGradientAngle;
                }
            }
            set
            {
                if (value != lineLinearGradientAngle)
                {
                    lineLinearGradientAngle = value;
                    this.HasLineLinearGradientAngle = true;
                    this.NotifyShapeAppearanceChanged();
                }
            }
        }

        /// <summary>
        /// Width for the line group. The name joins the group word Line with the setting LineWidth.
        /// </summary>
        public virtual int LineLineWidth
        {
            get
            {
                if (this.HasLineLineWidth)
                {
                    return lineLineWidth;
                }
                else
                {
                    return this.rootAppearance.LineLineWidth;
                }
            }
            set
            {
                if (value != lineLineWidth)
                {
                    lineLineWidth = value;
                    this.HasLineLineWidth = true;
                    this.NotifyShapeAppearanceChanged();
                }
            }
        }

        /// <summary>
        /// Shadow color, resolved through HasShadowColor. It is read from the root until set here.
        /// </summary>
        public virtual Color ShadowColor
        {
            get
            {
                if (this.HasShadowColor)
                {
                    return shadowColor;
                }
                else
                {
                    return this.rootAppearance.ShadowColor;
                }
            }
            set
            {
                if (value != shadowColor)
                {
                    shadowColor = value;
                    this.HasShadowColor = true;
                    this.NotifyShapeAppearanceChanged();
                }
            }
        }

        /// <summary>
        /// Second shadow color, resolved separately from ShadowColor.
        /// </summary>
        public virtual Color ShadowColor2
        {
            get
            {
                if (this.HasShadowColor2)
                {
                    return shadowColor2;
                }
                else
                {
                    return this.rootAppearance.ShadowColor2;
                }
            }
            set
            {
                if (value != shadowColor2)
                {
                    shadowColor2 = value;
                    this.HasShadowColor2 = true;
                    this.NotifyShapeAppearanceChanged();
                }
            }
        }

        /// <summary>
        /// Alpha paired with ShadowColor.
        /// </summary>
        public virtual int ShadowColorAlpha
        {
            get
            {
                if (this.HasShadowColorAlpha)
                {
                    return shadowColorAlpha;
                }
                else
                {
                    return this.rootAppearance.ShadowColorAlpha;
                }
            }
            set
            {
                if (value != shadowColorAlpha)
                {
                    shadowColorAlpha = value;
                    this.HasShadowColorAlpha = true;
                    this.NotifyShapeAppearanceChanged();
                }
            }
        }

        /// <summary>
        /// Alpha paired with ShadowColor2.
        /// </summary>
        public virtual int ShadowColor2Alpha
        {
            get
            {
                if (this.HasShadowColor2Alpha)
                {
                    return shadowColor2Alpha;
                }
                else
                {
                    return this.rootAppearance.ShadowColor2Alpha;
                }
            }
            set
            {
                if (value != shadowColor2Alpha)
                {
                    shadowColor2Alpha = value;
                    this.HasShadowColor2Alpha = true;
                    this.NotifyShapeAppearanceChanged();
                }
            }
        }

        /// <summary>
        /// Shadow dash style. On a root-less appearance it starts at the enum's zero value.
        /// </summary>
        public virtual System.Drawing.Drawing2D.DashStyle ShadowDashStyle
        {
            get
            {
                if (this.HasShadowDashStyle)
                {
                    return shadowDashStyle;
                }
                else
                {
                    return this.rootAppearance.ShadowDashStyle;
                }
            }
            set
            {
                if (value != shadowDashStyle)
                {
                    shadowDashStyle = value;
                    this.HasShadowDashStyle = true;
                    this.NotifyShapeAppearanceChanged();
                }
            }
        }

        /// <summary>
        /// Shadow fill style. On a root-less appearance it reports the enum's zero value until set,
        /// because shadowFillStyle has no initializer.
        /// </summary>
        public virtual FillStyle ShadowFillStyle
        {
            get
            {
                if (this.HasShadowFillStyle)
                {
                    return shadowFillStyle;
                }
                else
                {
                    // Only reached when a root exists and this object has not stored its own
                    // shadow fill style.
                    return this.rootAppearance.ShadowFillStyle;
                }
            }
            set
            {
                if (value != shadowFillStyle)
                {
                    shadowFillStyle = value;
                    this.HasShadowFillStyle = true;
                    this.NotifyShapeAppearanceChanged();
                }
            }
        }

        /// <summary>
        /// Shadow hatch style, resolved through HasShadowHatchStyle.
        /// </summary>
        public virtual System.Drawing.Drawing2D.HatchStyle ShadowHatchStyle
        {
            get
            {
                if (this.HasShadowHatchStyle)
                {
                    return shadowHatchStyle;
                }
                else
                {
                    return this.rootAppearance.ShadowHatchStyle;
                }
            }
            set
            {
                if (value != shadowHatchStyle)
                {
                    shadowHatchStyle = value;
                    this.HasShadowHatchStyle = true;
                    this.NotifyShapeAppearanceChanged();
                }
            }
        }

        /// <summary>
        /// Shadow gradient angle, stored as a float.
        /// </summary>
        public virtual float ShadowLinearGradientAngle
        {
            get
            {
                if (this.HasShadowLinearGradientAngle)
                {
                    return shadowLinearGradientAngle;
                }
                else
                {
                    return this.rootAppearance.ShadowLinearGradientAngle;
                }
            }
            set
            {
                if (value != shadowLinearGradientAngle)
                {
                    shadowLinearGradientAngle = value;
                    this.HasShadowLinearGradientAngle = true;
                    this.NotifyShapeAppearanceChanged();
                }
            }
        }

        /// <summary>
        /// Shadow line width. The root-less default is 1.
        /// </summary>
        public virtual int ShadowLineWidth
        {
            get
            {
                if (this.HasShadowLineWidth)
                {
                    return shadowLineWidth;
                }
                else
                {
                    return this.rootAppearance.ShadowLineWidth;
                }
            }
            set
            {
                if (value != shadowLineWidth)
                {
                    shadowLineWidth = value;
                    this.HasShadowLineWidth = true;
                    this.NotifyShapeAppearanceChanged();
                }
            }
        }

        /// <summary>
        /// Decides whether BackColor is answered locally. This is true when there is no root, so
        /// the getter never dereferences a null root, or when the setter has stored a value. Being
        /// protected virtual, a subclass can override it to change where the value comes from.
        /// </summary>
        protected virtual bool HasBackColor
        {
            get
            {
                // Both sides of the OR must be false for the getter to go to the root. For
                // example, with a root set and hasBackColor false, the result is false and
                // BackColor asks the root.
                return this.rootAppearance == null || this.hasBackColor;
            }
            set
            {
                // The setter writes only the stored flag. Writing false does not reset backColor,
                // but it makes the getter ask the root again as long as one exists.
                this.hasBackColor = value;
            }
        }

        /// <summary>
        /// Same rule as HasBackColor, for BackColor2.
        /// </summary>
        protected virtual bool HasBackColor2
        {
            get
            {
                return this.rootAppearance == null || this.hasBackColor2;
            }
            set
            {
                this.hasBackColor2 = value;
            }
        }

        /// <summary>
        /// Same rule, for BackColorAlpha.
        /// </summary>
        protected virtual bool HasBackColorAlpha
        {
            get
            {
                return this.rootAppearance == null || this.hasBackColorAlpha;
            }
            set
            {
                this.hasBackColorAlpha = value;
            }
        }

        /// <summary>
        /// Same rule, for BackColor2Alpha.
        /// </summary>
        protected virtual bool HasBackColor2Alpha
        {
            get
            {
                return this.rootAppearance == null || this.hasBackColor2Alpha;
            }
            set
            {
                this.hasBackColor2Alpha = value;
            }
        }

        /// <summary>
        /// Same rule, for BackDashStyle.
        /// </summary>
        protected virtual bool HasBackDashStyle
        {
            get
            {
                return this.rootAppearance == null || this.hasBackDashStyle;
            }
            set
            {
                this.hasBackDashStyle = value;
            }
        }

        /// <summary>
        /// Same rule, for BackFillStyle.
        /// </summary>
        protected virtual bool HasBackFillStyle
        {
            get
            {
                return this.rootAppearance == null || this.hasBackFillStyle;
            }
            set
            {
                this.hasBackFillStyle = value;
            }
        }

        /// <summary>
        /// Same rule, for BackHatchStyle.
        /// </summary>
        protected virtual bool HasBackHatchStyle
        {
            get
            {
                return this.rootAppearance == null || this.hasBackHatchStyle;
            }
            set
            {
                this.hasBackHatchStyle = value;
            }
        }

        /// <summary>
        /// Same rule, for BackLinearGradientAngle.
        /// </summary>
        protected virtual bool HasBackLinearGradientAngle
        {
            get
            {
                return this.rootAppearance == null || this.hasBackLinearGradientAngle;
            }
            set
            {
                this.hasBackLinearGradientAngle = value;
            }
        }

        /// <summary>
        /// Same rule, for BackLineWidth.
        /// </summary>
        protected virtual bool HasBackLineWidth
        {
            get
            {
                return this.rootAppearance == null || this.hasBackLineWidth;
            }
            set
            {
                this.hasBackLineWidth = value;
            }
        }

        /// <summary>
        /// Same rule, for ForeColor.
        /// </summary>
        protected virtual bool HasForeColor
        {
            get
            {
                return this.rootAppearance == null || this.hasForeColor;
            }
            set
            {
                this.hasForeColor = value;
            }
        }

        /// <summary>
        /// Same rule, for ForeColor2.
        /// </summary>
        protected virtual bool HasForeColor2
        {
            get
            {
                return this.rootAppearance == null || this.hasForeColor2;
            }
            set
            {
                this.hasForeColor2 = value;
            }
        }

        /// <summary>
        /// Same rule, for ForeColorAlpha.
        /// </summary>
        protected virtual bool HasForeColorAlpha
        {
            get
            {
                return this.rootAppearance == null || this.hasForeColorAlpha;
            }
            set
            {
                this.hasForeColorAlpha = value;
            }
        }

        /// <summary>
        /// Same rule, for ForeColor2Alpha.
        /// </summary>
        protected virtual bool HasForeColor2Alpha
        {
            get
            {
                return this.rootAppearance == null || this.hasForeColor2Alpha;
            }
            set
            {
                this.hasForeColor2Alpha = value;
            }
        }

        /// <summary>
        /// Same rule, for ForeDashStyle.
        /// </summary>
        protected virtual bool HasForeDashStyle
        {
            get
            {
                return this.rootAppearance == null || this.hasForeDashStyle;
            }
            set
            {
                this.hasForeDashStyle = value;
            }
        }

        /// <summary>
        /// Same rule, for ForeFillStyle.
        /// </summary>
        protected virtual bool HasForeFillStyle
        {
            get
            {
                return this.rootAppearance == null || this.hasForeFillStyle;
            }
            set
            {
                this.hasForeFillStyle = value;
            }
        }

        /// <summary>
        /// Same rule, for ForeHatchStyle.
        /// </summary>
        protected virtual bool HasForeHatchStyle
        {
            get
            {
                return this.rootAppearance == null || this.hasForeHatchStyle;
            }
            set
            {
                this.hasForeHatchStyle = value;
            }
        }

        /// <summary>
        /// Same rule, for ForeLinearGradientAngle.
        /// </summary>
        protected virtual bool HasForeLinearGradientAngle
        {
            get
            {
                return this.rootAppearance == null || this.hasForeLinearGradientAngle;
            }
            set
            {
                this.hasForeLinearGradientAngle = value;
            }
        }

        /// <summary>
        /// Same rule, for ForeLineWidth.
        /// </summary>
        protected virtual bool HasForeLineWidth
        {
            get
            {
                return this.rootAppearance == null || this.hasForeLineWidth;
            }
            set
            {
                this.hasForeLineWidth = value;
            }
        }

        /// <summary>
        /// Same rule, for LineColor.
        /// </summary>
        protected virtual bool HasLineColor
        {
            get
            {
                return this.rootAppearance == null || this.hasLineColor;
            }
            set
            {
                this.hasLineColor = value;
            }
        }

        /// <summary>
        /// Same rule, for LineColor2.
        /// </summary>
        protected virtual bool HasLineColor2
        {
            get
            {
                return this.rootAppearance == null || this.hasLineColor2;
            }
            set
            {
                this.hasLineColor2 = value;
            }
        }

        /// <summary>
        /// Same rule, for LineColorAlpha.
        /// </summary>
        protected virtual bool HasLineColorAlpha
        {
            get
            {
                return this.rootAppearance == null || this.hasLineColorAlpha;
            }
            set
            {
                this.hasLineColorAlpha = value;
            }
        }

        /// <summary>
        /// Same rule, for LineColor2Alpha.
        /// </summary>
        protected virtual bool HasLineColor2Alpha
        {
            get
            {
                return this.rootAppearance == null || this.hasLineColor2Alpha;
            }
            set
            {
                this.hasLineColor2Alpha = value;
            }
        }

        /// <summary>
        /// Same rule, for LineDashStyle.
        /// </summary>
        protected virtual bool HasLineDashStyle
        {
            get
            {
                return this.rootAppearance == null || this.hasLineDashStyle;
            }
            set
            {
                this.hasLineDashStyle = value;
            }
        }

        /// <summary>
        /// Same rule, for LineFillStyle.
        /// </summary>
        protected virtual bool HasLineFillStyle
        {
            get
            {
                return this.rootAppearance == null || this.hasLineFillStyle;
            }
            set
            {
                this.hasLineFillStyle = value;
            }
        }

        /// <summary>
        /// Same rule, for LineHatchStyle.
        /// </summary>
        protected virtual bool HasLineHatchStyle
        {
            get
            {
                return this.rootAppearance == null || this.hasLineHatchStyle;
            }
            set
            {
                this.hasLineHatchStyle = value;
            }
        }

        /// <summary>
        /// Same rule, for LineLinearGradientAngle.
        /// </summary>
        protected virtual bool HasLineLinearGradientAngle
        {
            get
            {
                return this.rootAppearance == null || this.hasLineLinearGradientAngle;
            }
            set
            {
                this.hasLineLinearGradientAngle = value;
            }
        }

        /// <summary>
        /// Same rule, for LineLineWidth.
        /// </summary>
        protected virtual bool HasLineLineWidth
        {
            get
            {
                return this.rootAppearance == null || this.hasLineLineWidth;
            }
            set
            {
                this.hasLineLineWidth = value;
            }
        }

        /// <summary>
        /// Same rule, for ShadowColor.
        /// </summary>
        protected virtual bool HasShadowColor
        {
            get
            {
                return this.rootAppearance == null || this.hasShadowColor;
            }
            set
            {
                this.hasShadowColor = value;
            }
        }

        /// <summary>
        /// Same rule, for ShadowColor2.
        /// </summary>
        protected virtual bool HasShadowColor2
        {
            get
            {
                return this.rootAppearance == null || this.hasShadowColor2;
            }
            set
            {
                this.hasShadowColor2 = value;
            }
        }

        /// <summary>
        /// Same rule, for ShadowColorAlpha.
        /// </summary>
        protected virtual bool HasShadowColorAlpha
        {
            get
            {
                return this.rootAppearance == null || this.hasShadowColorAlpha;
            }
            set
            {
                this.hasShadowColorAlpha = value;
            }
        }

        /// <summary>
        /// Same rule, for ShadowColor2Alpha.
        /// </summary>
        protected virtual bool HasShadowColor2Alpha
        {
            get
            {
                return this.rootAppearance == null || this.hasShadowColor2Alpha;
            }
            set
            {
                this.hasShadowColor2Alpha = value;
            }
        }

        /// <summary>
        /// Same rule, for ShadowDashStyle.
        /// </summary>
        protected virtual bool HasShadowDashStyle
        {
            get
            {
                return this.rootAppearance == null || this.hasShadowDashStyle;
            }
            set
            {
                this.hasShadowDashStyle = value;
            }
        }

        /// <summary>
        /// Same rule, for ShadowFillStyle.
        /// </summary>
        protected virtual bool HasShadowFillStyle
        {
            get
            {
                return this.rootAppearance == null || this.hasShadowFillStyle;
            }
            set
            {
                this.hasShadowFillStyle = value;
            }
        }

        /// <summary>
        /// Same rule, for ShadowHatchStyle.
        /// </summary>
        protected virtual bool HasShadowHatchStyle
        {
            get
            {
                return this.rootAppearance == null || this.hasShadowHatchStyle;
            }
            set
            {
                this.hasShadowHatchStyle = value;
            }
        }

        /// <summary>
        /// Same rule, for ShadowLinearGradientAngle.
        /// </summary>
        protected virtual bool HasShadowLinearGradientAngle
        {
            get
            {
                return this.rootAppearance == null || this.hasShadowLinearGradientAngle;
            }
            set
            {
                this.hasShadowLinearGradientAngle = value;
            }
        }

        /// <summary>
        /// Same rule, for ShadowLineWidth.
        /// </summary>
        protected virtual bool HasShadowLineWidth
        {
            get
            {
                return this.rootAppearance == null || this.hasShadowLineWidth;
            }
            set
            {
                this.hasShadowLineWidth = value;
            }
        }

        /// <summary>
        /// Read-only access to the owning shape. It can be changed only through the constructor or
        /// SetShape.
        /// </summary>
        public Shape Shape
        {
            get
            {
                return this.shape;
            }
        }


        /// <summary>
        /// Builds a root-less appearance. Every Has property then returns true, so all settings are
        /// answered from this object's own fields, starting from the initial values above.
        /// </summary>
        public Appearance(Shape shape) : this(shape, null) { }

        /// <summary>
        /// A null rootAppearance is allowed and gives the same result as the one-argument
        /// constructor. No flags are set here, so with a non-null root every setting is read from
        /// that root until it is assigned.
        /// </summary>
        public Appearance(Shape shape, Appearance rootAppearance)
        {
            this.shape = shape;
            this.rootAppearance = rootAppearance;
        }


        /// <summary>
        /// Changes where unset properties are read from, taking effect on the next read because
        /// nothing is copied. Example: a child with no own BackColor reads Red from root A. After
        /// SetRootAppearance(B), where B holds Green, it reads Green. After
        /// SetRootAppearance(null), it reads its own backColor field, which is black unless it was
        /// set.
        /// </summary>
        protected internal virtual void SetRootAppearance(Appearance rootAppearance)
        {
            this.rootAppearance = rootAppearance;
        }

        /// <summary>
        /// Replaces the owning shape without touching any drawing setting, flag or root link.
        /// </summary>
        protected internal virtual void SetShape(Shape shape)
        {
            this.shape = shape;
        }

        /// <summary>
        /// Called by each public setter in this class, only when the new value differed from the
        /// stored field, and after the field and its flag have been updated.
        /// </summary>
        protected void NotifyShapeAppearanceChanged()
        {
        }

    }
}
