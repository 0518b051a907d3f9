using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

using log4net;

using ActiproSoftware.SyntaxEditor;
using ActiproSoftware.SyntaxEditor.Addons.Dynamic;

using PeltaVik.Diagnostics;

namespace PeltaVik.UI.Editor
{
	/// <summary>
	/// Represents table result edit manager.
	/// </summary>
	public class TableResultEditManager
		: BaseEditManager
	{
		private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		#region Class Fields        

		/// <summary>
		/// Shared by every instance, so the resource is loaded at most once after a successful
		/// load.
		/// </summary>
		private static SyntaxLanguage syntaxLanguage;

		#endregion

		#region Class Properties

		/// <summary>
		/// Gets the query syntax language.
		/// </summary>
		public virtual SyntaxLanguage SyntaxLanguage
		{
			get
			{
				// If loading failed the field stays null, so each later read tries loading again
				// and may return null.
				if (syntaxLanguage == null)
					LoadSyntaxLanguage();
				return syntaxLanguage;
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Initializes editor.
		/// </summary>
		/// <param name="editor"></param>
		public override void InitializeEditor(EditorControl editor)
		{
			base.InitializeEditor(editor);
			editor.SyntaxEditor.Document.Language = this.SyntaxLanguage;
			// Subscribed on every call, so initializing the same editor twice runs the handler
			// twice per click.
			editor.SyntaxEditor.ViewMouseDown += new EditorViewMouseEventHandler(editor_ViewMouseDown);
		}

		/// <summary>
		/// Loads query syntax language.
		/// </summary>
		protected virtual void LoadSyntaxLanguage()
		{
			Stream stream = null;
			try
			{
				Assembly assembly = Assembly.GetExecutingAssembly();
				stream = assembly.GetManifestResourceStream("PeltaVik.UI.Editor.Data.General.TableResult.Syntax.xml");
				syntaxLanguage = DynamicSyntaxLanguage.LoadFromXml(stream, 0);
			}
			catch (Exception ex)
			{
				Lawg.Error(Log, ex);
			}
			finally
			{
				if (stream != null)
					stream.Close();
			}
		}

		#endregion

		#region Event Handlers

		/// <summary>
		/// Turns a left triple click on a token into a whole-line selection instead of the editor's
		/// own handling.
		/// </summary>
		private void editor_ViewMouseDown(object sender, EditorViewMouseEventArgs e)
		{
			// On a left triple click, select the whole line
			if ((e.Clicks == 3) && (e.Button == MouseButtons.Left))
			{
				// Retrieve the token for which the view was hit
				IToken token = e.HitTestResult.Token;
				// Clicks that hit no token fall through to the editor's default behaviour.
				if (token != null)
				{
					// Resetting the count makes a fourth click count as a first click again, and
					// cancelling stops the editor's own selection.
					e.ResetClickCount = true;
					e.Cancel = true;
					try
					{
						// Any failure selecting the line is swallowed so a click never raises an
						// error to the user.
						this.Editor.SelectLineAtOffset(token.StartOffset);
					}
					catch (Exception)
					{
						// ignore
					}
				}
			}
		}
		#endregion
	}
}
