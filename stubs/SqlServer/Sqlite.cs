// Stand-in for SQL Server (see Program.cs): the calls into Debian's libsqlite3 that back its databases.
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace SqlServerStandIn
{
	internal static class Sqlite
	{
		public const int ROW = 100, DONE = 101;
		public const int INTEGER = 1, FLOAT = 2, TEXT = 3, BLOB = 4, NULL = 5;
		const string Lib = "sqlite3";

		[DllImport(Lib)] static extern int sqlite3_open_v2(byte[] filename, out IntPtr db, int flags, IntPtr vfs);
		[DllImport(Lib)] public static extern int sqlite3_close_v2(IntPtr db);
		[DllImport(Lib)] static extern int sqlite3_busy_timeout(IntPtr db, int ms);
		[DllImport(Lib)] static extern int sqlite3_prepare_v2(IntPtr db, byte[] sql, int nByte, out IntPtr stmt, IntPtr tail);
		[DllImport(Lib)] public static extern int sqlite3_step(IntPtr stmt);
		[DllImport(Lib)] public static extern int sqlite3_finalize(IntPtr stmt);
		[DllImport(Lib)] public static extern int sqlite3_column_count(IntPtr stmt);
		[DllImport(Lib)] public static extern int sqlite3_column_type(IntPtr stmt, int i);
		[DllImport(Lib)] public static extern long sqlite3_column_int64(IntPtr stmt, int i);
		[DllImport(Lib)] public static extern double sqlite3_column_double(IntPtr stmt, int i);
		[DllImport(Lib)] static extern IntPtr sqlite3_column_text16(IntPtr stmt, int i);
		[DllImport(Lib)] static extern IntPtr sqlite3_column_blob(IntPtr stmt, int i);
		[DllImport(Lib)] static extern int sqlite3_column_bytes(IntPtr stmt, int i);
		[DllImport(Lib)] static extern IntPtr sqlite3_column_name16(IntPtr stmt, int i);
		[DllImport(Lib)] static extern IntPtr sqlite3_column_decltype16(IntPtr stmt, int i);
		[DllImport(Lib)] static extern int sqlite3_bind_parameter_index(IntPtr stmt, byte[] name);
		[DllImport(Lib)] static extern int sqlite3_bind_int64(IntPtr stmt, int i, long v);
		[DllImport(Lib)] static extern int sqlite3_bind_double(IntPtr stmt, int i, double v);
		[DllImport(Lib)] static extern int sqlite3_bind_text16(IntPtr stmt, int i, [MarshalAs(UnmanagedType.LPWStr)] string v, int n, IntPtr destructor);
		[DllImport(Lib)] static extern int sqlite3_bind_blob(IntPtr stmt, int i, byte[] v, int n, IntPtr destructor);
		[DllImport(Lib)] static extern int sqlite3_bind_null(IntPtr stmt, int i);
		[DllImport(Lib)] public static extern int sqlite3_changes(IntPtr db);
		[DllImport(Lib)] static extern IntPtr sqlite3_errmsg16(IntPtr db);

		static readonly IntPtr Transient = new IntPtr(-1);

		static byte[] Utf8z(string s) => Encoding.UTF8.GetBytes(s + "\0");

		public static IntPtr Open(string file)
		{
			// SQLITE_OPEN_READWRITE | SQLITE_OPEN_CREATE
			if (sqlite3_open_v2(Utf8z(file), out IntPtr db, 0x2 | 0x4, IntPtr.Zero) != 0)
			{
				throw new SqliteException(ErrorMessage(db));
			}
			// A statement waits for another connection's transaction to end, as SQL Server waits for its locks (here
			// up to SqlClient's default command timeout).
			sqlite3_busy_timeout(db, 30000);
			return db;
		}

		public static IntPtr Prepare(IntPtr db, string sql)
		{
			byte[] bytes = Utf8z(sql);
			if (sqlite3_prepare_v2(db, bytes, bytes.Length, out IntPtr stmt, IntPtr.Zero) != 0)
			{
				throw new SqliteException(ErrorMessage(db));
			}
			return stmt;
		}

		public static string ErrorMessage(IntPtr db) => Marshal.PtrToStringUni(sqlite3_errmsg16(db));

		public static string ColumnName(IntPtr stmt, int i) => Marshal.PtrToStringUni(sqlite3_column_name16(stmt, i)) ?? "";

		public static string ColumnDeclType(IntPtr stmt, int i)
		{
			IntPtr p = sqlite3_column_decltype16(stmt, i);
			return p == IntPtr.Zero ? null : Marshal.PtrToStringUni(p);
		}

		public static object ColumnValue(IntPtr stmt, int i)
		{
			switch (sqlite3_column_type(stmt, i))
			{
			case INTEGER: return sqlite3_column_int64(stmt, i);
			case FLOAT: return sqlite3_column_double(stmt, i);
			case TEXT: return Marshal.PtrToStringUni(sqlite3_column_text16(stmt, i));
			case BLOB:
				byte[] data = new byte[sqlite3_column_bytes(stmt, i)];
				if (data.Length > 0)
				{
					Marshal.Copy(sqlite3_column_blob(stmt, i), data, 0, data.Length);
				}
				return data;
			default: return null;
			}
		}

		public static void Bind(IntPtr stmt, string name, object value)
		{
			int i = sqlite3_bind_parameter_index(stmt, Utf8z(name));
			if (i == 0)
			{
				return;
			}
			switch (value)
			{
			case null: sqlite3_bind_null(stmt, i); break;
			case DBNull _: sqlite3_bind_null(stmt, i); break;
			case bool b: sqlite3_bind_int64(stmt, i, b ? 1 : 0); break;
			case byte _: case short _: case int _: case long _: sqlite3_bind_int64(stmt, i, Convert.ToInt64(value)); break;
			// Decimals go in as doubles here, so a value past about 15 significant digits is
			// rounded, where SQL Server's decimal keeps it exact.
			case float _: case double _: case decimal _: sqlite3_bind_double(stmt, i, Convert.ToDouble(value)); break;
			case byte[] bytes: sqlite3_bind_blob(stmt, i, bytes, bytes.Length, Transient); break;
			// Dates are bound as text to milliseconds, so a datetime2 loses the last four digits
			// of its seven-digit fraction.
			case DateTime d: sqlite3_bind_text16(stmt, i, d.ToString("yyyy-MM-dd HH:mm:ss.fff"), -1, Transient); break;
			default: sqlite3_bind_text16(stmt, i, Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture), -1, Transient); break;
			}
		}
	}

	internal class SqliteException : Exception
	{
		public SqliteException(string message) : base(message) { }
	}
}
