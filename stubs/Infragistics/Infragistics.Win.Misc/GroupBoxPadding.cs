// Stands in for the padding of Infragistics.Win.Misc.UltraExpandableGroupBox (ContentPadding): the
// space between the frame and its panel, each side settable on its own.
using System;

namespace Infragistics.Win.Misc
{
	public partial class GroupBoxPadding
	{
		int left, right;

		internal event EventHandler Changed;

		void Set(ref int field, int value)
		{
			field = value;
			Changed?.Invoke(this, EventArgs.Empty);
		}

		public int Left { get => left; set => Set(ref left, value); }
		public int Right { get => right; set => Set(ref right, value); }
	}
}
