using System;
using System.Runtime.InteropServices;
using System.Text;

namespace PeltaVik.CYDEBEX
{
    public sealed partial class SFCCIManaged
    {
        #region Provider API

        // The functions that a source-control provider library exports (cdecl, ANSI strings).
        // File lists are packed by packLPArray.

        private const int SCC_OK = 0;
        private const int SCC_I_OPERATIONCANCELED = 2;
        private const int SCC_I_FILEDIFFERS = 6;
        private const int SCC_E_CONNECTIONFAILURE = -29;

        private const int SCC_NAME_LEN = 31;
        private const int SCC_AUXLABEL_LEN = 31;
        private const int SCC_USER_LEN = 31;
        private const int SCC_PRJPATH_LEN = 300;
        private const int MAX_PATH = 260;

        private const int SCC_OP_CREATEIFNEW = 0x01;
        private const int SCC_OP_SILENTOPEN = 0x02;
        private const int SCC_GET_ALL = 0x01;
        private const int SCC_GET_RECURSIVE = 0x02;
        private const int SCC_FILETYPE_BINARY = 0x02;
        private const int SCC_ADD_STORELATEST = 0x04;
        private const int SCC_KEEP_CHECKEDOUT = 0x1000;
        private const int SCC_DIFF_IGNORECASE = 0x02;
        private const int SCC_DIFF_IGNORESPACE = 0x04;
        private const int SCC_DIFF_QD_CONTENTS = 0x08;
        private const int SCC_DIFF_QD_TIME = 0x20;
        private const int SCC_PDL_INCLUDEFILES = 0x02;

        [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private delegate int TextOutProc(string message, int messageType);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private delegate bool PopulateDirListProc(IntPtr callerData, bool isFolder, string name);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private delegate int SccInitializeProc(out IntPtr context, IntPtr hWnd, string callerName, StringBuilder sccName, out int sccCaps, StringBuilder auxPathLabel, out int checkoutCommentLen, out int commentLen);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate int SccUninitializeProc(IntPtr context);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private delegate int SccOpenProjectProc(IntPtr context, IntPtr hWnd, StringBuilder user, string projName, string localProjPath, StringBuilder auxProjPath, string comment, TextOutProc textOutProc, int flags);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate int SccCloseProjectProc(IntPtr context);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private delegate int SccGetProjPathProc(IntPtr context, IntPtr hWnd, StringBuilder user, StringBuilder projName, StringBuilder localPath, StringBuilder auxProjPath, bool allowChangePath, ref bool isNew);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate int SccFilesOptionsProc(IntPtr context, IntPtr hWnd, int fileCount, IntPtr fileNames, int options, IntPtr commandOptions);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private delegate int SccFilesCommentOptionsProc(IntPtr context, IntPtr hWnd, int fileCount, IntPtr fileNames, string comment, int options, IntPtr commandOptions);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private delegate int SccAddProc(IntPtr context, IntPtr hWnd, int fileCount, IntPtr fileNames, string comment, int[] options, IntPtr commandOptions);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private delegate int SccRenameProc(IntPtr context, IntPtr hWnd, string fileName, string newName);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private delegate int SccDiffProc(IntPtr context, IntPtr hWnd, string fileName, int options, IntPtr commandOptions);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate int SccQueryInfoProc(IntPtr context, int fileCount, IntPtr fileNames, [Out] int[] status);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate int SccRunSccProc(IntPtr context, IntPtr hWnd, int fileCount, IntPtr fileNames);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate int SccGetCommandOptionsProc(IntPtr context, IntPtr hWnd, int command, ref IntPtr commandOptions);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate int SccGetExtendedCapabilitiesProc(IntPtr context, int sccExCap, out bool supported);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate int SccPopulateDirListProc(IntPtr context, int dirCount, IntPtr dirPaths, PopulateDirListProc populate, IntPtr callerData, int options);

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern IntPtr LoadLibrary(string fileName);

        [DllImport("kernel32.dll", CharSet = CharSet.Ansi, SetLastError = true, BestFitMapping = false)]
        private static extern IntPtr GetProcAddress(IntPtr module, string procName);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool FreeLibrary(IntPtr module);

        /// <summary>
        /// The exported function of the loaded provider; null when the provider lacks it.
        /// </summary>
        private T GetProviderFunction<T>(string name) where T : class
        {
            IntPtr address = GetProcAddress(providerModule, name);
            if (address == IntPtr.Zero)
            {
                return null;
            }
            return Marshal.GetDelegateForFunctionPointer(address, typeof(T)) as T;
        }

        /// <summary>
        /// The text of a provider result (its SCC_I_* and SCC_E_* codes).
        /// </summary>
        private static string DescribeResult(int result)
        {
            switch (result)
            {
                case 0: return "Success";
                case 1: return "Advanced options are supported";
                case 2: return "Operation cancelled";
                case 3: return "Project created";
                case 4: return "File not affected";
                case 5: return "File must be reloaded";
                case 6: return "File differs";
                case 7: return "Sharing a sub-project is allowed";
                case -1: return "Source control provider failed to initialize";
                case -2: return "Unknown project";
                case -3: return "Could not create project";
                case -4: return "File is not checked out";
                case -5: return "File is already checked out";
                case -6: return "File is locked";
                case -7: return "File is checked out exclusively";
                case -8: return "Access failure";
                case -9: return "Check-in conflict";
                case -10: return "File already exists";
                case -11: return "File is not under source control";
                case -12: return "File is checked out";
                case -13: return "No specified version";
                case -14: return "Operation not supported";
                case -15: return "Non-specific error";
                case -16: return "Operation not performed";
                case -17: return "File type not supported";
                case -18: return "Merge must be verified";
                case -19: return "Merge must be fixed";
                case -20: return "Shell failure";
                case -21: return "Invalid user";
                case -22: return "Project is already open";
                case -23: return "Project syntax error";
                case -24: return "Invalid file path";
                case -25: return "Project is not open";
                case -26: return "Not authorized";
                case -27: return "File syntax error";
                case -28: return "File does not exist";
                case -29: return "Connection failure";
                case -30: return "Unknown error";
                case -31: return "Background get in progress";
            }
            return string.Format("Source control error {0}", result);
        }

        #endregion Provider API
    }
}
