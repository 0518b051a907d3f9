/*
 * Points at a Container by storing its path relative to the enclosing Environment and resolving
 * that path on every read. The Container property converts between object and path. Reading looks
 * up this object's nearest Environment ancestor; writing computes the path from the target's own
 * Environment ancestor. Only ReferencePath is stored or serialized. State reports whether the
 * lookup currently succeeds, and path changes mark the object modified and ask the parent to store
 * itself.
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
    [DescriptionAttribute("Dynamic Container Reference")]
    [EditorAttribute(typeof(ObjectBaseEditor), typeof(UITypeEditor))]
    [XmlSerializerAssembly("PeltaVik.Containers.XmlSerializers")]
    public class DynamicContainerReference : ObjectBase
    {
        #region Fields

        /// <summary>
        /// Empty means no target; both Container and ShouldSerializeReferencePath test its length.
        /// </summary>
        string referencePath = string.Empty;

        #endregion

        #region Constructors

        public DynamicContainerReference()
        {
        }

        protected DynamicContainerReference(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Reads the key that GetObjectData writes, after the base constructor has restored
            // inherited state.
            this.referencePath = SerializableHelper.GetString(info, "DynamicContainerReference+referencePath", "a");
        }

        #endregion

        #region Properties

        [Browsable(false)]
        [XmlIgnore]
        public override string DisplayName
        {
            get
            {
                return this.Name;
            }
        }

        [MergableProperty(false)]
        [ParenthesizePropertyName(true)]
        [Description("Indicates the name used when displaying the object.")]
        [ReadOnly(true)]
        public override string Name
        {
            get
            {
                return "Reference";
            }
            set
            {
                //INTENTIONALLY MADE A NO-OP!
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

        [Browsable(false)]
        [XmlIgnore]
        public override string State
        {
            get
            {
                // The path is resolved on each call, so a deleted or moved target shows as missing
                // without any change to this object.
                if (null != this.Container)
                {
                    return "normal";
                }

                return "missing";
            }
        }

        [XmlIgnore]
        public Container Container
        {
            get
            {
                // Returns null in three cases: an empty path, no Environment ancestor, or an item
                // at the path that is not a Container.
                if (0 != this.referencePath.Length)
                {
                    Environment environment = this.FindAncestor(typeof(Environment)) as Environment;
                    if (null != environment)
                    {
                        return environment.GetItem(this.referencePath) as Container;
                    }
                }

                return null;
            }
            set
            {
                // Any value without an Environment ancestor, including null, clears the path
                // rather than keeping the previous one.
                bool resetReferencePath = true;
                if (null != value)
                {
                    Environment environment = value.FindAncestor(typeof(Environment)) as Environment;
                    if (null != environment)
                    {
                        this.ReferencePath = GetRelativePath(value, environment);
                        resetReferencePath = false;
                    }
                }

                if (resetReferencePath)
                {
                    this.ResetReferencePath();
                }
            }
        }

        [ReadOnly(true)]
        public string ReferencePath
        {
            get
            {
                return this.referencePath;
            }
            set
            {
                // An unchanged path is ignored, so clearing an already empty reference neither
                // marks it modified nor calls the parent.
                if (value != this.referencePath)
                {
                    this.referencePath = value;

                    this.Modified = true;

                    // Stored through the parent's InsertUpdate; without a parent the change is
                    // only recorded locally.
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
                // The direct cast throws for an argument of another type that passes the base
                // check, and the catch turns that into false; equal objects must also have
                // identical paths.
                if (base.Equals(obj))
                {
                    DynamicContainerReference other = (DynamicContainerReference)obj;
                    if (null != other)
                    {
                        if (this.ReferencePath == other.ReferencePath)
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
            return base.GetHashCode();
        }

        static readonly Type[] ValidChildTypes = new Type[] { };
        public override Type[] GetValidChildTypes()
        {
            return ValidChildTypes;
        }

        public override void InitializeFrom(ObjectBase source, bool deep, bool preserveKeys)
        {
            base.InitializeFrom(source, deep, preserveKeys);

            this.Initializing = true;
            try
            {
                // The path is copied, not the resolved Container, so the copy resolves against
                // whatever Environment it ends up under; Initializing is cleared in finally even
                // when the cast throws.
                this.ReferencePath = ((DynamicContainerReference)source).ReferencePath;
            }
            finally
            {
                this.Initializing = false;
            }
        }

        public override bool IsDuplicateItem(ObjectBase item)
        {
            // Any other reference counts as a duplicate, whatever path it holds.
            return item is DynamicContainerReference;
        }

        public override void Reset()
        {
            base.Reset();

            this.ResetReferencePath();
        }

        public override bool ShouldSerialize()
        {
            return base.ShouldSerialize() || this.ShouldSerializeReferencePath();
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

            info.AddValue("DynamicContainerReference+referencePath", this.referencePath);
        }

        #endregion

        #endregion

        #region Private Methods

        protected override ObjectBase CreateInstance()
        {
            return new DynamicContainerReference();
        }

        /// <summary>
        /// Container has no storage of its own, so resetting or serializing it delegates to the
        /// path.
        /// </summary>
        public void ResetContainer()
        {
            this.ResetReferencePath();
        }

        public void ResetReferencePath()
        {
            this.ReferencePath = string.Empty;
        }

        public bool ShouldSerializeContainer()
        {
            return this.ShouldSerializeReferencePath();
        }

        public bool ShouldSerializeReferencePath()
        {
            // Only a non-empty path is worth writing; the empty default comes back from the field
            // initializer.
            return 0 != this.ReferencePath.Length;
        }

        #endregion
    }
}
