using System;
using System.Xml.Serialization;

namespace PeltaVik.UI.Editor.MsSql.IntelliPrompt.MetaData
{
	/// <summary>
	/// A system variable (@@NAME) of the server, as read from the IntelliPrompt metadata. Name is
	/// stored without the @@ prefix.
	/// </summary>
	[Serializable]
	public class SqlSystemVariable
	{
		[XmlAttribute]
		public string Name { get; set; } = string.Empty;

		[XmlIgnore]
		public string NameWithPrefix
		{
			get { return "@@" + this.Name; }
		}

		[XmlAttribute]
		public string ReturnType { get; set; } = string.Empty;

		[XmlElement]
		public string Description { get; set; } = string.Empty;

		[XmlIgnore]
		public string ToolTipText
		{
			get { return string.Format("{0} {1}<br/>{2}", this.ReturnType, this.NameWithPrefix, this.Description); }
		}
	}
}
