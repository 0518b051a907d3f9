/*
 * Extends item-affected event arguments with a settable Cancel flag that handlers can set.
 */
namespace PeltaVik
{
    public class BeforeItemAffectedEventArgs : ItemAffectedEventArgs
    {
        /// <summary>
        /// Defaults to false until a handler sets it.
        /// </summary>
        public bool Cancel { get; set; }
        public BeforeItemAffectedEventArgs(ObjectBase item, ItemAffectedType affectedType)
            : base(item, affectedType)
        {
        }
    }
}
