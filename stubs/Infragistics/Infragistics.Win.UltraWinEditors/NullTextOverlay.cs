// Part of the UltraWinEditors stand-in: shows an editor's NullText (in NullTextAppearance, grey by
// default) over the editor while it is empty and does not have the focus.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinEditors
{
	internal sealed class NullTextOverlay
	{
		readonly Control editor;
		readonly Func<bool> isEmpty;
		readonly int rightMargin;
		Label label;
		string text;
		AppearanceBase appearance;

		internal NullTextOverlay(Control editor, Func<bool> isEmpty, int rightMargin)
		{
			this.editor = editor;
			this.isEmpty = isEmpty;
			this.rightMargin = rightMargin;
			editor.TextChanged += (s, e) => Update();
			editor.GotFocus += (s, e) => Update();
			editor.LostFocus += (s, e) => Update();
			editor.Resize += (s, e) => Update();
			editor.EnabledChanged += (s, e) => Update();
		}

		internal string Text
		{
			get => text ?? string.Empty;
			set
			{
				text = value;
				Update();
			}
		}

		internal AppearanceBase Appearance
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
					appearance.Changed += (s, e) => Update();
				Update();
			}
		}

		internal void Update()
		{
			bool show = !string.IsNullOrEmpty(text) && isEmpty() && !editor.Focused;
			if (!show)
			{
				if (label != null)
					label.Visible = false;
				return;
			}
			if (label == null)
			{
				label = new Label { AutoSize = false, BackColor = Color.Transparent, TextAlign = ContentAlignment.MiddleLeft, AutoEllipsis = true };
				// A click on the text goes to the editor.
				label.MouseDown += (s, e) => editor.Focus();
				editor.Controls.Add(label);
			}
			label.Text = text;
			label.ForeColor = appearance != null && !appearance.ForeColor.IsEmpty ? appearance.ForeColor : SystemColors.GrayText;
			label.Font = appearance != null ? appearance.ResolveFont(editor.Font) : editor.Font;
			if (appearance != null)
				label.TextAlign = appearance.ResolveTextAlign(ContentAlignment.MiddleLeft);
			label.SetBounds(1, 0, Math.Max(0, editor.ClientSize.Width - rightMargin - 2), editor.ClientSize.Height);
			label.Visible = true;
			label.BringToFront();
		}
	}
}
