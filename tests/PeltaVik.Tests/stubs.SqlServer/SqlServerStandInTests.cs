using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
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
			string database = "StandIn" + Guid.NewGuid().ToString("N").Substring(0, 8);
			var messages = new List<string>();
			using (var connection = new SqlConnection(server.ConnectionString("master")))
			{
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
				Assert.Equal(new[] { "1:bolt:1.25", "2:nut:0.50" }, rows);
				Assert.Contains("two items", messages);

				var error = Assert.Throws<SqlException>(() => new SqlCommand("SELECT 1\r\nRAISERROR('no %s here', 16, 3, 'nuts')", connection).ExecuteNonQuery());
				Assert.Equal(50000, error.Number);
				Assert.Equal(2, error.LineNumber);
				Assert.Equal("no nuts here", error.Errors[error.Errors.Count - 1].Message);
			}
		}
	}
}
