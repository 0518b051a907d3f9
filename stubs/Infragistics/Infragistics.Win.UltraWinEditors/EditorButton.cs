// Stands in for Infragistics.Win.UltraWinEditors.EditorButton: a button shown at the right of an
// editor (ButtonsRight), found by Key; clicking it raises the editor's EditorButtonClick.
using System;

namespace Infragistics.Win.UltraWinEditors
{
	public partial class EditorButton : Infragistics.Shared.KeyedSubObjectBase
	{
		string text;
		bool visible = true, enabled = true;
		AppearanceBase appearance;

		public EditorButton()
		{
		}

		public EditorButton(string key)
		{
			Key = key;
		}

		/// <summary>Raised when a setting changed, so the editor shows the button anew.</summary>
		internal event EventHandler Changed;

		void OnChanged() => Changed?.Invoke(this, EventArgs.Empty);

		public string Text { get => text; set { text = value; OnChanged(); } }

		public bool Visible { get => visible; set { visible = value; OnChanged(); } }

		public bool Enabled { get => enabled; set { enabled = value; OnChanged(); } }

		public AppearanceBase Appearance
		{
			get
			{
				if (appearance == null)
					Appearance = new Appearance();
				return appearance;
			}
			set
			{
				appearance = value;
				if (appearance != null)
					appearance.Changed += (s, e) => OnChanged();
				OnChanged();
			}
		}

		internal bool HasAppearance => appearance != null;
	}
}
