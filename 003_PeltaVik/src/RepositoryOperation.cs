/*
 * Two repository operations: InsertUpdate, the zero default, and Delete.
 */
namespace PeltaVik {
	public enum RepositoryOperation {
		InsertUpdate = 0,
		Delete = 1
	}
}
