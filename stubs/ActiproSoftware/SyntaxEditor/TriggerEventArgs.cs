// Stands in for ActiproSoftware.SyntaxEditor.TriggerEventArgs and its handler: the trigger that a
// view fired.
namespace ActiproSoftware.SyntaxEditor
{
	using System;

	public delegate void TriggerEventHandler(object sender, TriggerEventArgs e);

	public class TriggerEventArgs : EventArgs
	{
		internal TriggerEventArgs(Trigger trigger)
		{
			this.Trigger = trigger;
		}

		public Trigger Trigger { get; private set; }
	}
}
