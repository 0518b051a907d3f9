using PeltaVik.ComponentModel;

namespace PeltaVik.Data
{
	/// <summary>
	/// What happens to an existing target table before data is scripted into it.
	/// </summary>
	[System.ComponentModel.TypeConverter( typeof( EnumConverterEx ) )]
	public enum TableScriptOption
	{
		[System.ComponentModel.Description( "None" )]
		None,

		/// <summary>
		/// Drop table then create table.
		/// </summary>
		[System.ComponentModel.Description( "Drop Table" )]
		Drop,

		/// <summary>
		/// DELETE existing rows before inserting.
		/// </summary>
		[System.ComponentModel.Description( "Delete Existing Rows" )]
		Delete,

		/// <summary>
		/// TRUNCATE TABLE existing rows before inserting.
		/// </summary>
		[System.ComponentModel.Description( "Truncate Existing Rows" )]
		Truncate
	} // enum
} // namespace
