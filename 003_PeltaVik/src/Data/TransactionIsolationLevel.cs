using PeltaVik.ComponentModel;

namespace PeltaVik.Data
{
	/// <summary>
	/// Isolation levels ordered from strictest to loosest; display names come from Description.
	/// </summary>
	[System.ComponentModel.TypeConverter( typeof( EnumConverterEx ) )]
	public enum TransactionIsolationLevel
	{
		/// <summary>
		/// Locks all data being accessed. Transactions are isolated from one another. You can use serializable 
		/// transaction locking to guarantee the protection of data between transactions. A table lock is placed 
		/// on the DataSet during the transaction.
		/// </summary>
		[System.ComponentModel.Description( "Serializable" )]
		Serializable,

		/// <summary>
		/// Locks are placed on all data that is used in a query, preventing other users from updating the data; however, 
		/// new rows can be inserted by other users. 
		/// </summary>
		[System.ComponentModel.Description( "Repeatable Read" )]
		RepeatableRead,

		/// <summary>
		/// Shared locks are held while the data is being read to avoid dirty reads, but the data can be changed 
		/// before the end of the transaction, resulting in non-repeatable reads or phantom data. 
		/// </summary>
		[System.ComponentModel.Description( "Read Committed" )]
		ReadCommitted,

		/// <summary>
		/// A dirty read is possible, which means that no shared locks are issued and no exclusive locks are honored.
		/// </summary>
		[System.ComponentModel.Description( "Read Uncommitted" )]
		ReadUncommitted
	} // enum
} // namespace
