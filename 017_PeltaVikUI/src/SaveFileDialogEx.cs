/*
 * Adds the save-specific options of a Win32 save-file dialog to the FileDialogEx base class: the
 * create and overwrite prompts are flag bits read and written through the base
 * GetOption/SetOption. Once the base class accepts a chosen name, the override can show at most
 * one extra question, because the file either exists or does not. It then runs GetSaveFileName,
 * and OpenFile creates the first chosen file.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.ComponentModel;
using PeltaVik.Windows;

namespace PeltaVik.UI
{
	public class SaveFileDialogEx : FileDialogEx
	{
		#region Properties
		[
		Category("Behavior"),
		DefaultValue(false),
		Description("Controls whether to prompt the user when a new file is about to be created. It is only applicable if 'ValidateNames' is set to true.")
		]
		public bool CreatePrompt
		{
			get { return this.GetOption(Win32Api.OFN_CREATEPROMPT); }
			set { this.SetOption(Win32Api.OFN_CREATEPROMPT, value); }
		}

		[
		Category("Behavior"),
		DefaultValue(true),
		Description("Controls whether to prompt the user when an existing file is about to be overwritten. It is only applicable if 'ValidateNames' is set to true.")
		]
		public bool OverwritePrompt
		{
			get { return this.GetOption(Win32Api.OFN_OVERWRITEPROMPT); }
			set { this.SetOption(Win32Api.OFN_OVERWRITEPROMPT, value); }
		}
		#endregion

		#region FileDialog Overrides

		/// <summary>
		/// Restores the values given in the DefaultValue attributes: no create prompt, overwrite
		/// prompt on.
		/// </summary>
		public override void Reset()
		{
			base.Reset();
			CreatePrompt = false;
			OverwritePrompt = true;
		}

		protected override bool PromptUserIfAppropriate(string fileName)
		{
			// The base checks come first; the override only adds its own questions if the base
			// accepts the name.
			if (base.PromptUserIfAppropriate(fileName))
			{
				// FileExists is checked separately in each branch, so an existing file can trigger
				// only the overwrite question and a missing file only the create question.
				if (this.OverwritePrompt && FileExists(fileName))
				{
					if (!this.PromptFileOverwrite(fileName))
					{
						return false;
					}
				}

				if (this.CreatePrompt && !FileExists(fileName))
				{
					if (!this.PromptFileCreate(fileName))
					{
						return false;
					}
				}

				return true;
			}

			return false;
		}

		protected override bool RunFileDialog(Win32Api.OPENFILENAME_I ofn)
		{

			bool fileSelected = Win32Api.GetSaveFileName(ofn);
			// A false result also covers the user cancelling; the extended error code tells the
			// cases apart, and only an invalid file name throws, while every other failure returns
			// false.
			if (!fileSelected)
			{
				int errorCode = Win32Api.CommDlgExtendedError();
				if (errorCode == Win32Api.FNERR_INVALIDFILENAME)
				{
					throw new InvalidOperationException(string.Format("File {0} is not a valid file name.", this.FileName));
				}
			}

			return fileSelected;
		}

		#endregion

		#region Utility
		public Stream OpenFile()
		{
            string fileName = null;
            string[] filenamesInternal = this.FileNamesInternal;
            // Only the first chosen name is used; with no names or an empty first name, the method
            // throws instead of opening anything.
            if (filenamesInternal.Length >= 1)
            {
                fileName = filenamesInternal[0];
            }

            if (string.IsNullOrEmpty(fileName))
			{
				throw new ArgumentNullException("FileName");
			}

			// FileMode.Create empties an existing file, so any data already in it is lost as soon
			// as the stream is opened.
			return new FileStream(fileName, FileMode.Create, FileAccess.ReadWrite);
		}

		private bool PromptFileCreate(string fileName)
		{
			return MessageBoxWithFocusRestore(string.Format("File {0} does not exist.\nDo you want to create it?", fileName), this.DialogCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
		}

		private bool PromptFileOverwrite(string fileName)
		{
			return MessageBoxWithFocusRestore(string.Format("File {0} already exists.\nDo you want to replace it?", fileName), this.DialogCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
		}

		#endregion
	}
}
