/*
 * Loads the registered-server tree, then walks it recursively so that every registered server
 * group, at any depth, also has its dynamic items loaded. Load must be called before Items is
 * read; the autosave code builds its server snapshot from the result.
 */
using System;
using System.Xml.Serialization;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using PeltaVik.ObjectBrowser;
using System.Runtime.Serialization;
using PeltaVik.ObjectBrowser.MsSql;
namespace PeltaVik.Combine.Autosave
{
	[Serializable]
	[XmlSerializerAssembly("PeltaVik.Combine.XmlSerializers")]
    [TypeConverter(typeof(PeltaVik.ComponentModel.ObjectBaseConverter))]
	public class RegisteredServersLoader : RegisteredServersBase
	{

		public RegisteredServersLoader()
		{

		}

        #region ISerializable Members
        /// <summary>
        /// Special serialization constructor required by <see cref="ISerializable"/> interface.
        /// </summary>
        /// <param name="info">Serialization data.</param>
        /// <param name="context">Source and destination of the serialization.</param>
        protected RegisteredServersLoader(SerializationInfo info, StreamingContext context)
        {
        }
        #endregion

		public void Load()
		{
			InternalLoadDynamicItems();
            // InternalLoadDynamicItems fills only the top level, so nested groups are expanded
            // here.
            loadSubItems(Items);
			
		}
        private void loadSubItems(ObjectBaseCollection items)
        {

            foreach (ObjectBase item in items)
            {
                // Only these two group types are expanded and recursed into; other items, such as
                // servers, are left as they are.
                if (item is PeltaVik.ObjectBrowser.MsSql.RegisteredServerGroup || item is PeltaVik.ObjectBrowser.MsSql.RegisteredServerGroup2005)
                {
                    item.LoadDynamicItems();
                    this.loadSubItems(item.Items);
                }


            }
        }
	}
}
