// Stands in for Infragistics.Win.Misc.UltraButton: a push button (on System.Windows.Forms.Button)
// with an Appearance and a ButtonStyle.
using System.ComponentModel;
using System.Windows.Forms;

namespace Infragistics.Win.Misc
{
	public partial class UltraButton : Button, ISupportInitialize
	{
		AppearanceBase appearance;
		UIElementButtonStyle buttonStyle;
		bool acceptsFocus = true;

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
					appearance.Changed += (s, e) => appearance?.ApplyTo(this);
					appearance.ApplyTo(this);
				}
			}
		}

		/// <summary>The look: FlatBorderless draws no border, the others a standard button.</summary>
		public UIElementButtonStyle ButtonStyle
		{
			get => buttonStyle;
			set
			{
				buttonStyle = value;
				if (value == UIElementButtonStyle.FlatBorderless)
				{
					FlatStyle = FlatStyle.Flat;
					FlatAppearance.BorderSize = 0;
				}
				else
				{
					FlatStyle = FlatStyle.Standard;
				}
			}
		}

		/// <summary>Whether the button is drawn by the system theme.</summary>
		public DefaultableBoolean UseOsThemes
		{
			get => UseVisualStyleBackColor ? DefaultableBoolean.True : DefaultableBoolean.False;
			set
			{
				UseVisualStyleBackColor = value != DefaultableBoolean.False;
				if (value == DefaultableBoolean.False && FlatStyle == FlatStyle.System)
					FlatStyle = FlatStyle.Standard;
			}
		}

		/// <summary>Whether clicking or tabbing gives the button the focus.</summary>
		public bool AcceptsFocus
		{
			get => acceptsFocus;
			set
			{
				acceptsFocus = value;
				SetStyle(ControlStyles.Selectable, value);
				TabStop = value;
			}
		}

		public bool ShowFocusRect { get; set; } = true;

		protected override bool ShowFocusCues => ShowFocusRect && base.ShowFocusCues;

		void ISupportInitialize.BeginInit()
		{
		}

		void ISupportInitialize.EndInit()
		{
		}
	}
}
