// Stands in for Infragistics.Win.UltraWinEditors.UltraTextEditor: a text box (on
// System.Windows.Forms.TextBox) with an Appearance, editor buttons at its right (ButtonsRight,
// EditorButtonClick), and NullText shown while it is empty.
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinEditors
{
	public partial class UltraTextEditor : TextBox, ISupportInitialize
	{
		readonly EditorButtonsCollection buttonsRight;
		readonly NullTextOverlay nullText;
		AppearanceBase appearance;

		public UltraTextEditor()
		{
			buttonsRight = new EditorButtonsCollection(this, b => OnEditorButtonClick(new EditorButtonEventArgs(b)), 0);
			nullText = new NullTextOverlay(this, () => TextLength == 0, 0);
		}

		public event EditorButtonEventHandler EditorButtonClick;

		/// <summary>Raised after the text (the editor's value) changed.</summary>
		public event EventHandler ValueChanged;

		void OnEditorButtonClick(EditorButtonEventArgs e)
		{
			EditorButtonClick?.Invoke(this, e);
		}

		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			ValueChanged?.Invoke(this, EventArgs.Empty);
		}

		public EditorButtonsCollection ButtonsRight => buttonsRight;

		public AppearanceBase Appearance
		{
			get
			{
				if (appearance == null)
					Appearance = new Appearance();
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

		/// <summary>Text shown (grey) while the editor is empty and not focused.</summary>
		public string NullText
		{
			get => nullText.Text;
			set => nullText.Text = value;
		}

		public AppearanceBase NullTextAppearance
		{
			get => nullText.Appearance;
			set => nullText.Appearance = value;
		}

		public bool Nullable { get; set; } = true;

		public bool AlwaysInEditMode { get; set; }

		public EmbeddableElementDisplayStyle DisplayStyle { get; set; }

		/// <summary>Shows the whole text as a tooltip when it does not fit.</summary>
		public bool ShowOverflowIndicator { get; set; }

		public ScrollBars Scrollbars
		{
			get => ScrollBars;
			set
			{
				if (value != ScrollBars.None)
					Multiline = true;
				ScrollBars = value;
			}
		}

		ToolTip overflowTip;

		protected override void OnMouseHover(EventArgs e)
		{
			base.OnMouseHover(e);
			if (ShowOverflowIndicator && TextRenderer.MeasureText(Text, Font).Width > ClientSize.Width)
			{
				if (overflowTip == null)
					overflowTip = new ToolTip();
				overflowTip.SetToolTip(this, Text);
			}
			else
			{
				overflowTip?.SetToolTip(this, null);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				overflowTip?.Dispose();
			base.Dispose(disposing);
		}

		void ISupportInitialize.BeginInit()
		{
		}

		void ISupportInitialize.EndInit()
		{
			nullText.Update();
		}
	}
}
