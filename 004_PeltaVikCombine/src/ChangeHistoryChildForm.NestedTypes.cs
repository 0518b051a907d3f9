/*
 * Holds the form's shared static members and small private holder types. These are a progress
 * message format, a logger, and containers that pair a grid with either a target file or a
 * database connection, table name and drop flag, plus a file-save choice.
 */
using Microsoft.Win32;
using String = System.String;
using System;
using System.Reflection;
using System.Windows.Forms;
using Infragistics.Excel;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinGrid.ExcelExport;
using Infragistics.Win.UltraWinToolbars;
using log4net;
using PeltaVik.ConnectionProperties;
using PeltaVik.UI.FormExs;



namespace PeltaVik.Combine {
    public partial class ChangeHistoryChildForm : BaseForm, IPersistFormState {
        /// <summary>
        /// Placeholder {0} is the count exported so far and {1} is the total, so
        /// String.Format(progressTextFormat, 50, 200) yields "Exported 50 rows out of 200".
        /// </summary>
        private static readonly String progressTextFormat = "Exported {0} rows out of {1}";

        /// <summary>
        /// The logger is named after the declaring type, found by reflection once per type.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private class ExportToFileData {
            public UltraGrid Grid {
                get;
                set;
            }

            /// <summary>
            /// Defaults to String.Empty rather than null, so reading it before assignment gives an
            /// empty name.
            /// </summary>
            public String FileName {
                get;
                set;
            } = String.Empty;
            
        }

        private class ExportToDBData {

            public SqlConnectionProperties ConnectionProperties {
                get;
            }

            public Boolean DropTable {
                get;
            }

            public UltraGrid Grid {
                get;
            }

            public String TableName {
                get;
            }


            /// <summary>
            /// The properties are get-only and set here, so an instance cannot change after
            /// construction.
            /// </summary>
            public ExportToDBData(SqlConnectionProperties connectionProperties, String tableName, Boolean dropTable, UltraGrid grid) {
                ConnectionProperties = connectionProperties;
                TableName = tableName;
                DropTable = dropTable;
                Grid = grid;
            }
        }

        /// <summary>
        /// As a struct it is copied on assignment, and a default instance has a null FileName and
        /// OpenAfterSave false.
        /// </summary>
        private struct SaveFileData {
            public String FileName;
            public Boolean OpenAfterSave;
        }
    }
}
