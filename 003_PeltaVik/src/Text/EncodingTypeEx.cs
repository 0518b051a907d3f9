/*
 * Six text encodings, 0 to 5, shown through EnumConverterEx by their Description labels, which
 * differ from the member names: ASCII appears as "ANSI" and UTF8NoPreamble as plain "UTF-8".
 */
using PeltaVik.ComponentModel;

namespace PeltaVik.Text {
	[System.ComponentModel.TypeConverter( typeof( EnumConverterEx ) )]
	public enum EncodingTypeEx {
		[System.ComponentModel.Description( "ANSI" )]
		ASCII = 0,
		[System.ComponentModel.Description( "UTF-8" )]
		UTF8NoPreamble = 1,
		[System.ComponentModel.Description( "UTF-8 (w/ preamble)" )]
		UTF8WithPreamble = 2,
		[System.ComponentModel.Description( "Unicode" )]
		UnicodeLittleEndian = 3,
		[System.ComponentModel.Description( "Unicode (big endian)" )]
		UnicodeBigEndian = 4,
		[System.ComponentModel.Description( "OEM Default" )]
		DefaultOemEncoding = 5
	}
}
