// Stands in for Infragistics.Shared.KeyedSubObjectBase: a sub-object found in its collection by a
// string Key.
namespace Infragistics.Shared
{
	public abstract partial class KeyedSubObjectBase : SubObjectBase
	{
		public virtual string Key { get; set; }

		/// <summary>Called after the object joined <paramref name="primaryCollection"/>.</summary>
		protected internal virtual void OnAddedToCollection(KeyedSubObjectsCollectionBase primaryCollection)
		{
		}

		/// <summary>Called after the object left <paramref name="primaryCollection"/>.</summary>
		protected internal virtual void OnRemovedFromCollection(KeyedSubObjectsCollectionBase primaryCollection)
		{
		}
	}
}
