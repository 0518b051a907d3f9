// Part of the UltraWinToolbars stand-in (Infragistics NetAdvantage): the editor a ComboBoxTool shows on a toolbar or in
// a menu: its text in an EmbeddableTextBoxWithUIPermissions (as Infragistics edits a toolbar combo's text) and a button
// dropping down the list of the tool's ValueList items.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinToolbars
{
	internal sealed class ComboToolEditor : Panel
	{
		internal ComboToolEditor()
		{
			this.Size = new Size(120, 21);
			this.BorderStyle = BorderStyle.FixedSingle;
			this.TextBox = new EmbeddableTextBoxWithUIPermissions();
			this.TextBox.BorderStyle = BorderStyle.None;
			this.TextBox.Dock = DockStyle.Fill;
			this.DropButton = new Button();
			this.DropButton.Text = "v";
			this.DropButton.Dock = DockStyle.Right;
			this.DropButton.Width = 16;
			this.DropButton.TabStop = false;
			this.DropButton.Padding = Padding.Empty;
			this.DropButton.Font = new Font(FontFamily.GenericSansSerif, 6f);
			this.List = new ToolStripDropDownMenu();
			this.Controls.Add(this.TextBox);
			this.Controls.Add(this.DropButton);
		}

		internal EmbeddableTextBoxWithUIPermissions TextBox { get; }

		internal Button DropButton { get; }

		/// <summary>The drop-down listing the items.</summary>
		internal ToolStripDropDownMenu List { get; }

		/// <summary>The editor keeps the size it is given; its docked parts don't ask for one.</summary>
		public override Size GetPreferredSize(Size proposedSize)
		{
			return this.Size;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				this.List.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
