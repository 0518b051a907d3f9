using System;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using Xunit;

namespace PeltaVik.Tests
{
	/// <summary>
	/// The SQL Server stand-in (stubs/SqlServer) for the tests that run scripts: the one that .ci/run started and named
	/// in PELTAVIK_SQLSERVER (host,port), or else one this fixture starts on a free port of 127.0.0.1 and stops.
	/// </summary>
	public class SqlServerFixture : IDisposable
	{
		readonly Process process;
		public readonly string DataSource;

		public SqlServerFixture()
		{
			DataSource = Environment.GetEnvironmentVariable("PELTAVIK_SQLSERVER");
			if (!string.IsNullOrEmpty(DataSource))
			{
				return;
			}
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			string data = Path.Combine(Path.GetTempPath(), "peltavik-sql-" + Guid.NewGuid().ToString("N"));
			process = Process.Start(new ProcessStartInfo("mono", $"SqlServer.exe {port} \"{data}\"")
			{
				WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory,
				UseShellExecute = false,
				RedirectStandardOutput = true,
			});
			process.StandardOutput.ReadLine();
			DataSource = "127.0.0.1," + port;
		}

		public string ConnectionString(string database) => $"Data Source={DataSource};Initial Catalog={database};User ID=sa;Password=sa;Pooling=false";

		/// <summary>
		/// Makes the database and runs a schema script shipped beside the programs (Repository/NAME) in it, batch by batch
		/// between its GO lines, as a script window sends it.
		/// </summary>
		public void CreateDatabaseFromScript(string database, string scriptName)
		{
			string script = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Repository", scriptName));
			using (var connection = new SqlConnection(ConnectionString("master")))
			{
				connection.Open();
				new SqlCommand("CREATE DATABASE [" + database + "]", connection).ExecuteNonQuery();
				connection.ChangeDatabase(database);
				foreach (string batch in Regex.Split(script, @"^\s*GO\s*$", RegexOptions.Multiline).Where(b => b.Trim().Length > 0))
				{
					new SqlCommand(batch, connection).ExecuteNonQuery();
				}
			}
		}

		public void Dispose()
		{
			if (process != null && !process.HasExited)
			{
				process.Kill();
			}
		}
	}

	[CollectionDefinition("SqlServer")]
	public class SqlServerCollection : ICollectionFixture<SqlServerFixture>
	{
	}
}
