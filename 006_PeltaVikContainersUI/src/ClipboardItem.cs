/*
 * Pairs one ObjectBase with an expanded flag as a serializable item; the constructors chain so a
 * default item holds null and is collapsed.
 */
namespace PeltaVik.Containers.UI
{
    using System;

    [Serializable]
    [System.Xml.Serialization.XmlSerializerAssembly("PeltaVik.Containers.UI.XmlSerializers")]
    public class ClipboardItem
    {
        private bool expanded;

        private PeltaVik.ObjectBase objectBase;

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor; this one yields a null
        /// ObjectBase and Expanded false.
        /// </summary>
        public ClipboardItem()
            : this(null)
        {
        }

        public ClipboardItem(ObjectBase objectBase)
            : this(objectBase, false)
        {
        }

        public ClipboardItem(ObjectBase objectBase, bool expanded)
        {
            this.ObjectBase = objectBase;
            this.Expanded = expanded;
        }

        public bool Expanded
        {
            get
            {
                return this.expanded;
            }
            set
            {
                this.expanded = value;
            }
        }

        /// <summary>
        /// May be null; nothing here checks it.
        /// </summary>
        public PeltaVik.ObjectBase ObjectBase
        {
            get
            {
                return this.objectBase;
            }
            set
            {
                this.objectBase = value;
            }
        }
    }
}
