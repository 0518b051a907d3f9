// Stand-in for SQL Server. No SQL Server can be had on these machines, so this small program plays one for the
// project's connections: it listens on 127.0.0.1 (port from its command line) and speaks TDS 7.4 as
// System.Data.SqlClient expects it (pre-login without encryption, SQL login, SQL batches, RPC calls of
// sp_executesql and of stored procedures, transactions), and does the real work on SQLite, one database file per
// database in the data folder given on its command line. The T-SQL of plain scripts is translated into SQLite's
// dialect (TSql.cs); control flow and procedures are run by the stand-in (Procedures.cs); SHOWPLAN_ALL (Plans.cs).
//   mono SqlServer.exe <port> <data folder>
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace SqlServerStandIn
{
	internal static class Program
	{
		static int Main(string[] args)
		{
			if (args.Length < 2)
			{
				Console.Error.WriteLine("usage: SqlServer.exe <port> <data folder>");
				return 1;
			}
			string dataFolder = Path.GetFullPath(args[1]);
			Directory.CreateDirectory(dataFolder);
			var listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
			listener.Start();
			Console.WriteLine("SQL Server stand-in listening on 127.0.0.1:{0}, data in {1}", args[0], dataFolder);
			int spid = 50;
			while (true)
			{
				TcpClient client = listener.AcceptTcpClient();
				var session = new Session(client, dataFolder, Interlocked.Increment(ref spid));
				new Thread(session.Run) { IsBackground = true }.Start();
			}
		}
	}
}
