using System;
using PeltaVik.Containers.Variables;

namespace PeltaVik.Harvest.Engine
{
	/// <summary>
	/// Event argument class for the PrepareScriptHandler event (VariableReplacement).
	/// </summary>
	public class PrepareScriptEventArgs : EventArgs
	{
		/// <summary>
		/// The constructor writes this field directly so that Updated starts out false.
		/// </summary>
		private string script;

		/// <summary>
		/// Gets or sets the script text.
		/// </summary> 
        public string Script
		{
			get { return script; }
			set
			{
				// Only a real change of text marks the script as updated. Assigning the same text
				// again leaves Updated unchanged.
				if (value != script)
				{
					script = value;
					this.Updated = true;
				}
			}
		}

		/// <summary>
		/// Gets or sets whether the script (Script) is modified (defaults to false).
		/// </summary>
		public bool Updated { get; set; }

		/// <summary>
		/// Gets or sets the variable replacement result.
		/// </summary>
		public VariableReplacementResult VariableReplacementResult { get; set; }

		public PrepareScriptEventArgs(string script)
		{
            // Setting the field rather than Script keeps Updated false for the initial text.
            this.script = script;
		}
	}
}
