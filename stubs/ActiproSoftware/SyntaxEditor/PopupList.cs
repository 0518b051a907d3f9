// Part of the ActiproSoftware.SyntaxEditor stand-in: the list box that the member list and the
// insert-snippet popup show under the caret, drawing each entry's image and text.
namespace ActiproSoftware.SyntaxEditor
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;

	internal class PopupList : ListBox
	{
		internal PopupList()
		{
			DrawMode = DrawMode.OwnerDrawFixed;
			IntegralHeight = false;
			TabStop = false;
			Visible = false;
			Size = new Size(260, 160);
		}

		internal ImageList Images { get; set; }

		/// <summary>Gives the image index of an entry.</summary>
		internal Func<object, int> ImageIndexOf { get; set; }

		/// <summary>Raised when an entry is chosen with the mouse.</summary>
		internal event EventHandler Chosen;

		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);
			ItemHeight = Math.Max(Font.Height, 16) + 2;
		}

		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			e.DrawBackground();
			if ((e.Index < 0) || (e.Index >= Items.Count))
				return;
			object item = Items[e.Index];
			int x = e.Bounds.Left + 2;
			int imageIndex = (ImageIndexOf != null) ? ImageIndexOf(item) : -1;
			if ((Images != null) && (imageIndex >= 0) && (imageIndex < Images.Images.Count))
			{
				Images.Draw(e.Graphics, x, e.Bounds.Top + (e.Bounds.Height - Images.ImageSize.Height) / 2, imageIndex);
				x += Images.ImageSize.Width + 3;
			}
			else if (Images != null)
				x += Images.ImageSize.Width + 3;
			Rectangle textBounds = new Rectangle(x, e.Bounds.Top, e.Bounds.Right - x, e.Bounds.Height);
			TextRenderer.DrawText(e.Graphics, item.ToString(), Font, textBounds, e.ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.NoPrefix);
			e.DrawFocusRectangle();
		}

		protected override void OnMouseDoubleClick(MouseEventArgs e)
		{
			base.OnMouseDoubleClick(e);
			if (SelectedIndex >= 0)
				Chosen?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>Shows the list in the editor under (or above) the character at an offset of a view.</summary>
		internal void ShowAt(SyntaxEditor editor, EditorView view, int offset)
		{
			if (Parent != editor)
				editor.Controls.Add(this);
			Font = editor.Font;
			Point location = PopupPlacement.Below(editor, view, offset, Size);
			Location = location;
			Visible = true;
			BringToFront();
		}

		/// <summary>Moves the selection by <paramref name="step"/> entries, within the list.</summary>
		internal void Move(int step)
		{
			if (Items.Count == 0)
				return;
			int index = (SelectedIndex < 0) ? 0 : SelectedIndex + step;
			SelectedIndex = Math.Max(0, Math.Min(Items.Count - 1, index));
		}

		internal int PageSize
		{
			get { return Math.Max(1, ClientSize.Height / Math.Max(1, ItemHeight)); }
		}
	}

	/// <summary>Places popups at the caret of a view.</summary>
	internal static class PopupPlacement
	{
		/// <summary>The location, in the editor, of a popup of <paramref name="size"/> under the line of <paramref name="offset"/>, or above it when there is no room below.</summary>
		internal static Point Below(SyntaxEditor editor, EditorView view, int offset, Size size)
		{
			Point character = view.TextBox.GetPositionFromCharIndex(Math.Max(0, Math.Min(view.ToBox(offset), view.TextBox.TextLength)));
			Point inEditor = editor.PointToClient(view.TextBox.PointToScreen(character));
			int lineHeight = editor.Font.Height;
			int x = Math.Max(0, Math.Min(inEditor.X, editor.ClientSize.Width - size.Width));
			int y = inEditor.Y + lineHeight + 2;
			if ((y + size.Height > editor.ClientSize.Height) && (inEditor.Y - size.Height - 2 >= 0))
				y = inEditor.Y - size.Height - 2;
			return new Point(x, y);
		}

		/// <summary>The location of a popup of <paramref name="size"/> above the line of <paramref name="offset"/>, or under it at the top of the view.</summary>
		internal static Point Above(SyntaxEditor editor, EditorView view, int offset, Size size)
		{
			Point character = view.TextBox.GetPositionFromCharIndex(Math.Max(0, Math.Min(view.ToBox(offset), view.TextBox.TextLength)));
			Point inEditor = editor.PointToClient(view.TextBox.PointToScreen(character));
			int x = Math.Max(0, Math.Min(inEditor.X, editor.ClientSize.Width - size.Width));
			int y = inEditor.Y - size.Height - 2;
			if (y < 0)
				y = inEditor.Y + editor.Font.Height + 2;
			return new Point(x, y);
		}
	}
}
