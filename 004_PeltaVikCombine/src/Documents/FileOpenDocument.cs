using System;
using System.IO;
using System.Text;
using PeltaVik.IO;

namespace PeltaVik.Combine.Documents
{
	/// <summary>
	/// A script document kept in a file (or not saved to one yet): it loads and saves the text
	/// through an EncodedFile, keeping the file's encoding.
	/// </summary>
	public class FileOpenDocument : OpenDocument
	{
		#region Fields

		private static int newDocumentCount;

		private readonly EncodedFile encodedFile;
		private DateTime lastWriteTimeUtc = DateTime.MinValue;

		#endregion

		#region Constructors

		/// <summary>
		/// A new script that has no file yet.
		/// </summary>
		public FileOpenDocument()
			: this(new EncodedFile())
		{
			Name = string.Format("Script{0}.sql", ++newDocumentCount);
		}

		public FileOpenDocument(string fileName)
			: this(new EncodedFile { FileName = fileName })
		{
		}

		public FileOpenDocument(EncodedFile encodedFile)
		{
			if (null == encodedFile)
				throw new ArgumentNullException("encodedFile");

			this.encodedFile = encodedFile;
		}

		#endregion

		#region Properties

		[System.ComponentModel.Browsable(false)]
		public EncodedFile EncodedFile
		{
			get { return encodedFile; }
		}

		/// <summary>
		/// The file's full path; empty while the script has no file.
		/// </summary>
		public string FullPath
		{
			get
			{
				string fileName = encodedFile.FileName ?? string.Empty;
				return (0 == fileName.Length) ? string.Empty : Path.GetFullPath(fileName);
			}
		}

		/// <summary>
		/// The file's name without its folder; empty while the script has no file.
		/// </summary>
		public string FileName
		{
			get { return Path.GetFileName(FullPath); }
		}

		public override string Name
		{
			get { return (0 != FullPath.Length) ? FileName : base.Name; }
			set { base.Name = value; }
		}

		[System.ComponentModel.Browsable(false)]
		public override bool Exists
		{
			get { return (0 != FullPath.Length) && File.Exists(FullPath); }
		}

		/// <summary>
		/// True when the file was written by someone else since it was loaded or saved here.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public override bool IsOutOfDate
		{
			get
			{
				return Exists && DateTime.MinValue != lastWriteTimeUtc
					&& File.GetLastWriteTimeUtc(FullPath) > lastWriteTimeUtc;
			}
		}

		#endregion

		#region Methods

		public override string Load()
		{
			if (0 == FullPath.Length)
				return string.Empty;

			string text = encodedFile.ReadText();
			lastWriteTimeUtc = File.GetLastWriteTimeUtc(FullPath);
			return text;
		}

		public override bool Save(string text)
		{
			return Save(text, FullPath, null);
		}

		/// <summary>
		/// Saves the text to <paramref name="fullPath"/> (the document's file from then on); a null
		/// <paramref name="encoding"/> keeps the file's encoding.
		/// </summary>
		public bool Save(string text, string fullPath, Encoding encoding)
		{
			if (string.IsNullOrEmpty(fullPath))
				throw new ArgumentException("The document has no file to save to.", "fullPath");

			bool renamed = (0 != string.Compare(Path.GetFullPath(fullPath), FullPath, StringComparison.OrdinalIgnoreCase));
			encodedFile.FileName = fullPath;

			if (null != encoding)
				encodedFile.WriteText(text, encoding);
			else
				encodedFile.WriteText(text);

			lastWriteTimeUtc = File.GetLastWriteTimeUtc(FullPath);
			Modified = false;

			if (renamed)
			{
				OnAfterNameChanged();
				OnDisplayNameChanged();
			}
			return true;
		}

		#endregion
	}
}
