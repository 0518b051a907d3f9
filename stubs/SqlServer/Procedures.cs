// Stand-in for SQL Server (see Program.cs): the control flow of batches and bodies (BEGIN/END, IF/ELSE, RETURN), run
// here statement by statement because SQLite has none, and stored procedures and scalar functions: CREATE, ALTER and
// DROP keep their text in the database file (table standin_routines); a call by RPC or EXEC binds the parameters, runs
// the body, and hands back its result sets, OUTPUT values and RETURN value.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace SqlServerStandIn
{
	internal class RoutineParameter
	{
		public string Name, Type, Default;
		public bool Output;
	}

	/// <summary>A procedure or scalar function as its CREATE text declares it.</summary>
	internal class Routine
	{
		public string Name, ReturnType, Body;
		public bool IsFunction;
		public List<RoutineParameter> Parameters = new List<RoutineParameter>();

		public string Type => IsFunction ? "FN" : "P";

		public static Routine Parse(string text)
		{
			List<Token> t = TSql.Lex(text).Where(x => x.Kind != TokenKind.Space && x.Kind != TokenKind.Comment).ToList();
			Token At(int n) => n < t.Count ? t[n] : new Token { Kind = TokenKind.Symbol, Text = "" };
			string Between(int from, int to) => (to < t.Count ? text.Substring(t[from].Offset, t[to].Offset - t[from].Offset) : text.Substring(t[from].Offset)).Trim();
			var routine = new Routine();
			int i = At(1).Is("OR") ? 3 : 1;
			routine.IsFunction = At(i).Is("FUNCTION");
			routine.Name = At(++i).Name;
			// Only the last part of a dotted name is kept, so routines of different schemas share
			// one name here. SQL Server keeps each schema's procedures and functions apart.
			while (At(i + 1).Text == ".") { i += 2; routine.Name = At(i).Name; }
			i++;
			if (At(i).Text == ";") i += 2;
			if (At(i).Text == "(") i++;
			while (At(i).Kind == TokenKind.Variable)
			{
				var p = new RoutineParameter { Name = At(i).Text };
				if (At(++i).Is("AS")) i++;
				int type = i++;
				while (At(i).Text == ".") i += 2;
				if (At(i).Text == "(") while (At(i++).Text != ")") { }
				p.Type = Between(type, i);
				int depth = 0;
				for (; i < t.Count; i++)
				{
					if (At(i).Text == "(") depth++;
					if (At(i).Text == ")" && --depth < 0) break;
					if (depth == 0 && (At(i).Text == "," || At(i).Is("AS") || At(i).Is("RETURNS") || At(i).Is("WITH"))) break;
					if (At(i).Is("OUTPUT") || At(i).Is("OUT")) p.Output = true;
					if (At(i).Text == "=" && depth == 0)
					{
						int start = i + 1;
						while (i + 1 < t.Count && !(At(i + 1).Text == "," || At(i + 1).Text == ")" || At(i + 1).Is("OUTPUT") || At(i + 1).Is("OUT") || At(i + 1).Is("READONLY") || At(i + 1).Is("AS"))) i++;
						p.Default = Between(start, i + 1);
					}
				}
				routine.Parameters.Add(p);
				if (At(i).Text == ",") i++;
			}
			if (At(i).Text == ")") i++;
			if (At(i).Is("RETURNS"))
			{
				int type = ++i;
				while (!At(i).Is("AS") && !At(i).Is("WITH") && i < t.Count) i++;
				routine.ReturnType = Between(type, i);
			}
			while (i < t.Count && !At(i).Is("AS")) i++;
			if (i >= t.Count) throw new StatementException(156, "Incorrect syntax near the keyword 'AS'.");
			routine.Body = text.Substring(t[i].Offset + 2);
			return routine;
		}
	}

	internal class ReturnException : Exception
	{
		public readonly object Value;

		public ReturnException(object value)
		{
			Value = value;
		}
	}

	internal class Argument
	{
		public string Name, Variable;
		public object Value;
		public bool Default, Output;
	}

	internal partial class Session
	{
		/// <summary>Runs the statements of a batch or body in order, following its blocks, IF and ELSE.</summary>
		void RunBatch(TokenWriter reply, string sql)
		{
			List<Statement> list = TSql.Split(sql);
			for (int i = 0; i < list.Count;)
			{
				if (showPlan)
				{
					Statement s = list[i++];
					Guard(reply, s, () =>
					{
						if (First(s).Is("SET") && s.Text().IndexOf("SHOWPLAN_ALL", StringComparison.OrdinalIgnoreCase) >= 0) Statement(reply, s, done);
						else Plan(reply, s);
					});
					continue;
				}
				Unit(reply, sql, list, ref i, true);
			}
		}

		static Token First(Statement s) => s.Tokens[0];

		static bool Opens(Statement s)
		{
			Token second = s.Tokens.Skip(1).FirstOrDefault(t => t.Kind != TokenKind.Space && t.Kind != TokenKind.Comment);
			return First(s).Is("BEGIN") && (second == null || !(second.Is("TRAN") || second.Is("TRANSACTION")));
		}

		/// <summary>Runs (or, where run is false, steps over) the statement or block at i and moves i past it.</summary>
		void Unit(TokenWriter reply, string sql, List<Statement> list, ref int i, bool run)
		{
			Statement s = list[i++];
			if (Opens(s))
			{
				while (i < list.Count && !First(list[i]).Is("END")) Unit(reply, sql, list, ref i, run);
				i++;
				return;
			}
			if (First(s).Is("IF"))
			{
				bool condition = false;
				if (run) Guard(reply, s, () => condition = Convert.ToInt64(Scalar("CASE WHEN " + s.Text(1) + " THEN 1 ELSE 0 END")) == 1);
				if (i < list.Count) Unit(reply, sql, list, ref i, run && condition);
				if (i < list.Count && First(list[i]).Is("ELSE"))
				{
					i++;
					if (i < list.Count) Unit(reply, sql, list, ref i, run && !condition);
				}
				return;
			}
			List<Token> words = s.Tokens.Where(t => t.Kind != TokenKind.Space && t.Kind != TokenKind.Comment).ToList();
			if ((First(s).Is("CREATE") || First(s).Is("ALTER")) && words.Count > 2 && words.Take(4).Any(w => w.Is("PROC") || w.Is("PROCEDURE") || w.Is("FUNCTION")))
			{
				int go = list.FindIndex(i, x => First(x).Is("GO"));
				string text = sql.Substring(First(s).Offset, (go < 0 ? sql.Length : First(list[go]).Offset) - First(s).Offset);
				if (run) Guard(reply, s, () => Define(text, First(s).Is("ALTER") && !words[1].Is("OR")));
				i = go < 0 ? list.Count : go;
				return;
			}
			if (run) Guard(reply, s, () => Statement(reply, s, done));
		}

		/// <summary>Runs one statement and reports its error as SQL Server would; returns whether it succeeded.</summary>
		bool Guard(TokenWriter reply, Statement s, Action action)
		{
			StatementException error;
			try
			{
				action();
				return true;
			}
			catch (StatementException e)
			{
				error = e;
			}
			catch (SqliteException e)
			{
				error = Map(e.Message);
			}
			// Every failed statement lets the batch go on with the next one here. In SQL Server a
			// syntax error stops the whole batch before anything runs, and only some run-time
			// errors let it continue.
			errors++;
			lastError = error.Number;
			reply.Message(error.Number, error.State, error.Severity, error.Message, ServerName, s.Line);
			reply.Done(done, (ushort)(TokenWriter.DoneMore | TokenWriter.DoneError), 0);
			return false;
		}

		Routine Find(string name)
		{
			string definition = null;
			Rows("SELECT definition FROM standin_routines WHERE name = @name COLLATE NOCASE", (stmt, count) => definition = (string)Sqlite.ColumnValue(stmt, 0), ("@name", name));
			return definition == null ? null : Routine.Parse(definition);
		}

		void Define(string text, bool alter)
		{
			Routine routine = Routine.Parse(text);
			Routine existing = Find(routine.Name);
			if (alter && existing == null) throw new StatementException(208, $"Invalid object name '{routine.Name}'.");
			if (!alter && existing != null && !text.TrimStart().Substring(6).TrimStart().StartsWith("OR", StringComparison.OrdinalIgnoreCase))
			{
				throw new StatementException(2714, $"There is already an object named '{routine.Name}' in the database.");
			}
			Rows("DELETE FROM standin_routines WHERE name = @name COLLATE NOCASE", null, ("@name", routine.Name));
			Rows("INSERT INTO standin_routines (name, type, definition) VALUES (@name, @type, @definition)", null,
				("@name", routine.Name), ("@type", routine.Type), ("@definition", text));
		}

		void Drop(List<Token> words)
		{
			string kind = words[1].Is("FUNCTION") ? "function" : "procedure";
			bool ifExists = words.Count > 3 && words[2].Is("IF") && words[3].Is("EXISTS");
			string name = null;
			foreach (Token t in words.Skip(ifExists ? 4 : 2).Concat(new[] { new Token { Text = "," } }))
			{
				if (t.Text == "," && name != null)
				{
					if (Find(name) == null)
					{
						if (!ifExists) throw new StatementException(3701, $"Cannot drop the {kind} '{name}', because it does not exist or you do not have permission.", 5, 11);
					}
					Rows("DELETE FROM standin_routines WHERE name = @name COLLATE NOCASE", null, ("@name", name));
					name = null;
				}
				else if (t.Text != "." && t.Text != ",")
				{
					name = t.Name;
				}
			}
		}

		/// <summary>Binds the arguments to the routine's parameters, runs its body in a scope of its own and returns its
		/// RETURN value; outputs gets the final values of the OUTPUT parameters.</summary>
		object Call(TokenWriter reply, Routine routine, List<Argument> args, out Dictionary<string, object> outputs)
		{
			var scope = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
			var scopeTypes = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			foreach (Argument a in args.Where(a => a.Name != null && !routine.Parameters.Any(p => p.Name.Equals(a.Name, StringComparison.OrdinalIgnoreCase))))
			{
				throw new StatementException(8145, $"{a.Name} is not a parameter for procedure {routine.Name}.", 2, 16);
			}
			for (int n = 0; n < routine.Parameters.Count; n++)
			{
				RoutineParameter p = routine.Parameters[n];
				Argument a = args.FirstOrDefault(x => p.Name.Equals(x.Name, StringComparison.OrdinalIgnoreCase)) ?? (n < args.Count && args[n].Name == null ? args[n] : null);
				object value;
				if (a == null || a.Default)
				{
					if (p.Default == null) throw new StatementException(201, $"Procedure or function '{routine.Name}' expects parameter '{p.Name}', which was not supplied.", 4, 16);
					value = Scalar(p.Default);
				}
				else
				{
					value = a.Value;
				}
				scope[p.Name] = Coerce(value, p.Type);
				scopeTypes[p.Name] = p.Type;
			}
			var savedVariables = variables;
			var savedTypes = types;
			bool savedNoCount = noCount;
			byte savedDone = done;
			object result = null;
			variables = scope;
			types = scopeTypes;
			done = 0xFF;
			try
			{
				RunBatch(reply, routine.Body);
			}
			catch (ReturnException e)
			{
				result = e.Value;
			}
			finally
			{
				variables = savedVariables;
				types = savedTypes;
				noCount = savedNoCount;
				done = savedDone;
			}
			outputs = routine.Parameters.Where(p => p.Output).ToDictionary(p => p.Name, p => scope[p.Name], StringComparer.OrdinalIgnoreCase);
			return routine.IsFunction ? Coerce(result, routine.ReturnType) : result == null ? 0 : Convert.ToInt32(result, CultureInfo.InvariantCulture);
		}

		/// <summary>A call by RPC: the parameters as SqlClient sends them (status 1: by reference, 2: default value).</summary>
		void CallByRpc(TokenWriter reply, string proc, List<Argument> args)
		{
			Routine routine = Find(proc.Split('.').Last().Trim('[', ']'));
			if (routine == null)
			{
				reply.Message(2812, 62, 16, $"Could not find stored procedure '{proc}'.", ServerName, 1);
				reply.Done(0xFE, TokenWriter.DoneError, 0);
				return;
			}
			int before = errors;
			done = 0xFF;
			Dictionary<string, object> outputs = null;
			object result = null;
			if (!Guard(reply, new Statement(), () => result = Call(reply, routine, args, out outputs)))
			{
				reply.Done(0xFE, TokenWriter.DoneError, 0);
				return;
			}
			if (routine.IsFunction)
			{
				reply.ReturnValue(0, "", 2, Column.OfType("", routine.ReturnType), result);
			}
			else
			{
				reply.ReturnStatus((int)result);
			}
			for (int n = 0; n < args.Count; n++)
			{
				RoutineParameter p = routine.Parameters.FirstOrDefault(x => x.Name.Equals(args[n].Name, StringComparison.OrdinalIgnoreCase)) ?? (args[n].Name == null && n < routine.Parameters.Count ? routine.Parameters[n] : null);
				if (args[n].Output && p != null && p.Output) reply.ReturnValue(n, args[n].Name ?? p.Name, 1, Column.OfType(args[n].Name ?? p.Name, p.Type), outputs[p.Name]);
			}
			reply.Done(0xFE, errors > before ? TokenWriter.DoneError : (ushort)0, 0);
		}

		/// <summary>EXEC('batch'), or EXEC [@status =] procedure [@name =] value [OUTPUT], ..., where the procedure may be
		/// sp_executesql N'statement', N'@name type, ...', [@name =] value, ...</summary>
		void Exec(TokenWriter reply, Statement s, List<Token> words)
		{
			int i = 1;
			if (words.Count > 1 && words[1].Text == "(")
			{
				Scoped(reply, Convert.ToString(Scalar(string.Concat(s.Tokens.Skip(s.Tokens.IndexOf(words[1])).Select(t => t.Text))), CultureInfo.InvariantCulture), null, null);
				return;
			}
			string status = null;
			if (words.Count > 2 && words[1].Kind == TokenKind.Variable && words[2].Text == "=")
			{
				status = words[1].Text;
				i = 3;
			}
			string name = words[i].Name;
			while (i + 2 < words.Count && words[i + 1].Text == ".") { i += 2; name = words[i].Name; }
			bool executeSql = name.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase);
			Routine routine = executeSql ? null : Find(name) ?? throw new StatementException(2812, $"Could not find stored procedure '{name}'.", 62);
			var args = new List<Argument>();
			var parts = new List<List<Token>> { new List<Token>() };
			int depth = 0;
			foreach (Token t in s.Tokens.Skip(s.Tokens.IndexOf(words[i]) + 1))
			{
				if (t.Text == "(") depth++;
				if (t.Text == ")") depth--;
				if (t.Text == "," && depth == 0) parts.Add(new List<Token>());
				else parts[parts.Count - 1].Add(t);
			}
			foreach (List<Token> part in parts)
			{
				List<Token> p = part.Where(t => t.Kind != TokenKind.Space && t.Kind != TokenKind.Comment).ToList();
				if (p.Count == 0) continue;
				var a = new Argument();
				if (p.Count > 2 && p[0].Kind == TokenKind.Variable && p[1].Text == "=") { a.Name = p[0].Text; p = p.Skip(2).ToList(); }
				if (p.Count > 1 && (p[p.Count - 1].Is("OUTPUT") || p[p.Count - 1].Is("OUT"))) { a.Output = true; p.RemoveAt(p.Count - 1); }
				if (p.Count == 1 && p[0].Is("DEFAULT")) a.Default = true;
				else if (p.Count == 1 && p[0].Kind == TokenKind.Variable && !p[0].Text.StartsWith("@@")) { a.Variable = p[0].Text; a.Value = variables.TryGetValue(a.Variable, out object v) ? v : null; }
				else a.Value = Scalar(string.Concat(p.Select(t => t.Text + " ")));
				args.Add(a);
			}
			if (executeSql)
			{
				Scoped(reply, Convert.ToString(args[0].Value, CultureInfo.InvariantCulture), args.Count > 1 ? Convert.ToString(args[1].Value, CultureInfo.InvariantCulture) : null, args.Skip(2).ToList());
				return;
			}
			object result = Call(reply, routine, args, out Dictionary<string, object> outputs);
			for (int n = 0; n < args.Count; n++)
			{
				RoutineParameter p = routine.Parameters.FirstOrDefault(x => x.Name.Equals(args[n].Name, StringComparison.OrdinalIgnoreCase)) ?? (args[n].Name == null && n < routine.Parameters.Count ? routine.Parameters[n] : null);
				if (args[n].Output && args[n].Variable != null && p != null && p.Output) Assign(args[n].Variable, outputs[p.Name]);
			}
			if (status != null) Assign(status, result);
		}

		/// <summary>Runs a batch in a scope of its own, as EXEC('batch') and sp_executesql do; its parameters (a declaration
		/// list, as sp_executesql's second argument) take the arguments by name or in order.</summary>
		void Scoped(TokenWriter reply, string batch, string declarations, List<Argument> args)
		{
			var savedVariables = variables;
			var savedTypes = types;
			variables = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
			types = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			try
			{
				if (!string.IsNullOrEmpty(declarations))
				{
					var declare = new Statement { Tokens = TSql.Lex("DECLARE " + declarations) };
					List<Token> names = declare.Tokens.Where(t => t.Kind == TokenKind.Variable).ToList();
					Declare(declare.Tokens.Where(t => t.Kind != TokenKind.Space && t.Kind != TokenKind.Comment).ToList(), declare);
					for (int n = 0; n < args.Count; n++) Assign(args[n].Name ?? names[n].Text, args[n].Value);
				}
				RunBatch(reply, batch);
			}
			catch (ReturnException)
			{
			}
			finally
			{
				variables = savedVariables;
				types = savedTypes;
			}
		}

		void Assign(string variable, object value)
		{
			variables[variable] = Coerce(value, types.TryGetValue(variable, out string type) ? type : null);
		}

		/// <summary>A value as SQLite holds it: integers as long, numbers as double, dates and GUIDs as text.</summary>
		static object Normalize(object value)
		{
			switch (value)
			{
			case null: case DBNull _: return null;
			case bool b: return b ? 1L : 0L;
			case byte _: case short _: case int _: case long _: return Convert.ToInt64(value, CultureInfo.InvariantCulture);
			case float _: case double _: case decimal _: return Convert.ToDouble(value, CultureInfo.InvariantCulture);
			case DateTime d: return d.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
			case Guid g: return g.ToString().ToUpperInvariant();
			default: return value;
			}
		}

		/// <summary>Converts a value to a declared T-SQL type, as an assignment to a variable or parameter does.</summary>
		static object Coerce(object value, string type)
		{
			object v = Normalize(value);
			if (v == null || string.IsNullOrEmpty(type)) return v;
			try
			{
				return Normalize(Column.OfType("", type).Convert(v));
			}
			catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException)
			{
				throw new StatementException(245, $"Conversion failed when converting the value '{v}' to data type {type}.");
			}
		}

		/// <summary>Keeps the database's procedures and functions, and the counter that ROWVERSION columns take their
		/// values from (@@DBTS), in tables of the database file.</summary>
		void EnsureRoutineTables()
		{
			bool present = false;
			Rows("SELECT 1 FROM sqlite_master WHERE name = 'standin_routines'", (stmt, count) => present = true);
			if (present) return;
			Run("CREATE TABLE IF NOT EXISTS standin_routines (name NVARCHAR(128) PRIMARY KEY, type NVARCHAR(2), definition NVARCHAR(2147483647))");
			Run("CREATE TABLE IF NOT EXISTS standin_dbts (value BIGINT)");
			Run("INSERT INTO standin_dbts SELECT 2000 WHERE NOT EXISTS (SELECT 1 FROM standin_dbts)");
		}

		/// <summary>ROWVERSION (timestamp) columns of a new table: triggers give each inserted or updated row the next
		/// value of the database's counter.</summary>
		void RowVersions(List<Token> words)
		{
			int at = words.FindIndex(w => w.Is("TABLE")) + 1;
			while (at + 2 < words.Count && words[at + 1].Text == ".") at += 2;
			string table = words[at].Name.Replace("\"", "\"\"");
			for (int i = at + 3; i < words.Count; i++)
			{
				if (!(words[i].Is("ROWVERSION") || words[i].Is("TIMESTAMP")) || !(words[i - 2].Text == "(" || words[i - 2].Text == ",")) continue;
				string column = words[i - 1].Name.Replace("\"", "\"\"");
				foreach (string action in new[] { "INSERT", "UPDATE" })
				{
					// The column gets the counter as an integer, whereas SQL Server's rowversion
					// is an 8-byte binary value.
					Run($"CREATE TRIGGER \"{table}_{column}_{action.ToLowerInvariant()}\" AFTER {action} ON \"{table}\" BEGIN " +
						$"UPDATE standin_dbts SET value = value + 1; UPDATE \"{table}\" SET \"{column}\" = (SELECT value FROM standin_dbts) WHERE rowid = NEW.rowid; END");
				}
			}
		}
	}
}
