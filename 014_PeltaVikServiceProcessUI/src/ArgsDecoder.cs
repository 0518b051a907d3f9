/*
 * Parses command-line arguments into an operation word followed by triples of machine name,
 * service group and service name, and rebuilds such an argument string from an operation and a
 * list. The constructor and Encode mirror each other: Encode wraps each value in double quotes,
 * and the constructor strips leading and trailing quotes.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace PeltaVik.ServiceProcess.UI
{
    /// <summary>
    /// Arguments consist of entry:
    ///  [0]: action [start|pause|stop]
    ///  [1]: machine name
    ///  [2]: service group
    ///  [3]: service name
    /// </summary>
    public class ArgsDecoder
    {
        public string Operation
        {
            get;
            private set;
        }

        public IList<IServiceClientInfo> Services
        {
            get;
            private set;
        }

        public ArgsDecoder( string[] args )
        {
            // At least one triple is required, and the count must be one plus a multiple of three.
            // For example, 7 arguments pass because 6 % 3 == 0, while 6 arguments throw.
            if ( args.Length < 4 || (args.Length - 1) % 3 != 0 )
            {
                throw new ArgumentException( "Should be type of operation and set of service infos" );
            }
            this.Operation = args[ 0 ];

            this.Services = new List<IServiceClientInfo>();
            for ( int i = 1; i < args.Length; i += 3 )
            {
                // TrimStart and TrimEnd remove every leading and trailing quote character, not
                // just one.
                this.Services.Add( new ServiceClientInfo(
                    args[ i ].TrimStart( new char[] { '"' } ).TrimEnd( new char[] { '"' } ),
                    args[ i + 1 ].TrimStart( new char[] { '"' } ).TrimEnd( new char[] { '"' } ),
                    args[ i + 2 ].TrimStart( new char[] { '"' } ).TrimEnd( new char[] { '"' } ) ) );
            }
        }

        public static string Encode( string operation, IList<IServiceClientInfo> list )
        {
            StringBuilder sb = new StringBuilder( operation );
            foreach ( IServiceClientInfo sci in list )
            {
                // Each service adds a space and three quoted values, so two services give the
                // operation followed by six quoted fields.
                sb.Append( " \"" + sci.MachineName + "\" \"" + sci.ServiceGroup + "\" \"" + sci.ServiceName + "\"" );
            }

            return sb.ToString();
        }
    }
}
