using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;
using PeltaVik.Configuration;

namespace PeltaVik.UI.Editor
{
	/// <summary>
	/// Stores settings for an instance of the <see cref="Editor"/> user control.
	/// </summary>
	[Serializable]
	[XmlSerializerAssembly("PeltaVik.UI.Editor.XmlSerializers")]
	[SettingsBitmap(typeof(EditorSettings))]
	public class EditorSettings
		: Settings
	{
		#region Class Fields

		/// <summary>
		/// Used whenever the stored font string is empty or cannot be read back, so an empty string
		/// in the settings file always means this font.
		/// </summary>
		private readonly static Font defaultFont = new Font("Courier New", 9);
		/// <summary>
		/// Computed once so FontToString can spot the default font and store it as an empty string
		/// instead of its encoded form.
		/// </summary>
		private readonly static string defaultFontString = EditorSettings.FontToString(EditorSettings.defaultFont);
		/// <summary>
		/// The singleton is loaded from and registered under this name, so renaming it loses
		/// existing saved settings.
		/// </summary>
		private readonly static string fileName = "EditorSettings.xml";
		/// <summary>
		/// Created lazily by CreateInstance; stays null until the first read of Instance.
		/// </summary>
		private static EditorSettings instance;

		#endregion

		#region Instance Fields

		private bool autoIndentEnabled = true;
		private string backColorString = EditorSettings.ColorToString(SystemColors.Window);
		private bool columnGuideVisible;
		private string columnGuideColorString = EditorSettings.ColorToString(Color.LightGray);
		private int columnGuideLocation = 80;
		private bool contentDividersVisible = true;
		private bool convertTabsToSpaces = true;
		private bool currentLineHighlightingVisible;
		private string currentLineHighlightBackColorString = EditorSettings.ColorToString(Color.WhiteSmoke);
		private string currentLineHighlightBorderColorString = EditorSettings.ColorToString(Color.Silver);
		/// <summary>
		/// Empty means the default font, so only a font that differs from the default is ever
		/// written to the file.
		/// </summary>
		private string fontString = string.Empty;
		private bool intelliPromptDbConnectionEnabled = true;
		private bool intelliPromptEnabled = true;
		private bool lineModificationMarkingEnabled = true;
		private bool lineNumberMarginVisible = true;
		private LineTerminatorType lineTerminatorType = LineTerminatorType.CarriageReturnLineFeed;
		private bool overwriteMode;
		private int spacesInTab = 8;
		private bool tabExpandsCodeSnippets = true;
		private ActiproSoftware.SyntaxEditor.WordWrapType wordWrap = ActiproSoftware.SyntaxEditor.WordWrapType.None;

		#endregion

		#region Settings Properties

		/// <summary>
		/// Gets the display name for the settings object.
		/// </summary>
		public override string DisplayName
		{
			get
			{
				return "Editor";
			}
		}

		/// <summary>
		/// Gets the filename the settings are stored in.
		/// </summary>
		public override string FileName
		{
			get
			{
				return EditorSettings.fileName;
			}
		}

		/// <summary>
		/// Gets whether the settings object should be shown in the options UI.
		/// </summary>
		public override bool ShowInOptions
		{
			get
			{
				return true;
			}
		}

		#endregion

		#region Properties

		///<summary>
		///Determines if the editor will automatically indent the next line to the same level as the previous line.
		///</summary>
		[Category("Indentation"), DisplayName("Auto Indent Enabled"), Description("Determines if the editor will automatically indent the next line to the same level as the previous line.")]
		public bool AutoIndentEnabled
		{
			get { return this.autoIndentEnabled; }
			set
			{
				if (value != this.autoIndentEnabled)
				{
					this.autoIndentEnabled = value;
					this.OnSettingsChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the background color to be used in the SQL editor.
		/// </summary>
		[Category("Appearance")]
		[XmlIgnore]
		public Color BackColor
		{
			get
			{
				return EditorSettings.StringToColor(this.backColorString);
			}
			set
			{
				// Colors are compared by their encoded string, so a value that encodes the same as
				// the current one raises no change notification.
				string backColorString = EditorSettings.ColorToString(value);
				if (backColorString != this.backColorString)
				{
					this.backColorString = backColorString;
					this.OnSettingsChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets a string representation of the <see cref="Color"/> being used as the background color in the editor.
		/// </summary>
		[Browsable(false)]
		[Category("Appearance")]
		[XmlElement("BackColor")]
		public string BackColorString
		{
			get
			{
				return this.backColorString;
			}
			set
			{
				// The XML serializer writes this property during load, so each stored value also
				// raises OnSettingsChanged.
				if (value != this.backColorString)
				{
					this.backColorString = value;
					this.OnSettingsChanged();
				}
			}
		}

		///<summary>
		///Gets or sets the color of the column guide.
		///</summary>
		[Category("Column Guide"), DisplayName("Column Guide Color")]
		[XmlIgnore]
		public Color ColumnGuideColor
		{
			get { return EditorSettings.StringToColor(this.columnGuideColorString); }
			set
			{
				string columnGuideColorString = EditorSettings.ColorToString(value);
				if (columnGuideColorString != this.columnGuideColorString)
				{
					this.columnGuideColorString = columnGuideColorString;
					this.OnSettingsChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets a string representation of the <see cref="Color"/> being used as the column guide color in the editor.
		/// </summary>
		[Browsable(false)]
		[Category("Column Guide")]
		[XmlElement("ColumnGuideColor")]
		public string ColumnGuideColorString
		{
			get
			{
				return this.columnGuideColorString;
			}
			set
			{
				if (value != this.columnGuideColorString)
				{
					this.columnGuideColorString = value;
					this.OnSettingsChanged();
				}
			}
		}

		///<summary>
		///Determines the location that the column guide will be shown.
		///</summary>
		[Category("Column Guide"), DisplayName("Column Guide Location"), Description("Determines the location that the column guide will be shown.")]
		public int ColumnGuideLocation
		{
			get { return this.columnGuideLocation; }
			set
			{
				// The equality check runs before clamping, so setting zero or a negative value
				// while already at 80 still raises a change notification.
				if (value != this.columnGuideLocation)
				{
					this.columnGuideLocation = value;
					// Zero or negative locations fall back to 80; any positive value is kept with
					// no upper bound.
					if (this.columnGuideLocation <= 0)
					{
						this.columnGuideLocation = 80;
					}
					this.OnSettingsChanged();
				}
			}
		}

		///<summary>
		///Determines if the column guide will be shown.
		///</summary>
		[Category("Column Guide"), DisplayName("Show Column Guide"), Description("Determines if the column guide will be shown.")]
		public bool ColumnGuideVisible
		{
			get { return this.columnGuideVisible; }
			set
			{
				if (value != this.columnGuideVisible)
				{
					this.columnGuideVisible = value;
					this.OnSettingsChanged();
				}
			}
		}

		///<summary>
		///Determines if visible dividers are shown between different areas of code.
		///</summary>
		[Category("Appearance"), DisplayName("Show Content Dividers"), Description("Determines if visible dividers are shown between different areas of code.")]
		public bool ContentDividersVisible
		{
			get { return this.contentDividersVisible; }
			set
			{
				if (value != this.contentDividersVisible)
				{
					this.contentDividersVisible = value;
					this.OnSettingsChanged();
				}
			}
		}

		///<summary>
		///Determines if tabs should be converted to spaces.
		///</summary>
		[Category("Tab Conversion"), DisplayName("Convert Tabs to Spaces"), Description("Determines if tabs should be converted to spaces.")]
		public bool ConvertTabsToSpaces
		{
			get { return this.convertTabsToSpaces; }
			set
			{
				if (value != this.convertTabsToSpaces)
				{
					this.convertTabsToSpaces = value;
					this.OnSettingsChanged();
				}
			}
		}

		///<summary>
		///Gets or sets the background color of the current line highlight.
		///</summary>
		[Category("Line Highlight"), DisplayName("Line Highlight Back Color")]
		[XmlIgnore]
		public Color CurrentLineHighlightBackColor
		{
			get { return EditorSettings.StringToColor(this.currentLineHighlightBackColorString); }
			set
			{
				string currentLineHighlightBackColorString = EditorSettings.ColorToString(value);
				if (currentLineHighlightBackColorString != this.currentLineHighlightBackColorString)
				{
					this.currentLineHighlightBackColorString = currentLineHighlightBackColorString;
					this.OnSettingsChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets a string representation of the <see cref="Color"/> being used as the current line highlight background color.
		/// </summary>
		[Browsable(false)]
		[Category("Line Highlight")]
		[XmlElement("CurrentLineHighlightBackColor")]
		public string CurrentLineHighlightBackColorString
		{
			get
			{
				return this.currentLineHighlightBackColorString;
			}
			set
			{
				if (value != this.currentLineHighlightBackColorString)
				{
					this.currentLineHighlightBackColorString = value;
					this.OnSettingsChanged();
				}
			}
		}

		///<summary>
		///Gets or sets the border color of the current line highlight.
		///</summary>
		[Category("Line Highlight"), DisplayName("Line Highlight Border Color")]
		[XmlIgnore]
		public Color CurrentLineHighlightBorderColor
		{
			get { return EditorSettings.StringToColor(this.currentLineHighlightBorderColorString); }
			set
			{
				string currentLineHighlightBorderColorString = EditorSettings.ColorToString(value);
				if (currentLineHighlightBorderColorString != this.currentLineHighlightBorderColorString)
				{
					this.currentLineHighlightBorderColorString = currentLineHighlightBorderColorString;
					this.OnSettingsChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets a string representation of the <see cref="Color"/> being used as the current line highlight border color.
		/// </summary>
		[Browsable(false)]
		[Category("Line Highlight")]
		[XmlElement("LineHighlightBorderColor")]
		public string CurrentLineHighlightBorderColorString
		{
			get
			{
				return this.currentLineHighlightBorderColorString;
			}
			set
			{
				if (value != this.currentLineHighlightBorderColorString)
				{
					this.currentLineHighlightBorderColorString = value;
					this.OnSettingsChanged();
				}
			}
		}

		///<summary>
		///Determines if the current line should be highlighted.
		///</summary>
		[Category("Line Highlight"), DisplayName("Show Line Highlight"), Description("Determines if the current line should be highlighted.")]
		public bool CurrentLineHighlightingVisible
		{
			get { return this.currentLineHighlightingVisible; }
			set
			{
				if (value != this.currentLineHighlightingVisible)
				{
					this.currentLineHighlightingVisible = value;
					this.OnSettingsChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the font to be used in the SQL editor.
		/// </summary>
		[Category("Appearance"), Description("The font to be used in the SQL editor.")]
		[XmlIgnore]
		public Font Font
		{
			get
			{
				return EditorSettings.StringToFont(this.fontString);
			}
			set
			{
				// The default font encodes to an empty string, so choosing it clears the stored
				// value instead of saving a copy.
				string fontString = EditorSettings.FontToString(value);
				if (fontString != this.fontString)
				{
					this.fontString = fontString;
					this.OnSettingsChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets a string representation of the <see cref="Font"/> being used to render text in the editor.
		/// </summary>
		[Browsable(false)]
		[Category("Appearance")]
		[XmlElement("Font")]
		public string FontString
		{
			get
			{
				return this.fontString;
			}
			set
			{
				if (value != this.fontString)
				{
					this.fontString = value;
					this.OnSettingsChanged();
				}
			}
		}

		///<summary>
		///Determines if Intelli-Prompt is allowed to connect to the associated database server in order to retrieve object names.
		///</summary>
		[Category("Intelli-Prompt"), DisplayName("Intelli-Prompt DB Connection Enabled"), Description("Determines if Intelli-Prompt is allowed to connect to the associated database server in order to retrieve object names.")]
		public bool IntelliPromptDbConnectionEnabled
		{
			get { return this.intelliPromptDbConnectionEnabled; }
			set
			{
				if (value != this.intelliPromptDbConnectionEnabled)
				{
					this.intelliPromptDbConnectionEnabled = value;
					this.OnSettingsChanged();
				}
			}
		}

		///<summary>
		///Determines if the Intelli-Prompt features are enabled.
		///</summary>
		[Category("Intelli-Prompt"), DisplayName("Intelli-Prompt Enabled"), Description("Determines if the Intelli-Prompt features are enabled.")]
		public bool IntelliPromptEnabled
		{
			get { return this.intelliPromptEnabled; }
			set
			{
				if (value != this.intelliPromptEnabled)
				{
					this.intelliPromptEnabled = value;
					this.OnSettingsChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets whether edit modifications are marked on the line.
		/// </summary>
		[Category("Appearance"), DisplayName("Mark Line Modifications"), Description("When modification marks are active they indicate lines upon which modifications have occurred since the text was last saved.")]
		public bool LineModificationMarkingEnabled
		{
			get
			{
				return this.lineModificationMarkingEnabled;
			}
			set
			{
				if (value != this.lineModificationMarkingEnabled)
				{
					this.lineModificationMarkingEnabled = value;
					this.OnSettingsChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets whether the line number margin is visible.
		/// </summary>
		[Category("Appearance"), DisplayName("Show Line Numbers"), Description("Determines if line numbers are shown in the left margin.")]
		public bool LineNumberMarginVisible
		{
			get
			{
				return this.lineNumberMarginVisible;
			}
			set
			{
				if (value != this.lineNumberMarginVisible)
				{
					this.lineNumberMarginVisible = value;
					this.OnSettingsChanged();
				}
			}
		}

		///<summary>
		///Determines what type of line terminators to use when saving files.
		///</summary>
		[Category("File Format"), DisplayName("Line Terminator Type"), Description("Determines what type of line terminators to use when saving files.")]
		public LineTerminatorType LineTerminatorType
		{
			get { return this.lineTerminatorType; }
			set
			{
				if (value != this.lineTerminatorType)
				{
					this.lineTerminatorType = value;
					this.OnSettingsChanged();
				}
			}
		}

		///<summary>
		///Determines if the editor is using overwrite mode instead of insert mode.
		///</summary>
		[Browsable(false)]
		public bool OverwriteMode
		{
			get { return this.overwriteMode; }
			set
			{
				if (value != this.overwriteMode)
				{
					this.overwriteMode = value;
					this.OnSettingsChanged();
				}
			}
		}

		///<summary>
		///Determines number of spaces in a tab when converting tabs to spaces.
		///</summary>
		[Category("Tab Conversion"), DisplayName("Tab Size in Spaces"), Description("Determines number of spaces in a tab when converting tabs to spaces.")]
		public int SpacesInTab
		{
			get { return this.spacesInTab; }
			set
			{
				if (value != this.spacesInTab)
				{
					// No range check is done here, so zero or negative tab sizes are stored and
					// passed on as given.
					this.spacesInTab = value;
					this.OnSettingsChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets whether the tab key can be used to expand Code Snippets from their associated shortcut word.
		/// </summary>
		[Category("Behavior"), DisplayName("Tab Expands Code Snippet"), Description("Determines whether the tab key can be used to expand Code Snippets from their associated shortcut word.")]
		public bool TabExpandsCodeSnippets
		{
			get
			{
				return this.tabExpandsCodeSnippets;
			}
			set
			{
				if (value != this.tabExpandsCodeSnippets)
				{
					this.tabExpandsCodeSnippets = value;
					this.OnSettingsChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the word wrap being used by the editor.
		/// </summary>
		[Category("Appearance"), DisplayName("Word wrap"), Description("Determines if text is wrapped and at what granularity.")]
		public ActiproSoftware.SyntaxEditor.WordWrapType WordWrap
		{
			get { return this.wordWrap; }
			set
			{
				if (value != this.wordWrap)
				{
					this.wordWrap = value;
					this.OnSettingsChanged();
				}
			}
		}

		#endregion

		#region Class Properties

		///<summary>
		///Gets the singleton instance.
		///</summary>
		public static EditorSettings Instance
		{
			// The null check outside the lock lets reads skip locking once the instance exists;
			// CreateInstance checks again under the lock.
			get
			{
				if (EditorSettings.instance == null)
					EditorSettings.CreateInstance();

				return EditorSettings.instance;
			}
		}

		#endregion

		#region Class Methods

		/// <summary>
		/// Creates the singleton instance.
		/// </summary>
		protected static void CreateInstance()
		{
			// Locking on the type keeps two threads from both loading and registering an instance.
			lock (typeof(EditorSettings))
			{
				bool instanceRegistered = false;
				// A second check inside the lock, because another thread may have created the
				// instance while this one waited.
				if (EditorSettings.instance == null)
				{
					EditorSettings.instance = Settings.Load(EditorSettings.fileName, typeof(EditorSettings), null) as EditorSettings;
					instanceRegistered = true;
				}
				// Load returns null, or something other than EditorSettings, when the file is
				// missing or unreadable; defaults are used then.
				if (EditorSettings.instance == null)
				{
					EditorSettings.instance = new EditorSettings();
					instanceRegistered = true;
				}

				// Registration happens only for an instance created in this call, so the Items
				// list never holds the singleton twice.
				if (instanceRegistered && (EditorSettings.instance != null))
				{
					EditorSettings.instance.AutoSaveEnabled = true;
					Settings.Items.Add(EditorSettings.instance);
				}
			}
		}

		/// <summary>
		/// Converts the string encoded <see cref="Font"/> to a <see cref="Font"/> instance.
		/// </summary>
		/// <param name="font">The string encoded <see cref="Font"/>.</param>
		/// <returns>A new instance of <see cref="Font"/>.</returns>
		protected static Font StringToFont(string font)
		{
			// An empty string is how the default font is stored, so it goes straight to the
			// default without trying to decode.
			if ((font != null) && (font.Length > 0))
			{
				BinaryFormatter fontConverter = new BinaryFormatter();
				// The binder refuses any type outside the drawing types, so decoding stops at the
				// first type it does not list.
				fontConverter.Binder = new DrawingTypeBinder();
				MemoryStream fontStream = null;
				try
				{
					fontStream = new MemoryStream(Convert.FromBase64String(font));
					Font returnFont = fontConverter.Deserialize(fontStream) as Font;
					return returnFont;
				}
				catch (Exception)
				{
					// Ignore
				}
				finally
				{
					if (fontStream != null)
						fontStream.Close();
				}
			}

			return EditorSettings.defaultFont;
		}

		/// <summary>
		/// Converts the string encoded <see cref="Color"/> to a <see cref="Color"/> instance.
		/// </summary>
		/// <param name="color">The string encoded <see cref="Color"/>.</param>
		/// <returns>A new instance of <see cref="Color"/>.</returns>
		protected static Color StringToColor(string color)
		{
			// An empty string comes from ColorToString for Color.Empty or a failed encode, and
			// decodes back to Color.Empty.
			if ((color != null) && (color.Length > 0))
			{
				BinaryFormatter colorConverter = new BinaryFormatter();
				colorConverter.Binder = new DrawingTypeBinder();
				MemoryStream fontStream = null;
				try
				{
					fontStream = new MemoryStream(Convert.FromBase64String(color));
					// A decoded object that is not a Color makes the cast throw, which the catch
					// below turns into Color.Empty.
					return (Color)colorConverter.Deserialize(fontStream);
				}
				catch (Exception)
				{
					// Ignore
				}
				finally
				{
					if (fontStream != null)
						fontStream.Close();
				}
			}

			return Color.Empty;
		}

		/// <summary>
		/// Converts a <see cref="Color"/> to a string.
		/// </summary>
		/// <param name="color">The <see cref="Color"/> to convert.</param>
		/// <returns>The string encoded <see cref="Color"/>.</returns>
		private static string ColorToString(Color color)
		{
			// Color.Empty is stored as an empty string, which StringToColor turns back into
			// Color.Empty.
			if (Color.Empty != color)
			{
				BinaryFormatter colorConverter = new BinaryFormatter();
				MemoryStream colorStream = null;
				try
				{
					colorStream = new MemoryStream();
					colorConverter.Serialize(colorStream, color);
					return Convert.ToBase64String(colorStream.ToArray());
				}
				catch (Exception)
				{
					// Ignore
				}
				finally
				{
					if (colorStream != null)
						colorStream.Close();
				}
			}

			return string.Empty;
		}

		/// <summary>
		/// Encodes a font as Base64 of its binary serialized form, giving empty for null, for a
		/// failed encode, or for the default font.
		/// </summary>
		private static string FontToString(Font font)
		{
			string fontString = string.Empty;
			if (font != null)
			{
				BinaryFormatter fontConverter = new BinaryFormatter();
				MemoryStream fontStream = null;
				try
				{
					fontStream = new MemoryStream();
					fontConverter.Serialize(fontStream, font);
					fontString = Convert.ToBase64String(fontStream.ToArray());
				}
				catch (Exception)
				{
					// Ignore
				}
				finally
				{
					if (fontStream != null)
						fontStream.Close();
				}
			}
			// Mapping the default font to empty keeps ShouldSerializeFontString false for it, so
			// it is left out of the file.
			if (fontString == EditorSettings.defaultFontString)
				fontString = string.Empty;
			return fontString;
		}

		#endregion

		#region Methods

		///<summary>
		///Resets the value of the <see cref="EditorSettings.AutoIndentEnabled"/> property to its default value.
		///</summary>
		public void ResetAutoIndentEnabled()
		{
			this.AutoIndentEnabled = true;
		}

		///<summary>
		///Resets the value of the <see cref="EditorSettings.BackColor"/> property to its default value.
		///</summary>
		public void ResetBackColor()
		{
			this.ResetBackColorString();
		}

		/// <summary>
		/// Resets the value of the <see cref="EditorSettings.BackColorString"/> property to its default value.
		/// </summary>
		public void ResetBackColorString()
		{
			// SystemColors.Window is encoded now, so a reset stores the current system window
			// colour as the value.
			this.BackColorString = EditorSettings.ColorToString(SystemColors.Window);
		}

		///<summary>
		///Resets the value of the <see cref="EditorSettings.ColumnGuideColor"/> property to its default value.
		///</summary>
		public void ResetColumnGuideColor()
		{
			this.ResetColumnGuideColorString();
		}

		/// <summary>
		/// Resets the value of the <see cref="EditorSettings.ColumnGuideColorString"/> property to its default value.
		/// </summary>
		public void ResetColumnGuideColorString()
		{
			this.ColumnGuideColorString = EditorSettings.ColorToString(Color.LightGray);
		}

		///<summary>
		///Resets the value of the <see cref="EditorSettings.ColumnGuideLocation"/> property to its default value.
		///</summary>
		public void ResetColumnGuideLocation()
		{
			this.ColumnGuideLocation = 80;
		}

		///<summary>
		///Resets the value of the <see cref="EditorSettings.ColumnGuideVisible"/> property to its default value.
		///</summary>
		public void ResetColumnGuideVisible()
		{
			this.ColumnGuideVisible = false;
		}

		///<summary>
		///Resets the value of the <see cref="EditorSettings.ContentDividersVisible"/> property to its default value.
		///</summary>
		public void ResetContentDividersVisible()
		{
			this.ContentDividersVisible = true;
		}

		///<summary>
		///Resets the value of the <see cref="EditorSettings.ConvertTabsToSpaces"/> property to its default value.
		///</summary>
		public void ResetConvertTabsToSpaces()
		{
			this.ConvertTabsToSpaces = true;
		}

		///<summary>
		///Resets the value of the <see cref="EditorSettings.CurrentLineHighlightBackColor"/> property to its default value.
		///</summary>
		public void ResetCurrentLineHighlightBackColor()
		{
			this.ResetCurrentLineHighlightBackColorString();
		}

		/// <summary>
		/// Resets the value of the <see cref="EditorSettings.CurrentLineHighlightBackColorString"/> property to its default value.
		/// </summary>
		public void ResetCurrentLineHighlightBackColorString()
		{
			this.CurrentLineHighlightBackColorString = EditorSettings.ColorToString(Color.WhiteSmoke);
		}

		///<summary>
		///Resets the value of the <see cref="EditorSettings.CurrentLineHighlightBorderColor"/> property to its default value.
		///</summary>
		public void ResetCurrentLineHighlightBorderColor()
		{
			this.ResetCurrentLineHighlightBorderColorString();
		}

		/// <summary>
		/// Resets the value of the <see cref="EditorSettings.CurrentLineHighlightBorderColorString"/> property to its default value.
		/// </summary>
		public void ResetCurrentLineHighlightBorderColorString()
		{
			this.CurrentLineHighlightBorderColorString = EditorSettings.ColorToString(Color.Silver);
		}

		///<summary>
		///Resets the value of the <see cref="EditorSettings.CurrentLineHighlightingVisible"/> property to its default value.
		///</summary>
		public void ResetCurrentLineHighlightingVisible()
		{
			this.CurrentLineHighlightingVisible = false;
		}

		/// <summary>
		/// Resets the value of the <see cref="EditorSettings.Font"/> property to its default value.
		/// </summary>
		public void ResetFont()
		{
			this.ResetFontString();
		}

		/// <summary>
		/// Resets the value of the <see cref="EditorSettings.FontString"/> property to its default value.
		/// </summary>
		public void ResetFontString()
		{
			// Empty stands for the default font; see FontToString.
			this.FontString = string.Empty;
		}

		///<summary>
		///Resets the value of the <see cref="EditorSettings.IntelliPromptDbConnectionEnabled"/> property to its default value.
		///</summary>
		public void ResetIntelliPromptDbConnectionEnabled()
		{
			this.IntelliPromptDbConnectionEnabled = true;
		}

		///<summary>
		///Resets the value of the <see cref="EditorSettings.IntelliPromptEnabled"/> property to its default value.
		///</summary>
		public void ResetIntelliPromptEnabled()
		{
			this.IntelliPromptEnabled = true;
		}

		/// <summary>
		/// Resets the value of the <see cref="EditorSettings.LineModificationMarkingEnabled"/> property to its default value.
		/// </summary>
		public void ResetLineModificationMarkingEnabled()
		{
			this.LineModificationMarkingEnabled = true;
		}

		/// <summary>
		/// Resets the value of the <see cref="EditorSettings.LineNumberMarginVisible"/> property to its default value.
		/// </summary>
		public void ResetLineNumberMarginVisible()
		{
			this.LineNumberMarginVisible = true;
		}

		///<summary>
		///Resets the value of the <see cref="EditorSettings.LineTerminatorType"/> property to its default value.
		///</summary>
		public void ResetLineTerminatorType()
		{
			this.LineTerminatorType = LineTerminatorType.CarriageReturnLineFeed;
		}

		///<summary>
		///Resets the value of the <see cref="EditorSettings.OverwriteMode"/> property to its default value.
		///</summary>
		public void ResetOverwriteMode()
		{
			this.OverwriteMode = false;
		}

		///<summary>
		///Resets the value of the <see cref="EditorSettings.SpacesInTab"/> property to its default value.
		///</summary>
		public void ResetSpacesInTab()
		{
			this.SpacesInTab = 8;
		}

		///<summary>
		///Resets the value of the <see cref="EditorSettings.TabExpandsCodeSnippets"/> property to its default value.
		///</summary>
		public void ResetTabExpandsCodeSnippets()
		{
			this.TabExpandsCodeSnippets = true;
		}

		/// <summary>
		/// Resets the value of the <see cref="EditorSettings.WordWrap"/> property to its default value.
		/// </summary>
		public void ResetWordWrap()
		{
			this.WordWrap = ActiproSoftware.SyntaxEditor.WordWrapType.None;
		}

		///<summary>
		///Determines whether the <see cref="EditorSettings.AutoIndentEnabled"/> property should be serialized.
		///</summary>
		public bool ShouldSerializeAutoIndentEnabled()
		{
			// Booleans that default to true are written only when false, so the file holds only
			// values that differ from their defaults.
			return !this.AutoIndentEnabled;
		}

		///<summary>
		///Determines whether the <see cref="EditorSettings.BackColor"/> property should be serialized.
		///</summary>
		public bool ShouldSerializeBackColor()
		{
			return this.ShouldSerializeBackColorString();
		}

		/// <summary>
		/// Determines whether the <see cref="EditorSettings.BackColorString"/> property should be serialized.
		/// </summary>
		public bool ShouldSerializeBackColorString()
		{
			// Compared in encoded form, the same form the setters and the file use.
			return EditorSettings.ColorToString(SystemColors.Window) != this.BackColorString;
		}

		///<summary>
		///Determines whether the <see cref="EditorSettings.ColumnGuideColor"/> property should be serialized.
		///</summary>
		public bool ShouldSerializeColumnGuideColor()
		{
			return this.ShouldSerializeColumnGuideColorString();
		}

		/// <summary>
		/// Determines whether the <see cref="EditorSettings.ColumnGuideColorString"/> property should be serialized.
		/// </summary>
		public bool ShouldSerializeColumnGuideColorString()
		{
			return EditorSettings.ColorToString(Color.LightGray) != this.ColumnGuideColorString;
		}

		///<summary>
		///Determines whether the <see cref="EditorSettings.ColumnGuideLocation"/> property should be serialized.
		///</summary>
		public bool ShouldSerializeColumnGuideLocation()
		{
			return !(80 == this.ColumnGuideLocation);
		}

		///<summary>
		///Determines whether the <see cref="EditorSettings.ColumnGuideVisible"/> property should be serialized.
		///</summary>
		public bool ShouldSerializeColumnGuideVisible()
		{
			return this.ColumnGuideVisible;
		}

		///<summary>
		///Determines whether the <see cref="EditorSettings.ContentDividersVisible"/> property should be serialized.
		///</summary>
		public bool ShouldSerializeContentDividersVisible()
		{
			return !this.ContentDividersVisible;
		}

		///<summary>
		///Determines whether the <see cref="EditorSettings.ConvertTabsToSpaces"/> property should be serialized.
		///</summary>
		public bool ShouldSerializeConvertTabsToSpaces()
		{
			return !this.ConvertTabsToSpaces;
		}

		///<summary>
		///Determines whether the <see cref="EditorSettings.CurrentLineHighlightBackColor"/> property should be serialized.
		///</summary>
		public bool ShouldSerializeCurrentLineHighlightBackColor()
		{
			return this.ShouldSerializeCurrentLineHighlightBackColorString();
		}

		/// <summary>
		/// Determines whether the <see cref="EditorSettings.CurrentLineHighlightBackColorString"/> property should be serialized.
		/// </summary>
		public bool ShouldSerializeCurrentLineHighlightBackColorString()
		{
			return EditorSettings.ColorToString(Color.WhiteSmoke) != this.CurrentLineHighlightBackColorString;
		}

		///<summary>
		///Determines whether the <see cref="EditorSettings.CurrentLineHighlightBorderColor"/> property should be serialized.
		///</summary>
		public bool ShouldSerializeCurrentLineHighlightBorderColor()
		{
			return this.ShouldSerializeCurrentLineHighlightBorderColorString();
		}

		/// <summary>
		/// Determines whether the <see cref="EditorSettings.CurrentLineHighlightBorderColorString"/> property should be serialized.
		/// </summary>
		public bool ShouldSerializeCurrentLineHighlightBorderColorString()
		{
			return EditorSettings.ColorToString(Color.Silver) != this.CurrentLineHighlightBorderColorString;
		}

		///<summary>
		///Determines whether the <see cref="EditorSettings.CurrentLineHighlightingVisible"/> property should be serialized.
		///</summary>
		public bool ShouldSerializeCurrentLineHighlightingVisible()
		{
			return this.CurrentLineHighlightingVisible;
		}

		/// <summary>
		/// Determines whether the <see cref="EditorSettings.Font"/> property should be serialized.
		/// </summary>
		public bool ShouldSerializeFont()
		{
			return this.ShouldSerializeFontString();
		}

		/// <summary>
		/// Determines whether the <see cref="EditorSettings.FontString"/> property should be serialized.
		/// </summary>
		public bool ShouldSerializeFontString()
		{
			// Empty means the default font, so any non-empty string is a user choice that must be
			// written.
			return this.FontString.Length > 0;
		}

		///<summary>
		///Determines whether the <see cref="EditorSettings.IntelliPromptDbConnectionEnabled"/> property should be serialized.
		///</summary>
		public bool ShouldSerializeIntelliPromptDbConnectionEnabled()
		{
			return !this.IntelliPromptDbConnectionEnabled;
		}

		///<summary>
		///Determines whether the <see cref="EditorSettings.IntelliPromptEnabled"/> property should be serialized.
		///</summary>
		public bool ShouldSerializeIntelliPromptEnabled()
		{
			return !this.IntelliPromptEnabled;
		}

		/// <summary>
		/// Determines whether the <see cref="EditorSettings.LineModificationMarkingEnabled"/> property should be serialized.
		/// </summary>
		public bool ShouldSerializeLineModificationMarkingEnabled()
		{
			return !this.LineModificationMarkingEnabled;
		}

		/// <summary>
		/// Determines whether the <see cref="EditorSettings.LineNumberMarginVisible"/> property should be serialized.
		/// </summary>
		public bool ShouldSerializeLineNumberMarginVisible()
		{
			return !this.LineNumberMarginVisible;
		}

		///<summary>
		///Determines whether the <see cref="EditorSettings.LineTerminatorType"/> property should be serialized.
		///</summary>
		public bool ShouldSerializeLineTerminatorType()
		{
			return this.LineTerminatorType != LineTerminatorType.CarriageReturnLineFeed;
		}

		///<summary>
		///Determines whether the <see cref="EditorSettings.OverwriteMode"/> property should be serialized.
		///</summary>
		public bool ShouldSerializeOverwriteMode()
		{
			return this.OverwriteMode;
		}

		///<summary>
		///Determines whether the <see cref="EditorSettings.SpacesInTab"/> property should be serialized.
		///</summary>
		public bool ShouldSerializeSpacesInTab()
		{
			return !(8 == this.SpacesInTab);
		}

		///<summary>
		///Determines whether the <see cref="EditorSettings.TabExpandsCodeSnippets"/> property should be serialized.
		///</summary>
		public bool ShouldSerializeTabExpandsCodeSnippets()
		{
			return !this.TabExpandsCodeSnippets;
		}

		/// <summary>
		/// Determines whether the <see cref="EditorSettings.WordWrap"/> property should be serialized.
		/// </summary>
		public bool ShouldSerializeWordWrap()
		{
			return this.WordWrap != ActiproSoftware.SyntaxEditor.WordWrapType.None;
		}

		#endregion

		#region Nested Types

		/// <summary>
		/// Restricts deserialization of stored settings to the drawing types they are made of.
		/// </summary>
		private sealed class DrawingTypeBinder
			: SerializationBinder
		{
			/// <summary>
			/// Font and Color are serialized with their FontStyle and GraphicsUnit parts, so those
			/// must be allowed too or fonts fail to load.
			/// </summary>
			private static readonly Type[] allowedTypes = new Type[] { typeof(Font), typeof(Color), typeof(FontStyle), typeof(GraphicsUnit) };

			public override Type BindToType(string assemblyName, string typeName)
			{
				// Matches on full type name only and ignores the assembly name given in the
				// stream.
				foreach (Type allowedType in allowedTypes)
				{
					if (allowedType.FullName == typeName)
						return allowedType;
				}
				// Throwing here makes StringToFont and StringToColor fall back to their defaults.
				throw new SerializationException("Unexpected type in stored settings: " + typeName);
			}
		}

		#endregion
	}
}
