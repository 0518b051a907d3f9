/*
 * Holds one editable SQL query text for a child object with a fixed name, starting from a
 * commented template. Changing the text raises TextChanged, marks the object modified and asks the
 * parent to store itself. Reset, ShouldSerialize, copying and binary serialization all treat the
 * template as the default value. The text is written and read under one serialization key, so
 * GetObjectData and the serialization constructor must stay in step.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Design;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Xml.Serialization;
using PeltaVik.ComponentModel;
using PeltaVik.Design;
using PeltaVik.IO;

namespace PeltaVik.Containers
{
    [Serializable]
    [SuppressMessage("Microsoft.Design", "CA1033:InterfaceMethodsShouldBeCallableByChildTypes")]
    [TypeConverter(typeof(ObjectBaseConverter))]
    [DescriptionAttribute("Dynamic Container Query")]
    [EditorAttribute(typeof(ObjectBaseEditor), typeof(UITypeEditor))]
    [XmlSerializerAssembly("PeltaVik.Containers.XmlSerializers")]
    public class DynamicContainerQuery : ObjectBase
    {
        #region Fields

        /// <summary>
        /// Starts as the template, so a new query counts as unchanged until it is edited;
        /// ShouldSerializeText compares against the same static value.
        /// </summary>
        string text = DefaultText;

        #endregion

        #region Constructors

        public DynamicContainerQuery()
        {
        }

        /// <summary>
        /// Rebuilds the text from the key that GetObjectData writes, after the base constructor has
        /// restored inherited state.
        /// </summary>
        protected DynamicContainerQuery(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            this.text = SerializableHelper.GetString(info, "DynamicContainerQuery+text", "a");
        }

        #endregion

        #region Events

        public delegate void TextChangedHandler(object sender, EventArgs e);

        /// <summary>
        /// The field is excluded from binary serialization, so handlers are not carried into a
        /// deserialized copy and must be attached again.
        /// </summary>
        [field: NonSerialized]
        public event TextChangedHandler TextChanged;

        #endregion

        #region Properties

        [MergableProperty(false)]
        [ParenthesizePropertyName(true)]
        [Description("Indicates the name used when displaying the object.")]
        [ReadOnly(true)]
        public override string Name
        {
            // The name is constant and the setter discards any value, so renames, copies and
            // deserialized names never change what is shown; AllowRename returns false as well.
            get
            {
                return "Query";
            }
            set
            {
                //INTENTIONALLY MADE A NO-OP!
            }
        }

        [Browsable(false)]
        [XmlIgnore]
        public override string DisplayName
        {
            get
            {
                return this.Name;
            }
        }

        [Browsable(false)]
        [XmlIgnore]
        public override bool AllowRename
        {
            get
            {
                return false;
            }
        }

        [ReadOnly(true)]
        public string Text
        {
            get
            {
                return this.text;
            }
            set
            {
                // Assigning the same string is ignored, so no event, Modified flag or store
                // request happens; for example, ResetText on an unchanged query does nothing.
                if (value != this.text)
                {
                    this.text = value;

                    this.OnTextChanged();

                    this.Modified = true;

                    // The query is stored through its parent's InsertUpdate, not on its own; a
                    // query without a parent only records the change locally.
                    if (null != this.Parent)
                    {
                        this.Parent.ExecuteRepositoryOperation(RepositoryOperation.InsertUpdate);
                    }
                }
            }
        }

        #endregion

        #region Methods

        public override bool Equals(object obj)
        {
            try
            {
                // The base comparison must pass first, then the text is compared by value; any
                // exception from either step yields false instead of escaping.
                if (base.Equals(obj))
                {
                    DynamicContainerQuery other = obj as DynamicContainerQuery;
                    if (null != other)
                    {
                        if (this.Text == other.Text)
                        {
                            return true;
                        }
                    }
                }
            }
            catch (Exception)
            {
                //BLANK
            }

            return false;
        }

        //To keep the compiler shut up
        public override int GetHashCode()
        {
            // Hashing ignores Text, which still keeps equal objects hashing alike, because Equals
            // returns true only after base.Equals does.
            return base.GetHashCode();
        }

        /// <summary>
        /// Empty list: a query accepts no child items.
        /// </summary>
        static readonly Type[] ValidChildTypes = new Type[] { };
        public override Type[] GetValidChildTypes()
        {
            return ValidChildTypes;
        }

        public override void InitializeFrom(ObjectBase source, bool deep, bool preserveKeys)
        {
            base.InitializeFrom(source, deep, preserveKeys);

            // The text is copied with Initializing set, and the flag is cleared in finally even
            // when the cast throws for a source of another type.
            this.Initializing = true;
            try
            {
                DynamicContainerQuery sourceObject = (DynamicContainerQuery)source;

                this.Text = sourceObject.Text;
            }
            finally
            {
                this.Initializing = false;
            }
        }

        public override bool IsDuplicateItem(ObjectBase item)
        {
            // Any other query counts as a duplicate whatever its text, so the check is by type
            // only.
            return item is DynamicContainerQuery;
        }

        public override void Reset()
        {
            base.Reset();

            this.ResetText();
        }

        public override bool ShouldSerialize()
        {
            // True when the base has state to write or the text differs from the template.
            return base.ShouldSerialize() || this.ShouldSerializeText();
        }

        public override string ToString()
        {
            return string.Empty;
        }

        #region IContainable Members

        [SecurityPermissionAttribute(SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            info.AddValue("DynamicContainerQuery+text", this.text);
        }

        #endregion

        #endregion

        #region Private Methods

        protected override ObjectBase CreateInstance()
        {
            return new DynamicContainerQuery();
        }

        public void ResetText()
        {
            this.Text = DefaultText;
        }

        public bool ShouldSerializeText()
        {
            return DefaultText != this.Text;
        }

        internal void OnTextChanged()
        {
            if (null != this.TextChanged)
            {
                this.TextChanged(this, EventArgs.Empty);
            }
        }

        #endregion

        #region Public Static Members

        /// <summary>
        /// Template offered as the starting query: SQL comments that describe the result columns
        /// the query must return, followed by a sample SELECT.
        /// </summary>
        public static string DefaultText = @"-- This query must return a single result set with the following columns (see sample query below):
--
-- 1. ServerName - string (required).
--    If you are using multiple SQL server instances on the same machine then the server instance
--    name should be ServerName\InstanceName.
-- 2. DatabaseName - string (required).
-- 3. ServerPort - integer (optional, for advanced users).
--    Only use this option if port 1434 is blocked for UDP traffic between the Combine machine and
--    the SQL server.
--    If you specify this option then ServerPort should be the communication port to the SQL server.

-- Example
SELECT 'Server1' AS ServerName, 'Northwind' AS DatabaseName UNION ALL
SELECT 'Server2\Instance1', 'Northwind'";

        #endregion
    }
}
