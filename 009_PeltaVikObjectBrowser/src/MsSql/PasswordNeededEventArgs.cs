/*
 * Event data holding the SqlConnectionProperties passed at construction, plus a Cancel flag that a
 * handler may set.
 */
using System;

namespace PeltaVik.ObjectBrowser.MsSql
{
	public class PasswordNeededEventArgs : EventArgs
	{
		public ConnectionProperties.SqlConnectionProperties ConnectionProperties { get; set; }
		public bool Cancel { get; set;}

		public PasswordNeededEventArgs(ConnectionProperties.SqlConnectionProperties connectionProperties)
		{
			this.ConnectionProperties = connectionProperties;
		}
	}
}
