/*
 * Lets an editor get and replace the Settings object it works on.
 */
namespace PeltaVik.Configuration {
	public interface ISettingsEditor {
		Settings Settings { get; set; }
	} // interface
} // namespace
