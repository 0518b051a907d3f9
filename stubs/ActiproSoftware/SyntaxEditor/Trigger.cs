// Stands in for ActiproSoftware.SyntaxEditor.Trigger: something in a language definition that,
// when it happens in a view, raises the editor's TriggerActivated event with its key.
namespace ActiproSoftware.SyntaxEditor
{
	public abstract class Trigger
	{
		protected Trigger(string key)
		{
			this.Key = key;
		}

		public string Key { get; private set; }
	}
}
