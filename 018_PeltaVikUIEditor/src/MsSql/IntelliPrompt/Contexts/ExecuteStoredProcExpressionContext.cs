using System.Collections.Generic;
using System.Text;

using PeltaVik.ObjectBrowser.MsSql;
using PeltaVik.UI.Editor.IntelliPrompt;

namespace PeltaVik.UI.Editor.MsSql.IntelliPrompt.Contexts
{
	/// <summary>
	/// EXEC[UTE] procedure arguments: its range runs from EXEC to the start of the next statement.
	/// </summary>
	public class ExecuteStoredProcExpressionContext : CallContext
	{
		public DBObject StoredProcedure { get; set; } = new DBObject();

		/// <summary>
		/// The procedure's parameters, the one the position is in shown in bold; empty when the
		/// procedure is not found on the server.
		/// </summary>
		public string GetParameterInfoText(Server server, string currentDatabase, CharacterPosition position)
		{
			StoredProcedure storedProcedure = SqlMemberListData.FindStoredProcedure(server, currentDatabase, this.StoredProcedure);
			if (null == storedProcedure)
				return string.Empty;

			int parameterIndex = this.GetParameterIndex(position);
			StringBuilder text = new StringBuilder(storedProcedure.Name);
			IList<StoredProcedureParameter> parameters = storedProcedure.Parameters;
			if (null != parameters)
			{
				for (int i = 0; i < parameters.Count; i++)
				{
					text.Append(0 == i ? " " : ", ");
					string parameterText = parameters[i].Name + " " + parameters[i].FullDataType + (parameters[i].IsOutputParameter ? " OUTPUT" : string.Empty);
					if (i == parameterIndex)
						text.Append("<b>").Append(parameterText).Append("</b>");
					else
						text.Append(parameterText);
				}
			}
			return text.ToString();
		}
	}
}
