namespace PeltaVik.Collections.Generic {
	/// <summary>
	/// Represents the method that defines a set of criteria and determines whether the 
	/// specified pair of objects meet those criteria.
	/// </summary>
	public delegate bool BinaryPredicate<T>( T item1, T item2 );
}
