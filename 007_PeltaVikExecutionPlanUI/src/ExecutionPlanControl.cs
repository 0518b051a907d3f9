/*
 * Shows query execution plans as an interactive diagram inside a Windows Forms user control. Add
 * links plan rows into a tree of ExecutionPlanStatement objects through each row's Parent column.
 * UpdateFromItems then turns each root statement into a header box and a left-to-right tree of
 * icon nodes. Lines join the nodes, growing wider with estimated row count, and the finished group
 * is handed to the FlowChartControl. Add only fills Items, so UpdateFromItems, or assigning Items,
 * must follow before new statements appear. Hovering a node or line highlights it and opens a help
 * bubble whose Copy and Help links copy a text summary or open a help page.
 */
namespace PeltaVik.ExecutionPlan.UI
{
    using log4net;
    using PeltaVik.UI;
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Configuration;
    using System.Diagnostics;
    using System.Web;
    using System.Windows.Forms;
    using CDIHelpBubble;

    /// <summary>
    /// User control that wraps a single docked FlowChartControl and keeps the statement tree, the
    /// icon table and the hover state that the drawing and mouse handlers share.
    /// </summary>
    public class ExecutionPlanControl : UserControl
    {
        #region Static Fields

        /// <summary>
        /// Logger for the class; used when a help-bubble link action throws.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType);

        #endregion

        #region Public Static Properties

        /// <summary>
        /// Font for every node title, shared by all instances; a change affects only shapes built
        /// by later UpdateFromItems calls.
        /// </summary>
        public static Font StatementFont { get; set; } = new Font("Tahoma", 11);

        #endregion

        #region Fields

        /// <summary>
        /// Drawing surface created in InitializeComponent; BackColor, Zoom, hit testing and
        /// invalidation all go through it.
        /// </summary>
        private FlowChartControl flowChart;
        /// <summary>
        /// Designer container; Dispose disposes it only when it is non-null. The icon images are
        /// freed separately.
        /// </summary>
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Tooltip-style bubble built once in the constructor; being readonly, it can only be
        /// assigned there.
        /// </summary>
        private readonly HelpBubble helpBubble;
        /// <summary>
        /// Plain-text summary of the last hovered node, set in flowChart_MouseMove and read when
        /// the bubble's Copy link is clicked; hovering a line does not change it.
        /// </summary>
        private String clipboardText = String.Empty;
        /// <summary>
        /// Shape currently drawn as hot-tracked, or null; compared by Key so that the bubble is
        /// rebuilt only when the pointer moves to a different shape.
        /// </summary>
        private Shape hotShape = null;
        /// <summary>
        /// Operator name to icon image, filled lazily by UpdateFromItems and disposed in Dispose.
        /// </summary>
        private Hashtable iconHash = null;
        /// <summary>
        /// Root statements, one per query; children hang off each statement's own Items list.
        /// </summary>
        private ArrayList items = null;
        /// <summary>
        /// Physical operation of the last hovered node or line; an empty value makes the Help link
        /// use its fixed fallback address.
        /// </summary>
        private string _lastOperationOnHelpBubble = String.Empty;

        #endregion

        #region Constructors

        /// <summary>
        /// Builds the child controls first, then configures the bubble and wires its close and link
        /// events back to this control.
        /// </summary>
        public ExecutionPlanControl()
        {
            this.InitializeComponent();

            if (null == this.helpBubble)
            {
                this.helpBubble = new HelpBubble();
                this.helpBubble.BackColor1 = System.Drawing.SystemColors.Info;
                this.helpBubble.BackColor2 = System.Drawing.Color.White;
                this.helpBubble.DefaultButton = DefaultButtons.Close;
                this.helpBubble.Gradient = System.Drawing.Drawing2D.LinearGradientMode.ForwardDiagonal;
                // The close button only hides the bubble; the bubble itself is kept for reuse.
                this.helpBubble.CloseButton_Clicked += new HelpBubble.CloseButton_ClickedEventHandler(this.helpBubble_CloseButton_Clicked);
                // Routes the app:help and app:copy links that CreateHelpText writes into the
                // bubble.
                this.helpBubble.HyperLink_Clicked += new HelpBubble.HyperLink_ClickedEventHandler(this.helpBubble_HyperLink_Clicked);
                this.helpBubble.ShowShadow = true;
                this.helpBubble.TitleFont = new System.Drawing.Font("Tahoma", 9, FontStyle.Bold);
            }
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Reads from the flow chart, and writes to both the chart and the base control, so the
        /// visible diagram and the control background stay the same color.
        /// </summary>
        public override Color BackColor
        {
            get
            {
                return this.flowChart.BackColor;
            }

            set
            {
                this.flowChart.BackColor = value;
                base.BackColor = value;
            }
        }

        /// <summary>
        /// Lazily creates an empty list on first read; going through the setter also runs
        /// UpdateFromItems, so the chart is cleared at that point.
        /// </summary>
        public ArrayList Items
        {
            get
            {
                if (null == this.items)
                {
                    this.Items = new ArrayList();
                }

                return this.items;
            }

            // Replacing the list rebuilds the whole diagram at once.
            set
            {
                this.items = value;
                this.UpdateFromItems();
            }
        }

        /// <summary>
        /// When true, low-cost nodes also get a visible green frame; nodes above 25% cost are
        /// framed in any case.
        /// </summary>
        public static bool ShowGreenFrame { get; set; }

        /// <summary>
        /// Scale factor of the diagram, stored by the flow chart; mouse coordinates are divided by
        /// it for hit testing and shape bounds multiplied by it for repainting.
        /// </summary>
        public float Zoom
        {
            get
            {
                return this.flowChart.Zoom;
            }

            set
            {
                this.flowChart.Zoom = value;
                // The bubble was placed for the old scale, so it is hidden rather than left
                // pointing at the wrong spot.
                this.helpBubble?.Hide();
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Builds the plain-text summary that the Copy link puts on the clipboard, one "Label:
        /// value" per line; it carries the full argument and the output list, neither of which is
        /// truncated.
        /// </summary>
        private static string CreateClipboardText(ExecutionPlanStatement eps)
        {
            System.Text.StringBuilder text = new System.Text.StringBuilder();

            // Title;
            text.Append(eps.Title);

            // Physical Operation;
            text.AppendLine();
            text.Append("Physical Operation:  ");
            // An empty physical operation falls back to the node type so the line never ends
            // blank; the logical operation is handled the same way.
            text.Append(0 != eps.PhysicalOperation.Length ? eps.PhysicalOperation : eps.NodeType);

            // Logical Operation;
            text.AppendLine();
            text.Append("Logical Operation:  ");
            text.Append(0 != eps.LogicalOperation.Length ? eps.LogicalOperation : eps.NodeType);

            // Row Count;
            if (-1 != eps.Rows)
            {
                text.AppendLine();
                text.Append("Row Count:  ");
                // Custom format with a thousands separator, negatives in parentheses and zero as
                // "0": 1234567 gives "1,234,567" and -5 gives "(5)".
                text.Append(eps.Rows.ToString("#,##0;(#,##0);0"));
            }

            // Estimated Row Count;
            text.AppendLine();
            text.Append("Estimated row count:  ");
            text.Append(eps.EstimateRows.ToString("#,##0;(#,##0);0"));

            // Size, I/O, CPU, execution and cost figures are written only for PLAN_ROW nodes;
            // other node types jump straight to the subtree cost.
            if (0 == String.CompareOrdinal(eps.NodeType, "PLAN_ROW"))
            {
                // Estimated Row Size;
                text.AppendLine();
                text.Append("Estimated row size:  ");
                text.Append(eps.AverageRowSize.ToString("#,##0;(#,##0);0"));

                // IO Cost;
                text.AppendLine();
                text.Append((-1 != eps.Rows) ? "I/O cost:>  " : "Estimated I/O cost:  ");
                text.Append(eps.EstimateIOCost.ToString("#,##0.000000;(#,##0.0000000);0.0"));

                // CPU Cost;
                text.AppendLine();
                text.Append((-1 != eps.Rows) ? "CPU cost:  " : "Estimated CPU cost:  ");
                text.Append(eps.EstimateCPUCost.ToString("#,##0.000;(#,##0.000);0.0"));

                // Number Of Executes;
                text.AppendLine();
                text.Append((-1 != eps.Rows) ? "Number of executes:  " : "Estimated number of executes:  ");
                text.Append(eps.EstimateExecutions.ToString("#,##0.0;(#,##0.0);0.0"));

                // Cost;
                text.AppendLine();
                text.Append((-1 != eps.Rows) ? "Cost:  " : "Estimated cost:  ");
                text.Append(eps.Cost.ToString("#,##0.000000;(#,##0.0000000);0.0"));
                text.Append(" (");
                // CostPercentage is appended as is, so a value of 12 reads "Cost:  0.500000
                // (12%)".
                text.Append(eps.CostPercentage);
                text.Append("%)");
            }

            // SubTree Cost;
            text.AppendLine();
            text.Append((-1 != eps.Rows) ? "Subtree cost:  " : "Estimated subtree cost:  ");
            text.Append(eps.TotalSubtreeCost.ToString("#,##0.00;(#,##0.00);0.0"));

            if (0 == String.CompareOrdinal(eps.NodeType, "PLAN_ROW"))
            {
                // Argument;
                text.AppendLine();
                text.Append("Argument:");
                text.AppendLine();
                text.Append(eps.Argument);
            }

            if (0 == String.CompareOrdinal(eps.NodeType, "PLAN_ROW"))
            {
                // Output List;
                text.AppendLine();
                text.Append("Output List:");
                text.AppendLine();
                text.Append(eps.OutputList);
            }

            // Warnings are added only when non-empty, unlike the argument and output list, which
            // depend on the node type.
            if (0 != eps.Warnings.Length)
            {
                // Warnings;
                text.AppendLine();
                text.Append("Warnings:");
                text.AppendLine();
                text.Append(eps.Warnings);
            }

            return text.ToString();
        }

        /// <summary>
        /// Recursively lays out one statement and its descendants: the node box, then 50x25
        /// padding, then the children to its right. A single child is placed directly; several
        /// children are stacked vertically with padding after each. For every non-root node a
        /// connecting line is added to lineGroup, not to the returned group. A leaf returns its
        /// bare node shape.
        /// </summary>
        private static Shape CreateExecutionPlanShape(ExecutionPlanStatement eps, Shape parent, GroupShape lineGroup, Hashtable iconHash)
        {
            Shape result = null;

            result = ExecutionPlanControl.CreateShape(eps, iconHash);
            result.HorizontalAlignment = Alignment.Near;
            result.VerticalAlignment = Alignment.Near;

            // A root has no parent and so gets no incoming line.
            if (null != parent)
            {
                // The line runs from this node's own box to the parent's box, not to the larger
                // group that is returned, so it joins the two icon boxes.
                LineShape lineShape = ExecutionPlanControl.CreateLineShape(eps, result, parent);
                lineGroup.Shapes.Add(lineShape);
            }

            if (0 == eps.Items.Count)
            {
                return result;
            }

            // One padding instance is reused as the gap between siblings and between a node and
            // its children.
            PaddingShape paddingShape = new PaddingShape(50, 25);
            Shape childShape = null;

            if (1 == eps.Items.Count)
            {
                // With one child, that child sits level with the parent instead of going through a
                // vertical group.
                childShape = ExecutionPlanControl.CreateExecutionPlanShape(eps.Items[0] as ExecutionPlanStatement, result, lineGroup, iconHash);
            }
            else
            {
                GroupShape childGroup = new GroupShape(LayoutType.Vertical);
                childGroup.HorizontalAlignment = Alignment.Near;
                childGroup.VerticalAlignment = Alignment.Near;

                // Children keep the order of eps.Items, which is the order their rows appeared in
                // the data table.
                foreach (ExecutionPlanStatement childeps in eps.Items)
                {
                    Shape shape = ExecutionPlanControl.CreateExecutionPlanShape(childeps, result, lineGroup, iconHash);
                    childGroup.Shapes.Add(shape);

                    childGroup.Shapes.Add(paddingShape);
                }

                childShape = childGroup;
            }

            GroupShape group = new GroupShape(LayoutType.Horizontal);
            group.HorizontalAlignment = Alignment.Near;
            group.VerticalAlignment = Alignment.Near;

            group.Shapes.Add(result);
            group.Shapes.Add(paddingShape);
            group.Shapes.Add(childShape);

            return group;
        }

        /// <summary>
        /// Builds the bubble text for a node using the simple markup the bubble renders (&lt;b&gt;,
        /// &lt;br&gt;, &lt;hr&gt;, &lt;font&gt;, &lt;a&gt;). The fields and Rows rule match
        /// CreateClipboardText, but the bubble shortens long values and adds cost coloring and the
        /// two action links.
        /// </summary>
        private static string CreateHelpText(ExecutionPlanStatement eps)
        {
            System.Text.StringBuilder text = new System.Text.StringBuilder();

            // Physical Operation;
            text.Append("<b>Physical Operation:</b>  ");
            text.Append(0 != eps.PhysicalOperation.Length ? eps.PhysicalOperation : eps.NodeType);

            // Logical Operation;
            text.Append("<br><b>Logical Operation:</b>  ");
            text.Append(0 != eps.LogicalOperation.Length ? eps.LogicalOperation : eps.NodeType);

            // Row Count;
            if (-1 != eps.Rows)
            {
                text.Append("<br><b>Row Count:</b>  ");
                text.Append(eps.Rows.ToString("#,##0;(#,##0);0"));
            }

            // Estimated Row Count;
            text.Append("<br><b>Estimated row count:</b>  ");
            text.Append(eps.EstimateRows.ToString("#,##0;(#,##0);0"));

            if (0 == String.CompareOrdinal(eps.NodeType, "PLAN_ROW"))
            {
                // Estimated Row Size;
                text.Append("<br><b>Estimated row size:</b>  ");
                text.Append(eps.AverageRowSize.ToString("#,##0;(#,##0);0"));

                // IO Cost;
                text.Append((-1 != eps.Rows) ? "<br><b>I/O cost:</b>  " : "<br><b>Estimated I/O cost:</b>  ");
                text.Append(eps.EstimateIOCost.ToString("#,##0.000000;(#,##0.0000000);0.0"));

                // CPU Cost;
                text.Append((-1 != eps.Rows) ? "<br><b>CPU cost:</b>  " : "<br><b>Estimated CPU cost:</b>  ");
                text.Append(eps.EstimateCPUCost.ToString("#,##0.000;(#,##0.000);0.0"));

                // Number Of Executes;
                text.Append((-1 != eps.Rows) ? "<br><b>Number of executes:</b>  " : "<br><b>Estimated number of executes:</b>  ");
                text.Append(eps.EstimateExecutions.ToString("#,##0.0;(#,##0.0);0.0"));

                // Cost;
                if (eps.CostPercentage > 50)
                {
                    text.Append("<br><font color=darkred>");
                }
                else if (eps.CostPercentage > 25)
                {
                    text.Append("<br><font color=olive>");
                }
                else
                {
                    text.Append("<br>");
                }

                text.Append((-1 != eps.Rows) ? "<b>Cost:</b>  " : "<b>Estimated cost:</b>  ");
                text.Append(eps.Cost.ToString("#,##0.000000;(#,##0.0000000);0.0"));
                text.Append(" (");
                text.Append(eps.CostPercentage);
                text.Append("%)");

                // This closes the font tag only in the same cases that opened one above, so the
                // markup stays balanced.
                if (eps.CostPercentage > 25)
                {
                    text.Append("</font>");
                }
            }

            // SubTree Cost;
            text.Append((-1 != eps.Rows) ? "<br><b>Subtree cost:</b>  " : "<br><b>Estimated subtree cost:</b>  ");
            text.Append(eps.TotalSubtreeCost.ToString("#,##0.00;(#,##0.00);0.0"));

            // The argument section appears only for PLAN_ROW nodes with a non-empty argument.
            if ((0 == String.CompareOrdinal(eps.NodeType, "PLAN_ROW") && (0 != eps.Argument.Length)))
            {
                string argument = String.Empty;

                // Argument;
                text.Append("<hr><b>Argument:</b><br>");
                // Anything longer than 50 characters is cut to 47 plus "...", so the shown text is
                // at most 50 characters; an 80-character argument becomes its first 47 characters
                // and the dots.
                if (eps.Argument.Length > 50)
                {
                    argument = eps.Argument.Substring(0, 47) + "...";
                }
                else
                {
                    argument = eps.Argument;
                }

                // Encoding after truncation keeps characters such as < or & in the argument from
                // being read as bubble markup.
                text.Append(HttpUtility.HtmlEncode(argument));
            }

            if (0 != eps.Warnings.Length)
            {
                string warnings = String.Empty;

                // Warnings;
                text.Append("<hr><font color=darkred><b>Warnings:</b></font><br>");
                // Warnings get the same 50-character limit as the argument.
                if (eps.Warnings.Length > 50)
                {
                    warnings = eps.Warnings.Substring(0, 47) + "...";
                }
                else
                {
                    warnings = eps.Warnings;
                }

                text.Append(HttpUtility.HtmlEncode(warnings));
            }

            // The two links use the app: scheme that helpBubble_HyperLink_Clicked intercepts, for
            // help on the operator and for copying the text summary.
            text.Append("<hr><a href=\"app:help\">Help</a> | <a href=\"app:copy\">Copy</a>");

            return text.ToString();
        }

        /// <summary>
        /// Bubble text for a connecting line; it shows only the row estimate and, for PLAN_ROW
        /// nodes, the row size of the statement that feeds the line.
        /// </summary>
        private static string CreateLineHelpText(ExecutionPlanStatement eps)
        {
            System.Text.StringBuilder text = new System.Text.StringBuilder();

            // Row Count;
            text.Append((-1 != eps.Rows) ? "<b>Row count:</b>  " : "<b>Estimated row count:</b>  ");
            text.Append(eps.EstimateRows.ToString("#,##0;(#,##0);0"));

            if (0 == String.CompareOrdinal(eps.NodeType, "PLAN_ROW"))
            {
                // Estimated Row Size;
                text.Append("<br><b>Estimated row size:</b>  ");
                text.Append(eps.AverageRowSize.ToString("#,##0;(#,##0);0"));
            }

            return text.ToString();
        }

        /// <summary>
        /// Creates a gradient line from the child node box to its parent and tags it with the
        /// child's statement, so hovering the line shows that child's row statistics.
        /// </summary>
        private static LineShape CreateLineShape(ExecutionPlanStatement eps, Shape sourceShape, Shape targetShape)
        {
            // Line;
            LineShape lineShape = new LineShape();
            lineShape.ShapeAppearance.BackColor = System.Drawing.Color.White;
            lineShape.ShapeAppearance.BackColor2 = System.Drawing.Color.Black;
            lineShape.ShapeAppearance.BackFillStyle = FillStyle.LinearGradient;
            lineShape.ShapeAppearance.LineColor = System.Drawing.Color.Black;
            // Width steps up with each tenfold rise in EstimateRows: under 100 gives 1, 100 to 999
            // gives 2, 1,000 to 9,999 gives 4, 10,000 to 99,999 gives 8, 100,000 to 999,999 gives
            // 16, and a million or more gives 20. An estimate of 25,000 is drawn 8 wide.
            if (eps.EstimateRows >= 1000000d)
            {
                lineShape.ShapeAppearance.LineLineWidth = 20;
            }
            else if (eps.EstimateRows >= 100000d)
            {
                lineShape.ShapeAppearance.LineLineWidth = 16;
            }
            else if (eps.EstimateRows >= 10000d)
            {
                lineShape.ShapeAppearance.LineLineWidth = 8;
            }
            else if (eps.EstimateRows >= 1000d)
            {
                lineShape.ShapeAppearance.LineLineWidth = 4;
            }
            else if (eps.EstimateRows >= 100d)
            {
                lineShape.ShapeAppearance.LineLineWidth = 2;
            }
            else
            {
                lineShape.ShapeAppearance.LineLineWidth = 1;
            }
            lineShape.SourceShape = sourceShape;
            lineShape.TargetShape = targetShape;

            // The Tag marks the line as a hover target for flowChart_MouseMove.
            lineShape.Tag = eps;

            return lineShape;
        }

        /// <summary>
        /// Builds one node box: icon, title and "Cost: n%" stacked vertically with 5x5 padding
        /// between them, inside a rounded rectangle colored by the node's share of the cost.
        /// </summary>
        private static Shape CreateShape(ExecutionPlanStatement eps, Hashtable iconHash)
        {
            string title = eps.Title;

            ImageShape imageShape = new ImageShape();
            // Icon keys are all lowercase, so the operation name is lowered before lookup; an
            // unknown operation uses the "generic" icon, and with no "generic" entry the image is
            // left unset.
            string physicalOperation = eps.PhysicalOperation.ToLower();
            if (iconHash.ContainsKey(physicalOperation))
            {
                imageShape.Image = iconHash[physicalOperation] as System.Drawing.Image;
            }
            else if (iconHash.ContainsKey("generic"))
            {
                imageShape.Image = iconHash["generic"] as System.Drawing.Image;
            }

            TextShape titleShape = new TextShape(title);
            titleShape.Font = ExecutionPlanControl.StatementFont;
            // A red title flags a node that has warnings.
            titleShape.ShapeAppearance.ForeColor = (0 == eps.Warnings.Length) ? System.Drawing.Color.Black : System.Drawing.Color.Red;

            TextShape costShape = new TextShape(String.Format("Cost: {0}%", eps.CostPercentage));
            costShape.Font = new System.Drawing.Font("Tahoma", 9);
            costShape.ShapeAppearance.ForeColor = System.Drawing.Color.Black;

            // The same 5x5 padding instance is added at several places in the layout.
            PaddingShape paddingShape = new PaddingShape();
            paddingShape.Size = new System.Drawing.Size(5, 5);

            GroupShape groupShape = new GroupShape(LayoutType.Vertical);
            groupShape.Shapes.Add(paddingShape);

            // With warnings, the warning icon goes to the left of the operator icon, and a blank
            // of the warning icon's size goes to its right so the operator icon stays centered.
            if (0 != eps.Warnings.Length && iconHash.ContainsKey("warning"))
            {
                ImageShape warningImageShape = new ImageShape();
                warningImageShape.Image = iconHash["warning"] as System.Drawing.Image;
                PaddingShape warningPaddingShape = new PaddingShape();
                warningPaddingShape.Size = warningImageShape.Size;

                GroupShape warningGroupShape = new GroupShape(LayoutType.Horizontal);
                warningGroupShape.Shapes.Add(warningImageShape);
                warningGroupShape.Shapes.Add(paddingShape);
                warningGroupShape.Shapes.Add(imageShape);
                warningGroupShape.Shapes.Add(warningPaddingShape);
                groupShape.Shapes.Add(warningGroupShape);
            }
            else
            {
                groupShape.Shapes.Add(imageShape);
            }

            groupShape.Shapes.Add(paddingShape);

            GroupShape innerGroupShape = new GroupShape(LayoutType.Horizontal);
            innerGroupShape.Shapes.Add(paddingShape);
            innerGroupShape.Shapes.Add(titleShape);
            innerGroupShape.Shapes.Add(paddingShape);

            groupShape.Shapes.Add(innerGroupShape);

            innerGroupShape = new GroupShape(LayoutType.Horizontal);
            innerGroupShape.Shapes.Add(paddingShape);
            innerGroupShape.Shapes.Add(costShape);
            innerGroupShape.Shapes.Add(paddingShape);

            groupShape.Shapes.Add(innerGroupShape);

            groupShape.Shapes.Add(paddingShape);

            RectangleShape result = new RoundRectangleShape();

            // The frame is green by default, yellow above 25% and red above 50%; 30% gives yellow,
            // 60% gives red.
            System.Drawing.Color color = System.Drawing.Color.Green;
            result.ShapeAppearance.BackColorAlpha = 0;
            result.ShapeAppearance.ShadowColorAlpha = 50;

            if (eps.CostPercentage > 50)
            {
                color = System.Drawing.Color.Red;
            }
            else if (eps.CostPercentage > 25)
            {
                color = System.Drawing.Color.Yellow;
            }

            // A colored 5-wide frame is drawn only above 25% or when ShowGreenFrame is set;
            // otherwise the box's fill, frame and line are fully transparent.
            if (ExecutionPlanControl.ShowGreenFrame || eps.CostPercentage > 25)
            {
                result.ShapeAppearance.ForeColor = color;
                result.ShapeAppearance.ForeLineWidth = 5;
                result.ShapeAppearance.ForeColorAlpha = 100;

                result.ShapeAppearance.BackColor = color;
            }
            else
            {
                result.ShapeAppearance.BackColorAlpha = 0;
                result.ShapeAppearance.ForeColorAlpha = 0;
                result.ShapeAppearance.LineColorAlpha = 0;
            }

            // The hover look always uses the cost color, so even unframed nodes light up green,
            // yellow or red when hot-tracked.
            result.HotTrackedAppearance.ForeColor = color;
            result.HotTrackedAppearance.ForeColorAlpha = 120;
            result.HotTrackedAppearance.BackFillStyle = FillStyle.LinearGradient;
            result.HotTrackedAppearance.BackColor = color;
            result.HotTrackedAppearance.BackColorAlpha = 100;
            result.HotTrackedAppearance.BackColor2 = System.Drawing.Color.White; ;
            result.HotTrackedAppearance.BackColor2Alpha = 100;
            result.HotTrackedAppearance.LineColorAlpha = 255;

            result.Shapes.Add(groupShape);

            // The Tag lets the mouse handler get back from the box to its statement.
            result.Tag = eps;

            return result;
        }

        /// <summary>
        /// Maps lowercased operator names to icons loaded from resources. Several operators share
        /// one image file (the clustered, nonclustered and plain index variants, and the spool
        /// kinds). "generic" is the fallback for unknown operators, and "warning" is the overlay
        /// used by CreateShape.
        /// </summary>
        private static Hashtable CreateIconHash()
        {
            return new Hashtable
            {
                {"arithmetic expression", ResourceLoader.GetImage("ArithmeticExpression.png")}
                , {"assert", ResourceLoader.GetImage("Assert.png")}
                , {"assign", ResourceLoader.GetImage("Assign.png")}
                , {"bitmap", ResourceLoader.GetImage("Bitmap.png")}
                , {"bookmark lookup", ResourceLoader.GetImage("BookmarkLookup.png")}
                , {"clustered index delete", ResourceLoader.GetImage("IndexDelete.png")}
                , {"clustered index insert", ResourceLoader.GetImage("IndexInsert.png")}
                , {"clustered index scan", ResourceLoader.GetImage("IndexScan.png")}
                , {"clustered index seek", ResourceLoader.GetImage("IndexSeek.png")}
                , {"clustered index spool", ResourceLoader.GetImage("IndexSpool.png")}
                , {"clustered index update", ResourceLoader.GetImage("IndexUpdate.png")}
                , {"collapse", ResourceLoader.GetImage("Collapse.png")}
                , {"compute scalar", ResourceLoader.GetImage("ComputeScalar.png")}
                , {"concatenation", ResourceLoader.GetImage("Concatenation.png")}
                , {"constant scan", ResourceLoader.GetImage("ConstantScan.png")}
                , {"convert", ResourceLoader.GetImage("Convert.png")}
                , {"declare", ResourceLoader.GetImage("Declare.png")}
                , {"delete", ResourceLoader.GetImage("Delete.png")}
                , {"deleted scan", ResourceLoader.GetImage("DeletedScan.png")}
                , {"distribute streams", ResourceLoader.GetImage("DistributeStreams.png")}
                , {"dynamic", ResourceLoader.GetImage("Dynamic.png")}
                , {"eager spool", ResourceLoader.GetImage("Spool.png")}
                , {"fetch query", ResourceLoader.GetImage("FetchQuery.png")}
                , {"filter", ResourceLoader.GetImage("Filter.png")}
                , {"gather streams", ResourceLoader.GetImage("GatherStreams.png")}
                , {"generic", ResourceLoader.GetImage("Generic.png")}
                , {"hash match", ResourceLoader.GetImage("HashMatch.png")}
                , {"hash match root", ResourceLoader.GetImage("HashMatchRoot.png")}
                , {"hash match team", ResourceLoader.GetImage("HashMatchTeam.png")}
                , {"if", ResourceLoader.GetImage("If.png")}
                , {"index delete", ResourceLoader.GetImage("IndexDelete.png")}
                , {"index insert", ResourceLoader.GetImage("IndexInsert.png")}
                , {"index scan", ResourceLoader.GetImage("IndexScan.png")}
                , {"index seek", ResourceLoader.GetImage("IndexSeek.png")}
                , {"index spool", ResourceLoader.GetImage("IndexSpool.png")}
                , {"index update", ResourceLoader.GetImage("IndexUpdate.png")}
                , {"insert", ResourceLoader.GetImage("Insert.png")}
                , {"intrinsic", ResourceLoader.GetImage("Intrinsic.png")}
                , {"keyset", ResourceLoader.GetImage("Keyset.png")}
                , {"lazy spool", ResourceLoader.GetImage("Spool.png")}
                , {"log row scan", ResourceLoader.GetImage("LogRowScan.png")}
                , {"merge interval", ResourceLoader.GetImage("MergeInterval.png")}
                , {"merge join", ResourceLoader.GetImage("MergeJoin.png")}
                , {"nested loops", ResourceLoader.GetImage("NestedLoops.png")}
                , {"nonclustered index delete", ResourceLoader.GetImage("IndexDelete.png")}
                , {"nonclustered index insert", ResourceLoader.GetImage("IndexInsert.png")}
                , {"nonclustered index scan", ResourceLoader.GetImage("IndexScan.png")}
                , {"nonclustered index seek", ResourceLoader.GetImage("IndexSeek.png")}
                , {"nonclustered index spool", ResourceLoader.GetImage("IndexSpool.png")}
                , {"nonclustered index update", ResourceLoader.GetImage("IndexUpdate.png")}
                , {"online index insert", ResourceLoader.GetImage("OnlineIndexInsert.png")}
                , {"parallelism", ResourceLoader.GetImage("Parallelism.png")}
                , {"parameter table scan", ResourceLoader.GetImage("ParameterTableScan.png")}
                , {"population query", ResourceLoader.GetImage("PopulationQuery.png")}
                , {"refresh query", ResourceLoader.GetImage("RefreshQuery.png")}
                , {"remote delete", ResourceLoader.GetImage("RemoteDelete.png")}
                , {"remote insert", ResourceLoader.GetImage("RemoteInsert.png")}
                , {"remote query", ResourceLoader.GetImage("RemoteQuery.png")}
                , {"remote scan", ResourceLoader.GetImage("RemoteScan.png")}
                , {"remote update", ResourceLoader.GetImage("RemoteUpdate.png")}
                , {"repartition streams", ResourceLoader.GetImage("RepartitionStreams.png")}
                , {"result", ResourceLoader.GetImage("Result.png")}
                , {"rid lookup", ResourceLoader.GetImage("RIDLookup.png")}
                , {"row count spool", ResourceLoader.GetImage("RowCountSpool.png")}
                , {"segment", ResourceLoader.GetImage("Segment.png")}
                , {"sequence", ResourceLoader.GetImage("Sequence.png")}
                , {"sequenceproject", ResourceLoader.GetImage("SequenceProject.png")}
                , {"snapshot", ResourceLoader.GetImage("Snapshot.png")}
                , {"sort", ResourceLoader.GetImage("Sort.png")}
                , {"split", ResourceLoader.GetImage("Split.png")}
                , {"spool", ResourceLoader.GetImage("Spool.png")}
                , {"stream aggregate", ResourceLoader.GetImage("StreamAggregate.png")}
                , {"switch", ResourceLoader.GetImage("Switch.png")}
                , {"table delete", ResourceLoader.GetImage("TableDelete.png")}
                , {"table insert", ResourceLoader.GetImage("TableInsert.png")}
                , {"table scan", ResourceLoader.GetImage("TableScan.png")}
                , {"table spool", ResourceLoader.GetImage("TableSpool.png")}
                , {"table update", ResourceLoader.GetImage("TableUpdate.png")}
                , {"table-valued function", ResourceLoader.GetImage("TableValuedFunction.png")}
                , {"top", ResourceLoader.GetImage("Top.png")}
                , {"udx", ResourceLoader.GetImage("UDX.png")}
                , {"update", ResourceLoader.GetImage("Update.png")}
                , {"while", ResourceLoader.GetImage("While.png")}
                , {"warning", ResourceLoader.GetImage("warning.png")}
            };
        }

        /// <summary>
        /// Builds the framed header above each query's tree, showing its 1-based number, its share
        /// of the batch cost and its statement text; a null statement yields null.
        /// </summary>
        private static Shape CreateHeaderShape(ExecutionPlanStatement eps, int queryId, double totalCost)
        {
            if (null == eps)
            {
                return null;
            }

            // A zero total is replaced by 1 so the division below can't be by zero.
            if (0.0d == totalCost)
            {
                totalCost = 1.0d;
            }

            // The percentage is this root's subtree cost over the sum for all roots: roots costing
            // 2.0 and 6.0 give 25.00% and 75.00%.
            double cp = (eps.TotalSubtreeCost / totalCost) * 100.0d;

            PaddingShape paddingShape = new PaddingShape(5, 5);
            PaddingShape innerPaddingShape = new PaddingShape(10, 1);

            TextShape costShape = new TextShape();
            costShape.Font = new Font("Tahoma", 11, System.Drawing.FontStyle.Bold);
            costShape.HorizontalAlignment = Alignment.Near;
            costShape.Text = String.Format("Query {0}: Query cost (relative to the batch): {1:#,##0.00;(#,##0.00);0.00}%", queryId, cp);

            GroupShape group = new GroupShape(LayoutType.Horizontal);
            group.HorizontalAlignment = Alignment.Near;

            group.Shapes.Add(innerPaddingShape);
            group.Shapes.Add(costShape);
            group.Shapes.Add(innerPaddingShape);

            TextShape statementShape = new TextShape();
            statementShape.HorizontalAlignment = Alignment.Near;

            // An empty statement shows italic "No query text" rather than an empty line.
            if (0 != eps.Statement.Length)
            {
                statementShape.Font = new Font("Tahoma", 10);
                statementShape.Text = eps.Statement;
            }
            else
            {
                statementShape.Font = new Font("Tahoma", 10, System.Drawing.FontStyle.Italic);
                statementShape.Text = "No query text";
            }

            GroupShape group2 = new GroupShape(LayoutType.Horizontal);
            group2.HorizontalAlignment = Alignment.Near;

            group2.Shapes.Add(innerPaddingShape);
            group2.Shapes.Add(statementShape);
            group2.Shapes.Add(innerPaddingShape);

            GroupShape group3 = new GroupShape(LayoutType.Vertical);
            group3.HorizontalAlignment = Alignment.Near;

            group3.Shapes.Add(paddingShape);
            group3.Shapes.Add(group);
            group3.Shapes.Add(paddingShape);
            group3.Shapes.Add(group2);
            group3.Shapes.Add(paddingShape);

            // Plain rectangle with a semi-transparent black 5-wide frame and a light shadow, drawn
            // differently from the rounded node boxes.
            RectangleShape result = new RectangleShape();
            result.HorizontalAlignment = Alignment.Near;

            System.Drawing.Color color = System.Drawing.Color.Black;
            result.ShapeAppearance.BackColorAlpha = 0;
            result.ShapeAppearance.ForeColor = color;
            result.ShapeAppearance.ForeLineWidth = 5;
            result.ShapeAppearance.ForeColorAlpha = 50;

            result.ShapeAppearance.BackColor = color;
            result.ShapeAppearance.ShadowColorAlpha = 25;

            result.Shapes.Add(group3);

            return result;
        }

        /// <summary>
        /// Links plain plan rows into statement trees through their Parent column and appends them
        /// to the existing Items. A parent must come before its children in the table; a row whose
        /// parent is DBNull, unseen or missing becomes a new root. It does not redraw, so
        /// UpdateFromItems must be called afterwards. A null or empty table is ignored.
        /// </summary>
        public void Add(DataTable dt)
        {
            if (null == dt || 0 == dt.Rows.Count)
            {
                return;
            }

            Hashtable hash = new Hashtable();
            foreach (DataRow dr in dt.Rows)
            {
                ExecutionPlanStatement eps = ExecutionPlanStatement.Create(dr);

                // A child's parent is looked up only among rows already read.
                if (DBNull.Value != dr["Parent"])
                {
                    int parentIdentifier = Convert.ToInt32(dr["Parent"]);
                    if (hash.ContainsKey(parentIdentifier))
                    {
                        eps.Parent = hash[parentIdentifier] as ExecutionPlanStatement;
                    }
                }

                // On a repeated identifier the later statement replaces the earlier one in the
                // lookup, so later children attach to it; the earlier one stays in the tree.
                if (hash.ContainsKey(eps.Identifier))
                {
                    hash[eps.Identifier] = eps;
                }
                else
                {
                    hash.Add(eps.Identifier, eps);
                }

                // Root statements go to this.Items; each child is added to its parent's own Items.
                if (null == eps.Parent)
                {
                    this.Items.Add(eps);
                }
                else
                {
                    eps.Parent.Items.Add(eps);
                }
            }
        }

        /// <summary>
        /// Same linking as the DataTable overload, but for DataTableEx; whether actual-plan columns
        /// exist is read once and passed to every ExecutionPlanStatement.Create call.
        /// </summary>
        public void Add(PeltaVik.Data.DataTableEx dt)
        {
            // The cast to object makes the null test a reference comparison, bypassing any ==
            // operator the type may define.
            if ((null == (object)dt) || (0 == dt.Rows.Count))
            {
                return;
            }

            Hashtable hash = new Hashtable();
            bool hasActual = dt.HasActualExecutionPlanColumns;
            foreach (PeltaVik.Data.DataRowEx dr in dt.Rows)
            {
                ExecutionPlanStatement eps = ExecutionPlanStatement.Create(dr, hasActual);

                if (DBNull.Value != dr["Parent"])
                {
                    int parentIdentifier = Convert.ToInt32(dr["Parent"]);
                    if (hash.ContainsKey(parentIdentifier))
                    {
                        eps.Parent = hash[parentIdentifier] as ExecutionPlanStatement;
                    }
                }

                if (hash.ContainsKey(eps.Identifier))
                {
                    hash[eps.Identifier] = eps;
                }
                else
                {
                    hash.Add(eps.Identifier, eps);
                }

                if (null == eps.Parent)
                {
                    this.Items.Add(eps);
                }
                else
                {
                    eps.Parent.Items.Add(eps);
                }
            }
        }

        /// <summary>
        /// Rebuilds the whole diagram from Items and replaces the chart's content. The first pass
        /// sums the roots' subtree costs for the header percentages and calls FixCost on each root
        /// before any shape is made. The second pass stacks, for each query, its header, a 10x10
        /// gap and its plan tree, with 25x25 padding between queries.
        /// </summary>
        public void UpdateFromItems()
        {
            double total = 0.0d;
            foreach (ExecutionPlanStatement eps in this.Items)
            {
                total += eps.TotalSubtreeCost;
                eps.FixCost();
            }

            // Icons are loaded only on the first rebuild and reused by later ones.
            if (null == this.iconHash)
            {
                this.iconHash = ExecutionPlanControl.CreateIconHash();
            }

            GroupShape group = new GroupShape(LayoutType.Vertical);
            group.HorizontalAlignment = Alignment.Near;
            group.VerticalAlignment = Alignment.Near;

            PaddingShape paddingShape = new PaddingShape(10, 10);
            PaddingShape paddingShape2 = new PaddingShape(25, 25);

            // Query numbers start at 1 and follow the order of Items.
            int queryId = 0;
            foreach (ExecutionPlanStatement eps in this.Items)
            {
                queryId++;
                Shape headerShape = ExecutionPlanControl.CreateHeaderShape(eps, queryId, total);
                // The top-level group is passed as the line group, so every connecting line is
                // added to it directly, ahead of the query group being built.
                Shape epsShape = ExecutionPlanControl.CreateExecutionPlanShape(eps, null, group, this.iconHash);
                GroupShape innerGroup = new GroupShape(LayoutType.Vertical);
                innerGroup.HorizontalAlignment = Alignment.Near;
                innerGroup.VerticalAlignment = Alignment.Near;
                innerGroup.Shapes.Add(headerShape);
                innerGroup.Shapes.Add(paddingShape);
                innerGroup.Shapes.Add(epsShape);
                group.Shapes.Add(innerGroup);
                group.Shapes.Add(paddingShape2);
            }

            // Layout is computed once here, before the chart gets the group.
            group.ArrangeShape();
            this.flowChart.GroupShape = group;
        }

        /// <summary>
        /// Disposes every image in the icon table; it expects iconHash to be non-null, which
        /// Dispose checks before calling it.
        /// </summary>
        protected void DisposeIconHash()
        {
            foreach (DictionaryEntry de in this.iconHash)
            {
                System.Drawing.Image image = de.Value as System.Drawing.Image;
                if (null != image)
                {
                    image.Dispose();
                }
            }
        }

        /// <summary>
        /// Releases designer components and then the icon images, on explicit disposal only;
        /// finalization touches neither.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }

            if (disposing && null != this.iconHash)
            {
                this.DisposeIconHash();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-generated setup: a single auto-scrolling chart that fills the control, with its
        /// mouse events wired to the handlers below.
        /// </summary>
        private void InitializeComponent()
        {
            this.flowChart = new PeltaVik.ExecutionPlan.UI.FlowChartControl();
            this.SuspendLayout();
            // 
            // flowChart
            // 
            this.flowChart.AutoScroll = true;
            this.flowChart.AutoScrollMinSize = new System.Drawing.Size(300, 200);
            this.flowChart.BackColor = System.Drawing.Color.White;
            this.flowChart.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowChart.GroupShape = null;
            this.flowChart.Location = new System.Drawing.Point(0, 0);
            this.flowChart.Name = "flowChart";
            this.flowChart.Size = new System.Drawing.Size(150, 150);
            this.flowChart.TabIndex = 0;
            this.flowChart.Zoom = 1F;
            this.flowChart.MouseDown += new System.Windows.Forms.MouseEventHandler(this.flowChart_MouseDown);
            this.flowChart.MouseLeave += new System.EventHandler(this.flowChart_MouseLeave);
            this.flowChart.MouseMove += new System.Windows.Forms.MouseEventHandler(this.flowChart_MouseMove);
            // 
            // ExecutionPlanControl
            // 
            this.Controls.Add(this.flowChart);
            this.Name = "ExecutionPlanControl";
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Forwards clicks on the chart so that MouseDown subscribers on this control see them.
        /// </summary>
        private void flowChart_MouseDown(object sender, MouseEventArgs e)
        {
            this.OnMouseDown(e);
        }

        /// <summary>
        /// Leaving the chart hides the bubble but keeps hotShape, so returning to the same shape
        /// does not reopen it.
        /// </summary>
        private void flowChart_MouseLeave(object sender, EventArgs e)
        {
            this.helpBubble?.Hide();
        }

        /// <summary>
        /// Hit-tests the pointer against the diagram and, when it has moved onto a different node
        /// or line, shows that shape's bubble and moves the hot-track highlight there; moving onto
        /// empty space clears both. Nothing happens until a diagram has been built.
        /// </summary>
        private void flowChart_MouseMove(object sender, MouseEventArgs e)
        {
            if (null != this.flowChart.GroupShape)
            {
                // Mouse coordinates are turned into diagram coordinates: scroll offset removed,
                // then zoom. Scrolled 100 px down (AutoScrollPosition.Y = -100) at zoom 1.5, a
                // mouse y of 50 becomes 150 and then 100.
                Point point = new Point(e.X, e.Y);
                point.X -= this.flowChart.AutoScrollPosition.X;
                point.Y -= this.flowChart.AutoScrollPosition.Y;
                point.X = (int)(point.X / this.flowChart.Zoom);
                point.Y = (int)(point.Y / this.flowChart.Zoom);

                // The search is by the statement type, which is the type stored in the Tag of
                // every node and line.
                Shape shape = this.flowChart.GroupShape.FindShape(point, typeof(ExecutionPlanStatement));

                if (null != shape)
                {
                    // Staying on the same shape (same Key) does nothing, so the bubble isn't
                    // rebuilt on every pixel of movement.
                    if ((null == this.hotShape) || (this.hotShape.Key != shape.Key))
                    {
                        ExecutionPlanStatement eps = shape.Tag as ExecutionPlanStatement;

                        if (null != eps)
                        {
                            try
                            {
                                // The bubble is placed in screen coordinates from the raw mouse
                                // point, not the diagram point.
                                Point screenPoint = this.flowChart.PointToScreen(new System.Drawing.Point(e.X, e.Y));

                                this._lastOperationOnHelpBubble = eps.PhysicalOperation;

                                if (shape is LineShape)
                                {
                                    // Lines get the short row-statistics text, and the clipboard
                                    // text is left unchanged.
                                    this.helpBubble.Show(screenPoint, ExecutionPlanControl.CreateLineHelpText(eps), "Row Statistics", true, this);
                                }
                                else
                                {
                                    this.clipboardText = ExecutionPlanControl.CreateClipboardText(eps);
                                    this.helpBubble.Show(screenPoint, ExecutionPlanControl.CreateHelpText(eps), eps.Title, true, this);
                                }
                            }
                            catch (Exception ex)
                            {
                            }

                            // The old shape is unhighlighted before the new one is set, so only
                            // one shape is hot-tracked at a time.
                            if (null != this.hotShape)
                            {
                                this.hotShape.HotTracked = false;
                            }

                            this.hotShape = shape;
                            this.hotShape.HotTracked = true;
                            // Diagram bounds are mapped back to client coordinates (zoom first,
                            // then scroll) and grown by 25 px on each side, so only the area
                            // around the new shape is repainted.
                            Rectangle rectangle = new Rectangle(this.hotShape.Location, this.hotShape.Size);
                            rectangle.X = (int)(rectangle.X * this.Zoom);
                            rectangle.Y = (int)(rectangle.Y * this.Zoom);
                            rectangle.X += this.flowChart.AutoScrollPosition.X;
                            rectangle.Y += this.flowChart.AutoScrollPosition.Y;
                            rectangle.Width = (int)(rectangle.Width * this.flowChart.Zoom);
                            rectangle.Height = (int)(rectangle.Height * this.flowChart.Zoom);
                            rectangle.Inflate(25, 25);
                            this.flowChart.Invalidate(rectangle);
                        }
                    }
                }
                else
                {
                    // The full refresh is needed here because the old shape's bounds are no longer
                    // tracked.
                    if (null != this.hotShape)
                    {
                        this.hotShape.HotTracked = false;
                        this.hotShape = null;
                        this.helpBubble?.Hide();
                        this.flowChart.Refresh();
                    }
                }
            }
        }

        #endregion

        #region Event Handling

        /// <summary>
        /// Hides the bubble; hotShape is kept, so the bubble comes back only when the pointer moves
        /// to another shape.
        /// </summary>
        private void helpBubble_CloseButton_Clicked(object sender, EventArgs e)
        {
            this.helpBubble?.Hide();
        }

        /// <summary>
        /// Handles the bubble's links: anything starting with "app:" is marked handled and
        /// dispatched here, and other links are left to the bubble.
        /// </summary>
        private void helpBubble_HyperLink_Clicked(object sender, HelpBubbleEventArgs e)
        {
            if ("app:" == e.HRef.Substring(0, 4))
            {
                e.Handled = true;

                try
                {
                    // The rest after the prefix names the action; "app:copy" gives "copy".
                    string app = e.HRef.Substring(4);
                    if ("copy" == app)
                    {
                        // Copies the text built for the last hovered node, which is not
                        // necessarily the shape the bubble now shows if a line was hovered last.
                        Clipboard.SetDataObject(this.clipboardText);
                    }
                    else if ("help" == app)
                    {
                        string url = string.Empty;
                        // With no hovered operation recorded, a fixed general address is used.
                        if (0 == this._lastOperationOnHelpBubble.Length)
                        {
                            url = "http://msdn.microsoft.com/library/default.asp?url=/library/en-us/optimsql/odp_tun_1_5pde.asp";
                        }
                        else
                        {
                            url = "http://help.vendor.example/Help.aspx";
                            // The "Help.URL" app setting, when present, replaces the built-in base
                            // address.
                            if (null != System.Configuration.ConfigurationManager.AppSettings.Get("Help.URL"))
                            {
                                url = System.Configuration.ConfigurationManager.AppSettings["Help.URL"];
                            }

                            // The operation name is URL-encoded as the Token2 query value, so
                            // names with spaces such as "Index Seek" are passed safely.
                            url = string.Format("{0}?Lang=TSQL&Token=Execution Plan&Token2={1}", url, System.Web.HttpUtility.UrlEncode(this._lastOperationOnHelpBubble));
                        }

                        // Opens the address through the shell, normally in the default browser.
                        System.Diagnostics.Process.Start(url);
                    }
                }
                catch (Exception ex)
                {
                    // A failure to copy or to open the page is logged and not shown to the user.
                    PeltaVik.Diagnostics.Lawg.Error(log, ex);
                }
            }
        }

        #endregion
    }
}
