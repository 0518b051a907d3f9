using System;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using log4net;
using PeltaVik.Diagnostics;

namespace PeltaVik.UI
{
	/// <summary>
	/// Puts a serializable object on the clipboard under its type's name, together with whether
	/// it was copied or cut, and reads it back as a copy.
	/// </summary>
	public class ClipboardEx
	{
		private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		/// <summary>
		/// The clipboard format that holds IsCopy beside the data.
		/// </summary>
		private const string IsCopyFormat = "PeltaVik.UI.ClipboardEx.IsCopy";

		private object data;
		private bool isCopy = true;

		/// <summary>
		/// The object on the clipboard.
		/// </summary>
		public object Data
		{
			get { return this.data; }
			set { this.data = value; }
		}

		/// <summary>
		/// True when the data was copied, false when it was cut.
		/// </summary>
		public bool IsCopy
		{
			get { return this.isCopy; }
			set { this.isCopy = value; }
		}

		/// <summary>
		/// Puts Data on the clipboard. Returns false when there is no data or it could not be
		/// serialized or stored.
		/// </summary>
		public bool SaveToClipboard()
		{
			if (null == this.data)
			{
				return false;
			}
			try
			{
				MemoryStream stream = new MemoryStream();
				new BinaryFormatter().Serialize(stream, this.data);

				DataObject dataObject = new DataObject();
				dataObject.SetData(this.data.GetType().FullName, stream.ToArray());
				dataObject.SetData(IsCopyFormat, this.isCopy.ToString());
				Clipboard.SetDataObject(dataObject, true);
				return true;
			}
			catch (Exception ex)
			{
				Lawg.Error(Log, ex);
				return false;
			}
		}

		/// <summary>
		/// Reads an object of dataType from the clipboard; null when the clipboard holds none.
		/// </summary>
		public static ClipboardEx LoadFromClipboard(Type dataType)
		{
			try
			{
				IDataObject dataObject = Clipboard.GetDataObject();
				if (null == dataObject || !dataObject.GetDataPresent(dataType.FullName))
				{
					return null;
				}
				byte[] bytes = dataObject.GetData(dataType.FullName) as byte[];
				if (null == bytes)
				{
					return null;
				}
				ClipboardEx clipboard = new ClipboardEx();
				clipboard.Data = new BinaryFormatter().Deserialize(new MemoryStream(bytes));
				string isCopy = dataObject.GetData(IsCopyFormat) as string;
				clipboard.IsCopy = (null == isCopy) || Boolean.Parse(isCopy);
				return clipboard;
			}
			catch (Exception ex)
			{
				Lawg.Error(Log, ex);
				return null;
			}
		}
	}
}
