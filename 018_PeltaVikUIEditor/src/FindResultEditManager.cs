/*
 * Editor manager for find-result views that adds only a syntax language to the base behaviour. The
 * language is loaded once from an XML resource embedded in this assembly and kept in a static
 * field shared by all instances. InitializeEditor assigns it to the editor's document after the
 * base event wiring.
 */
using System;
using System.IO;
using System.Reflection;
using ActiproSoftware.SyntaxEditor;
using ActiproSoftware.SyntaxEditor.Addons.Dynamic;
using log4net;
using PeltaVik.Diagnostics;

namespace PeltaVik.UI.Editor
{
    public class FindResultEditManager : BaseEditManager
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private static SyntaxLanguage syntaxLanguage;

        public virtual SyntaxLanguage SyntaxLanguage
        {
            get
            {
                // A failed load is logged and leaves the field null, so the next access tries
                // again.
                if (syntaxLanguage == null)
                {
                    LoadSyntaxLanguage();
                }
                return syntaxLanguage;
            }
        }

        public override void InitializeEditor(EditorControl editor)
        {
            base.InitializeEditor(editor);

            editor.SyntaxEditor.Document.Language = SyntaxLanguage;
        }

        protected virtual void LoadSyntaxLanguage()
        {
            Stream st = null;
            try
            {
                Assembly a = Assembly.GetExecutingAssembly();
                st = a.GetManifestResourceStream("PeltaVik.UI.Editor.Data.General.FindResult.Syntax.xml");
                syntaxLanguage = DynamicSyntaxLanguage.LoadFromXml(st, 0);
            }
            catch (Exception e)
            {
                Lawg.Error(Log, e);
            }
            finally
            {
                // The resource stream is closed whether or not loading succeeded.
                if (st != null)
                {
                    st.Close();
                }
            }
        }
    }
}
