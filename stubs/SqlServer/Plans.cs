// Stand-in for SQL Server (see Program.cs): SET SHOWPLAN_ALL ON. Statements are then not run; each answers one result
// set in SHOWPLAN_ALL's columns: a row for the statement, and a row for each operator of SQLite's EXPLAIN QUERY PLAN of
// the translated statement (row estimates from the tables' row counts), until SET SHOWPLAN_ALL OFF. SET STATISTICS
// PROFILE ON: each statement that has a plan is run, and its results are followed by its plan in the same columns led
// by Rows (the statement's real row count) and Executes, until SET STATISTICS PROFILE OFF.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace SqlServerStandIn
{
	internal partial class Session
	{
		bool showPlan, statisticsProfile;

		static readonly Column[] PlanColumns = new[]
		{
			"StmtText NVARCHAR(MAX)", "StmtId INT", "NodeId INT", "Parent INT", "PhysicalOp NVARCHAR(128)", "LogicalOp NVARCHAR(128)",
			"Argument NVARCHAR(MAX)", "DefinedValues NVARCHAR(MAX)", "EstimateRows FLOAT", "EstimateIO FLOAT", "EstimateCPU FLOAT",
			"AvgRowSize INT", "TotalSubtreeCost FLOAT", "OutputList NVARCHAR(MAX)", "Warnings NVARCHAR(MAX)", "Type NVARCHAR(30)",
			"Parallel BIT", "EstimateExecutions FLOAT",
		}.Select(c => Column.OfType(c.Split(' ')[0], c.Split(' ')[1])).ToArray();

		static readonly Column[] ProfileColumns = new[] { Column.OfType("Rows", "INT"), Column.OfType("Executes", "INT") }.Concat(PlanColumns).ToArray();

		int planStatements;

		/// <summary>The plan rows of one statement, sent as a result set in SHOWPLAN_ALL's columns.</summary>
		void Plan(TokenWriter reply, Statement s)
		{
			List<object[]> rows = PlanRows(s);
			if (rows != null) WriteResult(reply, PlanColumns, rows, TokenWriter.DoneMore | TokenWriter.DoneCount);
		}

		/// <summary>The statement's plan after its results, each row led by the rows the statement gave and one execution.</summary>
		void Profile(TokenWriter reply, List<object[]> plan)
		{
			long count = lastRowCount;
			WriteResult(reply, ProfileColumns, plan.Select(r => new object[] { count, 1 }.Concat(r).ToArray()).ToList(), TokenWriter.DoneMore | TokenWriter.DoneCount);
			lastRowCount = count;
		}

		List<object[]> PlanRows(Statement s)
		{
			Token first = First(s);
			if (first.Is("BEGIN") || first.Is("END") || first.Is("ELSE") || first.Is("GO")) return null;
			int stmtId = ++planStatements;
			var rows = new List<object[]>();
			object[] statement = Row(s.Text().Trim(), stmtId, 1, 0, null, null, null, first.Text.ToUpperInvariant());
			rows.Add(statement);
			bool dml = first.Is("INSERT") || first.Is("UPDATE") || first.Is("DELETE");
			if (dml || first.Is("SELECT") || first.Is("WITH"))
			{
				int top = 1;
				if (dml)
				{
					string verb = first.Text.Substring(0, 1).ToUpperInvariant() + first.Text.Substring(1).ToLowerInvariant();
					Token table = s.Tokens.FirstOrDefault(t => (t.Kind == TokenKind.Word || t.Kind == TokenKind.Bracket) && !t.Is("INTO") && !t.Is("FROM") && !t.Is("TOP") && t != first && !t.Is("dbo"));
					rows.Add(Row("  |--Table " + verb, stmtId, 2, 1, "Table " + verb, verb, "OBJECT:([" + table?.Name + "])", "PLAN_ROW"));
					top = 2;
				}
				var levels = new Dictionary<int, int> { { 0, 1 } };
				Rows("EXPLAIN QUERY PLAN " + TSql.Translate(s, ServerValue), (stmt, count) =>
				{
					int id = Convert.ToInt32(Sqlite.ColumnValue(stmt, 0)), parent = Convert.ToInt32(Sqlite.ColumnValue(stmt, 1));
					string detail = Convert.ToString(Sqlite.ColumnValue(stmt, 3));
					levels[id] = (levels.TryGetValue(parent, out int level) ? level : 1) + 1;
					string[] op = Operator(detail);
					object[] row = Row(new string(' ', levels[id] * 2) + "|--" + op[0] + "(" + detail + ")", stmtId, id + 2, parent == 0 ? top : parent + 2, op[0], op[1], detail, "PLAN_ROW");
					Match scanned = Regex.Match(detail, @"^(?:SCAN|SEARCH) (?:TABLE )?(\S+)");
					double estimate = detail.StartsWith("SEARCH") ? 1 : scanned.Success ? TableRows(scanned.Groups[1].Value) : 1;
					row[8] = estimate;
					row[9] = 0.003125 + 0.00074 * Math.Ceiling(estimate / 100);
					row[10] = 0.0001581 + 0.0000011 * estimate;
					rows.Add(row);
				});
			}
			// Each operator's subtree cost is its own cost and its children's; the statement's is its operators'.
			for (int i = rows.Count - 1; i >= 0; i--)
			{
				rows[i][12] = (double)rows[i][12] + (double)rows[i][9] + (double)rows[i][10];
				object[] parent = rows.Take(i).LastOrDefault(r => (int)r[2] == (int)rows[i][3]);
				if (parent != null) parent[12] = (double)parent[12] + (double)rows[i][12];
			}
			statement[8] = rows.Count > 1 ? rows[1][8] : 1.0;
			return rows;
		}

		static object[] Row(string text, int stmtId, int nodeId, int parent, string physical, string logical, string argument, string type) =>
			new object[] { text, stmtId, nodeId, parent, physical, logical, argument, null, 1.0, 0.0, 0.0, 9, 0.0, null, null, type, false, 1.0 };

		/// <summary>The SQL Server operator (physical, logical) that plays the part of a step of SQLite's plan.</summary>
		static string[] Operator(string detail)
		{
			if (detail.StartsWith("SCAN CONSTANT ROW")) return new[] { "Constant Scan", "Constant Scan" };
			if (detail.StartsWith("SCAN")) return detail.Contains(" INDEX") ? new[] { "Index Scan", "Index Scan" } : new[] { "Table Scan", "Table Scan" };
			if (detail.StartsWith("SEARCH")) return detail.Contains("PRIMARY KEY") ? new[] { "Clustered Index Seek", "Clustered Index Seek" } : new[] { "Index Seek", "Index Seek" };
			if (detail.Contains("TEMP B-TREE FOR DISTINCT")) return new[] { "Sort", "Distinct Sort" };
			if (detail.Contains("TEMP B-TREE FOR GROUP BY")) return new[] { "Sort", "Aggregate" };
			if (detail.Contains("TEMP B-TREE")) return new[] { "Sort", "Sort" };
			if (detail.StartsWith("COMPOUND") || detail.Contains("UNION")) return new[] { "Concatenation", "Concatenation" };
			return new[] { "Compute Scalar", "Compute Scalar" };
		}

		double TableRows(string table)
		{
			double count = 1;
			try
			{
				Rows("SELECT COUNT(*) FROM \"" + table.Trim('"', '[', ']').Replace("\"", "\"\"") + "\"", (stmt, n) => count = Convert.ToDouble(Sqlite.ColumnValue(stmt, 0)));
			}
			catch (SqliteException)
			{
			}
			return count;
		}

		/// <summary>Writes a result set: its columns, its rows and the DONE token that ends it.</summary>
		void WriteResult(TokenWriter reply, Column[] columns, List<object[]> rows, ushort status)
		{
			BinaryWriter w = reply.Writer;
			w.Write((byte)0x81);
			w.Write((ushort)columns.Length);
			foreach (Column c in columns) c.WriteMetadata(w);
			foreach (object[] row in rows)
			{
				w.Write((byte)0xD1);
				for (int i = 0; i < columns.Length; i++) columns[i].WriteValue(w, row[i]);
			}
			lastRowCount = rows.Count;
			reply.Done(done, status, rows.Count);
		}
	}
}
