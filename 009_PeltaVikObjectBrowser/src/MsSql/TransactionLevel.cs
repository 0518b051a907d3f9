/*
 * Lists four transaction isolation levels, from Serializable down to Read Uncommitted. Each value
 * has a spaced Description text, and EnumConverterEx is its converter.
 */
namespace PeltaVik.ObjectBrowser.MsSql {
	[System.ComponentModel.TypeConverter(typeof(PeltaVik.ComponentModel.EnumConverterEx))]
	public enum TransactionLevel {
		[System.ComponentModel.Description("Serializable")]
		Serializable,
		[System.ComponentModel.Description("Repeatable Read")]
		RepeatableRead,
		[System.ComponentModel.Description("Read Committed")]
		ReadCommitted,
		[System.ComponentModel.Description("Read Uncommitted")]
		ReadUncommitted
	}
}
