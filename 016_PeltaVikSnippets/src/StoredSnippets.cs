/*
 * Acts as the top object a snippet store loads and saves, and its children may only be root
 * folders. Its name follows the owning store's display name when there is one, falling back to the
 * base name otherwise.
 */
using System;
using PeltaVik;
using PeltaVik.Configuration;
using System.Xml.Serialization;
using PeltaVik.Stores;

namespace PeltaVik.Snippets
{
    [Serializable]
    [XmlSerializerAssembly("PeltaVik.Snippets.XmlSerializers")]
    public class StoredSnippets : StoredObjectBase
    {
        static readonly Type[] ValidChildTypes = new Type[]{
                typeof( SnippetRootFolder )
        };

        #region Name

        public override string Name
        {
            get
            {
                // Example: under the snippets file store this yields "My Snippets"; with no store,
                // or a null display name, the base name applies.
                return Store?.DisplayName ?? base.Name;
            }
            set
            {
                base.Name = value;
            }
        }
        #endregion

        #region GetValidChildTypes
        /// <summary>
        /// Returns the valid <see cref="ObjectBase"/> child types of this instance.
        /// </summary>
        /// <returns><see cref="ObjectBase"/></returns>
        public override Type[] GetValidChildTypes()
        {
            return ValidChildTypes;
        }
        #endregion
    }
}
