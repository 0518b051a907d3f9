using System;
using System.Linq;
using ActiproSoftware.SyntaxEditor;
using PeltaVik.UI.Editor.IntelliPrompt;
using PeltaVik.UI.Editor.MsSql.IntelliPrompt.Contexts;
using PeltaVik.UI.Editor.MsSql.v2000;
using PeltaVik.UI.Editor.MsSql.v2000.IntelliPrompt;
using PeltaVik.UI.Editor.MsSql.v2000.IntelliPrompt.MetaData;
using Xunit;

namespace PeltaVik.Tests.UIEditor
{
	/// <summary>
	/// The answers of the T-SQL parser that IntelliPrompt shows, from a parser made as the SQL 2000 edit manager makes it.
	/// Positions are (line, column), one-based, as the editor hands them over.
	/// </summary>
	[Collection("Windows Forms")]
	public class SqlParserTests
	{
		private class EditManager : MsSql2000EditManager
		{
			public SqlParser Parse(string text)
			{
				BaseParser parser = this.CreateParser(text);
				parser.Parse();
				return (SqlParser)parser;
			}
		}

		public SqlParserTests()
		{
			TestHost.Ensure();
		}

		private static SqlParser Parse(string text)
		{
			return new EditManager().Parse(text);
		}

		private static string[] Texts(BaseMemberListData data)
		{
			return data.Items.Select(item => item.Text).ToArray();
		}

		private static CharacterPosition At(int line, int column)
		{
			return new CharacterPosition(line, column);
		}

		[Fact]
		public void SyntaxLanguageLoadsFromItsResource()
		{
			Document document = new Document();
			document.Language = MsSql2000EditManager.SyntaxLanguage;
			document.Text = "select @x, @@rowcount -- note\n";

			Assert.IsType<MsSql2000SyntaxLanguage>(document.Language);
			Assert.Equal(new[] { "KeywordToken", "WhitespaceToken", "VariableToken", "CommaToken", "WhitespaceToken", "SystemVariableToken", "WhitespaceToken", "CommentStartToken", "CommentDefaultToken", "CommentEndToken", "DocumentEndToken" },
				document.Tokens.Select(token => token.Key).ToArray());
		}

		[Fact]
		public void VariablesAreThoseDeclaredBeforeThePositionInItsBatch()
		{
			string script =
				"DECLARE @a int, @b varchar(10)\n" +
				"SELECT @a = 1\n" +
				"DECLARE @t TABLE (id int, name varchar(20))\n" +
				"GO\n" +
				"DECLARE @c datetime\n" +
				"SELECT @c\n" +
				"DECLARE @";
			SqlParser parser = Parse(script);

			Assert.Equal(new[] { "@a", "@b" }, Texts(parser.GetMemberListVariableData(At(2, 8), true, false)));
			Assert.Equal(new[] { "@a", "@b", "@t" }, Texts(parser.GetMemberListVariableData(At(3, 44), true, false)));
			Assert.Equal(new[] { "@c" }, Texts(parser.GetMemberListVariableData(At(6, 8), true, false)));
			Assert.Equal(new[] { "@c" }, Texts(parser.GetMemberListVariableData(At(7, 10), true, false)));
		}

		[Fact]
		public void ProcedureParametersAreVariablesOfItsBody()
		{
			SqlParser parser = Parse("CREATE PROCEDURE dbo.p @id int, @name varchar(20) OUTPUT\nAS\nSELECT \n");

			Assert.Equal(new[] { "@id", "@name" }, Texts(parser.GetMemberListVariableData(At(3, 8), true, false)));
			Assert.Equal("@name varchar(20)", parser.GetVariableToolTip("@NAME", At(3, 8)));
			Assert.Equal(string.Empty, parser.GetVariableToolTip("@other", At(3, 8)));
		}

		[Fact]
		public void SystemVariablesComeFromTheMetadata()
		{
			string[] texts = Texts(Parse("SELECT @@").GetMemberListVariableData(At(1, 8), false, true));

			Assert.Contains("@@ROWCOUNT", texts);
			Assert.Equal(MsSql2000IntelliPrompt.Instance.SqlSystemVariables.Count, texts.Length);
		}

		[Fact]
		public void TempTablesAreThoseCreatedBeforeThePositionInAnyBatch()
		{
			string script =
				"CREATE TABLE #one (id int)\n" +
				"GO\n" +
				"SELECT * INTO ##two FROM #one\n" +
				"SELECT * FROM #\n" +
				"CREATE TABLE #three (id int)\n" +
				"CREATE TABLE #";
			SqlParser parser = Parse(script);

			Assert.Equal(new[] { "#one" }, Texts(parser.GetMemberListTempTableData(At(3, 1))));
			Assert.Equal(new[] { "#one", "##two" }, Texts(parser.GetMemberListTempTableData(At(4, 16))));
			Assert.Equal(new[] { "#one", "##two", "#three" }, Texts(parser.GetMemberListTempTableData(At(6, 15))));
		}

		[Fact]
		public void FunctionCallAtThePositionGivesNameAndParameterIndex()
		{
			//                       1         2         3
			//              123456789012345678901234567890123456
			SqlParser parser = Parse("SELECT SUBSTRING(name, LEN(x), 3) FROM t");

			FunctionContext call = parser.FindFunctionContext(At(1, 19));
			Assert.Equal("SUBSTRING", call.Name);
			Assert.Equal(0, call.GetParameterIndex(At(1, 19)));
			Assert.Equal(2, call.GetParameterIndex(At(1, 33)));

			FunctionContext inner = call.FindFirstContext<FunctionContext>(At(1, 28), true);
			Assert.Equal("LEN", inner.Name);
			Assert.Equal(At(1, 30), inner.CharacterRange.EndPosition);

			Assert.Null(parser.FindFunctionContext(At(1, 36)));
		}

		[Fact]
		public void UnclosedFunctionCallRunsToTheCaret()
		{
			SqlParser parser = Parse("SELECT DATEADD(day, ");

			FunctionContext call = parser.FindFunctionContext(At(1, 21));
			Assert.Equal("DATEADD", call.Name);
			Assert.Equal(1, call.GetParameterIndex(At(1, 21)));
			Assert.Contains("<b>number</b>", MsSql2000IntelliPrompt.Instance.FindBuiltinFunction(call.Name).GetParameterInfoText(1));
		}

		[Fact]
		public void ExecuteGivesTheProcedureNameAndParameterIndex()
		{
			SqlParser parser = Parse("EXEC @rc = srv.db.dbo.proc1 1, @x OUTPUT,\nSELECT 1");

			Assert.Null(parser.FindFunctionContext(At(1, 35)));
			ExecuteStoredProcExpressionContext exec = parser.FindExecuteStoredProcExpressionContext(At(1, 35));
			Assert.Equal("srv", exec.StoredProcedure.LinkedServer);
			Assert.Equal("db", exec.StoredProcedure.Database);
			Assert.Equal("dbo", exec.StoredProcedure.Owner);
			Assert.Equal("proc1", exec.StoredProcedure.Name);
			Assert.Equal(1, exec.GetParameterIndex(At(1, 35)));
			Assert.Equal(2, exec.GetParameterIndex(At(1, 43)));
			Assert.Null(parser.FindExecuteStoredProcExpressionContext(At(2, 3)));
		}

		[Fact]
		public void StatementsEndAtTheNextStatementOutsideParenthesesAndCase()
		{
			string script =
				"SELECT CASE WHEN 1 = 1 THEN 'a' ELSE 'b' END FROM t WHERE id IN (SELECT id FROM u)\n" +
				"DECLARE @late int";
			SqlParser parser = Parse(script);

			Assert.Empty(parser.Errors);
			Assert.Equal(2, parser.StartContext.FindContexts<StatementContext>().Count);
			Assert.Empty(Texts(parser.GetMemberListVariableData(At(1, 80), true, false)));
		}

		[Fact]
		public void DataTypesAreListedAfterADeclaredVariable()
		{
			BaseMemberListData data = Parse("DECLARE @a ").GetMemberListData(At(1, 12), null, string.Empty, false);

			Assert.Contains("varchar", Texts(data));
			Assert.Contains("datetime", Texts(data));
		}

		[Fact]
		public void AColumnNameBegunWithAQuoteAtTheEndLeavesTheTempTableListed()
		{
			SqlParser parser = Parse("CREATE TABLE #one (id int, \"");

			Assert.Equal(new[] { "#one" }, Texts(parser.GetMemberListTempTableData(At(1, 29))));
		}
	}
}
