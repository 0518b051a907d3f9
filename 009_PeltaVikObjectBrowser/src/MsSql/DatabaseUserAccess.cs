/*
 * Enumerates three database user-access modes: multiple, restricted and single user access.
 */
using System;

using Microsoft.SqlServer.Management.Smo;

namespace PeltaVik.ObjectBrowser.MsSql {
	public enum DatabaseUserAccess {
		Multiple,
		Restricted,
		Single,
	}
}
