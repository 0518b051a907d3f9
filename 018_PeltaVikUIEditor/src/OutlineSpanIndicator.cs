using System.Drawing;

using ActiproSoftware.SyntaxEditor;

namespace PeltaVik.UI.Editor
{
	/// <summary>
	/// Represents an outline span indicator.
	/// </summary>
	public class OutlineSpanIndicator
		: SpanIndicator
	{
		#region Class Properties

		/// <summary>
		/// Gets whether this instance has a font change highlighting style.
		/// </summary>
		public override bool HasFontChange
		{
			// Returning false tells the editor this indicator changes no font, only draws a
			// border.
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Gets the highlighting color.
		/// </summary>
		public Color Color { get; set; }

		/// <summary>
		/// Gets zero length indicators are allowed.
		/// </summary>
		protected override bool AllowZeroLength
		{
			get
			{
				// Zero length indicators are O.K. since this indicator does not really highlight anything in the view
				return true;
			}
		}

		/// <summary>
		/// Gets highlighting line style.
		/// </summary>
		public HighlightingStyleLineStyle LineStyle { get; set; }

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the class.
		/// </summary>
		public OutlineSpanIndicator()
			: this(Color.Black)
		{
		}

		/// <summary>
		/// Initializes a new instance of the class.
		/// </summary>
		public OutlineSpanIndicator(Color color)
			: this(color, HighlightingStyleLineStyle.Solid)
		{
		}

		/// <summary>
		/// Initializes a new instance of the class.
		/// </summary>
		public OutlineSpanIndicator(Color color, HighlightingStyleLineStyle lineStyle)
			: this(string.Empty, color, lineStyle)
		{
		}

		/// <summary>
		/// Initializes a new instance of the class.
		/// </summary>
		public OutlineSpanIndicator(string name, Color color, HighlightingStyleLineStyle lineStyle)
			: base(name)
		{
			// Color and LineStyle are read on every call to ApplyHighlightingStyleAdornments, so
			// changing them later affects the next repaint.
			this.Color = color;
			this.LineStyle = lineStyle;
		}

		#endregion

		#region Methods

		/// <summary>
		/// Applies highlighting style adornments.
		/// </summary>
		/// <param name="resolver"></param>
		protected override void ApplyHighlightingStyleAdornments(HighlightingStyleResolver resolver)
		{
			// Apply a border
			resolver.ApplyBorder(this.Color, this.LineStyle, HighlightingStyleBorderCornerStyle.Square);
		}

		#endregion
	}
}
