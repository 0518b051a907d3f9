using System;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;

using PeltaVik.UI.Editor.MsSql.IntelliPrompt.MetaData;

namespace PeltaVik.UI.Editor.MsSql.v2000.IntelliPrompt.MetaData
{
	/// <summary>
	/// IntelliPrompt metadata of SQL Server 2000 (built-in functions, system variables and member
	/// list files), read once from the embedded resource IntelliPrompt.xml under ResourcePath.
	/// </summary>
	[Serializable]
	[XmlRoot("MsSqlIntelliPrompt")]
	[XmlSerializerAssembly("PeltaVik.UI.Editor.XmlSerializers")]
	public class MsSql2000IntelliPrompt : MsSqlIntelliPrompt
	{
		private static readonly object instanceLock = new object();
		private static MsSql2000IntelliPrompt instance;

		public MsSql2000IntelliPrompt()
		{
			// Required for serialization
		}

		public static MsSql2000IntelliPrompt Instance
		{
			get
			{
				lock (instanceLock)
				{
					if (null == instance)
						instance = Load();
					return instance;
				}
			}
		}

		public override string ResourcePath
		{
			get { return "PeltaVik.UI.Editor.Data.MsSql.v2000"; }
		}

		private static MsSql2000IntelliPrompt Load()
		{
			using (Stream stream = typeof(MsSql2000IntelliPrompt).Assembly.GetManifestResourceStream(new MsSql2000IntelliPrompt().ResourcePath + ".IntelliPrompt.xml"))
			{
				XmlSerializer serializer = new XmlSerializer(typeof(MsSql2000IntelliPrompt));
				return (MsSql2000IntelliPrompt)serializer.Deserialize(stream);
			}
		}
	}
}
