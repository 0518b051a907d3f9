/*
 * Exposes a typed DbConnectionStringBuilder; covariance lets it serve where a base builder type is
 * expected.
 */
using System.Data.Common;

namespace PeltaVik.ConnectionProperties {
	public interface IConnectionProperties<out TDbConnectionStringBuilder> where TDbConnectionStringBuilder : DbConnectionStringBuilder, new() {
		TDbConnectionStringBuilder ConnectionStringBuilder { get; }
	} // interface
} // namespace
