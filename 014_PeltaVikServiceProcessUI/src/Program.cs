/*
 * Entry point that decodes the arguments, picks a progress dialog by operation, fills it with the
 * decoded services and runs it as the main form. A decoding error or an unknown operation shows an
 * error message box and exits without opening a window.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Reflection;
using System.IO;
using PeltaVik;
using PeltaVik.UI;
using PeltaVik.Diagnostics;


namespace PeltaVik.ServiceProcess.UI
{
    public static class Program
    {
        public static string FileName
        {
            get
            {
                // Returns only the file name of the executing assembly, without its directory.
                return Path.GetFileName( Assembly.GetExecutingAssembly().Location );
            }
        }

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main( string[] args )
        {
            Application.EnableVisualStyles();
            // Must run before any window, including a message box, is created, which is why it
            // comes before decoding.
            Application.SetCompatibleTextRenderingDefault( false );

            ArgsDecoder decoder;
            try
            {
                decoder = new ArgsDecoder( args );
            }
            catch ( Exception ex )
            {
                MessageBox.Show( Lawg.GetExceptionMessages( ex ), "Combine", MessageBoxButtons.OK, MessageBoxIcon.Hand );
                return;
            }
            ServiceControlProgressDialog scpd = null;
            // ToLower makes matching case-insensitive, so "Stop" selects the stop dialog. Any
            // other word leaves scpd null.
            switch ( decoder.Operation.ToLower() )
            {
                case "start":
                    scpd = new StartServiceProgressDialog();
                    break;
                case "pause":
                    scpd = new PauseServiceProgressDialog();
                    break;
                case "stop":
                    scpd = new StopServiceProgressDialog();
                    break;
            }

            if ( scpd == null )
            {
                MessageBox.Show( "Unknown operation: " + decoder.Operation, "Combine", MessageBoxButtons.OK, MessageBoxIcon.Hand );
                return;
            }

            // Application.Run shows the dialog and blocks until it closes, so the clients are
            // added first.
            scpd.Clients.AddRange( decoder.Services );

            Application.Run( scpd );
        }
    }
}
