/*
 * Names five internal choices for an item that duplicates one already present.
 */
using PeltaVik.Diagnostics;

namespace PeltaVik.Collections.Generic {
	enum DuplicatePolicy {
		InsertFirst,
		InsertLast,
		ReplaceFirst,
		ReplaceLast,
		DoNothing,
	} // enum
} // namespace
