/*
 * Lets an implementer supply an enum type's default value and prune its identifier list.
 */
using System;
using System.Collections.Specialized;

namespace PeltaVik.ComponentModel {
	public interface IEnumConverterExCallback {
		Enum GetEnumDefaultValue( Type enumType );

		void FilterEnumValidIdentifiers( Type enumType, StringCollection identifiers );
	}
}
