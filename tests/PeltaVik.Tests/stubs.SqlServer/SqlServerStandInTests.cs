using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Linq;
using PeltaVik.Containers.Repository;
using Xunit;

namespace PeltaVik.Tests.SqlServer
{
	[Collection("SqlServer")]
	public class SqlServerStandInTests
	{
		readonly SqlServerFixture server;

		public SqlServerStandInTests(SqlServerFixture server)
		{
			this.server = server;
		}

		[Fact]
		public void RunsAScriptThroughSqlClient()
		{
			// An eight-hex-digit suffix gives each test its own database on the one shared server.
			string database = "StandIn" + Guid.NewGuid().ToString("N").Substring(0, 8);
			var messages = new List<string>();
			using (var connection = new SqlConnection(server.ConnectionString("master")))
			{
				// PRINT output comes as info messages rather than errors; they are gathered here
				// to check for "two items".
				connection.InfoMessage += (sender, e) => messages.AddRange(e.Errors.Cast<SqlError>().Select(m => m.Message));
				connection.Open();
				new SqlCommand("CREATE DATABASE [" + database + "]", connection).ExecuteNonQuery();
				connection.ChangeDatabase(database);
				new SqlCommand("CREATE TABLE dbo.Item (Id INT IDENTITY(1,1) PRIMARY KEY, Name NVARCHAR(50) NOT NULL, Price DECIMAL(10,2))\r\n" +
					"INSERT INTO dbo.Item (Name, Price) VALUES (N'bolt', 1.25)\r\nINSERT INTO dbo.Item (Name, Price) VALUES (N'nut', 0.5)\r\n" +
					"PRINT 'two items'", connection).ExecuteNonQuery();

				var rows = new List<string>();
				using (SqlDataReader reader = new SqlCommand("SELECT TOP 10 [Id], [Name], [Price] FROM [dbo].[Item] ORDER BY Id", connection).ExecuteReader())
				{
					while (reader.Read())
					{
						rows.Add($"{reader.GetInt32(0)}:{reader.GetString(1)}:{reader.GetDecimal(2)}");
					}
				}
				// Price is DECIMAL(10,2), so 0.5 comes back with scale 2 and prints as 0.50.
				Assert.Equal(new[] { "1:bolt:1.25", "2:nut:0.50" }, rows);
				Assert.Contains("two items", messages);

				// Severity 16 makes RAISERROR throw. An ad hoc message gets number 50000, %s takes
				// 'nuts', and the line is 2 because RAISERROR sits on the batch's second line.
				var error = Assert.Throws<SqlException>(() => new SqlCommand("SELECT 1\r\nRAISERROR('no %s here', 16, 3, 'nuts')", connection).ExecuteNonQuery());
				Assert.Equal(50000, error.Number);
				Assert.Equal(2, error.LineNumber);
				Assert.Equal("no nuts here", error.Errors[error.Errors.Count - 1].Message);
			}
		}

		[Fact]
		public void CallsAProcedureByRpcWithOutputAndReturnValue()
		{
			string database = "StandIn" + Guid.NewGuid().ToString("N").Substring(0, 8);
			using (var connection = new SqlConnection(server.ConnectionString("master")))
			{
				connection.Open();
				new SqlCommand("CREATE DATABASE [" + database + "]", connection).ExecuteNonQuery();
				connection.ChangeDatabase(database);
				new SqlCommand("CREATE TABLE dbo.Databases (ID INT IDENTITY(1,1) PRIMARY KEY, ContainerID INT, ServerName NVARCHAR(128), DatabaseName NVARCHAR(128), Version ROWVERSION)", connection).ExecuteNonQuery();
				new SqlCommand("CREATE FUNCTION dbo.ufnGetVersion() RETURNS INT AS BEGIN RETURN 3 END", connection).ExecuteNonQuery();
				new SqlCommand("CREATE PROCEDURE [dbo].[uspInsertDatabase] @serverName NVARCHAR(128), @databaseName NVARCHAR(128), @description NVARCHAR(1024) = NULL,\r\n" +
					"\t@containerID INT, @version BIGINT OUTPUT, @databaseID INT OUTPUT\r\nAS\r\nBEGIN\r\n\tSET NOCOUNT ON\r\n" +
					"\tIF EXISTS (SELECT * FROM dbo.Databases WHERE ServerName = @serverName AND DatabaseName = @databaseName)\r\n\t\tRETURN 1\r\n" +
					"\tINSERT INTO dbo.Databases (ContainerID, ServerName, DatabaseName) VALUES (@containerID, @serverName, @databaseName)\r\n" +
					"\tSELECT @databaseID = SCOPE_IDENTITY(), @version = Version FROM dbo.Databases WHERE ID = SCOPE_IDENTITY()\r\n\tRETURN 0\r\nEND", connection).ExecuteNonQuery();
			}
			// The procedure classes take only a connection string, so this one names the new
			// database as its catalog.
			string connectionString = server.ConnectionString(database);

			var insert = new uspInsertDatabase(connectionString) { serverName = "127.0.0.1", databaseName = "Sales", containerID = 7 };
			insert.Execute();
			var again = new uspInsertDatabase(connectionString) { serverName = "127.0.0.1", databaseName = "Sales", containerID = 7 };
			again.Execute();
			var version = new ufnGetVersion(connectionString);
			version.Execute();

			// The first call inserts and returns 0 with ID 1. The second finds the same server and
			// database name and returns 1 without inserting.
			Assert.Equal(0, insert.ReturnValue);
			Assert.Equal(new SqlInt32(1), insert.databaseID);
			Assert.True(insert.version.Value > 0);
			Assert.Equal(1, again.ReturnValue);
			Assert.Equal(3, version.ReturnValue);
			// No uspDeleteDatabase was created in this database, so the call fails with 2812, the
			// stored procedure not found.
			var missing = Assert.Throws<SqlException>(() => new uspDeleteDatabase(connectionString).Execute());
			Assert.Equal(2812, missing.Number);
		}
	}
}
