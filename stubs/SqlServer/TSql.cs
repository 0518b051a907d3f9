// Stand-in for SQL Server (see Program.cs): splits a T-SQL batch into statements and translates the T-SQL that
// plain scripts use into SQLite's dialect.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace SqlServerStandIn
{
	internal enum TokenKind { Space, Comment, String, Bracket, Quoted, Word, Number, Variable, Symbol }

	internal class Token
	{
		public TokenKind Kind;
		public string Text;
		public int Line, Offset;
		public bool Is(string word) => Kind == TokenKind.Word && string.Equals(Text, word, StringComparison.OrdinalIgnoreCase);
		public string Name => Kind == TokenKind.Bracket || Kind == TokenKind.Quoted ? Text.Substring(1, Text.Length - 2) : Text;
		public override string ToString() => Text;
	}

	internal class Statement
	{
		public List<Token> Tokens = new List<Token>();
		public int Line => Tokens.Count > 0 ? Tokens[0].Line : 1;
		public Token this[int i] => i < Tokens.Count ? Tokens[i] : new Token { Kind = TokenKind.Symbol, Text = "" };
		public string Text(int from = 0) => string.Concat(Tokens.Skip(from).Select(t => t.Text));
	}

	internal static class TSql
	{
		static readonly string[] Starters = { "SELECT", "INSERT", "UPDATE", "DELETE", "CREATE", "DROP", "ALTER", "PRINT", "RAISERROR", "THROW",
			"SET", "USE", "DECLARE", "EXEC", "EXECUTE", "TRUNCATE", "BEGIN", "COMMIT", "ROLLBACK", "GO", "WITH", "IF", "ELSE", "END", "RETURN" };

		public static List<Token> Lex(string sql)
		{
			var tokens = new List<Token>();
			int i = 0, line = 1;
			while (i < sql.Length)
			{
				int start = i;
				char c = sql[i];
				TokenKind kind;
				if (char.IsWhiteSpace(c)) { while (i < sql.Length && char.IsWhiteSpace(sql[i])) i++; kind = TokenKind.Space; }
				else if (c == '-' && At(sql, i + 1) == '-') { while (i < sql.Length && sql[i] != '\n') i++; kind = TokenKind.Comment; }
				else if (c == '/' && At(sql, i + 1) == '*') { int end = sql.IndexOf("*/", i + 2); i = end < 0 ? sql.Length : end + 2; kind = TokenKind.Comment; }
				else if (c == '\'' || ((c == 'N' || c == 'n') && At(sql, i + 1) == '\''))
				{
					i = sql.IndexOf('\'', i) + 1;
					while (i < sql.Length) { if (sql[i] == '\'') { if (At(sql, i + 1) == '\'') i += 2; else { i++; break; } } else i++; }
					kind = TokenKind.String;
				}
				else if (c == '[') { int end = sql.IndexOf(']', i); i = end < 0 ? sql.Length : end + 1; kind = TokenKind.Bracket; }
				else if (c == '"') { int end = sql.IndexOf('"', i + 1); i = end < 0 ? sql.Length : end + 1; kind = TokenKind.Quoted; }
				else if (c == '@' || c == '#' || char.IsLetter(c) || c == '_')
				{
					i++;
					while (i < sql.Length && (char.IsLetterOrDigit(sql[i]) || sql[i] == '_' || sql[i] == '@' || sql[i] == '#' || sql[i] == '$')) i++;
					kind = c == '@' ? TokenKind.Variable : TokenKind.Word;
				}
				else if (char.IsDigit(c) || (c == '.' && char.IsDigit(At(sql, i + 1)))) { while (i < sql.Length && (char.IsLetterOrDigit(sql[i]) || sql[i] == '.')) i++; kind = TokenKind.Number; }
				else { i++; kind = TokenKind.Symbol; }
				string text = sql.Substring(start, i - start);
				tokens.Add(new Token { Kind = kind, Text = text, Line = line, Offset = start });
				line += text.Count(ch => ch == '\n');
			}
			return tokens;
		}

		static char At(string s, int i) => i < s.Length ? s[i] : '\0';

		/// <summary>Splits a batch at semicolons and where a statement keyword starts a new statement (IF, ELSE, BEGIN
		/// and END of blocks each stand alone; ELSE and END of a CASE stay in their statement).</summary>
		public static List<Statement> Split(string sql)
		{
			var statements = new List<Statement>();
			var current = new Statement();
			int depth = 0, cases = 0;
			Token previous = null;
			foreach (Token t in Lex(sql))
			{
				if (t.Kind == TokenKind.Space || t.Kind == TokenKind.Comment)
				{
					if (current.Tokens.Count > 0) current.Tokens.Add(t);
					continue;
				}
				if (t.Text == "(") depth++;
				if (t.Text == ")") depth--;
				if (t.Text == ";" && depth == 0)
				{
					Close(statements, ref current);
					previous = null;
					cases = 0;
					continue;
				}
				if (t.Is("CASE")) cases++;
				bool inCase = cases > 0 && (t.Is("ELSE") || t.Is("END"));
				if (inCase && t.Is("END")) cases--;
				if (depth == 0 && current.Tokens.Count > 0 && t.Kind == TokenKind.Word && Starters.Any(t.Is) && !inCase && !Continues(current, previous, t))
				{
					Close(statements, ref current);
					cases = 0;
				}
				current.Tokens.Add(t);
				previous = t;
			}
			Close(statements, ref current);
			return statements;
		}

		static void Close(List<Statement> statements, ref Statement current)
		{
			while (current.Tokens.Count > 0 && (current.Tokens[current.Tokens.Count - 1].Kind == TokenKind.Space || current.Tokens[current.Tokens.Count - 1].Kind == TokenKind.Comment))
			{
				current.Tokens.RemoveAt(current.Tokens.Count - 1);
			}
			if (current.Tokens.Count > 0) statements.Add(current);
			current = new Statement();
		}

		static bool Continues(Statement s, Token previous, Token t)
		{
			Token first = s.Tokens[0];
			bool Seen(string w) => s.Tokens.Skip(1).Any(x => x.Is(w));
			bool SeenOutside(string w)
			{
				int depth = 0;
				foreach (Token x in s.Tokens.Skip(1))
				{
					if (x.Text == "(") depth++;
					if (x.Text == ")") depth--;
					if (depth == 0 && x.Is(w)) return true;
				}
				return false;
			}
			if (previous != null && (previous.Is("UNION") || previous.Is("ALL") || previous.Is("EXCEPT") || previous.Is("INTERSECT") || previous.Is("AS") || previous.Is("FOR")))
				return true;
			if (previous != null && previous.Is("ON") && (t.Is("DELETE") || t.Is("UPDATE"))) return true;
			if (t.Is("IF") && first.Is("DROP") && previous != first) return true;
			if (t.Is("SELECT") && first.Is("INSERT") && !Seen("VALUES") && !Seen("SELECT")) return true;
			if (t.Is("SELECT") && first.Is("DECLARE") && previous != null && previous.Text == "=") return true;
			if (t.Is("SET") && first.Is("UPDATE") && !Seen("SET")) return true;
			// A common table expression's own SELECT stands in its parentheses; the statement it serves follows them.
			if (first.Is("WITH") && (t.Is("SELECT") || t.Is("INSERT") || t.Is("UPDATE") || t.Is("DELETE")) && !SeenOutside("SELECT") && !SeenOutside("INSERT") && !SeenOutside("UPDATE") && !SeenOutside("DELETE")) return true;
			if (first.Is("BEGIN") && s.Tokens.Count(x => x.Kind != TokenKind.Space && x.Kind != TokenKind.Comment) == 1 && (t.Is("TRAN") || t.Is("TRANSACTION"))) return true;
			if (t.Is("WITH") && (first.Is("RAISERROR") || first.Is("CREATE"))) return true;
			return false;
		}

		/// <summary>Rewrites a statement's T-SQL into SQLite's dialect; server values come from the session.</summary>
		public static string Translate(Statement statement, Func<string, string> serverValue)
		{
			List<Token> t = statement.Tokens.Where(x => x.Kind != TokenKind.Comment).ToList();
			var sb = new StringBuilder();
			// TOP's count by the depth of parentheses of its SELECT: LIMIT goes at the end of that SELECT.
			var limits = new Dictionary<int, string>();
			bool createTable = t.Count > 2 && t[0].Is("CREATE") && Next(t, 0) is int n1 && t[n1].Is("TABLE");
			bool tablePrimaryKey = createTable && HasTablePrimaryKey(t);
			int depth = 0;
			for (int i = 0; i < t.Count; i++)
			{
				Token k = t[i];
				if (k.Text == "(") depth++;
				if (k.Text == ")")
				{
					if (limits.TryGetValue(depth, out string inner)) sb.Append(" LIMIT ").Append(inner);
					limits.Remove(depth--);
				}
				int next = Next(t, i);
				Token nk = next < t.Count ? t[next] : null;
				if (k.Kind == TokenKind.String && (k.Text[0] == 'N' || k.Text[0] == 'n')) { sb.Append(k.Text.Substring(1)); continue; }
				if ((k.Is("dbo") || k.Text.Equals("[dbo]", StringComparison.OrdinalIgnoreCase)) && nk != null && nk.Text == ".") { i = next; continue; }
				if (k.Kind == TokenKind.Variable && k.Text.StartsWith("@@"))
				{
					sb.Append(serverValue(k.Text.ToUpperInvariant()));
					continue;
				}
				if (k.Kind == TokenKind.Word && nk != null && nk.Text == "(")
				{
					string fn = k.Text.ToUpperInvariant();
					int close = Close(t, next);
					string arg = string.Concat(t.Skip(next + 1).Take(close - next - 1).Select(x => x.Kind == TokenKind.String ? x.Text.TrimStart('N', 'n').Trim('\'') : x.Text)).Trim();
					switch (fn)
					{
					case "DB_NAME": case "SUSER_SNAME": case "SUSER_NAME": case "USER_NAME": case "SERVERPROPERTY": case "HOST_NAME": case "APP_NAME":
						sb.Append(serverValue(fn + "(" + arg + ")"));
						i = close;
						continue;
					// IDENT_CURRENT's table argument is ignored: it gives this connection's last
					// inserted rowid, not the table's latest identity from any session as in SQL
					// Server.
					case "SCOPE_IDENTITY": case "IDENT_CURRENT": sb.Append("last_insert_rowid()"); i = close; continue;
					case "OBJECTPROPERTY":
						int last = t.FindLastIndex(close, x => x.Text == ",");
						string property = arg.Substring(arg.LastIndexOf(',') + 1).Trim().ToUpperInvariant();
						string objectType = property == "ISUSERTABLE" ? "U" : property == "ISPROCEDURE" ? "P" : property == "ISVIEW" ? "V" : "FN";
						var id = new Statement { Tokens = t.Skip(next + 1).Take(last - next - 1).ToList() };
						sb.Append("(SELECT COUNT(*) FROM sys.objects WHERE object_id = (").Append(Translate(id, serverValue)).Append(") AND type = '").Append(objectType).Append("')");
						i = close;
						continue;
					case "OBJECT_ID":
						// Only the last part of the name counts, matched without case, so a schema
						// or database prefix never narrows the match as it does in SQL Server.
						string bare = arg.Split(',')[0].Split('.').Last().Trim().Trim('[', ']', '"');
						sb.Append("(SELECT object_id FROM sys.objects WHERE name = '").Append(bare.Replace("'", "''")).Append("' COLLATE NOCASE)");
						i = close;
						continue;
					case "HAS_PERMS_BY_NAME":
						// Every login holds every permission here: 1, or NULL for an object (class OBJECT) that does not exist.
						string[] perms = arg.Split(',');
						string securable = perms[0].Split('.').Last().Trim().Trim('[', ']', '"');
						if (perms.Length > 1 && perms[1].Trim().Equals("OBJECT", StringComparison.OrdinalIgnoreCase))
							sb.Append("(SELECT 1 FROM sys.objects WHERE name = '").Append(securable.Replace("'", "''")).Append("' COLLATE NOCASE)");
						else
							sb.Append("1");
						i = close;
						continue;
					case "GETDATE": case "SYSDATETIME": case "CURRENT_TIMESTAMP": sb.Append("strftime('%Y-%m-%d %H:%M:%f','now','localtime')"); i = close; continue;
					case "GETUTCDATE": sb.Append("strftime('%Y-%m-%d %H:%M:%f','now')"); i = close; continue;
					// SQLite's length counts trailing spaces, which SQL Server's LEN leaves out:
					// LEN('ab  ') is 2 there, 4 here.
					case "LEN": sb.Append("length"); continue;
					case "ISNULL": sb.Append("ifnull"); continue;
					case "CONVERT":
						int comma = t.FindIndex(next, x => x.Text == ",");
						int styleComma = t.FindIndex(comma + 1, x => x.Text == ",");
						// A style argument is dropped, so CONVERT(varchar, d, 112) comes out as a
						// plain CAST would, not in SQL Server's style 112.
						int end = styleComma >= 0 && styleComma < close ? styleComma : close;
						var type = new Statement { Tokens = t.Skip(next + 1).Take(comma - next - 1).ToList() };
						var expr = new Statement { Tokens = t.Skip(comma + 1).Take(end - comma - 1).ToList() };
						sb.Append("CAST(").Append(Translate(expr, serverValue)).Append(" AS ").Append(Translate(type, serverValue)).Append(")");
						i = close;
						continue;
					case "IDENTITY":
						if (createTable)
						{
							string before = sb.ToString().TrimEnd();
							sb.Length = 0;
							sb.Append(before.Substring(0, before.LastIndexOf(TypeWord(t, i).Text, StringComparison.Ordinal)));
							sb.Append(tablePrimaryKey ? "INTEGER" : "INTEGER PRIMARY KEY AUTOINCREMENT");
							i = close;
							if (!tablePrimaryKey) i = SkipInlinePrimaryKey(t, i);
							continue;
						}
						break;
					}
				}
				if (k.Is("TOP") && !limits.ContainsKey(depth) && nk != null)
				{
					Token count = nk;
					int last = next;
					if (count.Text == "(") { last = Close(t, next); count = t[Next(t, next)]; }
					limits[depth] = count.Text;
					i = last;
					continue;
				}
				if (k.Is("CLUSTERED") || k.Is("NONCLUSTERED")) continue;
				if (createTable && k.Text == "," && nk != null && nk.Text == ")") continue;
				if (createTable && k.Is("ON") && depth == 0 && nk != null && (nk.Is("PRIMARY") || nk.Text.Equals("[PRIMARY]", StringComparison.OrdinalIgnoreCase))) { i = next; continue; }
				if (k.Is("sysname")) { sb.Append("NVARCHAR(128)"); continue; }
				// The row's version comes from the table's triggers (Session.RowVersions); the default lets a NOT NULL
				// column take the row before they set it.
				if (createTable && (k.Is("ROWVERSION") || k.Is("TIMESTAMP"))) { sb.Append("BIGINT DEFAULT 0"); continue; }
				if (k.Is("MAX") && i > 0 && t[i - 1].Text == "(") { sb.Append("2147483647"); continue; }
				// Only a '+' next to a string literal becomes concatenation; two string columns
				// joined by '+' stay an addition here, unlike SQL Server.
				if (k.Text == "+" && (IsString(t, PrevIndex(t, i)) || IsString(t, next))) { sb.Append("||"); continue; }
				sb.Append(k.Text);
			}
			if (limits.TryGetValue(0, out string limit)) sb.Append(" LIMIT ").Append(limit);
			return sb.ToString();
		}

		/// <summary>For each item of a query's outer select list, the type it is CAST to (CONVERT is a CAST once
		/// translated), else null: SQL Server types such a result column so, where SQLite declares none.</summary>
		public static List<string> CastTypes(string sql)
		{
			List<Token> t = Lex(sql).Where(x => x.Kind != TokenKind.Space && x.Kind != TokenKind.Comment).ToList();
			var types = new List<string>();
			int depth = 0, start = t.Count > 0 && t[0].Is("SELECT") ? 1 : 0;
			for (int i = start; start > 0 && i <= t.Count; i++)
			{
				bool end = i == t.Count || (depth == 0 && (t[i].Is("FROM") || t[i].Is("WHERE") || t[i].Is("ORDER") || t[i].Is("GROUP") || t[i].Is("UNION") || t[i].Is("LIMIT")));
				if (end || (depth == 0 && t[i].Text == ","))
				{
					int close = start + 1 < t.Count && t[start].Is("CAST") && t[start + 1].Text == "(" ? Close(t, start + 1) : -1;
					int at = close < 0 ? -1 : t.FindLastIndex(close, close - start, x => x.Is("AS"));
					types.Add(at < 0 ? null : string.Join(" ", t.Skip(at + 1).Take(close - at - 1).Select(x => x.Text)));
					if (end) break;
					start = i + 1;
					continue;
				}
				if (t[i].Text == "(") depth++;
				if (t[i].Text == ")") depth--;
			}
			return types;
		}

		static bool IsString(List<Token> t, int i) => i >= 0 && i < t.Count && t[i].Kind == TokenKind.String;

		static int Next(List<Token> t, int i)
		{
			i++;
			while (i < t.Count && t[i].Kind == TokenKind.Space) i++;
			return i;
		}

		static int PrevIndex(List<Token> t, int i)
		{
			i--;
			while (i >= 0 && t[i].Kind == TokenKind.Space) i--;
			return i;
		}

		static int Close(List<Token> t, int open)
		{
			int depth = 0;
			for (int i = open; i < t.Count; i++)
			{
				if (t[i].Text == "(") depth++;
				if (t[i].Text == ")" && --depth == 0) return i;
			}
			return t.Count - 1;
		}

		static Token TypeWord(List<Token> t, int identity)
		{
			int i = PrevIndex(t, identity);
			if (t[i].Text == ")") { while (t[i].Text != "(") i--; i = PrevIndex(t, i); }
			return t[i];
		}

		static bool HasTablePrimaryKey(List<Token> t)
		{
			int depth = 0;
			for (int i = 0; i < t.Count; i++)
			{
				if (t[i].Text == "(") depth++;
				if (t[i].Text == ")") depth--;
				if (depth == 1 && t[i].Is("PRIMARY"))
				{
					int j = Next(t, Next(t, i));
					if (j < t.Count && (t[j].Is("CLUSTERED") || t[j].Is("NONCLUSTERED"))) j = Next(t, j);
					if (j < t.Count && t[j].Text == "(") return true;
				}
			}
			return false;
		}

		static int SkipInlinePrimaryKey(List<Token> t, int i)
		{
			int j = Next(t, i);
			while (j < t.Count && (t[j].Is("NOT") || t[j].Is("NULL") || t[j].Is("PRIMARY") || t[j].Is("KEY") || t[j].Is("CLUSTERED") || t[j].Is("NONCLUSTERED")))
			{
				if (t[j].Is("PRIMARY")) return Next(t, j);
				j = Next(t, j);
			}
			return i;
		}
	}
}
