/*
 * Wraps a provider's capability bitmask and one extended-capability answer in an object whose
 * boolean properties each report one capability. The SCC_CAP_ constants are distinct single bits,
 * so several can be ORed into one mask. The SCC_EXCAP_ constants are plain sequential numbers, not
 * bits, and no property tests them against the mask. The caller passes both values to the
 * constructor once, and every query then reads only those stored values.
 */
using System;

namespace PeltaVik.CYDEBEX
{
    public sealed class SccCaps
    {
        #region SCC Capability Flags definitions

        /// <summary>
        /// Each value is one power of two, from bit 0 here up to bit 31 for SCC_CAP_SCCFILE, so the
        /// whole set fills a UInt32.
        /// </summary>
        public const UInt32 SCC_CAP_REMOVE = 0x00000001;
        public const UInt32 SCC_CAP_RENAME = 0x00000002;
        public const UInt32 SCC_CAP_DIFF = 0x00000004;
        public const UInt32 SCC_CAP_HISTORY = 0x00000008;
        public const UInt32 SCC_CAP_PROPERTIES = 0x00000010;
        public const UInt32 SCC_CAP_RUNSCC = 0x00000020;
        public const UInt32 SCC_CAP_GETCOMMANDOPTIONS = 0x00000040;
        public const UInt32 SCC_CAP_QUERYINFO = 0x00000080;
        public const UInt32 SCC_CAP_GETEVENTS = 0x00000100;
        public const UInt32 SCC_CAP_GETPROJPATH = 0x00000200;
        public const UInt32 SCC_CAP_ADDFROMSCC = 0x00000400;
        public const UInt32 SCC_CAP_COMMENTCHECKOUT = 0x00000800;
        public const UInt32 SCC_CAP_COMMENTCHECKIN = 0x00001000;
        public const UInt32 SCC_CAP_COMMENTADD = 0x00002000;
        public const UInt32 SCC_CAP_COMMENTREMOVE = 0x00004000;
        public const UInt32 SCC_CAP_TEXTOUT = 0x00008000;
        public const UInt32 SCC_CAP_CREATESUBPROJECT = 0x00010000;
        public const UInt32 SCC_CAP_GETPARENTPROJECT = 0x00020000;
        public const UInt32 SCC_CAP_BATCH = 0x00040000;
        public const UInt32 SCC_CAP_DIRECTORYSTATUS = 0x00080000;
        public const UInt32 SCC_CAP_DIRECTORYDIFF = 0x00100000;
        public const UInt32 SCC_CAP_ADD_STORELATEST = 0x00200000;
        public const UInt32 SCC_CAP_HISTORY_MULTFILE = 0x00400000;
        public const UInt32 SCC_CAP_IGNORECASE = 0x00800000;
        public const UInt32 SCC_CAP_IGNORESPACE = 0x01000000;
        public const UInt32 SCC_CAP_POPULATELIST = 0x02000000;
        public const UInt32 SCC_CAP_COMMENTPROJECT = 0x04000000;
        public const UInt32 SCC_CAP_MULTICHECKOUT = 0x08000000;
        public const UInt32 SCC_CAP_DIFFALWAYS = 0x10000000;
        public const UInt32 SCC_CAP_GET_NOUI = 0x20000000;
        public const UInt32 SCC_CAP_REENTRANT = 0x40000000;
        /// <summary>
        /// 0x80000000 sets the top bit, which does not fit a positive Int32 and is why the
        /// constants are UInt32.
        /// </summary>
        public const UInt32 SCC_CAP_SCCFILE = 0x80000000;

        /// <summary>
        /// Extended codes count up from 1. For example, SCC_EXCAP_POPULATELIST_DIR is 4, which as a
        /// mask would equal SCC_CAP_DIFF, so the two groups are not interchangeable.
        /// </summary>
        public const UInt32 SCC_EXCAP_CHECKOUT_LOCALVER = 1;
        public const UInt32 SCC_EXCAP_BACKGROUND_GET = 2;
        public const UInt32 SCC_EXCAP_ENUM_CHANGED_FILES = 3;
        public const UInt32 SCC_EXCAP_POPULATELIST_DIR = 4;
        public const UInt32 SCC_EXCAP_QUERYCHANGES = 5;
        public const UInt32 SCC_EXCAP_ADD_FILES_FROM_SCC = 6;
        public const UInt32 SCC_EXCAP_GET_USER_OPTIONS = 7;
        public const UInt32 SCC_EXCAP_THREADSAFE_QUERY_INFO = 8;
        public const UInt32 SCC_EXCAP_REMOVE_DIR = 9;
        public const UInt32 SCC_EXCAP_DELETE_CHECKEDOUT = 10;
        public const UInt32 SCC_EXCAP_RENAME_CHECKEDOUT = 11;
        #endregion

        /// <summary>
        /// Every mask-based property below reads this field, so a zero mask makes all of them
        /// false.
        /// </summary>
        private readonly UInt32 _lpSccCaps;
        /// <summary>
        /// Defaults to false when the constructor is called without the second argument.
        /// </summary>
        private readonly bool _populateListDir;

        /// <summary>
        /// SCC_EXCAP_POPULATELIST_DIR is no bit of the mask: the provider's answer for it is given
        /// at construction. Each test after this one ANDs the mask with one constant and checks
        /// that every bit of that constant is present.
        /// </summary>
        public bool SupportsSccPopulateDirList => _populateListDir;

        /// <summary>
        /// Example: a mask of 0x02000080 gives true here and for SupportsSccQueryInfo, and false
        /// for every other mask-based property.
        /// </summary>
        public bool SupportsSccPopulateList => (_lpSccCaps & SCC_CAP_POPULATELIST) == SCC_CAP_POPULATELIST;

        /// <summary>
        /// Only bit 0x40000000 is checked, and SCC_EXCAP_THREADSAFE_QUERY_INFO plays no part here.
        /// </summary>
        public bool ReentrantThreadSafe => (_lpSccCaps & SCC_CAP_REENTRANT) == SCC_CAP_REENTRANT;

        public bool SupportsSccGetProjPath => (_lpSccCaps & SCC_CAP_GETPROJPATH) == SCC_CAP_GETPROJPATH;

        public bool SupportsSccQueryInfo => (_lpSccCaps & SCC_CAP_QUERYINFO) == SCC_CAP_QUERYINFO;

        public bool SupportsSccRunScc => (_lpSccCaps & SCC_CAP_RUNSCC) == SCC_CAP_RUNSCC;

        public bool SupportsSccRemove => (_lpSccCaps & SCC_CAP_REMOVE) == SCC_CAP_REMOVE;

        public bool SupportsSccRename => (_lpSccCaps & SCC_CAP_RENAME) == SCC_CAP_RENAME;

        public bool SupportsSccGetNOUI => (_lpSccCaps & SCC_CAP_GET_NOUI) == SCC_CAP_GET_NOUI;

        public bool SupportsSccDiff => (_lpSccCaps & SCC_CAP_DIFF) == SCC_CAP_DIFF;

        /// <summary>
        /// Independent of SupportsSccDiff: a mask with only 0x10000000 set gives true here and
        /// false there.
        /// </summary>
        public bool SupportsSccDiffAlways => (_lpSccCaps & SCC_CAP_DIFFALWAYS) == SCC_CAP_DIFFALWAYS;
        
        /// <summary>
        /// The values are stored as given, with no validation, and cannot change afterwards.
        /// </summary>
        public SccCaps(UInt32 lpSccCaps, bool populateListDir = false)
        {
            _lpSccCaps = lpSccCaps;
            _populateListDir = populateListDir;
        }
    }
}
