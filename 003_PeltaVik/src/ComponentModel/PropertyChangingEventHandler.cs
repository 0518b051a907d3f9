/*
 * Handler signature for PropertyChanging: the sender plus its PropertyChangingEventArgs.
 */
using PeltaVik.Diagnostics;

namespace PeltaVik.ComponentModel {
	public delegate void PropertyChangingEventHandler( object sender, PropertyChangingEventArgs e );
} // namespace
