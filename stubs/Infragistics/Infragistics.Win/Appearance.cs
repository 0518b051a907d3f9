// Stands in for Infragistics.Win.Appearance: a settable, keyed set of drawing settings (see AppearanceBase).
namespace Infragistics.Win
{
	public partial class Appearance : AppearanceBase
	{
		public Appearance()
		{
		}

		internal Appearance(string key)
		{
			Key = key;
		}

		/// <summary>The designer's form: a key and the id it saved the appearance under.</summary>
		public Appearance(string key, int id)
			: this(key)
		{
		}
	}
}
