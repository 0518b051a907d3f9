using System;
using System.IO;
using System.Text;
using System.Xml.Serialization;

namespace PeltaVik.Xml.Serialization
{
	/// <summary>
	/// An XmlSerializer with helpers that write an object to and read it from a file or a string,
	/// calling the object's IXmlSerializerExCallback methods around the work.
	/// </summary>
	public class XmlSerializerEx : XmlSerializer
	{
		public XmlSerializerEx(Type type)
			: base(type)
		{
		}

		/// <summary>
		/// Reads an object of the given type from an XML file written in UTF-8.
		/// </summary>
		public static object Deserialize(string fileName, Type type)
		{
			return Deserialize(fileName, type, null);
		}

		/// <summary>
		/// Reads an object of the given type from an XML file; a null encoding reads UTF-8 or the
		/// encoding the file's byte order mark names.
		/// </summary>
		public static object Deserialize(string fileName, Type type, Encoding encoding)
		{
			using (StreamReader reader = new StreamReader(fileName, encoding ?? Encoding.UTF8, true))
			{
				return Deserialize(reader, type);
			}
		}

		/// <summary>
		/// Reads an object of the given type from an XML string. Where throwOnError is false, an
		/// error gives null.
		/// </summary>
		public static object DeserializeFromString(string text, Type type, bool throwOnError)
		{
			try
			{
				using (StringReader reader = new StringReader(text))
				{
					return Deserialize(reader, type);
				}
			}
			catch (Exception)
			{
				if (throwOnError)
				{
					throw;
				}
				return null;
			}
		}

		/// <summary>
		/// Writes the object to an XML file in UTF-8, as its own type.
		/// </summary>
		public static void Serialize(string fileName, object o)
		{
			Serialize(fileName, o, null, null);
		}

		/// <summary>
		/// Writes the object to an XML file in the given encoding (UTF-8 where null).
		/// </summary>
		public static void Serialize(string fileName, object o, Encoding encoding)
		{
			Serialize(fileName, o, null, encoding);
		}

		/// <summary>
		/// Writes the object to an XML file in UTF-8, as the given type.
		/// </summary>
		public static void Serialize(string fileName, object o, Type type)
		{
			Serialize(fileName, o, type, null);
		}

		/// <summary>
		/// Writes the object to an XML file as the given type (its own where null), in the given
		/// encoding (UTF-8 where null).
		/// </summary>
		public static void Serialize(string fileName, object o, Type type, Encoding encoding)
		{
			using (StreamWriter writer = new StreamWriter(fileName, false, encoding ?? Encoding.UTF8))
			{
				Serialize(writer, o, type);
			}
		}

		/// <summary>
		/// Writes the object to an XML string, as its own type.
		/// </summary>
		public static string SerializeToString(object o)
		{
			return SerializeToString(o, null);
		}

		/// <summary>
		/// Writes the object to an XML string, as the given type (its own where null).
		/// </summary>
		public static string SerializeToString(object o, Type type)
		{
			using (StringWriter writer = new StringWriter())
			{
				Serialize(writer, o, type);
				return writer.ToString();
			}
		}

		private static object Deserialize(TextReader reader, Type type)
		{
			XmlSerializerEx serializer = new XmlSerializerEx(type);
			object o = serializer.Deserialize(reader);

			IXmlSerializerExCallback callback = o as IXmlSerializerExCallback;
			if (null != callback)
			{
				callback.OnAfterXmlDeserialization(serializer);
			}
			return o;
		}

		private static void Serialize(TextWriter writer, object o, Type type)
		{
			XmlSerializerEx serializer = new XmlSerializerEx(type ?? o.GetType());
			IXmlSerializerExCallback callback = o as IXmlSerializerExCallback;
			if (null != callback)
			{
				callback.OnBeforeXmlSerialization(serializer);
			}
			try
			{
				serializer.Serialize(writer, o);
			}
			finally
			{
				if (null != callback)
				{
					callback.OnAfterXmlSerialization(serializer);
				}
			}
		}
	}
}
