using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using antlr;

using PeltaVik.ObjectBrowser;
using PeltaVik.ObjectBrowser.MsSql;
using PeltaVik.Parsing;
using PeltaVik.UI.Editor.IntelliPrompt;
using PeltaVik.UI.Editor.MsSql.IntelliPrompt;
using PeltaVik.UI.Editor.MsSql.IntelliPrompt.Contexts;
using PeltaVik.UI.Editor.MsSql.IntelliPrompt.MetaData;
using PeltaVik.UI.Editor.MsSql.v2000.IntelliPrompt.MetaData;

namespace PeltaVik.UI.Editor.MsSql.v2000.IntelliPrompt
{
	/// <summary>
	/// Parser of T-SQL scripts for IntelliPrompt. It splits the script into batches (at GO) and
	/// statements, records the variables, parameters, table variables and temp tables declared,
	/// the function calls and EXEC calls with their arguments, and the member list markers after
	/// the keywords that a name of a database object follows. Other text is passed over.
	/// </summary>
	public class SqlParser : BaseParser
	{
		#region Fields

		/// <summary>
		/// Keywords that begin a statement; at parenthesis depth 0 one of them ends the statement
		/// before it.
		/// </summary>
		private static readonly HashSet<string> statementKeywords = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
		{
			"ALTER", "BEGIN", "BREAK", "CLOSE", "COMMIT", "CONTINUE", "CREATE", "DEALLOCATE", "DECLARE", "DELETE", "DENY", "DROP",
			"ELSE", "END", "EXEC", "EXECUTE", "FETCH", "GOTO", "GRANT", "IF", "INSERT", "OPEN", "PRINT", "RAISERROR", "RETURN",
			"REVOKE", "ROLLBACK", "SAVE", "SELECT", "SET", "TRUNCATE", "UPDATE", "USE", "WAITFOR", "WHILE"
		};

		/// <summary>
		/// Keywords that a parenthesis follows without making a function call.
		/// </summary>
		private static readonly HashSet<string> nonFunctionKeywords = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
		{
			"AND", "AS", "CHECK", "EXISTS", "FROM", "IN", "INTO", "JOIN", "KEY", "NOT", "ON", "OR", "OVER", "REFERENCES", "SELECT",
			"TABLE", "THEN", "UNIQUE", "VALUES", "WHEN", "WHERE", "ELSE", "RETURN", "IF", "WHILE", "EXEC", "EXECUTE", "PRINT", "BY"
		};

		/// <summary>
		/// Keywords after which the name of a table, view, table function, temp table or table
		/// variable follows.
		/// </summary>
		private static readonly HashSet<string> tableSourceKeywords = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
		{
			"FROM", "JOIN", "INTO", "UPDATE", "TABLE"
		};

		private readonly List<TableVariable> tempTables = new List<TableVariable>();

		#endregion

		#region Constructors

		public SqlParser(TokenBuffer tokenBuf) : base(tokenBuf, 2)
		{
		}

		#endregion

		#region Methods (IntelliPrompt)

		public FunctionContext FindFunctionContext(CharacterPosition position)
		{
			return this.StartContext.FindFirstContext<FunctionContext>(position, true);
		}

		public ExecuteStoredProcExpressionContext FindExecuteStoredProcExpressionContext(CharacterPosition position)
		{
			return this.StartContext.FindFirstContext<ExecuteStoredProcExpressionContext>(position, true);
		}

		/// <summary>
		/// The variables declared in the position's batch before the position (userVariables) and
		/// the server's system variables (systemVariables).
		/// </summary>
		public BaseMemberListData GetMemberListVariableData(CharacterPosition position, bool userVariables, bool systemVariables)
		{
			SqlMemberListData data = new SqlMemberListData();
			if (userVariables)
			{
				foreach (Variable variable in this.GetVariables(position))
					data.AddVariable(variable);
			}
			if (systemVariables)
			{
				foreach (SqlSystemVariable systemVariable in MsSql2000IntelliPrompt.Instance.SqlSystemVariables)
					data.AddVariable(systemVariable);
			}
			return data;
		}

		/// <summary>
		/// The temp tables created before the position, in any batch.
		/// </summary>
		public BaseMemberListData GetMemberListTempTableData(CharacterPosition position)
		{
			SqlMemberListData data = new SqlMemberListData();
			foreach (TableVariable tempTable in this.tempTables)
			{
				if (tempTable.Position < position)
					data.AddTable(tempTable.Name, string.Empty);
			}
			return data;
		}

		/// <summary>
		/// Name and data type of the variable declared last, in the position's batch, at or before
		/// the position; empty when there is none.
		/// </summary>
		public string GetVariableToolTip(string name, CharacterPosition position)
		{
			BatchContext batch = this.FindBatch(position);
			if (null == batch)
				return string.Empty;

			Variable variable = batch.Variables.LastOrDefault(v => v.Position <= position && string.Compare(v.Name, name, StringComparison.OrdinalIgnoreCase) == 0);
			if (null == variable)
				return string.Empty;

			return string.Format("{0} {1}", variable.Name, variable.DataTypeText);
		}

		protected override BaseMemberListData GenerateMemberListData(CharacterPosition caretPosition, SourceObjectBase intelliPromptProvider, string currentDatabase, bool allowDbConnection, BaseContext context, MemberListMarker marker)
		{
			SqlMemberListData data = new SqlMemberListData();

			Server server = allowDbConnection ? intelliPromptProvider as Server : null;
			Database database = (null != server && !string.IsNullOrEmpty(currentDatabase)) ? SqlMemberListData.FindDatabase(server, currentDatabase) : null;

			foreach (int memberList in marker.MemberLists)
			{
				switch (memberList)
				{
					case MemberLists.LinkedServers:
						data.AddLinkedServers(server);
						break;
					case MemberLists.Databases:
						data.AddDatabases(server);
						break;
					case MemberLists.Owners:
						if (null != database && 0 != database.Schemas.Count)
							data.AddSchemas(database);
						else
							data.AddUsers(database, true);
						break;
					case MemberLists.Tables:
						data.AddTables(database, null);
						break;
					case MemberLists.Views:
						data.AddViews(database, null);
						break;
					case MemberLists.Procedures:
						data.AddProcedures(database, null);
						break;
					case MemberLists.ScalarFunctions:
						data.AddFunctions(database, null, true, false);
						break;
					case MemberLists.TableFunctions:
						data.AddFunctions(database, null, false, true);
						break;
					case MemberLists.UserDefinedDataTypes:
						data.AddUserDefinedDataTypes(database, null);
						break;
					case MemberLists.TempTables:
						foreach (TableVariable tempTable in this.tempTables)
						{
							if (tempTable.Position < caretPosition)
								data.AddTable(tempTable.Name, string.Empty);
						}
						break;
					case MemberLists.VariablesTable:
						foreach (Variable variable in this.GetVariables(caretPosition))
						{
							if (variable is TableVariable)
								data.AddVariable(variable);
						}
						break;
					case MemberLists.SystemVariables:
						foreach (SqlSystemVariable systemVariable in MsSql2000IntelliPrompt.Instance.SqlSystemVariables)
							data.AddVariable(systemVariable);
						break;
					default:
						SqlMemberList sqlMemberList = MsSql2000IntelliPrompt.Instance.FindMemberList(memberList);
						if (null != sqlMemberList)
						{
							foreach (string item in sqlMemberList.Items)
								data.Items.Add(new SqlMemberListItem(item, sqlMemberList.Required ? BaseImageList.KeywordRequired : BaseImageList.KeywordOptional, string.Empty));
						}
						break;
				}
			}

			return data;
		}

		/// <summary>
		/// The variables of the position's batch declared before the position, in order.
		/// </summary>
		private IEnumerable<Variable> GetVariables(CharacterPosition position)
		{
			BatchContext batch = this.FindBatch(position);
			if (null == batch)
				return Enumerable.Empty<Variable>();
			return batch.Variables.Where(variable => variable.Position < position);
		}

		private BatchContext FindBatch(CharacterPosition position)
		{
			if (null == this.StartContext)
				return null;
			return this.StartContext.Items.OfType<BatchContext>().LastOrDefault(batch => batch.CharacterRange.Contains(position));
		}

		#endregion

		#region Methods (Grammar)

		/// <summary>
		/// script: batch (GO batch)*
		/// </summary>
		public void start()
		{
			this.StartContext = new BaseStartContext();
			this.StartContext.CharacterRange = new CharacterRange(new CharacterPosition(1, 1), CharacterPosition.MaxValue);
			this.PushContext(this.StartContext);

			do
			{
				BatchContext batch = new BatchContext();
				batch.CharacterRange = new CharacterRange(this.StartOf(this.LT(1)), CharacterPosition.MaxValue);
				this.PushContext(batch);

				while (Token.EOF_TYPE != this.LA(1) && !this.IsKeyword(1, "GO"))
					this.statement();

				this.PopContext(batch);
				if (this.IsKeyword(1, "GO"))
				{
					// The GO line belongs to the batch it ends.
					this.consume();
					batch.CharacterRange.EndPosition = this.EndOf(this.LastToken);
				}
				else
				{
					batch.CharacterRange.EndPosition = CharacterPosition.MaxValue;
				}
			}
			while (Token.EOF_TYPE != this.LA(1));

			this.PopContext(this.StartContext);
		}

		/// <summary>
		/// One statement, up to a semicolon, GO, the end, or the keyword of the next statement.
		/// </summary>
		private void statement()
		{
			if (SqlLexer.Semicolon == this.LA(1))
			{
				this.consume();
				return;
			}

			StatementContext statement = new StatementContext();
			statement.CharacterRange = new CharacterRange(this.StartOf(this.LT(1)), CharacterPosition.MaxValue);
			this.PushContext(statement);

			string keyword = this.KeywordText(1);
			if (SqlLexer.Identifier == this.LA(1))
				this.consume();

			switch (keyword)
			{
				case "DECLARE":
					this.InsertMemberListMarker(this.EndOf(this.LastToken), BaseMemberLists.None);
					this.declareList();
					break;
				case "CREATE":
				case "ALTER":
					this.createStatement(keyword);
					break;
				case "EXEC":
				case "EXECUTE":
					this.executeStatement();
					break;
				case "INSERT":
				case "DELETE":
					this.InsertMemberListMarker(this.EndOf(this.LastToken), MemberLists.SelectableDBObject);
					break;
				case "UPDATE":
					this.tableSource();
					break;
			}

			this.statementRest(keyword);

			if (SqlLexer.Semicolon == this.LA(1))
				this.consume();

			statement.CharacterRange.EndPosition = this.StartOf(this.LT(1));
			this.PopContext(statement);
		}

		/// <summary>
		/// The tokens up to the end of the statement begun by the keyword: calls, table sources and
		/// SELECT ... INTO #table are recorded, the rest passed over.
		/// </summary>
		private void statementRest(string keyword)
		{
			bool afterAs = false;
			int depth = 0;
			int caseDepth = 0;
			for (; ; )
			{
				if (this.EndsStatement(keyword, afterAs, depth + caseDepth))
					return;

				string text = this.KeywordText(1);
				if ("AS" == text)
					afterAs = true;

				if (this.IsCallStart())
				{
					this.functionCall();
				}
				else if (tableSourceKeywords.Contains(text))
				{
					this.consume();
					this.tableSource();
				}
				else
				{
					this.Nest(ref depth, ref caseDepth);
					this.consume();
				}
			}
		}

		/// <summary>
		/// Counts the parentheses and CASE ... END around the next token, which is about to be
		/// consumed.
		/// </summary>
		private void Nest(ref int depth, ref int caseDepth)
		{
			int type = this.LA(1);
			if (SqlLexer.LeftParen == type)
				depth++;
			else if (SqlLexer.RightParen == type && 0 < depth)
				depth--;
			else if (this.IsKeyword(1, "CASE"))
				caseDepth++;
			else if (this.IsKeyword(1, "END") && 0 < caseDepth)
				caseDepth--;
		}

		/// <summary>
		/// The statement ends at a semicolon, GO or the end, and, outside parentheses and CASE, at
		/// a statement keyword, except where the keyword goes on the statement: SELECT after
		/// INSERT, UNION, ALL, EXCEPT, INTERSECT or FOR; SET in an UPDATE; any keyword before AS in
		/// CREATE and ALTER, and in GRANT, DENY and REVOKE.
		/// </summary>
		private bool EndsStatement(string keyword, bool afterAs, int nesting)
		{
			int type = this.LA(1);
			if (Token.EOF_TYPE == type || SqlLexer.Semicolon == type || this.IsKeyword(1, "GO"))
				return true;
			if (0 < nesting)
				return false;

			string text = this.KeywordText(1);
			if (!statementKeywords.Contains(text))
				return false;

			if (("CREATE" == keyword || "ALTER" == keyword) && !afterAs)
				return false;
			if ("GRANT" == keyword || "DENY" == keyword || "REVOKE" == keyword)
				return false;
			if ("SELECT" == text)
			{
				string previous = this.LastKeyword();
				if ("INSERT" == keyword || "UNION" == previous || "ALL" == previous || "EXCEPT" == previous || "INTERSECT" == previous || "FOR" == previous)
					return false;
			}
			if ("SET" == text && "UPDATE" == keyword)
				return false;
			return true;
		}

		/// <summary>
		/// After FROM, JOIN, INTO, UPDATE, TABLE: the marker for a table source, then its name (a
		/// keyword is not taken for one); a temp table after INTO is created.
		/// </summary>
		private void tableSource()
		{
			string keyword = this.LastKeyword();
			this.InsertMemberListMarker(this.EndOf(this.LastToken), MemberLists.SelectableDBObject);

			if (SqlLexer.TempTable == this.LA(1) && "INTO" == keyword)
			{
				this.AddTempTable(this.LT(1));
				this.consume();
				this.InsertMemberListMarker(this.EndOf(this.LastToken), BaseMemberLists.None);
			}
			else if (this.IsNamePart(1) && !this.IsCallStart() && !nonFunctionKeywords.Contains(this.KeywordText(1)) && !statementKeywords.Contains(this.KeywordText(1)))
			{
				this.objectName();
				this.InsertMemberListMarker(this.EndOf(this.LastToken), BaseMemberLists.None);
			}
		}

		/// <summary>
		/// DECLARE @name [AS] type [= value], ...; @name TABLE (columns); @name CURSOR.
		/// </summary>
		private void declareList()
		{
			while (SqlLexer.Variable == this.LA(1))
			{
				this.variableDeclaration(true);
				if (SqlLexer.Comma != this.LA(1))
					return;
				this.consume();
			}
		}

		/// <summary>
		/// @name [AS] type: a variable of the current batch. The data types are offered after the
		/// name.
		/// </summary>
		private void variableDeclaration(bool allowTable)
		{
			IToken nameToken = this.LT(1);
			this.consume();
			this.InsertMemberListMarker(this.EndOf(nameToken), MemberLists.DataTypesAll);
			if (this.IsKeyword(1, "AS"))
				this.consume();

			Variable variable;
			if (allowTable && this.IsKeyword(1, "TABLE"))
			{
				this.consume();
				TableVariable tableVariable = new TableVariable();
				this.columnDefinitions(tableVariable);
				variable = tableVariable;
			}
			else
			{
				variable = new Variable();
				variable.DataTypeText = this.dataType();
			}
			this.InsertMemberListMarker(this.EndOf(this.LastToken), BaseMemberLists.None);

			variable.Name = nameToken.getText();
			variable.Position = this.StartOf(nameToken);
			// A lone @ being typed is no name yet.
			BatchContext batch = this.CurrentScope as BatchContext;
			if (null != batch && 1 < variable.Name.Length)
				batch.Variables.Add(variable);

			if (SqlLexer.EqualsSign == this.LA(1))
			{
				this.consume();
				this.expression();
			}
		}

		/// <summary>
		/// A data type, name[(length)], as written; empty when none follows.
		/// </summary>
		private string dataType()
		{
			if (!this.IsNamePart(1))
				return string.Empty;

			StringBuilder text = new StringBuilder(this.objectName());
			if (SqlLexer.LeftParen == this.LA(1))
				text.Append(this.parenthesized());
			return text.ToString();
		}

		/// <summary>
		/// ( column definition, ... ): the first name of each definition that is not a constraint is
		/// a column.
		/// </summary>
		private void columnDefinitions(TableVariable table)
		{
			if (SqlLexer.LeftParen != this.LA(1))
				return;
			this.consume();

			bool definitionStart = true;
			int depth = 0;
			while (Token.EOF_TYPE != this.LA(1) && !this.IsKeyword(1, "GO"))
			{
				int type = this.LA(1);
				if (SqlLexer.RightParen == type && 0 == depth)
				{
					this.consume();
					return;
				}

				if (definitionStart && 0 == depth && (SqlLexer.Identifier == type || SqlLexer.QuotedIdentifier == type))
				{
					string text = this.KeywordText(1);
					if ("CONSTRAINT" != text && "PRIMARY" != text && "UNIQUE" != text && "CHECK" != text && "FOREIGN" != text && "INDEX" != text)
						table.Columns.Add(SqlMemberListData.RemoveBrackets(this.LT(1).getText()));
				}

				definitionStart = false;
				if (SqlLexer.LeftParen == type)
					depth++;
				else if (SqlLexer.RightParen == type)
					depth--;
				else if (SqlLexer.Comma == type && 0 == depth)
					definitionStart = true;
				this.consume();
			}
		}

		/// <summary>
		/// CREATE TABLE #t (columns) creates a temp table; CREATE/ALTER PROC[EDURE] and FUNCTION
		/// declare their parameters (and a returned table variable) in the batch.
		/// </summary>
		private void createStatement(string keyword)
		{
			string objectType = this.KeywordText(1);
			if ("TABLE" == objectType)
			{
				this.consume();
				if (SqlLexer.TempTable == this.LA(1) && "CREATE" == keyword)
				{
					TableVariable tempTable = this.AddTempTable(this.LT(1));
					this.consume();
					this.columnDefinitions(tempTable);
				}
			}
			else if ("PROC" == objectType || "PROCEDURE" == objectType || "FUNCTION" == objectType)
			{
				this.consume();
				this.objectName();
				if (SqlLexer.Semicolon == this.LA(1) && SqlLexer.Number == this.LA(2))
				{
					this.consume();
					this.consume();
				}

				bool parenthesized = SqlLexer.LeftParen == this.LA(1);
				if (parenthesized)
					this.consume();
				while (SqlLexer.Variable == this.LA(1))
				{
					this.variableDeclaration(false);
					while (this.IsKeyword(1, "OUTPUT") || this.IsKeyword(1, "OUT") || this.IsKeyword(1, "VARYING") || this.IsKeyword(1, "READONLY"))
						this.consume();
					if (SqlLexer.Comma != this.LA(1))
						break;
					this.consume();
				}
				if (parenthesized && SqlLexer.RightParen == this.LA(1))
					this.consume();

				if (this.IsKeyword(1, "RETURNS") && SqlLexer.Variable == this.LA(2))
				{
					this.consume();
					this.variableDeclaration(true);
				}
			}
		}

		/// <summary>
		/// EXEC[UTE] [@status =] procedure arguments. EXEC (string) and EXEC @variable run text and
		/// are passed over.
		/// </summary>
		private void executeStatement()
		{
			IToken execToken = this.LastToken;
			this.InsertMemberListMarker(this.EndOf(execToken), MemberLists.FullyQualifiedProcedures);

			if (SqlLexer.Variable == this.LA(1) && SqlLexer.EqualsSign == this.LA(2))
			{
				this.consume();
				this.consume();
				this.InsertMemberListMarker(this.EndOf(this.LastToken), MemberLists.FullyQualifiedProcedures);
			}

			if (!this.IsNamePart(1))
				return;

			ExecuteStoredProcExpressionContext context = new ExecuteStoredProcExpressionContext();
			context.CharacterRange = new CharacterRange(this.StartOf(execToken), CharacterPosition.MaxValue);
			this.PushContext(context);

			context.StoredProcedure = this.ToDBObject(this.objectNameParts());
			this.InsertMemberListMarker(this.EndOf(this.LastToken), BaseMemberLists.None);

			int depth = 0;
			int caseDepth = 0;
			while (!this.EndsStatement("EXEC", true, depth + caseDepth))
			{
				if (this.IsCallStart())
				{
					this.functionCall();
					continue;
				}
				if (SqlLexer.Comma == this.LA(1) && 0 == depth)
					context.ArgumentSeparators.Add(this.StartOf(this.LT(1)));
				this.Nest(ref depth, ref caseDepth);
				this.consume();
			}

			context.CharacterRange.EndPosition = this.StartOf(this.LT(1));
			this.PopContext(context);
		}

		/// <summary>
		/// name ( arguments ): a function call, with the calls in its arguments inside it.
		/// </summary>
		private void functionCall()
		{
			FunctionContext context = new FunctionContext();
			context.CharacterRange = new CharacterRange(this.StartOf(this.LT(1)), CharacterPosition.MaxValue);
			this.PushContext(context);

			context.Name = this.objectName();
			this.consume();		// (

			int depth = 0;
			int caseDepth = 0;
			for (; ; )
			{
				int type = this.LA(1);
				if (Token.EOF_TYPE == type || SqlLexer.Semicolon == type || this.IsKeyword(1, "GO"))
				{
					// Not closed: the call runs up to the token that ends it.
					context.CharacterRange.EndPosition = this.StartOf(this.LT(1));
					break;
				}
				if (SqlLexer.RightParen == type && 0 == depth)
				{
					this.consume();
					context.CharacterRange.EndPosition = this.EndOf(this.LastToken);
					break;
				}

				if (this.IsCallStart())
				{
					this.functionCall();
					continue;
				}
				if (SqlLexer.Comma == type && 0 == depth)
					context.ArgumentSeparators.Add(this.StartOf(this.LT(1)));
				this.Nest(ref depth, ref caseDepth);
				this.consume();
			}

			this.PopContext(context);
		}

		/// <summary>
		/// An expression up to a comma or the end of the statement at depth 0; its calls are
		/// recorded.
		/// </summary>
		private void expression()
		{
			int depth = 0;
			int caseDepth = 0;
			while (!this.EndsStatement("DECLARE", true, depth + caseDepth))
			{
				if (0 == depth + caseDepth && (SqlLexer.Comma == this.LA(1) || SqlLexer.RightParen == this.LA(1)))
					return;
				if (this.IsCallStart())
				{
					this.functionCall();
					continue;
				}
				this.Nest(ref depth, ref caseDepth);
				this.consume();
			}
		}

		/// <summary>
		/// ( ... ) as written, with what it holds.
		/// </summary>
		private string parenthesized()
		{
			StringBuilder text = new StringBuilder();
			int depth = 0;
			do
			{
				int type = this.LA(1);
				if (Token.EOF_TYPE == type)
					break;
				if (SqlLexer.LeftParen == type)
					depth++;
				else if (SqlLexer.RightParen == type)
					depth--;
				text.Append(this.LT(1).getText());
				this.consume();
			}
			while (0 < depth);
			return text.ToString();
		}

		/// <summary>
		/// A name of one to four parts, as written (a.b.c).
		/// </summary>
		private string objectName()
		{
			return string.Join(".", this.objectNameParts());
		}

		private List<string> objectNameParts()
		{
			List<string> parts = new List<string>();
			parts.Add(this.LT(1).getText());
			this.consume();
			while (SqlLexer.Dot == this.LA(1))
			{
				this.consume();
				if (this.IsNamePart(1))
				{
					parts.Add(this.LT(1).getText());
					this.consume();
				}
				else
				{
					// a..b leaves the owner out
					parts.Add(string.Empty);
				}
			}
			return parts;
		}

		#endregion

		#region Methods (Helpers)

		private IToken LastToken
		{
			get { return (this.TokenBuffer as TokenBufferEx)?.LastConsumedToken; }
		}

		private TableVariable AddTempTable(IToken token)
		{
			TableVariable tempTable = new TableVariable();
			tempTable.Name = token.getText();
			tempTable.Position = this.StartOf(token);
			// A lone # or ## being typed is no name yet.
			if (0 < tempTable.Name.TrimStart('#').Length)
				this.tempTables.Add(tempTable);
			return tempTable;
		}

		/// <summary>
		/// The object is the last part; before it come owner, database and linked server.
		/// </summary>
		private DBObject ToDBObject(List<string> parts)
		{
			DBObject dbObject = new DBObject();
			int count = parts.Count;
			dbObject.Name = parts[count - 1];
			if (count > 1)
				dbObject.Owner = parts[count - 2];
			if (count > 2)
				dbObject.Database = parts[count - 3];
			if (count > 3)
				dbObject.LinkedServer = parts[count - 4];
			return dbObject;
		}

		private CharacterPosition StartOf(IToken token)
		{
			return new CharacterPosition(token);
		}

		private CharacterPosition EndOf(IToken token)
		{
			TokenEx tokenEx = token as TokenEx;
			if (null != tokenEx)
				return new CharacterPosition(tokenEx.EndLine, tokenEx.EndColumn);
			return new CharacterPosition(token, true);
		}

		/// <summary>
		/// A name followed by ( that is not a keyword, nor a table name after INSERT, INTO, TABLE or
		/// REFERENCES, nor a data type after AS.
		/// </summary>
		private bool IsCallStart()
		{
			if (!this.IsNamePart(1))
				return false;
			if (SqlLexer.Identifier == this.LA(1) && nonFunctionKeywords.Contains(this.LT(1).getText()))
				return false;
			string previous = this.LastKeyword();
			if ("INTO" == previous || "TABLE" == previous || "REFERENCES" == previous || "INSERT" == previous || "AS" == previous)
				return false;

			int i = 2;
			while (SqlLexer.Dot == this.LA(i) && this.IsNamePart(i + 1))
				i += 2;
			return SqlLexer.LeftParen == this.LA(i);
		}

		private bool IsNamePart(int i)
		{
			int type = this.LA(i);
			return SqlLexer.Identifier == type || SqlLexer.QuotedIdentifier == type;
		}

		private bool IsKeyword(int i, string keyword)
		{
			return SqlLexer.Identifier == this.LA(i) && string.Compare(this.LT(i).getText(), keyword, StringComparison.OrdinalIgnoreCase) == 0;
		}

		/// <summary>
		/// The upper-case text of the token at i when it is a plain word; empty otherwise.
		/// </summary>
		private string KeywordText(int i)
		{
			return SqlLexer.Identifier == this.LA(i) ? this.LT(i).getText().ToUpperInvariant() : string.Empty;
		}

		private string LastKeyword()
		{
			IToken last = this.LastToken;
			return (null != last && SqlLexer.Identifier == last.Type) ? last.getText().ToUpperInvariant() : string.Empty;
		}

		#endregion
	}
}
