using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;

namespace PeltaVik.UI.Editor.MsSql.IntelliPrompt.MetaData
{
	/// <summary>
	/// A built-in function of the server, as read from the IntelliPrompt metadata: its name, return
	/// type, parameters and description, shown as its tooltip and parameter hint.
	/// </summary>
	[Serializable]
	public class SqlBuiltinFunction
	{
		private List<string> parameters = new List<string>();

		[XmlAttribute]
		public string Name { get; set; } = string.Empty;

		/// <summary>
		/// Name the function is found by when it differs from the shown name; empty for the name.
		/// </summary>
		[XmlAttribute]
		public string LookupName { get; set; } = string.Empty;

		[XmlIgnore]
		public string LookupNameResolved
		{
			get { return string.IsNullOrEmpty(this.LookupName) ? this.Name : this.LookupName; }
		}

		[XmlAttribute]
		public string ReturnType { get; set; } = string.Empty;

		[XmlElement]
		public string Description { get; set; } = string.Empty;

		[XmlElement("Parameter")]
		public List<string> Parameters
		{
			get { return this.parameters; }
			set { this.parameters = value; }
		}

		[XmlIgnore]
		public string ToolTipText
		{
			get { return this.GetParameterInfoText(-1); }
		}

		/// <summary>
		/// Signature with the parameter at the index in bold (none for an index outside the list),
		/// then the description on its own line.
		/// </summary>
		public string GetParameterInfoText(int parameterIndex)
		{
			StringBuilder text = new StringBuilder();
			text.Append(this.ReturnType).Append(' ').Append(this.Name).Append('(');
			for (int i = 0; i < this.Parameters.Count; i++)
			{
				if (0 != i)
					text.Append(", ");
				if (i == parameterIndex)
					text.Append("<b>").Append(this.Parameters[i]).Append("</b>");
				else
					text.Append(this.Parameters[i]);
			}
			text.Append(')');
			if (!string.IsNullOrEmpty(this.Description))
				text.Append("<br/>").Append(this.Description);
			return text.ToString();
		}
	}
}
