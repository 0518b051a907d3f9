/*
 * Four text encodings numbered 0 to 3, from Ansi to big-endian Unicode.
 */
namespace PeltaVik.IO {
	public enum SupportedEncodings {
		Ansi = 0,
		UTF8 = 1,
		Unicode = 2,
		UnicodeBigEndian = 3
	}
}
