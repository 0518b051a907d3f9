// Stand-in for SQL Server (see Program.cs): the SQL Server type of each result column, chosen from the column's
// declared type in SQLite or from its values, and the TDS encoding of its metadata and values.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Numerics;
using System.Text;
using System.Text.RegularExpressions;

namespace SqlServerStandIn
{
	internal enum ColumnKind { Int, Bit, Float, Decimal, DateTime, Guid, NVarChar, VarBinary }

	internal class Column
	{
		public static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
		public string Name;
		public ColumnKind Kind;
		public byte Size = 4, Precision = 18, Scale;
		public bool Max;

		public static Column Choose(string name, string declType, List<object[]> rows, int index)
		{
			var column = new Column { Name = name };
			string decl = (declType ?? "").ToUpperInvariant();
			if (decl.Length > 0)
			{
				Declared(column, decl);
			}
			else
			{
				Inferred(column, rows, index);
			}
			foreach (object[] row in rows)
			{
				// A value that does not fit the column's type turns the whole column into
				// nvarchar(max). SQL Server never returns such a value, since it stores only
				// values of a column's type.
				if (row[index] != null && !column.Fits(row[index]))
				{
					column.Kind = ColumnKind.NVarChar;
					column.Max = true;
					break;
				}
			}
			return column;
		}

		/// <summary>The column of a declared T-SQL type, as a parameter, variable or function result is typed.</summary>
		public static Column OfType(string name, string declType)
		{
			var column = new Column { Name = name };
			Declared(column, declType.ToUpperInvariant());
			return column;
		}

		static void Declared(Column c, string decl)
		{
			decl = decl.Replace("[", "").Replace("]", "");
			// SQLite gives the declared type [decimal](38, 19) back as decimal](38, 19: the closing parenthesis may be missing.
			Match args = Regex.Match(decl, @"\(\s*(\d+)\s*(?:,\s*(\d+)\s*)?\)?");
			int length = args.Success ? int.Parse(args.Groups[1].Value) : 0;
			if (decl.Contains("BIGINT")) { c.Kind = ColumnKind.Int; c.Size = 8; }
			else if (decl.Contains("SMALLINT")) { c.Kind = ColumnKind.Int; c.Size = 2; }
			else if (decl.Contains("TINYINT")) { c.Kind = ColumnKind.Int; c.Size = 1; }
			else if (decl.Contains("INT")) { c.Kind = ColumnKind.Int; c.Size = 4; }
			else if (decl.StartsWith("BIT")) { c.Kind = ColumnKind.Bit; }
			else if (decl.Contains("DEC") || decl.Contains("NUMERIC") || decl.Contains("MONEY"))
			{
				c.Kind = ColumnKind.Decimal;
				// MONEY goes out as decimal(19,4). SQL Server sends a money column as money.
				c.Precision = (byte)(args.Success ? length : decl.Contains("MONEY") ? 19 : 18);
				c.Scale = (byte)(args.Success && args.Groups[2].Success ? int.Parse(args.Groups[2].Value) : decl.Contains("MONEY") ? 4 : 0);
			}
			else if (decl.Contains("FLOAT") || decl.Contains("REAL") || decl.Contains("DOUBLE")) { c.Kind = ColumnKind.Float; }
			else if (decl.Contains("ROWVERSION") || decl.StartsWith("TIMESTAMP")) { c.Kind = ColumnKind.Int; c.Size = 8; }
			else if (decl.Contains("DATE") || decl.Contains("TIME")) { c.Kind = ColumnKind.DateTime; }
			else if (decl.Contains("UNIQUEIDENTIFIER")) { c.Kind = ColumnKind.Guid; }
			else if (decl.Contains("BINARY") || decl.Contains("IMAGE") || decl.Contains("BLOB")) { c.Kind = ColumnKind.VarBinary; c.Max = !decl.Contains("BINARY") || length > 8000; }
			else { c.Kind = ColumnKind.NVarChar; c.Max = decl.Contains("TEXT") || decl.Contains("XML") || length > 4000; }
		}

		static void Inferred(Column c, List<object[]> rows, int index)
		{
			c.Kind = ColumnKind.NVarChar;
			foreach (object[] row in rows)
			{
				switch (row[index])
				{
				case null: continue;
				case long _: c.Kind = ColumnKind.Int; break;
				case double _: c.Kind = ColumnKind.Float; break;
				case byte[] _: c.Kind = ColumnKind.VarBinary; c.Max = true; break;
				default: c.Kind = ColumnKind.NVarChar; break;
				}
				break;
			}
			foreach (object[] row in rows)
			{
				if (c.Kind == ColumnKind.Int && row[index] is long l && (l > int.MaxValue || l < int.MinValue)) { c.Size = 8; }
				if (c.Kind == ColumnKind.NVarChar && row[index] is string s && s.Length > 4000) { c.Max = true; }
			}
		}

		bool Fits(object value)
		{
			try
			{
				Convert(value);
				return true;
			}
			catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException)
			{
				return false;
			}
		}

		public object Convert(object value)
		{
			IFormatProvider inv = CultureInfo.InvariantCulture;
			switch (Kind)
			{
			case ColumnKind.Int:
				long l = value is double d ? checked((long)d) : System.Convert.ToInt64(value, inv);
				return Size == 8 ? l : Size == 2 ? checked((short)l) : Size == 1 ? (object)checked((byte)l) : checked((int)l);
			case ColumnKind.Bit: return System.Convert.ToInt64(value, inv) != 0;
			case ColumnKind.Float: return System.Convert.ToDouble(value, inv);
			case ColumnKind.Decimal: return System.Convert.ToDecimal(value, inv);
			case ColumnKind.DateTime: return value is string s ? DateTime.Parse(s, inv) : throw new FormatException();
			case ColumnKind.Guid: return value is byte[] b ? new Guid(b) : new Guid((string)value);
			case ColumnKind.VarBinary: return value as byte[] ?? throw new InvalidCastException();
			default: return value is byte[] bytes ? BitConverter.ToString(bytes) : System.Convert.ToString(value, inv);
			}
		}

		public void WriteMetadata(BinaryWriter w)
		{
			WriteTypeInfo(w);
			w.Write((byte)Name.Length);
			w.Write(Encoding.Unicode.GetBytes(Name));
		}

		/// <summary>The user type, flags and TYPE_INFO of a column or of a returned parameter.</summary>
		public void WriteTypeInfo(BinaryWriter w)
		{
			w.Write(0);
			w.Write((ushort)0x0009);
			switch (Kind)
			{
			case ColumnKind.Int: w.Write((byte)0x26); w.Write(Size); break;
			case ColumnKind.Bit: w.Write((byte)0x68); w.Write((byte)1); break;
			case ColumnKind.Float: w.Write((byte)0x6D); w.Write((byte)8); break;
			case ColumnKind.Decimal: w.Write((byte)0x6A); w.Write((byte)17); w.Write(Precision); w.Write(Scale); break;
			case ColumnKind.DateTime: w.Write((byte)0x6F); w.Write((byte)8); break;
			case ColumnKind.Guid: w.Write((byte)0x24); w.Write((byte)16); break;
			case ColumnKind.VarBinary: w.Write((byte)0xA5); w.Write(Max ? (ushort)0xFFFF : (ushort)8000); break;
			default: w.Write((byte)0xE7); w.Write(Max ? (ushort)0xFFFF : (ushort)8000); w.Write(Collation); break;
			}
		}

		public void WriteValue(BinaryWriter w, object raw)
		{
			object value = raw == null ? null : Convert(raw);
			switch (Kind)
			{
			case ColumnKind.Int:
				w.Write(value == null ? (byte)0 : Size);
				if (value is long l) w.Write(l); else if (value is int i) w.Write(i); else if (value is short s) w.Write(s); else if (value is byte b) w.Write(b);
				break;
			case ColumnKind.Bit: w.Write(value == null ? (byte)0 : (byte)1); if (value != null) w.Write((bool)value ? (byte)1 : (byte)0); break;
			case ColumnKind.Float: w.Write(value == null ? (byte)0 : (byte)8); if (value != null) w.Write((double)value); break;
			case ColumnKind.Decimal:
				w.Write(value == null ? (byte)0 : (byte)17);
				if (value != null)
				{
					decimal m = Math.Round((decimal)value, Scale);
					w.Write(m >= 0 ? (byte)1 : (byte)0);
					BigInteger scaled = BigInteger.Abs(new BigInteger(m * (decimal)Math.Pow(10, Scale)));
					byte[] bytes = new byte[16];
					byte[] mag = scaled.ToByteArray();
					Buffer.BlockCopy(mag, 0, bytes, 0, Math.Min(16, mag.Length));
					w.Write(bytes);
				}
				break;
			case ColumnKind.DateTime:
				w.Write(value == null ? (byte)0 : (byte)8);
				if (value != null)
				{
					DateTime d = (DateTime)value;
					w.Write((int)(d.Date - new DateTime(1900, 1, 1)).TotalDays);
					w.Write((uint)Math.Round(d.TimeOfDay.TotalMilliseconds * 0.3));
				}
				break;
			case ColumnKind.Guid: w.Write(value == null ? (byte)0 : (byte)16); if (value != null) w.Write(((Guid)value).ToByteArray()); break;
			default:
				byte[] data = value == null ? null : value as byte[] ?? Encoding.Unicode.GetBytes((string)value);
				if (!Max)
				{
					w.Write(data == null ? (ushort)0xFFFF : (ushort)data.Length);
					if (data != null) w.Write(data);
				}
				else if (data == null)
				{
					w.Write(ulong.MaxValue);
				}
				else
				{
					w.Write((ulong)data.Length);
					if (data.Length > 0)
					{
						w.Write(data.Length);
						w.Write(data);
					}
					w.Write(0);
				}
				break;
			}
		}
	}
}
