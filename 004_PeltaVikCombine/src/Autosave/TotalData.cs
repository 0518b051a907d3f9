/*
 * Serves as the root object of an autosave file: an item tree whose element types are declared on
 * Items, so XML serialization can write and read each listed subtype. Its displayed name comes
 * from the owning store when there is one, and the name itself is never serialized.
 */
using System;
using System.Xml.Serialization;
using PeltaVik.Containers;
using PeltaVik.ObjectBrowser;
using PeltaVik.ObjectBrowser.MsSql;
using PeltaVik.Stores;

namespace PeltaVik.Combine.Autosave
{
	[Serializable]
	[XmlSerializerAssembly("PeltaVik.Combine.XmlSerializers")]
	public class TotalData : StoredObjectBase
	{
        /// <summary>
        /// GetValidChildTypes returns this one shared array on every call, so callers get the same
        /// instance each time.
        /// </summary>
        private static readonly Type[] ValidChildTypes = new[] { typeof(PeltaVik.Containers.Environment), typeof(ObjectBase) };

		public TotalData ()
		{

		}

		/// <summary>
		/// Every subtype stored anywhere under Items must be listed here; otherwise XmlSerializer
		/// throws when it meets that type while writing or reading the tree.
		/// </summary>
		[XmlArrayItem(typeof(ObjectBase))]
		[XmlArrayItem(typeof(StoredObjectBase))]
		[XmlArrayItem(typeof(StoredEnvironments))]
		[XmlArrayItem(typeof(StoredRepositoryEnvironments))]
		[XmlArrayItem(typeof(SourceObjectBase))]
		[XmlArrayItem(typeof(CombineServers))]
		[XmlArrayItem(typeof(CombineServersLoader))]
		[XmlArrayItem(typeof(CombineGroup))]
		[XmlArrayItem(typeof(Folder))]
		[XmlArrayItem(typeof(Server))]
		[XmlArrayItem(typeof(RegisteredServersBase))]
		[XmlArrayItem(typeof(RegisteredServersLoader))]
		[XmlArrayItem(typeof(PeltaVik.Containers.Environment))]
		[XmlArrayItem(typeof(MsSqlDatabaseInfo))]
		[XmlArrayItem(typeof(Container))]
		[XmlArrayItem(typeof(DynamicContainer))]
		[XmlArrayItem(typeof(DynamicContainerReference))]
		[XmlArrayItem(typeof(DynamicContainerQuery))]
        [XmlArrayItem(typeof(CombineServerInfo))]
		public override ObjectBaseCollection Items
		{
			get
			{
				return base.Items;
			}
			set
			{
				base.Items = value;
			}
		}

		public override string Name
		{
			get
			{
				// When a store is attached, its DisplayName takes precedence over any name that
				// was assigned.
				if(this.Store != null)
					return this.Store.DisplayName;
				return base.Name;
			}
			set
			{
				base.Name = value;
			}
		}

		public override Type[] GetValidChildTypes()
		{
			return ValidChildTypes;
		}

        public override bool ShouldSerializeName()
        {
            return false;
        }

		protected override ObjectBase CreateInstance()
		{
			return new TotalData();
		}

        
	}
}
