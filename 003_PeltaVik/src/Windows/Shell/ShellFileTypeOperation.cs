namespace PeltaVik.Windows.Shell
{
	/// <summary>
	/// A verb of a shell file type (HKCU\Software\Classes\&lt;type&gt;\shell\&lt;Name&gt;): the text the
	/// shell shows for it and the command line it runs.
	/// </summary>
	public class ShellFileTypeOperation
	{
		private string name;
		private string text;
		private string command;

		/// <summary>
		/// The verb's key name, such as "open".
		/// </summary>
		public string Name
		{
			get { return name; }
			set { name = value; }
		}

		/// <summary>
		/// The menu text of the verb, such as "&amp;Open".
		/// </summary>
		public string Text
		{
			get { return text; }
			set { text = value; }
		}

		/// <summary>
		/// The command line the verb runs; "%1" stands for the document.
		/// </summary>
		public string Command
		{
			get { return command; }
			set { command = value; }
		}
	}
}
