/*
 * Bit flags choosing which connection details to compare; Database combines 1 and 4 into 5, and
 * All is 31.
 */
using PeltaVik.ComponentModel;

namespace PeltaVik.Data.SqlClient
{
	[System.Flags]
	public enum ConnectionInfoCompareOption
	{
		DatabaseName = 1 << 0,
		ProcessID = 1 << 1,
		ServerNameWithInstanceName = 1 << 2,
		UserName = 1 << 3,
		Version = 1 << 4,

		Database = DatabaseName | ServerNameWithInstanceName,
		All = DatabaseName | ProcessID | ServerNameWithInstanceName | UserName | Version
	}
}
