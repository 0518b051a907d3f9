/*
 * Lists three values for a connection's state, one of which marks a failed connect.
 */
namespace PeltaVik.ObjectBrowser.MsSql {
	public enum ConnectionState
	{
		Connected,
		NotConnected,
		ConnectError
	}
}
