// Stands in for Infragistics.Win.UltraWinEditors.EditorButtonsCollection: the buttons at the right
// of an editor, found by index or Key. Each shows as a System.Windows.Forms.Button inside the
// editor, docked at its right edge.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Shared;

namespace Infragistics.Win.UltraWinEditors
{
	public partial class EditorButtonsCollection : KeyedSubObjectsCollectionBase
	{
		readonly Control editor;
		readonly Action<EditorButton> click;
		readonly int rightMargin;
		readonly Dictionary<EditorButton, Button> shown = new Dictionary<EditorButton, Button>();

		/// <param name="rightMargin">Pixels left free at the editor's right (a combo's drop-down arrow).</param>
		internal EditorButtonsCollection(Control editor, Action<EditorButton> click, int rightMargin)
		{
			this.editor = editor;
			this.click = click;
			this.rightMargin = rightMargin;
			editor.Resize += (s, e) => Layout();
		}

		public EditorButton this[string key] => (EditorButton)GetItem(key);

		public int Add(EditorButton button)
		{
			InternalInsert(Count, button);
			Button control = new Button
			{
				FlatStyle = FlatStyle.Flat,
				TabStop = false,
				Cursor = Cursors.Default,
				Margin = Padding.Empty,
			};
			control.FlatAppearance.BorderSize = 1;
			control.Click += (s, e) => click(button);
			shown[button] = control;
			button.Changed += (s, e) => Update(button);
			editor.Controls.Add(control);
			Update(button);
			return Count - 1;
		}

		void Update(EditorButton button)
		{
			if (!shown.TryGetValue(button, out Button control))
				return;
			control.Text = button.Text ?? string.Empty;
			control.Visible = button.Visible;
			control.Enabled = button.Enabled;
			if (button.HasAppearance)
			{
				Image image = button.Appearance.ResolveImage(null);
				control.Image = image;
				if (!button.Appearance.ForeColor.IsEmpty)
					control.ForeColor = button.Appearance.ForeColor;
			}
			Layout();
		}

		/// <summary>Places the visible buttons side by side at the editor's right edge, first button leftmost.</summary>
		void Layout()
		{
			int right = editor.ClientSize.Width - rightMargin;
			int height = editor.ClientSize.Height;
			for (int i = Count - 1; i >= 0; i--)
			{
				EditorButton button = (EditorButton)GetItem(i);
				if (!shown.TryGetValue(button, out Button control) || !button.Visible)
					continue;
				int width = Math.Max(height, TextRenderer.MeasureText(control.Text, control.Font).Width + 6);
				if (control.Image != null)
					width = Math.Max(width, control.Image.Width + 6);
				right -= width;
				control.SetBounds(right, 0, width, height);
			}
		}
	}
}
