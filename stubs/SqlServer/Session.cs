// Stand-in for SQL Server (see Program.cs): one client connection: its login, and the batches, RPC calls and
// transaction requests it sends, run against the SQLite file of its current database.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;

namespace SqlServerStandIn
{
	internal partial class Session
	{
		const string Version = "15.0.2000.5";
		readonly TcpClient client;
		readonly string dataFolder;
		readonly int spid;
		TdsStream tds;
		IntPtr db;
		string database = "master", login = "", host = "", app = "";
		bool noCount, inTransaction;
		long lastRowCount;
		int lastError, errors;
		byte done = 0xFD;
		Dictionary<string, object> variables = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
		Dictionary<string, string> types = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

		public Session(TcpClient client, string dataFolder, int spid)
		{
			this.client = client;
			this.dataFolder = dataFolder;
			this.spid = spid;
		}

		public void Run()
		{
			try
			{
				tds = new TdsStream(client.GetStream());
				while (true)
				{
					byte[] message = tds.ReadMessage(out byte type);
					if (message == null) break;
					switch (type)
					{
					case PacketType.PreLogin: PreLogin(); break;
					case PacketType.Login7: if (!Login(message)) return; break;
					case PacketType.SqlBatch: Batch(message); break;
					case PacketType.Rpc: Rpc(message); break;
					case PacketType.TransactionManager: TransactionRequest(message); break;
					case PacketType.Attention:
						var attention = new TokenWriter();
						attention.Done(0xFD, TokenWriter.DoneAttention, 0);
						tds.WriteMessage(PacketType.Reply, attention.ToArray());
						break;
					}
				}
			}
			catch (IOException)
			{
			}
			catch (Exception e)
			{
				// A request the stand-in cannot read ends this connection only, not the server.
				Console.Error.WriteLine(e);
			}
			finally
			{
				if (db != IntPtr.Zero) Sqlite.sqlite3_close_v2(db);
				client.Close();
			}
		}

		void PreLogin()
		{
			// VERSION, ENCRYPTION (not supported), INSTOPT, THREADID, MARS
			byte[][] options = { new byte[] { 15, 0, 0x07, 0xD0, 0, 0 }, new byte[] { 2 }, new byte[] { 0 }, BitConverter.GetBytes(spid), new byte[] { 0 } };
			var body = new MemoryStream();
			int offset = options.Length * 5 + 1;
			for (int i = 0; i < options.Length; i++)
			{
				body.WriteByte((byte)i);
				body.WriteByte((byte)(offset >> 8)); body.WriteByte((byte)offset);
				body.WriteByte((byte)(options[i].Length >> 8)); body.WriteByte((byte)options[i].Length);
				offset += options[i].Length;
			}
			body.WriteByte(0xFF);
			foreach (byte[] option in options) body.Write(option, 0, option.Length);
			tds.WriteMessage(PacketType.Reply, body.ToArray());
		}

		static string LoginString(byte[] m, int at)
		{
			int offset = BitConverter.ToUInt16(m, at), length = BitConverter.ToUInt16(m, at + 2);
			return Encoding.Unicode.GetString(m, offset, length * 2);
		}

		bool Login(byte[] m)
		{
			tds.PacketSize = Math.Max(512, Math.Min(32767, BitConverter.ToInt32(m, 8)));
			host = LoginString(m, 36);
			// The password in the login is never read, so any password is accepted for any user
			// name. SQL Server refuses a wrong one with error 18456.
			login = LoginString(m, 40);
			app = LoginString(m, 48);
			string requested = LoginString(m, 68);
			var reply = new TokenWriter();
			if (login.Length == 0)
			{
				reply.Message(18456, 1, 14, "Login failed. The stand-in accepts SQL Server authentication only.", ServerName, 1);
				reply.Done(0xFD, TokenWriter.DoneError, 0);
				tds.WriteMessage(PacketType.Reply, reply.ToArray());
				return false;
			}
			if (requested.Length > 0 && !DatabaseExists(requested))
			{
				reply.Message(4060, 1, 11, $"Cannot open database \"{requested}\" requested by the login. The login failed.", ServerName, 1);
				reply.Message(18456, 1, 14, $"Login failed for user '{login}'.", ServerName, 1);
				reply.Done(0xFD, TokenWriter.DoneError, 0);
				tds.WriteMessage(PacketType.Reply, reply.ToArray());
				return false;
			}
			Open(requested.Length > 0 ? requested : "master");
			reply.EnvChange(1, database, "master");
			reply.Message(5701, 2, 0, $"Changed database context to '{database}'.", ServerName, 1);
			reply.EnvChangeBytes(7, Column.Collation, new byte[0]);
			reply.EnvChange(2, "us_english", "");
			reply.LoginAck("Microsoft SQL Server");
			reply.EnvChange(4, tds.PacketSize.ToString(CultureInfo.InvariantCulture), "4096");
			reply.Done(0xFD, 0, 0);
			tds.WriteMessage(PacketType.Reply, reply.ToArray());
			return true;
		}

		string ServerName => Environment.MachineName;

		string FileOf(string name) => Path.Combine(dataFolder, name + ".db");

		bool DatabaseExists(string name) => name.Equals("master", StringComparison.OrdinalIgnoreCase) || File.Exists(FileOf(name));

		void Open(string name)
		{
			if (db != IntPtr.Zero) Sqlite.sqlite3_close_v2(db);
			string file = Directory.GetFiles(dataFolder, "*.db").FirstOrDefault(f => Path.GetFileNameWithoutExtension(f).Equals(name, StringComparison.OrdinalIgnoreCase));
			database = file != null ? Path.GetFileNameWithoutExtension(file) : name;
			db = Sqlite.Open(file ?? FileOf(name));
			EnsureRoutineTables();
		}

		static int SkipHeaders(byte[] m) => m.Length >= 4 ? BitConverter.ToInt32(m, 0) : 0;

		void Batch(byte[] m)
		{
			int start = SkipHeaders(m);
			var reply = new TokenWriter();
			Execute(reply, Encoding.Unicode.GetString(m, start, m.Length - start), new Dictionary<string, object>(), false);
			reply.Done(0xFD, 0, 0);
			tds.WriteMessage(PacketType.Reply, reply.ToArray());
		}

		void Rpc(byte[] m)
		{
			var r = new BinaryReader(new MemoryStream(m));
			r.BaseStream.Position = SkipHeaders(m);
			int nameLength = r.ReadUInt16();
			// Of the procedure ids SqlClient may send in place of a name, only 10 (sp_executesql)
			// is known here. Any other id gives an empty name and so "Could not find stored
			// procedure", where SQL Server runs the procedure behind that id.
			string proc = nameLength == 0xFFFF ? (r.ReadUInt16() == 10 ? "sp_executesql" : "") : Encoding.Unicode.GetString(r.ReadBytes(nameLength * 2));
			r.ReadUInt16();
			var parameters = new List<KeyValuePair<string, object>>();
			var args = new List<Argument>();
			while (r.BaseStream.Position < m.Length)
			{
				string name = Encoding.Unicode.GetString(r.ReadBytes(r.ReadByte() * 2));
				byte status = r.ReadByte();
				parameters.Add(new KeyValuePair<string, object>(name, RpcValue(r)));
				args.Add(new Argument { Name = name.Length > 0 ? name : null, Value = parameters[parameters.Count - 1].Value, Output = (status & 1) != 0, Default = (status & 2) != 0 });
			}
			var reply = new TokenWriter();
			string bare = proc.Split('.').Last().Trim('[', ']');
			if (bare.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase) && parameters.Count > 0)
			{
				var values = parameters.Skip(2).ToDictionary(p => p.Key, p => p.Value, StringComparer.OrdinalIgnoreCase);
				bool failed = Execute(reply, Convert.ToString(parameters[0].Value), values, true);
				reply.ReturnStatus(0);
				reply.Done(0xFE, failed ? TokenWriter.DoneError : (ushort)0, 0);
			}
			else
			{
				CallByRpc(reply, proc, args);
			}
			tds.WriteMessage(PacketType.Reply, reply.ToArray());
		}

		/// <summary>Reads a parameter's TYPE_INFO and value as SqlClient writes them.</summary>
		static object RpcValue(BinaryReader r)
		{
			byte type = r.ReadByte();
			switch (type)
			{
			case 0x26: case 0x68: case 0x6D: case 0x6E: case 0x6F: case 0x24:
			{
				r.ReadByte();
				int length = r.ReadByte();
				if (length == 0) return null;
				byte[] b = r.ReadBytes(length);
				if (type == 0x24) return new Guid(b);
				if (type == 0x68) return b[0] != 0;
				if (type == 0x6D) return length == 4 ? BitConverter.ToSingle(b, 0) : BitConverter.ToDouble(b, 0);
				if (type == 0x6E) return (length == 4 ? BitConverter.ToInt32(b, 0) : ((long)BitConverter.ToInt32(b, 0) << 32) | BitConverter.ToUInt32(b, 4)) / 10000m;
				if (type == 0x6F) return length == 4
					? new DateTime(1900, 1, 1).AddDays(BitConverter.ToUInt16(b, 0)).AddMinutes(BitConverter.ToUInt16(b, 2))
					: new DateTime(1900, 1, 1).AddDays(BitConverter.ToInt32(b, 0)).AddMilliseconds(Math.Round(BitConverter.ToUInt32(b, 4) / 0.3));
				return length == 1 ? b[0] : length == 2 ? BitConverter.ToInt16(b, 0) : length == 4 ? BitConverter.ToInt32(b, 0) : (object)BitConverter.ToInt64(b, 0);
			}
			case 0x6A: case 0x6C:
			{
				r.ReadByte(); r.ReadByte();
				byte scale = r.ReadByte();
				int length = r.ReadByte();
				if (length == 0) return null;
				bool positive = r.ReadByte() == 1;
				byte[] mag = r.ReadBytes(length - 1);
				var value = (decimal)new System.Numerics.BigInteger(mag.Concat(new byte[] { 0 }).ToArray()) / (decimal)Math.Pow(10, scale);
				return positive ? value : -value;
			}
			case 0x28:
			{
				int length = r.ReadByte();
				if (length == 0) return null;
				byte[] b = r.ReadBytes(3);
				return new DateTime(1, 1, 1).AddDays(b[0] | (b[1] << 8) | (b[2] << 16));
			}
			case 0x29: case 0x2A: case 0x2B:
			{
				byte scale = r.ReadByte();
				int length = r.ReadByte();
				if (length == 0) return null;
				byte[] b = r.ReadBytes(length);
				int timeLength = scale <= 2 ? 3 : scale <= 4 ? 4 : 5;
				long time = 0;
				for (int i = timeLength - 1; i >= 0; i--) time = (time << 8) | b[i];
				var tod = TimeSpan.FromTicks(time * (long)Math.Pow(10, 7 - scale));
				if (type == 0x29) return tod.ToString();
				DateTime date = new DateTime(1, 1, 1).AddDays(b[timeLength] | (b[timeLength + 1] << 8) | (b[timeLength + 2] << 16));
				return date + tod;
			}
			case 0x22: case 0x23: case 0x63:
			{
				r.ReadInt32();
				if (type != 0x22) r.ReadBytes(5);
				int length = r.ReadInt32();
				if (length == -1) return null;
				byte[] data = r.ReadBytes(length);
				return type == 0x22 ? data : type == 0x63 ? Encoding.Unicode.GetString(data) : (object)Encoding.GetEncoding(1252).GetString(data);
			}
			case 0xA5: case 0xA7: case 0xAD: case 0xAF: case 0xE7: case 0xEF:
			{
				int max = r.ReadUInt16();
				bool text = type != 0xA5 && type != 0xAD;
				if (text) r.ReadBytes(5);
				byte[] data;
				if (max == 0xFFFF)
				{
					ulong total = r.ReadUInt64();
					if (total == ulong.MaxValue) return null;
					var chunks = new MemoryStream();
					for (int n = r.ReadInt32(); n > 0; n = r.ReadInt32()) chunks.Write(r.ReadBytes(n), 0, n);
					data = chunks.ToArray();
				}
				else
				{
					int length = r.ReadUInt16();
					if (length == 0xFFFF) return null;
					data = r.ReadBytes(length);
				}
				if (!text) return data;
				return type == 0xE7 || type == 0xEF ? Encoding.Unicode.GetString(data) : Encoding.GetEncoding(1252).GetString(data);
			}
			default:
				throw new NotSupportedException($"parameter type 0x{type:X2} is not supported by the stand-in");
			}
		}

		void TransactionRequest(byte[] m)
		{
			int at = SkipHeaders(m);
			int request = BitConverter.ToUInt16(m, at);
			var reply = new TokenWriter();
			byte[] descriptor = BitConverter.GetBytes((long)spid);
			if (request == 5)
			{
				// A transaction takes the write lock at its start (here and at BEGIN TRAN): two that read before they
				// write would otherwise meet as "database is locked" at once, which the busy timeout does not cover.
				Run("BEGIN IMMEDIATE");
				inTransaction = true;
				reply.EnvChangeBytes(8, descriptor, new byte[0]);
			}
			else if (request == 7 || request == 8)
			{
				if (inTransaction) Run(request == 7 ? "COMMIT" : "ROLLBACK");
				inTransaction = false;
				reply.EnvChangeBytes((byte)(request == 7 ? 9 : 10), new byte[0], descriptor);
			}
			reply.Done(0xFD, 0, 0);
			tds.WriteMessage(PacketType.Reply, reply.ToArray());
		}

		void Run(string sql)
		{
			IntPtr stmt = Sqlite.Prepare(db, sql);
			try
			{
				if (Sqlite.sqlite3_step(stmt) > Sqlite.DONE) throw new SqliteException(Sqlite.ErrorMessage(db));
			}
			finally
			{
				Sqlite.sqlite3_finalize(stmt);
			}
		}

		/// <summary>Runs the statements of a batch; returns whether one failed.</summary>
		bool Execute(TokenWriter reply, string sql, Dictionary<string, object> values, bool inProc)
		{
			variables = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
			foreach (var v in values) variables[v.Key] = Normalize(v.Value);
			types = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			done = inProc ? (byte)0xFF : (byte)0xFD;
			int before = errors;
			try
			{
				RunBatch(reply, sql);
			}
			catch (ReturnException)
			{
			}
			return errors > before;
		}

		static StatementException Map(string message)
		{
			Match m;
			if ((m = Regex.Match(message, @"no such table: (?:\w+\.)?(.+)")).Success) return new StatementException(208, $"Invalid object name '{m.Groups[1].Value}'.");
			if ((m = Regex.Match(message, @"no such column: (.+)")).Success) return new StatementException(207, $"Invalid column name '{m.Groups[1].Value}'.");
			if ((m = Regex.Match(message, @"table (.+) already exists")).Success) return new StatementException(2714, $"There is already an object named '{m.Groups[1].Value.Trim('"', '[', ']')}' in the database.");
			if ((m = Regex.Match(message, @"UNIQUE constraint failed: (.+)")).Success) return new StatementException(2627, $"Violation of UNIQUE KEY constraint. Cannot insert duplicate key ({m.Groups[1].Value}).");
			if ((m = Regex.Match(message, @"NOT NULL constraint failed: (.+)")).Success) return new StatementException(515, $"Cannot insert the value NULL into column '{m.Groups[1].Value}'; column does not allow nulls.");
			if ((m = Regex.Match(message, @"near ""(.*)"": syntax error")).Success) return new StatementException(102, $"Incorrect syntax near '{m.Groups[1].Value}'.");
			return new StatementException(50000, message);
		}

		void Statement(TokenWriter reply, Statement s, byte done)
		{
			List<Token> words = s.Tokens.Where(t => t.Kind != TokenKind.Space && t.Kind != TokenKind.Comment).ToList();
			Token first = words[0];
			Token second = words.Count > 1 ? words[1] : new Token { Text = "" };
			string Rest(int from) => string.Concat(s.Tokens.Skip(s.Tokens.IndexOf(words[from])).Select(t => t.Text));
			ushort more = TokenWriter.DoneMore;
			if (first.Is("SET") && second.Is("SHOWPLAN_ALL"))
			{
				showPlan = words.Count > 2 && words[2].Is("ON");
				return;
			}
			if (first.Is("SET") && second.Is("STATISTICS") && words.Count > 2 && words[2].Is("PROFILE"))
			{
				statisticsProfile = words.Count > 3 && words[3].Is("ON");
				return;
			}
			// GO and SET options other than NOCOUNT, SHOWPLAN_ALL and STATISTICS PROFILE pass here
			// without effect. SQL Server itself rejects GO, which only client tools treat as a
			// batch separator, and it applies options such as XACT_ABORT.
			if (first.Is("GO") || (first.Is("SET") && second.Kind != TokenKind.Variable && !second.Is("NOCOUNT")))
			{
				return;
			}
			if (first.Is("SET") && second.Is("NOCOUNT"))
			{
				noCount = words.Count > 2 && words[2].Is("ON");
				return;
			}
			if (first.Is("USE"))
			{
				string name = second.Name;
				if (!DatabaseExists(name)) throw new StatementException(911, $"Database '{name}' does not exist. Make sure that the name is entered correctly.");
				string old = database;
				Open(name);
				reply.EnvChange(1, database, old);
				reply.Message(5701, 1, 0, $"Changed database context to '{database}'.", ServerName, s.Line);
				return;
			}
			if (first.Is("CREATE") && second.Is("DATABASE"))
			{
				string name = words[2].Name;
				if (DatabaseExists(name)) throw new StatementException(1801, $"Database '{name}' already exists. Choose a different database name.");
				Sqlite.sqlite3_close_v2(Sqlite.Open(FileOf(name)));
				return;
			}
			if (first.Is("DROP") && second.Is("DATABASE"))
			{
				string name = words[2].Name;
				if (name.Equals("master", StringComparison.OrdinalIgnoreCase) || !File.Exists(FileOf(name))) throw new StatementException(3701, $"Cannot drop the database '{name}', because it does not exist or you do not have permission.");
				if (name.Equals(database, StringComparison.OrdinalIgnoreCase)) throw new StatementException(3702, $"Cannot drop database \"{name}\" because it is currently in use.");
				File.Delete(FileOf(name));
				return;
			}
			if (first.Is("PRINT"))
			{
				reply.Message(0, 1, 0, Convert.ToString(Scalar(Rest(1)), CultureInfo.InvariantCulture) ?? "", ServerName, s.Line);
				return;
			}
			if (first.Is("RAISERROR") || first.Is("THROW"))
			{
				Raise(reply, s, words, first.Is("THROW"));
				return;
			}
			if (first.Is("DECLARE"))
			{
				Declare(words, s);
				return;
			}
			if (first.Is("SET") && second.Kind == TokenKind.Variable)
			{
				int eq = s.Tokens.FindIndex(t => t.Text == "=");
				Assign(second.Text, Scalar(string.Concat(s.Tokens.Skip(eq + 1).Select(t => t.Text))));
				return;
			}
			if (first.Is("SELECT") && second.Kind == TokenKind.Variable && words.Count > 2 && words[2].Text == "=")
			{
				SelectInto(s);
				return;
			}
			if (first.Is("RETURN"))
			{
				throw new ReturnException(words.Count > 1 ? Scalar(Rest(1)) : null);
			}
			if (first.Is("DROP") && (second.Is("PROCEDURE") || second.Is("PROC") || second.Is("FUNCTION")))
			{
				Drop(words);
				return;
			}
			if (first.Is("BEGIN") && (second.Is("TRAN") || second.Is("TRANSACTION")))
			{
				// A nested BEGIN TRAN fails here, as SQLite cannot begin a transaction inside
				// another, and @@TRANCOUNT is only ever 0 or 1. SQL Server counts nested BEGIN
				// TRAN up and lets an inner COMMIT count down.
				Run("BEGIN IMMEDIATE");
				inTransaction = true;
				reply.EnvChangeBytes(8, BitConverter.GetBytes((long)spid), new byte[0]);
				return;
			}
			if (first.Is("COMMIT") || first.Is("ROLLBACK"))
			{
				if (!inTransaction) throw new StatementException(3902, "The COMMIT TRANSACTION request has no corresponding BEGIN TRANSACTION.");
				Run(first.Is("COMMIT") ? "COMMIT" : "ROLLBACK");
				inTransaction = false;
				reply.EnvChangeBytes(first.Is("COMMIT") ? (byte)9 : (byte)10, new byte[0], BitConverter.GetBytes((long)spid));
				return;
			}
			if (first.Is("EXEC") || first.Is("EXECUTE"))
			{
				Exec(reply, s, words);
				return;
			}
			bool dml = first.Is("INSERT") || first.Is("UPDATE") || first.Is("DELETE");
			List<object[]> plan = statisticsProfile && (dml || first.Is("SELECT") || first.Is("WITH")) ? PlanRows(s) : null;
			Query(reply, TSql.Translate(s, ServerValue), done, dml);
			if (plan != null) Profile(reply, plan);
			if (first.Is("CREATE") && second.Is("TABLE")) RowVersions(words);
		}

		void Raise(TokenWriter reply, Statement s, List<Token> words, bool isThrow)
		{
			var args = new List<string>();
			var current = new StringBuilder();
			int depth = 0;
			foreach (Token t in s.Tokens.Skip(s.Tokens.IndexOf(words[1])))
			{
				if (t.Text == "(" && depth++ == 0 && !isThrow) continue;
				if (t.Text == ")" && --depth == 0 && !isThrow) break;
				if (t.Text == "," && depth == (isThrow ? 0 : 1)) { args.Add(current.ToString()); current.Clear(); continue; }
				if (t.Is("WITH") && depth == 0) break;
				current.Append(t.Text);
			}
			args.Add(current.ToString());
			object[] values = args.Select(a => Scalar(a)).ToArray();
			if (isThrow)
			{
				throw new StatementException(Convert.ToInt32(values[0]), Convert.ToString(values[1]), Convert.ToByte(values[2]), 16);
			}
			int number = 50000;
			string text;
			if (values[0] is string format)
			{
				int next = 3;
				text = Regex.Replace(format, @"%[-+ 0#]*\d*(?:\.\d+)?[hl]?([sdiuxXo%])", m =>
					m.Groups[1].Value == "%" ? "%" : next < values.Length ? Convert.ToString(values[next++], CultureInfo.InvariantCulture) : "(null)");
			}
			else
			{
				number = Convert.ToInt32(values[0]);
				// The text is only "Error" and the number, where SQL Server takes the message for
				// a number from sys.messages.
				text = $"Error {number}";
			}
			byte severity = Convert.ToByte(values[1]);
			byte state = Convert.ToByte(values[2]);
			if (severity > 10) throw new StatementException(number, text, state, severity);
			reply.Message(number, state, severity, text, ServerName, s.Line);
		}

		void Declare(List<Token> words, Statement s)
		{
			int depth = 0;
			string name = null;
			var expr = new StringBuilder();
			var type = new StringBuilder();
			bool inExpr = false;
			foreach (Token t in s.Tokens.Skip(s.Tokens.IndexOf(words[1])).Concat(new[] { new Token { Kind = TokenKind.Symbol, Text = "," } }))
			{
				if (t.Text == "(") depth++;
				if (t.Text == ")") depth--;
				if (depth == 0 && t.Text == ",")
				{
					if (name != null)
					{
						types[name] = type.ToString().Trim();
						variables[name] = null;
						if (inExpr) Assign(name, Scalar(expr.ToString()));
					}
					name = null; inExpr = false; expr.Clear(); type.Clear();
					continue;
				}
				if (name == null && t.Kind == TokenKind.Variable) { name = t.Text; continue; }
				if (depth == 0 && t.Text == "=" && !inExpr) { inExpr = true; continue; }
				if (inExpr) expr.Append(t.Text);
				else if (name != null && !t.Is("AS")) type.Append(t.Text);
			}
		}

		object Scalar(string expression, bool isSelect = false)
		{
			var statement = new Statement { Tokens = TSql.Lex(isSelect ? expression : "SELECT " + expression) };
			object result = null;
			Rows(TSql.Translate(statement, ServerValue), (stmt, count) => { if (count > 0) result = Sqlite.ColumnValue(stmt, 0); });
			return result;
		}

		/// <summary>Runs a query, handing each row to row (which may be null); internal queries give their own values.</summary>
		void Rows(string sql, Action<IntPtr, int> row, params (string Name, object Value)[] values)
		{
			IntPtr stmt = Sqlite.Prepare(db, values.Length > 0 ? sql : Catalog(sql));
			try
			{
				if (values.Length == 0) foreach (var v in variables) Sqlite.Bind(stmt, v.Key, v.Value);
				foreach (var v in values) Sqlite.Bind(stmt, v.Name, v.Value);
				int count = Sqlite.sqlite3_column_count(stmt);
				int rc;
				while ((rc = Sqlite.sqlite3_step(stmt)) == Sqlite.ROW) row?.Invoke(stmt, count);
				if (rc != Sqlite.DONE) throw new SqliteException(Sqlite.ErrorMessage(db));
			}
			finally
			{
				Sqlite.sqlite3_finalize(stmt);
			}
		}

		/// <summary>SELECT @a = x, @b = y FROM ...: each variable takes its value from the last row; no row leaves them.</summary>
		void SelectInto(Statement s)
		{
			var targets = new List<string>();
			var sql = new StringBuilder("SELECT ");
			int depth = 0;
			bool listEnded = false;
			List<Token> tokens = s.Tokens.Skip(1).ToList();
			for (int i = 0; i < tokens.Count; i++)
			{
				Token t = tokens[i];
				if (t.Text == "(") depth++;
				if (t.Text == ")") depth--;
				if (depth == 0 && (t.Is("FROM") || t.Is("WHERE") || t.Is("GROUP") || t.Is("ORDER") || t.Is("HAVING"))) listEnded = true;
				if (!listEnded && depth == 0 && t.Kind == TokenKind.Variable)
				{
					int eq = tokens.FindIndex(i + 1, x => x.Kind != TokenKind.Space);
					if (eq >= 0 && tokens[eq].Text == "=")
					{
						targets.Add(t.Text);
						i = eq;
						continue;
					}
				}
				sql.Append(t.Text);
			}
			var last = new object[targets.Count];
			long rows = 0;
			Rows(TSql.Translate(new Statement { Tokens = TSql.Lex(sql.ToString()) }, ServerValue), (stmt, count) =>
			{
				rows++;
				for (int i = 0; i < targets.Count && i < count; i++) last[i] = Sqlite.ColumnValue(stmt, i);
			});
			if (rows > 0) for (int i = 0; i < targets.Count; i++) Assign(targets[i], last[i]);
			lastRowCount = rows;
		}

		void Query(TokenWriter reply, string sql, byte done, bool dml)
		{
			sql = Catalog(sql);
			IntPtr stmt = Sqlite.Prepare(db, sql);
			var rows = new List<object[]>();
			string[] names, declTypes;
			try
			{
				foreach (var v in variables) Sqlite.Bind(stmt, v.Key, v.Value);
				int count = Sqlite.sqlite3_column_count(stmt);
				names = Enumerable.Range(0, count).Select(i => Sqlite.ColumnName(stmt, i)).ToArray();
				List<string> casts = TSql.CastTypes(sql);
				declTypes = Enumerable.Range(0, count).Select(i => Sqlite.ColumnDeclType(stmt, i) ?? (casts.Count == count ? casts[i] : null)).ToArray();
				int rc;
				while ((rc = Sqlite.sqlite3_step(stmt)) == Sqlite.ROW)
				{
					rows.Add(Enumerable.Range(0, count).Select(i => Sqlite.ColumnValue(stmt, i)).ToArray());
				}
				if (rc != Sqlite.DONE) throw new SqliteException(Sqlite.ErrorMessage(db));
			}
			finally
			{
				Sqlite.sqlite3_finalize(stmt);
			}
			ushort status = noCount ? TokenWriter.DoneMore : (ushort)(TokenWriter.DoneMore | TokenWriter.DoneCount);
			if (names.Length > 0)
			{
				// Only DML and SELECT @v = ... set @@ROWCOUNT here, so after a SELECT that returns
				// rows it keeps its old value. SQL Server sets it to the number of rows returned.
				WriteResult(reply, names.Select((n, i) => Column.Choose(n, declTypes[i], rows, i)).ToArray(), rows, status);
			}
			else if (dml)
			{
				lastRowCount = Sqlite.sqlite3_changes(db);
				reply.Done(done, status, lastRowCount);
			}
			else
			{
				reply.Done(done, TokenWriter.DoneMore, 0);
			}
			// Only a query that gets this far sets @@ERROR back to 0. SQL Server resets it after
			// every statement, so here a failure is still seen after a SET, DECLARE or PRINT that
			// follows it.
			lastError = 0;
		}

		/// <summary>Points the catalog views that scripts query at tables computed from the data folder and the database file.</summary>
		string Catalog(string sql)
		{
			const string databases = @"(?i)(\bmaster\s*\.\s*\.?\s*)?\b(sys\s*\.\s*databases|(sys\s*\.\s*)?sysdatabases)\b";
			if (Regex.IsMatch(sql, databases))
			{
				Run("CREATE TEMP TABLE IF NOT EXISTS sys_databases(name NVARCHAR(128), database_id INT, create_date DATETIME, state_desc NVARCHAR(60))");
				Run("DELETE FROM temp.sys_databases");
				var names = new[] { "master" }.Concat(Directory.GetFiles(dataFolder, "*.db").Select(Path.GetFileNameWithoutExtension)
					.Where(n => !n.Equals("master", StringComparison.OrdinalIgnoreCase)).OrderBy(n => n, StringComparer.OrdinalIgnoreCase)).ToList();
				for (int i = 0; i < names.Count; i++)
				{
					IntPtr stmt = Sqlite.Prepare(db, "INSERT INTO temp.sys_databases VALUES (@name, @id, @created, 'ONLINE')");
					try
					{
						Sqlite.Bind(stmt, "@name", names[i]);
						Sqlite.Bind(stmt, "@id", i + 1);
						Sqlite.Bind(stmt, "@created", File.Exists(FileOf(names[i])) ? File.GetCreationTime(FileOf(names[i])) : DateTime.Now);
						Sqlite.sqlite3_step(stmt);
					}
					finally
					{
						Sqlite.sqlite3_finalize(stmt);
					}
				}
				// The compatibility view sysdatabases names the same columns dbid and crdate.
				sql = Regex.Replace(sql, databases, m => m.Value.EndsWith("sysdatabases", StringComparison.OrdinalIgnoreCase)
					? "(SELECT name, database_id AS dbid, create_date AS crdate FROM temp.sys_databases)" : "temp.sys_databases");
			}
			const string own = "type IN ('table','view') AND name NOT LIKE 'sqlite_%' AND name NOT LIKE 'standin_%'";
			const string tables = "SELECT name, rowid AS object_id, CASE type WHEN 'view' THEN 'V' ELSE 'U' END AS type, 1 AS schema_id FROM sqlite_master WHERE " + own;
			const string routines = "SELECT name, 1000000 + rowid AS object_id, type, 1 AS schema_id FROM standin_routines";
			sql = Regex.Replace(sql, @"(?i)\bINFORMATION_SCHEMA\s*\.\s*TABLES\b",
				"(SELECT '" + database.Replace("'", "''") + "' AS TABLE_CATALOG, 'dbo' AS TABLE_SCHEMA, name AS TABLE_NAME, CASE type WHEN 'view' THEN 'VIEW' ELSE 'BASE TABLE' END AS TABLE_TYPE FROM sqlite_master WHERE " + own + ")");
			sql = Regex.Replace(sql, @"(?i)\bsys\s*\.\s*tables\b", "(" + tables + ")");
			sql = Regex.Replace(sql, @"(?i)\bsys\s*\.\s*objects\b", "(" + tables + " UNION ALL " + routines + ")");
			sql = Regex.Replace(sql, @"(?i)\b(sys\s*\.\s*)?sysobjects\b", "(SELECT name, object_id AS id, type AS xtype, type FROM (" + tables + " UNION ALL " + routines + "))");
			sql = Regex.Replace(sql, @"(?i)\bsys\s*\.\s*procedures\b", "(" + routines + " WHERE type = 'P')");
			return sql;
		}

		static string Literal(object value) => value == null ? "NULL" : value is string s ? "'" + s.Replace("'", "''") + "'" : Convert.ToString(value, CultureInfo.InvariantCulture);

		string ServerValue(string name)
		{
			switch (name)
			{
			case "@@VERSION": return Literal($"SQL Server stand-in {Version} on SQLite ({Environment.OSVersion})");
			case "@@SPID": return Literal(spid);
			case "@@SERVERNAME": return Literal(ServerName);
			case "@@ROWCOUNT": return Literal(lastRowCount);
			case "@@ERROR": return Literal(lastError);
			case "@@IDENTITY": return "last_insert_rowid()";
			case "@@DBTS": return "(SELECT value FROM standin_dbts)";
			case "@@TRANCOUNT": return inTransaction ? "1" : "0";
			case "@@LANGUAGE": return Literal("us_english");
			case "DB_NAME()": return Literal(database);
			case "SUSER_SNAME()": case "SUSER_NAME()": case "USER_NAME()": return Literal(login);
			case "HOST_NAME()": return Literal(host);
			case "APP_NAME()": return Literal(app);
			}
			Match property = Regex.Match(name, @"^SERVERPROPERTY\((.*)\)$");
			switch (property.Success ? property.Groups[1].Value.Trim().ToLowerInvariant() : "")
			{
			case "servername": case "machinename": case "computernamephysicalnetbios": return Literal(ServerName);
			case "productversion": return Literal(Version);
			case "productlevel": return Literal("RTM");
			case "edition": return Literal("Developer Edition (64-bit)");
			case "engineedition": return "3";
			case "collation": return Literal("SQL_Latin1_General_CP1_CI_AS");
			}
			return "NULL";
		}
	}

	internal class StatementException : Exception
	{
		public readonly int Number;
		public readonly byte State, Severity;

		public StatementException(int number, string message, byte state = 1, byte severity = 16) : base(message)
		{
			Number = number;
			State = state;
			Severity = severity;
		}
	}
}
