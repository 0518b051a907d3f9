using System;
using System.Collections;
using System.Windows.Forms;

namespace PeltaVik.CYDEBEX
{
    /// <summary>
    /// Holds one file's or folder's source-control status bitmask and derives from it the state
    /// text and which commands to offer.
    /// </summary>
    public sealed class ControlledFile
    {
        #region Status Flags

        /// <summary>
        /// Bit values for StatusBits. Flags combine: 0x0803 means controlled, checked out to the
        /// current user and modified.
        /// </summary>
        public struct SccStatus
        {
            /// <summary>
            /// With -1 every bit is set, so each flag accessor below also reports true for an
            /// invalid status.
            /// </summary>
            public const int SCC_STATUS_INVALID = -1;
            
            public const int SCC_STATUS_NOTCONTROLLED = 0x0000;  // File/project is not under SC
            public const int SCC_STATUS_CONTROLLED    = 0x0001;  // File/project is under source code. Note: project-level files usually do not supply this value

            public const int SCC_STATUS_CHECKEDOUT    = 0x0002;  // File/project is checked out to the current user
            public const int SCC_STATUS_OUTOTHER      = 0x0004;  // File/project is checked out to another user
            public const int SCC_STATUS_OUTEXCLUSIVE  = 0x0008;  // File/project is checked out exclusively. Note: projects cannot be checked out exclusively

            public const int SCC_STATUS_OUTMULTIPLE   = 0x0010;  // File/project is checked out to multiple users. Note: This should be used if the file can be checked out by multiple users
            
            public const int SCC_STATUS_OUTOFDATE     = 0x0020;  // File/project is not the latest version in the source code server
            public const int SCC_STATUS_DELETED       = 0x0040;  // File is marked for deletion. Note: this status can only be returned by files, not projects
            public const int SCC_STATUS_LOCKED        = 0x0080;  // File/project is locked and cannot be changed. Exact meaning is integration defined
            public const int SCC_STATUS_MERGED        = 0x0100;  // File/project has been merged. Exact meaning is integration defined
            public const int SCC_STATUS_SHARED        = 0x0200;  // File/project has been shared. Exact meaning is integration defined
            public const int SCC_STATUS_PINNED        = 0x0400;  // File/project has been pinned. Exact meaning is integration defined
            public const int SCC_STATUS_MODIFIED      = 0x0800;  // File/project is different from the source code revision that it is based on
            public const int SCC_STATUS_OUTBYUSER     = 0x1000;  // File/project has been checked out by the current user, but to a different local path
            public const int SCC_STATUS_NOMERGE       = 0x2000;  // SourceGear-specific; do not use
            public const int SCC_STATUS_RESERVED_1    = 0x4000;  // Reserved for future use
            public const int SCC_STATUS_RESERVED_2    = 0x8000;  // Reserved for future use
            public const int SCC_STATUS_RESERVED_3    = 0x10000; // Reserved for future use
        } 

        #endregion
        /// <summary>
        /// When set, the deleted bit is hidden, which changes IsDeleted and every Can* rule that
        /// tests it.
        /// </summary>
        public bool IgnoreDeletedFlag { get; set; }
        
        /// <summary>
        /// Starts at 0, so a default-constructed instance has no flags set.
        /// </summary>
        public int StatusBits { get; set; } = 0;

        public bool IsFolder { get; set; }

        public string SCCFileName { get; set; } = "";
        public string LocalFileName { get; set; } = "";

        public ControlledFile() { }
        
        /// <summary>
        /// Constructor with status bits and filenames
        /// </summary>
        /// <param name="sCCFileName">File name in source control</param>
        /// <param name="localFileName">Local file name</param>
        /// <param name="statusBits">Bitmask corresponding to SCC Status returned by SCCQueryInfo as per SCC API</param>
        /// <param name="isFolder">Is this a folder</param>
        public ControlledFile(string sCCFileName, string localFileName, int statusBits, bool isFolder)
        {
            SCCFileName = sCCFileName;
            LocalFileName = localFileName;
            StatusBits = statusBits;
            IsFolder = isFolder;
        }

        #region Convenient accessors for statusbits

        public bool IsInvalidStatus => StatusBits == ControlledFile.SccStatus.SCC_STATUS_INVALID;

        public bool IsNotControlled => (StatusBits & ControlledFile.SccStatus.SCC_STATUS_NOTCONTROLLED) > 0;

        public bool IsControlled => (StatusBits & ControlledFile.SccStatus.SCC_STATUS_CONTROLLED) > 0;

        public bool IsCheckedOutByMeLocalPath => (StatusBits & ControlledFile.SccStatus.SCC_STATUS_CHECKEDOUT) > 0;

        public bool IsCheckedOutByOther => (StatusBits & ControlledFile.SccStatus.SCC_STATUS_OUTOTHER) > 0;

        /// <summary>
        /// True only when OUTBYUSER is set and CHECKEDOUT is clear, so the two "by me" states never
        /// both hold.
        /// </summary>
        public bool IsCheckedOutByMeNotLocalPath => (!IsCheckedOutByMeLocalPath) && ((StatusBits & ControlledFile.SccStatus.SCC_STATUS_OUTBYUSER) > 0);

        public bool IsDeleted => IgnoreDeletedFlag ? false : (StatusBits & ControlledFile.SccStatus.SCC_STATUS_DELETED) > 0;

        public bool IsModified => (StatusBits & ControlledFile.SccStatus.SCC_STATUS_MODIFIED) > 0;

        public bool IsLocked => (StatusBits & ControlledFile.SccStatus.SCC_STATUS_LOCKED) > 0;
        #endregion

        #region Helper properties

        public bool IsCheckedOutByMe => IsCheckedOutByMeLocalPath || IsCheckedOutByMeNotLocalPath;

        public bool IsCheckedOut => IsCheckedOutByMe || IsCheckedOutByOther;

        /// <summary>
        /// A file marked deleted is not reported as checked in, even with no checkout bits.
        /// </summary>
        public bool IsCheckedIn => this.IsControlled && !this.IsCheckedOut && !this.IsDeleted;

        /// <summary>
        /// Determines if <c>SCCCheckOut</c> can work on this file
        /// </summary>
        public bool CanBeCheckedOut => IsControlled && !IsCheckedOut && !IsLocked && !IsDeleted;

        /// <summary>
        ///  Determines if <c>SCCCheckIn</c> can work on this file
        /// </summary>
        public bool CanBeCheckedIn => !IsControlled || IsCheckedOutByMe || IsDeleted;

        /// <summary>
        ///  Determines if <c>SCCGet</c> can work on this file
        /// </summary>
        public bool CanBeGotten => IsControlled && !IsDeleted;

        /// <summary>
        ///  Determines if <c>SCCUnCheckOut</c> can work on this file
        /// </summary>
        public bool CanBeUNCheckedOut => IsControlled && IsCheckedOutByMe && !IsDeleted;

        /// <summary>
        /// Determines if <c>SCCRemove</c> can work on this file
        /// </summary>
        public bool CanBeExcludedFromSCC => IsControlled && !IsLocked && !IsDeleted;

        /// <summary>
        /// Determines if <c>SCCDiff</c> can work on this file
        /// </summary>
        public bool CanBeCompared => IsControlled && !IsDeleted;

        /// <summary>
        /// Determines if  <c>SccRefresh</c> can work on this file
        /// </summary>
        public bool CanBeRefreshed => IsControlled; 

        #endregion
        /// <summary>
        /// Generates an arraylist for use in a listbox for example.
        /// </summary>
        /// <see cref="SccStatus"/>
        public ArrayList StatusStrings
        {
            // The order of the checks below is the order of the strings in the list.
            get
            {
                var statusArrayList = new ArrayList();

                // Requiring !CanBeCheckedIn excludes uncontrolled, deleted and own-checkout states
                // before "Checked In" is added.
                if (!CanBeCheckedIn && IsControlled && !IsCheckedOut && !IsInvalidStatus && !IsDeleted && !IsLocked)
                    statusArrayList.Add("Checked In");
                if (IsInvalidStatus)
                    statusArrayList.Add("Invalid");
                if (IsNotControlled)
                    statusArrayList.Add("NOT under Source Control");
                if (IsCheckedOutByMeLocalPath)
                    statusArrayList.Add("Checked out by me to local path");
                if (IsCheckedOutByOther)
                    statusArrayList.Add("Checked out by another user");
                if (IsCheckedOutByMeNotLocalPath)
                    statusArrayList.Add("Checked out by me");
                if (IsDeleted)
                    statusArrayList.Add("Deleted");
                if (IsModified)
                    statusArrayList.Add("Modified");
                // A controlled file gets this entry in addition to any state-specific entry. For
                // 0x0803 the list is "Checked out by me to local path", "Modified", "Under Source
                // Control".
                if (IsControlled)
                    statusArrayList.Add("Under Source Control");
                // Ensures the list is never empty, so callers can always show at least one entry.
                if (statusArrayList.Count == 0)
                    statusArrayList.Add("Not controlled");

                return statusArrayList;
            }
        }

        /// <summary>
        /// Similar to StatusStrings, but in a concatenated string.
        /// </summary>
        public string StatusString
        {
            get
            {
                var statusArrayList = StatusStrings;

                var s = "";

                for (int i = 0; i < statusArrayList.Count; i++)
                {
                    // Adds ", " between items but not after the last one. For example, "Modified,
                    // Under Source Control".
                    s += string.Format("{0}{1}", statusArrayList[i], i < statusArrayList.Count - 1 ? ", " : "");
                }


                return s;
            }
        }

        /// <summary>
        /// Naive translation, probably should be in resource file in the future.
        /// </summary>
        /// <param name="sCCCOMMAND"></param>
        /// <returns></returns>
        public static string CommandTranslation(SFCCIManaged.SCCCOMMAND sCCCOMMAND)
        {
            switch (sCCCOMMAND)
            {
                case SFCCIManaged.SCCCOMMAND.SCC_COMMAND_CHECKOUT:
                    return "Check Out";
                case SFCCIManaged.SCCCOMMAND.SCC_COMMAND_CHECKIN:
                    return "Check In";
                case SFCCIManaged.SCCCOMMAND.SCC_COMMAND_GET:
                    return "Get";
                case SFCCIManaged.SCCCOMMAND.SCC_COMMAND_UNCHECKOUT:
                    return "Undo Checkout";
                case SFCCIManaged.SCCCOMMAND.SCC_COMMAND_REMOVE:
                    return "Remove from Source Control Store";
                case SFCCIManaged.SCCCOMMAND.SCC_COMMAND_RENAME:
                    return "Rename";
                default:
                    // Commands without a fixed label fall back to the enum member name.
                    return sCCCOMMAND.ToString();
            }
        }

        /// <summary>
        /// Determines if <paramref name="sCCCOMMAND"/> should be enabled for this file.
        /// This is exceptionally useful when deciding if a context menu item should be enabled/disabled before it is displayed.
        /// </summary>
        /// <see cref="SFCCIManaged.SCCCOMMAND"/>
        /// <param name="sCCCOMMAND"></param>
        /// <returns></returns>
        public bool ShouldOperationBeEnabledForFile(SFCCIManaged.SCCCOMMAND sCCCOMMAND)
        {
            switch (sCCCOMMAND)
            {
                case SFCCIManaged.SCCCOMMAND.SCC_COMMAND_CHECKOUT:
                    return CanBeCheckedOut;
                case SFCCIManaged.SCCCOMMAND.SCC_COMMAND_CHECKIN:
                    return CanBeCheckedIn;
                case SFCCIManaged.SCCCOMMAND.SCC_COMMAND_GET:
                    return CanBeGotten;
                case SFCCIManaged.SCCCOMMAND.SCC_COMMAND_UNCHECKOUT:
                    return this.CanBeUNCheckedOut;
                case SFCCIManaged.SCCCOMMAND.SCC_COMMAND_REMOVE:
                    // Folders are always offered removal, whatever their status bits. Files must
                    // be controlled, not deleted, and either not checked out or checked out to the
                    // current user.
                    return (IsFolder || (IsControlled && (!IsCheckedOut || IsCheckedOutByMe) && !IsDeleted));
                case SFCCIManaged.SCCCOMMAND.SCC_COMMAND_RENAME:
                    // Rename has the same rule as file removal, with no exemption for folders.
                    return (IsControlled && (!IsCheckedOut || IsCheckedOutByMe) && !IsDeleted);
                default:
                    // Any command not listed here is left enabled.
                    return true;
            }
        }
    }
}
