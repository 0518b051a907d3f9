/*
 * Models a tree of SQL collations read from XML. SqlCollations holds the top-level categories, and
 * each SqlCollationCategory has a name, nested categories and SqlCollation items. Load
 * deserializes the tree from an XML resource embedded in the executing assembly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;

namespace PeltaVik.Data.SqlClient
{
    [Serializable()]
    [XmlSerializerAssembly("PeltaVik.XmlSerializers")]
    public class SqlCollationCategory
    {
        private string name;
        /// <summary>
        /// Both lists start empty, so a category with no children still has usable collections. The
        /// setters can replace them with other lists, including null.
        /// </summary>
        private List<SqlCollationCategory> categories = new List<SqlCollationCategory>();
        private List<SqlCollation> items = new List<SqlCollation>();

        public List<SqlCollationCategory> Categories
        {
            get 
            { 
                return this.categories; 
            }
            set 
            { 
                this.categories = value; 
            }
        }
        public List<SqlCollation> Items
        {
            get 
            { 
                return this.items; 
            }
            set 
            { 
                this.items = value; 
            }
        }
        public string Name
        {
            get 
            { 
                return this.name; 
            }
            set 
            { 
                this.name = value; 
            }
        }
    }

    [Serializable()]
    [XmlSerializerAssembly("PeltaVik.XmlSerializers")]
    public class SqlCollations
    {
        private List<SqlCollationCategory> categories = new List<SqlCollationCategory>();

        /// <summary>
        /// Returns the collection of <b>SqlCollationCategory</b> objects.
        /// </summary>
        public List<SqlCollationCategory> Categories
        {
            get 
            { 
                return this.categories; 
            }
            set 
            { 
                this.categories = value; 
            }
        }

        /// <summary>
        /// Protected, so code outside this type and its subclasses can get instances only through
        /// Load.
        /// </summary>
        protected SqlCollations()
        {
        }
        
        #region Public Methods

        /// <summary>
        /// Each call reads and parses the resource again and returns a new object. Nothing is
        /// cached.
        /// </summary>
        public static SqlCollations Load()
        {
            return LoadResource(@"PeltaVik.Data.SqlClient.SqlCollations.xml");
        }

        #endregion

        #region Private Methods Methods

        /// <summary>
        /// Tries to load a collection from the embedded resources within the current assembly.
        /// </summary>
        /// <param name="resourceName">
        /// Full path to the embedded resources.
        /// </param>
        private static SqlCollations LoadResource(string resourceName)
        {
            Stream stream = null;
            SqlCollations collations;

            try
            {
                Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
                stream = assembly.GetManifestResourceStream(resourceName);

                PeltaVik.Xml.Serialization.XmlSerializerEx xmlSerializer = new PeltaVik.Xml.Serialization.XmlSerializerEx(typeof(SqlCollations));
                // Yields null if the deserialized root is not a SqlCollations.
                collations = xmlSerializer.Deserialize(stream) as SqlCollations;
            }
            finally
            {
                // Runs whether or not deserialization throws, so the resource stream is closed
                // once it has been opened.
                if (stream != null)
                    stream.Close();
            }

            return collations;
        }

        #endregion
    }
}
