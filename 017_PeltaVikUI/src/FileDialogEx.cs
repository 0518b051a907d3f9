using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using PeltaVik.Windows;

namespace PeltaVik.UI
{
	/// <summary>
	/// The base of the open and save file dialogs: the system's common file dialog, run by the
	/// subclass (RunFileDialog) with an explorer-style hook that subclasses extend (HookProc).
	/// The options are OPENFILENAME flags. The names chosen are checked with
	/// PromptUserIfAppropriate; a rejected choice shows the dialog again.
	/// Where the system has no common dialog library (Mono off Windows), the Windows Forms file
	/// dialog of the same kind runs with the same settings.
	/// </summary>
	public abstract class FileDialogEx : CommonDialog
	{
		protected const int OFN_HIDEREADONLY = 0x00000004;
		private const int OFN_NOCHANGEDIR = 0x00000008;
		private const int OFN_ENABLEHOOK = 0x00000020;
		private const int OFN_NOVALIDATE = 0x00000100;
		protected const int OFN_ALLOWMULTISELECT = 0x00000200;
		private const int OFN_PATHMUSTEXIST = 0x00000800;
		protected const int OFN_FILEMUSTEXIST = 0x00001000;
		private const int OFN_EXPLORER = 0x00080000;
		private const int OFN_NODEREFERENCELINKS = 0x00100000;
		private const int OFN_ENABLESIZING = 0x00800000;
		/// <summary>Characters of the buffer that receives the names chosen.</summary>
		private const int FileBufferSize = 8192;

		private int options;
		private bool addExtension;
		private string defaultExt;
		private string filter;
		private int filterIndex;
		private string initialDirectory;
		private string title;
		private string[] fileNames;
		/// <summary>The file dialog's window while it is open (the parent of the hooked child dialog).</summary>
		private IntPtr dialogHandle = IntPtr.Zero;

		protected FileDialogEx()
		{
			Reset();
		}

		#region Properties
		[Category("Behavior"), DefaultValue(true), Description("Indicates whether the dialog adds the default extension to a file name typed without one.")]
		public bool AddExtension
		{
			get { return this.addExtension; }
			set { this.addExtension = value; }
		}

		[Category("Behavior"), DefaultValue(false), Description("Indicates whether a warning appears when the user specifies a file that does not exist.")]
		public virtual bool CheckFileExists
		{
			get { return GetOption(OFN_FILEMUSTEXIST); }
			set { SetOption(OFN_FILEMUSTEXIST, value); }
		}

		[Category("Behavior"), DefaultValue(true), Description("Indicates whether a warning appears when the user specifies a path that does not exist.")]
		public bool CheckPathExists
		{
			get { return GetOption(OFN_PATHMUSTEXIST); }
			set { SetOption(OFN_PATHMUSTEXIST, value); }
		}

		/// <summary>
		/// The extension added to a name typed without one, without its leading dot.
		/// </summary>
		[Category("Behavior"), DefaultValue(""), Description("The default file name extension.")]
		public string DefaultExt
		{
			get { return this.defaultExt ?? String.Empty; }
			set { this.defaultExt = (value != null && value.StartsWith(".")) ? value.Substring(1) : value; }
		}

		[Category("Behavior"), DefaultValue(true), Description("Indicates whether the dialog returns the target of a shortcut rather than the shortcut file.")]
		public bool DereferenceLinks
		{
			get { return !GetOption(OFN_NODEREFERENCELINKS); }
			set { SetOption(OFN_NODEREFERENCELINKS, !value); }
		}

		[Category("Data"), DefaultValue(""), Description("The file first shown in the dialog, or the last one chosen.")]
		public string FileName
		{
			get { return (this.fileNames != null && this.fileNames.Length > 0) ? this.fileNames[0] : String.Empty; }
			set { this.fileNames = (value != null) ? new string[] { value } : null; }
		}

		[Browsable(false)]
		public string[] FileNames
		{
			get { return (string[]) FileNamesInternal.Clone(); }
		}

		/// <summary>
		/// Pairs of a description and its patterns, all separated by '|', for example
		/// "SQL Files (*.sql)|*.sql|All Files (*.*)|*.*".
		/// </summary>
		[Category("Behavior"), DefaultValue(""), Localizable(true), Description("The file types the dialog offers.")]
		public string Filter
		{
			get { return this.filter ?? String.Empty; }
			set
			{
				if (!String.IsNullOrEmpty(value) && value.Split('|').Length % 2 != 0)
					throw new ArgumentException("The filter is not valid: it must hold pairs of a description and its patterns separated by '|'.");
				this.filter = value;
			}
		}

		/// <summary>
		/// The one-based index of the filter chosen.
		/// </summary>
		[Category("Behavior"), DefaultValue(1), Description("The index of the filter chosen.")]
		public int FilterIndex
		{
			get { return this.filterIndex; }
			set { this.filterIndex = value; }
		}

		[Category("Data"), DefaultValue(""), Description("The folder the dialog starts in.")]
		public string InitialDirectory
		{
			get { return this.initialDirectory ?? String.Empty; }
			set { this.initialDirectory = value; }
		}

		[Category("Behavior"), DefaultValue(false), Description("Indicates whether the dialog puts the current folder back before closing.")]
		public bool RestoreDirectory
		{
			get { return GetOption(OFN_NOCHANGEDIR); }
			set { SetOption(OFN_NOCHANGEDIR, value); }
		}

		[Category("Appearance"), DefaultValue(""), Localizable(true), Description("The title of the dialog.")]
		public string Title
		{
			get { return this.title ?? String.Empty; }
			set { this.title = value; }
		}

		[Category("Behavior"), DefaultValue(true), Description("Indicates whether the dialog accepts only valid file names.")]
		public bool ValidateNames
		{
			get { return !GetOption(OFN_NOVALIDATE); }
			set { SetOption(OFN_NOVALIDATE, !value); }
		}

		/// <summary>
		/// The caption of the messages the dialog shows.
		/// </summary>
		protected string DialogCaption
		{
			get { return Title; }
		}

		/// <summary>
		/// The names chosen, never null.
		/// </summary>
		protected string[] FileNamesInternal
		{
			get { return this.fileNames ?? new string[0]; }
		}
		#endregion

		#region Options
		protected bool GetOption(int option)
		{
			return (this.options & option) != 0;
		}

		protected void SetOption(int option, bool value)
		{
			if (value)
				this.options |= option;
			else
				this.options &= ~option;
		}
		#endregion

		/// <summary>
		/// Sets every property back to its default.
		/// </summary>
		public override void Reset()
		{
			this.options = OFN_HIDEREADONLY | OFN_PATHMUSTEXIST;
			this.addExtension = true;
			this.defaultExt = null;
			this.filter = null;
			this.filterIndex = 1;
			this.initialDirectory = null;
			this.title = null;
			this.fileNames = null;
		}

		/// <summary>
		/// Runs the system dialog with the settings given; true when the user chose a file.
		/// </summary>
		protected abstract bool RunFileDialog(Win32Api.OPENFILENAME_I ofn);

		/// <summary>
		/// The hook of the dialog's child window. It notes the dialog's window as it opens and
		/// handles no message itself, so it returns zero.
		/// </summary>
		protected override IntPtr HookProc(IntPtr hWnd, int msg, IntPtr wparam, IntPtr lparam)
		{
			if ((int) WindowMessages.InitDialog == msg)
			{
				this.dialogHandle = Win32Api.GetParent(new HandleRef(null, hWnd));
			}
			return IntPtr.Zero;
		}

		/// <summary>
		/// Checks a name chosen: with CheckFileExists the file must exist, with CheckPathExists
		/// its folder. Subclasses add their own questions.
		/// </summary>
		protected virtual bool PromptUserIfAppropriate(string fileName)
		{
			if (CheckFileExists && !FileExists(fileName))
			{
				MessageBoxWithFocusRestore(String.Format("{0}\nFile not found.\nCheck the file name and try again.", fileName), DialogCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return false;
			}
			if (CheckPathExists && !DirectoryExists(fileName))
			{
				MessageBoxWithFocusRestore(String.Format("{0}\nPath does not exist.\nCheck the path and try again.", fileName), DialogCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return false;
			}
			return true;
		}

		protected static bool FileExists(string fileName)
		{
			try
			{
				return File.Exists(fileName);
			}
			catch (Exception)
			{
				return false;
			}
		}

		private static bool DirectoryExists(string fileName)
		{
			try
			{
				string directory = Path.GetDirectoryName(Path.GetFullPath(fileName));
				return String.IsNullOrEmpty(directory) || Directory.Exists(directory);
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// Shows a message over the open dialog and gives the dialog the focus back; true when the
		/// answer is OK or Yes.
		/// </summary>
		protected bool MessageBoxWithFocusRestore(string message, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
		{
			DialogResult result;
			if (IntPtr.Zero != this.dialogHandle)
			{
				result = MessageBox.Show(new DialogWindow(this.dialogHandle), message, caption, buttons, icon);
				Win32Api.SetForegroundWindow(new HandleRef(null, this.dialogHandle));
			}
			else
			{
				result = MessageBox.Show(message, caption, buttons, icon);
			}
			return DialogResult.OK == result || DialogResult.Yes == result;
		}

		protected override bool RunDialog(IntPtr hwndOwner)
		{
			try
			{
				return RunSystemDialog(hwndOwner);
			}
			catch (DllNotFoundException)
			{
				return RunFormsDialog(hwndOwner);
			}
			catch (EntryPointNotFoundException)
			{
				return RunFormsDialog(hwndOwner);
			}
		}

		private bool RunSystemDialog(IntPtr hwndOwner)
		{
			IntPtr buffer = Marshal.AllocCoTaskMem(FileBufferSize * 2);
			try
			{
				while (true)
				{
					char[] initial = new char[FileBufferSize];
					string fileName = FileName;
					fileName.CopyTo(0, initial, 0, Math.Min(fileName.Length, FileBufferSize - 1));
					Marshal.Copy(initial, 0, buffer, FileBufferSize);

					Win32Api.OPENFILENAME_I ofn = new Win32Api.OPENFILENAME_I();
					ofn.hwndOwner = hwndOwner;
					ofn.lpstrFilter = String.IsNullOrEmpty(this.filter) ? null : this.filter.Replace('|', '\0') + "\0\0";
					ofn.nFilterIndex = this.filterIndex;
					ofn.lpstrFile = buffer;
					ofn.nMaxFile = FileBufferSize;
					ofn.lpstrInitialDir = this.initialDirectory;
					ofn.lpstrTitle = this.title;
					ofn.Flags = this.options | OFN_EXPLORER | OFN_ENABLEHOOK | OFN_ENABLESIZING;
					ofn.lpfnHook = new Win32Api.WndProc(HookProc);
					ofn.lpstrDefExt = this.addExtension ? this.defaultExt : null;

					try
					{
						if (!RunFileDialog(ofn))
							return false;
					}
					finally
					{
						this.dialogHandle = IntPtr.Zero;
					}

					this.filterIndex = ofn.nFilterIndex;
					this.fileNames = ReadFileNames(buffer);
					if (Array.TrueForAll(this.fileNames, PromptUserIfAppropriate))
						return true;
				}
			}
			finally
			{
				Marshal.FreeCoTaskMem(buffer);
			}
		}

		/// <summary>
		/// One path, or with multiple selection the folder followed by the names in it, each ended
		/// by a null character and the list by a second one.
		/// </summary>
		private string[] ReadFileNames(IntPtr buffer)
		{
			char[] chars = new char[FileBufferSize];
			Marshal.Copy(buffer, chars, 0, FileBufferSize);
			List<string> parts = new List<string>();
			int start = 0;
			for (int i = 0; i < chars.Length; i++)
			{
				if ('\0' == chars[i])
				{
					if (i == start)
						break;
					parts.Add(new string(chars, start, i - start));
					start = i + 1;
				}
			}
			if (parts.Count <= 1)
				return parts.ToArray();
			List<string> names = new List<string>();
			for (int i = 1; i < parts.Count; i++)
				names.Add(Path.Combine(parts[0], parts[i]));
			return names.ToArray();
		}

		/// <summary>
		/// The Windows Forms dialog of the same kind, with the same settings, where there is no
		/// system dialog to run.
		/// </summary>
		private bool RunFormsDialog(IntPtr hwndOwner)
		{
			FileDialog dialog;
			if (this is SaveFileDialogEx)
			{
				SaveFileDialog save = new SaveFileDialog();
				save.CreatePrompt = ((SaveFileDialogEx) this).CreatePrompt;
				save.OverwritePrompt = ((SaveFileDialogEx) this).OverwritePrompt;
				dialog = save;
			}
			else
			{
				OpenFileDialog open = new OpenFileDialog();
				open.Multiselect = GetOption(OFN_ALLOWMULTISELECT);
				dialog = open;
			}
			using (dialog)
			{
				dialog.AddExtension = this.addExtension;
				dialog.CheckFileExists = CheckFileExists;
				dialog.CheckPathExists = CheckPathExists;
				dialog.DefaultExt = DefaultExt;
				dialog.DereferenceLinks = DereferenceLinks;
				dialog.FileName = FileName;
				dialog.Filter = Filter;
				dialog.FilterIndex = this.filterIndex;
				dialog.InitialDirectory = InitialDirectory;
				dialog.RestoreDirectory = RestoreDirectory;
				dialog.Title = Title;
				dialog.ValidateNames = ValidateNames;

				DialogResult result = (IntPtr.Zero != hwndOwner)
					? dialog.ShowDialog(new DialogWindow(hwndOwner))
					: dialog.ShowDialog();
				if (DialogResult.OK != result)
					return false;
				this.fileNames = dialog.FileNames;
				this.filterIndex = dialog.FilterIndex;
				return true;
			}
		}

		/// <summary>
		/// A window handle as an owner for the message boxes and dialogs shown over it.
		/// </summary>
		private sealed class DialogWindow : IWin32Window
		{
			private readonly IntPtr handle;

			public DialogWindow(IntPtr handle)
			{
				this.handle = handle;
			}

			public IntPtr Handle
			{
				get { return this.handle; }
			}
		}
	}
}
