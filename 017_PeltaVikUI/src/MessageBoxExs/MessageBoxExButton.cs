using System;

namespace PeltaVik.UI.MessageBoxExs
{
	/// <summary>
	/// A button of a <see cref="MessageBoxEx"/>: its caption, the value Show returns when it is
	/// clicked, and whether Escape (or closing the box) picks it.
	/// </summary>
	public class MessageBoxExButton
	{
		private string text = String.Empty;
		private string value = String.Empty;
		private bool isCancelButton;

		public string Text
		{
			get { return this.text; }
			set { this.text = value ?? String.Empty; }
		}

		public string Value
		{
			get { return this.value; }
			set { this.value = value ?? String.Empty; }
		}

		public bool IsCancelButton
		{
			get { return this.isCancelButton; }
			set { this.isCancelButton = value; }
		}
	}
}
