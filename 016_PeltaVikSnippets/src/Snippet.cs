/*
 * Loads one code snippet from a file into read-only properties backed by protected fields. The
 * two-argument constructor records whether the file should be parsed as XML and then calls Load.
 * Without parsing, only the file name without its extension fills the description, title, tooltip
 * and Name. With parsing, Load walks the XML and copies the text of known elements into the
 * fields; the Code element also sets Language from its attribute. A failure is logged and the user
 * is asked whether to continue loading snippets, and Modified is reset after every Load.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using log4net;
using PeltaVik.Diagnostics;

namespace PeltaVik.Snippets
{
    [Serializable]
    [System.Xml.Serialization.XmlSerializerAssembly("PeltaVik.Snippets.XmlSerializers")]
	public class Snippet : ObjectBase
	{
        #region Properties
        public override string DisplayName
        {
            get { return Name; }
        }

        [Browsable(false)]
        public override string Name
        {
            get { return base.Name; }
            set { base.Name = value; } 
        }

        public string Title
        {
            get { return _title; }
        }
        protected string _title = string.Empty;

        [Browsable(false)]
        public string Shortcut
        {
            get { return _shortcut; }
        }
        protected string _shortcut = string.Empty;

        public string Description
        {
            get { return _description; }
        }
        protected string _description = string.Empty;

        public string Author
        {
            get { return _author; }
        }
        protected string _author = string.Empty;

        [Browsable(false)]
        public string ToolTip
        {
            get { return _toolTip; }
        }
        protected string _toolTip = string.Empty;

        [Browsable(false)]
        public string ID
        {
            get { return _ID; }
        }
        protected string _ID = string.Empty;

        [Browsable(false)]
        public string Default
        {
            get { return _default; }
        }
        protected string _default = string.Empty;

        [Browsable(false)]
        public string SnippetCode
        {
            get { return _snippetCode; }
        }
        /// <summary>
        /// Keeps the value "sql" unless a Code element carrying attributes is read.
        /// </summary>
        protected string _language = "sql";
        protected string _snippetCode = string.Empty;
 
        public string Language
        {
            get { return _language; }
        }

        public string SnippetFile
        {
            get { return _snippetFile; }
        }
        protected string _snippetFile = string.Empty;

        [Browsable(false)]
        public bool OK
        {
            get { return _ok; }
        }
        /// <summary>
        /// Becomes false only when a load fails and the user answers No to continuing.
        /// </summary>
        protected bool _ok         = true;

        #endregion Properties

        #region Construction
        private static readonly ILog
            Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #endregion

        /// <summary>
        /// Stays true for the parameterless constructor, so a later Load call parses the file as
        /// XML.
        /// </summary>
        protected bool _readSnippetXMLFile = true;

        public Snippet(string snippetFile, bool readSnippetXMLFile)
        {
            _readSnippetXMLFile = readSnippetXMLFile;
            Load(snippetFile);
        }

        /// <summary>
        /// Loads nothing, so the strings stay empty and Language stays "sql" until Load or
        /// SetSnippetCode is called.
        /// </summary>
        public Snippet()
        {
        }

        /// <summary>
        /// Replaces only the code text; Language, Modified and the other fields are left as they
        /// are.
        /// </summary>
        public void SetSnippetCode(string s)
        { _snippetCode = s; }

        #region Load
        public bool Load(string snippetFile)
		{
            XmlTextReader xtrSnippet = null;
            string node = string.Empty;

            _snippetFile = snippetFile;

            // For example, "Select Top.snippet" gives "Select Top" for the description, title,
            // tooltip and Name; the file is never opened in this case.
            if (!_readSnippetXMLFile)
            {
                _description = System.IO.Path.GetFileNameWithoutExtension(_snippetFile);
                _title = _description;
                _toolTip = _description;
                this.Name = _title;
                return true;
            }

			try
			{
                xtrSnippet = new XmlTextReader(snippetFile);
                xtrSnippet.WhitespaceHandling = WhitespaceHandling.None;
                // With a null resolver, external DTDs and entities are not fetched while reading.
                xtrSnippet.XmlResolver = null;

                // ReadElementContentAsString leaves the reader on the node after the end tag, so
                // calling Read again would skip that node; the flag makes the loop examine the
                // current node first.
                bool advanced = false;
                while (advanced || xtrSnippet.Read())
				{
                    advanced = false;
                    if (xtrSnippet.NodeType == XmlNodeType.Element)
                    {
                        // Remembers the last element seen so the error message can report where
                        // reading stopped.
                        node = xtrSnippet.Name;
                        // Names are matched case-sensitively at any depth, and a repeated element
                        // overwrites the earlier value, so the last one wins.
                        if (xtrSnippet.Name.Equals("Title"))
                        {
                            _title = xtrSnippet.ReadString();
                            continue;
                        }
                        if (xtrSnippet.Name.Equals("Shortcut"))
                        {
                            _shortcut = xtrSnippet.ReadString();
                            continue;
                        }
                        if (xtrSnippet.Name.Equals("Description"))
                        {
                            _description = xtrSnippet.ReadString();
                            continue;
                        }
                        if (xtrSnippet.Name.Equals("Author"))
                        {
                            _author = xtrSnippet.ReadString();
                            continue;
                        }
                        if (xtrSnippet.Name.Equals("ID"))
                        {
                            _ID = xtrSnippet.ReadString();
                            continue;
                        }
                        if (xtrSnippet.Name.Equals("ToolTip"))
                        {
                            _toolTip = xtrSnippet.ReadString();
                            continue;
                        }
                        if (xtrSnippet.Name.Equals("Default"))
                        {
                            _default = xtrSnippet.ReadString();
                            continue;
                        }
                        if (xtrSnippet.Name.Equals("Code"))
                        {
                            // If Code has attributes but none named Language, GetAttribute returns
                            // null and Language becomes null.
                            if (xtrSnippet.HasAttributes)
                            {
                                _language = xtrSnippet.GetAttribute("Language");
                            }
                            _snippetCode = xtrSnippet.ReadElementContentAsString();
                            advanced = true;
                            continue;
                        }
                    }
                }

                // An empty or missing Title falls back to the file name without its extension.
                this.Name = _title.Length > 0 ? _title : System.IO.Path.GetFileNameWithoutExtension(snippetFile);
                return true;
            }
            catch(Exception ex)
            {
                Lawg.Error(Log, ex);
                // The message names the file, the last element reached and the exception messages;
                // only a No answer changes any state.
                if (MessageBox.Show(string.Format("Error occurred while processing snippet '{0}'; current node: '{1}'{2}Error: {3}{4}{5}Would you like to continue loading snippets?",
                    snippetFile,
                    node,
                    Environment.NewLine,
                    Lawg.GetExceptionMessages(ex),
                    Environment.NewLine,
                    Environment.NewLine)
                    , 
                  "Snippet Initialization Error",
                  MessageBoxButtons.YesNo,
                  MessageBoxIcon.Error) == System.Windows.Forms.DialogResult.No)
                {
                    _ok = false;
                }
                // Returns false after either answer; the answer is recorded only through OK.
                return false;
            }
            finally
            {
                this.Modified = false;
                // The reader is null when its constructor threw, for example on a missing file.
                if (xtrSnippet != null)
                {
                    xtrSnippet.Close();
                }

            }
        }
        #endregion Load

	}
}
