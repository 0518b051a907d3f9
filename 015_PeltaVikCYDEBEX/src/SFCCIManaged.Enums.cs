namespace PeltaVik.CYDEBEX
{
    public sealed partial class SFCCIManaged
    {
        /// <summary>
        /// The commands of the source-control provider API (its SCCCOMMAND values, which the
        /// provider's SccGetCommandOptions receives), and the package explorer's own Delete and Edit.
        /// The callers name some commands in more than one way; those names share one value.
        /// </summary>
        public enum SCCCOMMAND
        {
            SCC_COMMAND_GET = 0,
            SCC_COMMAND_CHECKOUT = 1,
            SCC_COMMAND_CHECKIN = 2,
            SCC_COMMAND_UNCHECKOUT = 3,
            SCC_COMMAND_REMOVE = 5,
            SCC_COMMAND_DIFF = 6,
            SCC_COMMAND_RENAME = 8,
            SCC_COMMAND_DELETE = 11,
            Edit = 12,

            SCC_GETVERSION = SCC_COMMAND_DELETE,
            CheckOut = SCC_COMMAND_CHECKOUT,
            CheckIn = SCC_COMMAND_CHECKIN,
            CHECKIN = SCC_COMMAND_CHECKIN,
            SCC_CHECKIN = SCC_COMMAND_CHECKIN,
            SCC_UNDOCHECKOUT = SCC_COMMAND_UNCHECKOUT,
            Diff = SCC_COMMAND_DIFF,
            Delete = SCC_COMMAND_DELETE,
            DELETE = SCC_COMMAND_DELETE,
        }

        /// <summary>
        /// The kind of provider that is loaded, told by its name.
        /// </summary>
        public enum SccPlugin
        {
            Unknown = 0,
            Local,
            SSX,
            TeamFoundationServer,
        }

        /// <summary>
        /// Provider results that the callers test for by name.
        /// </summary>
        public enum KnownErrorNumber
        {
            /// <summary>
            /// SCC_I_OPERATIONCANCELED: the user chose no project.
            /// </summary>
            NoProject = 2,
        }
    }
}
