/*
 * Outcomes of validating a name or item; each failure carries a Description message for display,
 * while Valid, value zero, has none.
 */
using System.ComponentModel;

namespace PeltaVik {
	public enum ValidateResult {
		Valid = 0,
		[Description( "Please specify a name with 1 or more characters." )]
		NoName = 1,
		[Description( @"A name cannot contain any of these characters: \ / : * ? "" < > |" )]
		InvalidCharacters = 2,
		[Description( "The specified name already exists. Please specify a different name." )]
		DuplicateName = 3,
		[Description( "The given type is invalid." )]
		InvalidChildType = 4,
		[Description( "The specified item already exists and duplicates are not allowed." )]
		DuplicateItem = 5
	}
}
