using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace PeltaVik.UI.Editor.MsSql.IntelliPrompt.MetaData
{
	/// <summary>
	/// A fixed list of words (keywords, data types, option names) offered under one member list id.
	/// </summary>
	[Serializable]
	public class SqlMemberList
	{
		private List<string> items = new List<string>();

		[XmlAttribute]
		public int Id { get; set; }

		/// <summary>
		/// True when one of the words must follow, false when they may be left out.
		/// </summary>
		[XmlAttribute]
		public bool Required { get; set; }

		[XmlElement("Item")]
		public List<string> Items
		{
			get { return this.items; }
			set { this.items = value; }
		}
	}
}
