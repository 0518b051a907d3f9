// Stands in for ActiproSoftware.Wizard.WizardPageCollection: the pages of a wizard, in order.
namespace ActiproSoftware.Wizard
{
	using System.Collections.ObjectModel;

	public class WizardPageCollection : Collection<WizardPage>
	{
		private readonly Wizard wizard;

		internal WizardPageCollection(Wizard wizard)
		{
			this.wizard = wizard;
		}

		public void AddRange(WizardPage[] pages)
		{
			foreach (WizardPage page in pages)
				Add(page);
		}

		protected override void InsertItem(int index, WizardPage item)
		{
			base.InsertItem(index, item);
			wizard.OnPageAdded(item);
		}

		protected override void RemoveItem(int index)
		{
			WizardPage page = this[index];
			base.RemoveItem(index);
			wizard.OnPageRemoved(page);
		}
	}
}
