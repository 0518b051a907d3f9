// Part of the ActiproSoftware.SyntaxEditor stand-in: a bordered box that draws IntelliPrompt markup
// (bold, italic and underlined runs, line breaks) for the parameter info popup.
namespace ActiproSoftware.SyntaxEditor
{
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Text.RegularExpressions;
	using System.Windows.Forms;

	internal class MarkupLabel : Control
	{
		private struct Run
		{
			internal string Text;
			internal FontStyle Style;
			internal bool LineBreak;
		}

		private List<Run> runs = new List<Run>();

		internal MarkupLabel()
		{
			BackColor = SystemColors.Info;
			ForeColor = SystemColors.InfoText;
			Visible = false;
			SetStyle(ControlStyles.Selectable, false);
			DoubleBuffered = true;
		}

		/// <summary>Sets the markup shown and sizes the box to it.</summary>
		internal void SetMarkup(string markup)
		{
			runs = Parse(markup ?? string.Empty);
			Size = Measure();
			Invalidate();
		}

		private static List<Run> Parse(string markup)
		{
			List<Run> result = new List<Run>();
			FontStyle style = FontStyle.Regular;
			int position = 0;
			foreach (Match tag in Regex.Matches(markup, @"<(/?)(b|i|u|br)\s*/?>", RegexOptions.IgnoreCase))
			{
				if (tag.Index > position)
					result.Add(new Run { Text = IntelliPrompt.DecodeEntities(markup.Substring(position, tag.Index - position)), Style = style });
				position = tag.Index + tag.Length;
				string name = tag.Groups[2].Value.ToLowerInvariant();
				bool closing = tag.Groups[1].Value.Length > 0;
				FontStyle flag = (name == "b") ? FontStyle.Bold : (name == "i") ? FontStyle.Italic : (name == "u") ? FontStyle.Underline : FontStyle.Regular;
				if (name == "br")
					result.Add(new Run { LineBreak = true });
				else if (closing)
					style &= ~flag;
				else
					style |= flag;
			}
			if (position < markup.Length)
				result.Add(new Run { Text = IntelliPrompt.DecodeEntities(markup.Substring(position)), Style = style });
			return result;
		}

		private Size Measure()
		{
			int width = 0;
			int lineWidth = 0;
			int lines = 1;
			foreach (Run run in runs)
			{
				if (run.LineBreak)
				{
					lines++;
					lineWidth = 0;
					continue;
				}
				using (Font font = new Font(Font, run.Style))
					lineWidth += TextRenderer.MeasureText(run.Text, font, Size.Empty, TextFormatFlags.NoPadding | TextFormatFlags.NoPrefix).Width;
				width = Math.Max(width, lineWidth);
			}
			return new Size(width + 8, lines * Font.Height + 6);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			e.Graphics.DrawRectangle(SystemPens.ControlDark, 0, 0, Width - 1, Height - 1);
			int x = 4;
			int y = 3;
			foreach (Run run in runs)
			{
				if (run.LineBreak)
				{
					x = 4;
					y += Font.Height;
					continue;
				}
				using (Font font = new Font(Font, run.Style))
				{
					TextRenderer.DrawText(e.Graphics, run.Text, font, new Point(x, y), ForeColor, TextFormatFlags.NoPadding | TextFormatFlags.NoPrefix);
					x += TextRenderer.MeasureText(run.Text, font, Size.Empty, TextFormatFlags.NoPadding | TextFormatFlags.NoPrefix).Width;
				}
			}
		}
	}
}
