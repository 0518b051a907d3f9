/*
 * Top-level stored container whose only valid children are Environment objects. Its Name comes
 * from the backing store's display name when a store is set, falling back to the base name.
 * ShouldSerializeName returns false, which keeps the name out of serialized output. CreateInstance
 * supplies a new StoredEnvironments to the base class.
 */
using System;
using System.Xml.Serialization;
using PeltaVik.Stores;

namespace PeltaVik.Containers 
{
    [Serializable]
    [XmlSerializerAssembly("PeltaVik.Containers.XmlSerializers")]
    public class StoredEnvironments : StoredObjectBase
    {
        #region Members
        /// <summary>
        /// One shared static array; GetValidChildTypes returns this same instance on every call.
        /// </summary>
        private static readonly Type[] ValidChildTypes = new Type[]{typeof(Environment)};
        #endregion

        #region Property Overrides
        public override string Name
        {
            get
            {
                string name = Store?.DisplayName;
                return name ?? base.Name;
            }
            set
            {
                base.Name = value;
            }
        }
        #endregion

        #region Method Overrides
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
            return new StoredEnvironments();
        }
        #endregion
    }
}
