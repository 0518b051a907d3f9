/*
 * Supplies the syntax language for message-result editors, parsed on first use from an XML
 * resource embedded in the executing assembly and kept in a static field shared by all instances.
 * InitializeEditor runs the base setup, then gives that language to the editor's document.
 */
using System;
using System.IO;
using System.Reflection;

using log4net;

using ActiproSoftware.SyntaxEditor;
using ActiproSoftware.SyntaxEditor.Addons.Dynamic;

using PeltaVik.Diagnostics;

namespace PeltaVik.UI.Editor
{
	/// <summary>
	/// Represents message result edit manager.
	/// </summary>
	public class MessageResultEditManager
		: BaseEditManager
	{
		private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		#region Class Fields        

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
				// A failed load logs the error and leaves the field null, so each later read tries
				// loading again.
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
				// Yields null if no resource by this name is embedded, which is why the finally
				// block checks before closing.
				stream = assembly.GetManifestResourceStream("PeltaVik.UI.Editor.Data.General.MessageResult.Syntax.xml");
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
	}
}
