using System;
using System.Xml.Serialization;
using PeltaVik.ObjectBrowser;
using System.Runtime.Serialization;

namespace PeltaVik.Combine.Autosave
{
	/// <summary>
	/// A combined-servers node that can load its dynamic items on demand so they can be copied into
	/// an autosave.
	/// </summary>
	[Serializable]
	[XmlSerializerAssembly("PeltaVik.Combine.XmlSerializers")]
    [System.ComponentModel.TypeConverter(typeof(PeltaVik.ComponentModel.ObjectBaseConverter))]
	public class CombineServersLoader : CombineServers
	{

		public CombineServersLoader()
		{

		}
        #region ISerializable Members
        /// <summary>
        /// Special serialization constructor required by <see cref="ISerializable"/> interface.
        /// </summary>
        /// <param name="info">Serialization data.</param>
        /// <param name="context">Source and destination of the serialization.</param>
        public CombineServersLoader(SerializationInfo info, StreamingContext context)
        {
        }
        #endregion
		public void Load()
		{
			InternalLoadDynamicItems();
		}
	}
}
