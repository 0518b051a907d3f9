using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;

namespace PeltaVik.UI.Editor.MsSql.IntelliPrompt.MetaData
{
	/// <summary>
	/// A resource holding the member lists whose ids lie from FirstId to LastId; its lists are read
	/// when one of them is first asked for.
	/// </summary>
	[Serializable]
	public class SqlMemberListFile
	{
		private List<SqlMemberList> memberLists = new List<SqlMemberList>();

		[XmlAttribute]
		public string FileName { get; set; } = string.Empty;

		[XmlAttribute]
		public int FirstId { get; set; }

		[XmlAttribute]
		public int LastId { get; set; }

		[XmlIgnore]
		public bool IsLoaded { get; private set; }

		public bool Contains(int id)
		{
			return id >= this.FirstId && id <= this.LastId;
		}

		public SqlMemberList FindMemberList(int id)
		{
			return this.memberLists.FirstOrDefault(memberList => memberList.Id == id);
		}

		/// <summary>
		/// Reads the lists from the resource named resourcePath + "." + FileName. A missing
		/// resource leaves the file without lists; either way it counts as loaded.
		/// </summary>
		public void LoadResource(Assembly assembly, string resourcePath)
		{
			using (Stream stream = assembly.GetManifestResourceStream(resourcePath + "." + this.FileName))
			{
				if (null != stream)
				{
					XmlSerializer serializer = new XmlSerializer(typeof(List<SqlMemberList>), new XmlRootAttribute("MemberLists"));
					this.memberLists = (List<SqlMemberList>)serializer.Deserialize(stream);
				}
			}
			this.IsLoaded = true;
		}
	}
}
