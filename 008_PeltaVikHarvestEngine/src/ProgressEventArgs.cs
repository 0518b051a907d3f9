using System;

namespace PeltaVik.Harvest.Engine
{
	/// <summary>
	/// Message type defaults to Engine when the caller omits it.
	/// </summary>
	public class ProgressEventArgs : EventArgs
	{
		/// <summary>
		/// Gets the message.
		/// </summary>
		/// <value>The message.</value>
		public string Message
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets the type of the message.
		/// </summary>
		/// <value>The type of the message.</value>
		public ProgressMessageType MessageType
		{
			get;
			private set;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ProgressEventArgs"/> class.
		/// </summary>
		/// <param name="message">The message.</param>
		/// <param name="messageType">Type of the message.</param>
		public ProgressEventArgs(string message, ProgressMessageType messageType = ProgressMessageType.Engine)
		{
			// Private setters mean every handler sees the values fixed here.
			Message = message;

			MessageType = messageType;
		}
	} // class
} // namespace
