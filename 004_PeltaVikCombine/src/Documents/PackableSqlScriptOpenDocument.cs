/*
 * Wraps a package script as an open document: text is loaded from and saved to the script, the
 * name and modified flag come from it, and the script's ModifiedChanged event is forwarded as this
 * document's change notification. SetScript keeps a single subscription to whichever script is
 * currently held, and Dispose removes it.
 */
using System;
using PeltaVik.Packages;

namespace PeltaVik.Combine.Documents
{
	public enum SaveOnCloseAction
	{
		Prompt,
		Save,
		DoNotSave,
		CancelClose
	}

	public class PackableSqlScriptOpenDocument : OpenDocument
	{
		#region Constructor

		public PackableSqlScriptOpenDocument(PackableSqlScript script)
		{
			SetScript(script);
		}

		#endregion

		#region Properties

		public override string DisplayName
		{
			get
			{
				string name = script.Name;

				// For example, a modified script named "a.sql" is shown as "a.sql *".
				if (script.Modified)
					name += " *";

				return name;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public override bool Exists
		{
			get { return true; }
		}

		[System.ComponentModel.Browsable(false)]
		public override bool IsOutOfDate
		{
			get { return false; }
		}

		[System.ComponentModel.ReadOnly(true)]
		public override string Name
		{
			get
			{
				return script.Name;
			}
			set
			{
				// Name not modifiable because it is a script that is part of a package. To implement renaming
				// the package script, modifications to the Package must be implemented.
			}
		}

		public override bool Modified
		{
			get
			{
				return script.ModifiedOverride;
			}
			set
			{
				if (script != null)
					script.ModifiedOverride = value;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public PackableSqlScript Script
		{
			get { return script; }
		}

		#endregion

		#region Methods

		public override string Load()
		{
			script.Load();

			return script.Text;
		}

		public override bool Save(string text)
		{
			if (script == null)
				throw new ArgumentNullException("script");

			// The text is stored in the script before Save so that the given text is what gets
			// saved; afterwards Modified is cleared through the script's ModifiedOverride.
			script.TextNotModified2 = text;
			script.Save();

			Modified = false;

			return true;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Detaching the handler stops the script's event from keeping a reference to this
				// disposed document.
				script.ModifiedChanged -= script_ModifiedChanged;
			}

			base.Dispose(disposing);
		}

		protected virtual void SetScript(PackableSqlScript script)
		{
			if (script == null)
				throw new ArgumentNullException("script");
			
			// Unsubscribing from the previous script stops its changes from raising this
			// document's notification after the script is replaced.
			if (this.script != null)
				this.script.ModifiedChanged -= script_ModifiedChanged;

			this.script = script;
			this.script.ModifiedChanged += script_ModifiedChanged;
		}

		private void script_ModifiedChanged(object sender, EventArgs e)
		{
			OnModifiedChanged();
		}

		#endregion

		#region Fields

		private PackableSqlScript script;

		#endregion
	}
}
