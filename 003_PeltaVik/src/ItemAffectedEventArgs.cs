/*
 * Event data pairing an affected item with the kind of effect applied to it.
 */
using System;

namespace PeltaVik
{
    public class ItemAffectedEventArgs : EventArgs
    {
        public ObjectBase Item { get; private set; }

        /// <summary>
        /// Subclasses and same-assembly code may change this after construction; the item cannot be
        /// changed.
        /// </summary>
        public ItemAffectedType AffectedType { get; protected internal set; }

        public ItemAffectedEventArgs(ObjectBase item, ItemAffectedType affectedType)
        {
            Item = item;
            AffectedType = affectedType;
        }
    }
}
