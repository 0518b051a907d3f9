#region using

using System.ComponentModel;
using PeltaVik.Windows;

#endregion

namespace PeltaVik.UI
{
	/// <summary>
	/// Allows a user to specify a file to open. This class cannot be inherited.
	/// </summary>
    public class OpenFileDialogEx : FileDialogEx
    {
        /// <summary>
        /// Gets or sets a value indicating whether the dialog box allows multiple files to be selected.
        /// </summary>
        /// <returns>true if multiple files can be selected; otherwise, false. The default value is false.</returns>
        [Category("Behavior"), DefaultValue(false), Description("Controls whether multiple files can be selected in the dialog.")]
        public bool Multiselect
        {
            get
            {
                // The value is a flag bit in the shared option set kept by the base dialog.
                return GetOption(OFN_ALLOWMULTISELECT);
            }
            set
            {
                SetOption(OFN_ALLOWMULTISELECT, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the read-only check box is checked.
        /// </summary>
        /// <returns>true if the check box is checked; otherwise, false. The default value is false.</returns>
        [Category("Behavior"), DefaultValue(false), Description("The state of the read-only check box in the dialog.")]
        public bool ReadOnlyChecked
        {
            get
            {
                return GetOption(1);
            }
            set
            {
                SetOption(1, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether read-only files are shown in the dialog box.
        /// </summary>
        /// <returns>true if read-only files are shown in the dialog box; false if read-only files are not shown. The default value is false.</returns>
        [Category("Behavior"), DefaultValue(false), Description("Controls whether to show the read-only check box in the dialog.")]
        public bool ShowReadOnly
        {
            get
            {
                // The stored flag OFN_HIDEREADONLY means the box is hidden, so this property reads
                // and writes its inverse.
                return !GetOption(OFN_HIDEREADONLY);
            }
            set
            {
                SetOption(OFN_HIDEREADONLY, !value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the dialog box displays a warning if the user specifies a file name that does not exist.
        /// </summary>
        /// <returns>true if the dialog box displays a warning when the user specifies a file name that does not exist; otherwise, false. The default value is true.</returns>
        [DefaultValue(true)]
        [Category("Behavior")]
        [Description("Indicates whether a warning appears when the user specifies a file that does not exist.")]
        public override bool CheckFileExists
        {
            get
            {
                return base.CheckFileExists;
            }
            set
            {
                base.CheckFileExists = value;
            }
        }

        /// <summary>
        /// Resets all properties to their default values.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            // After the base reset, OFN_FILEMUSTEXIST is set on, so it is part of this dialog's
            // defaults.
            SetOption(OFN_FILEMUSTEXIST, true);
        }

        protected override bool RunFileDialog(Win32Api.OPENFILENAME_I ofn)
        {
            bool result = Win32Api.GetOpenFileName(ofn);

            // A false result with no extended error, or with a code not listed, is returned as
            // false rather than thrown, which is how a user cancel comes back.
            if (!result)
            {
                switch (Win32Api.CommDlgExtendedError())
                {
                    case ExtendedError.FNERR_SUBCLASSFAILURE:
                        throw new System.InvalidOperationException("Attempt to subclass a list box did not succeed. Not enough memory is available.");

                    case ExtendedError.FNERR_INVALIDFILENAME:
                        // The message includes the current FileName to show which entry the dialog
                        // rejected.
                        throw new System.InvalidOperationException(string.Format("File {0} is not a valid file name.", FileName));

                    case ExtendedError.FNERR_BUFFERTOOSMALL:
                        // With Multiselect on, many selected names can overflow the name buffer;
                        // this is reported as an error rather than as a cancel.
                        throw new System.InvalidOperationException("Too many files selected. Select fewer files and try again.");
                }
            }

            return result;
        }

        public OpenFileDialogEx() { }
    }
}
