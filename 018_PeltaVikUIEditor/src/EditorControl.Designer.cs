namespace PeltaVik.UI.Editor
{
	using ActiproSoftware.SyntaxEditor;

	partial class EditorControl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ActiproSoftware.SyntaxEditor.SyntaxEditor syntaxEditor;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
		this.syntaxEditor = new ActiproSoftware.SyntaxEditor.SyntaxEditor();
		Document document1 = new Document();
		this.SuspendLayout();
		// 
		// syntaxEditor
		// 
		this.syntaxEditor.DefaultContextMenuEnabled = false;
		this.syntaxEditor.Dock = System.Windows.Forms.DockStyle.Fill;
		this.syntaxEditor.Document = document1;
		this.syntaxEditor.Location = new System.Drawing.Point(0, 0);
		this.syntaxEditor.Name = "syntaxEditor";
		this.syntaxEditor.Size = new System.Drawing.Size(392, 368);
		this.syntaxEditor.TabIndex = 2;
		this.syntaxEditor.WordWrapGlyphVisible = true;
		// 
		// EditorControl
		// 
		this.Controls.Add(this.syntaxEditor);
		this.Name = "EditorControl";
		this.Size = new System.Drawing.Size(392, 368);
		this.ResumeLayout(false);

		}
		#endregion
	}
}
