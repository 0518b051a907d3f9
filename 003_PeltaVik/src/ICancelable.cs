/*
 * Contract for objects exposing a single parameterless Cancel method.
 */
namespace PeltaVik {
	public interface ICancelable {
		void Cancel();
	}
} // namespace
