using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using PeltaVik.Containers;
using PeltaVik.Containers.UI;
using Environment = PeltaVik.Containers.Environment;
using Xunit;

namespace PeltaVik.Tests.ContainersUI
{
	/// <summary>
	/// The add-environment wizard driven through its pages with its own buttons, as the container manager opens it.
	/// </summary>
	[Collection("Windows Forms")]
	public class AddEnvironmentWizardTests
	{
		private readonly StoredEnvironments root;

		public AddEnvironmentWizardTests()
		{
			TestHost.Ensure();
			// With the welcome page shown, the first "&Next >" always leads to the name page; the
			// clicks in the tests count on that.
			ContainerUISettings.Instance.ShowAddEnvironmentWelcomePage = true;
			root = new StoredEnvironments { Name = "Environments" };
			root.Items.Add(new Environment { Name = "Prod" });
		}

		private static T Field<T>(object owner, string name)
		{
			// Reads a private designer field by its name, so renaming a field in the wizard breaks
			// these tests.
			return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
		}

		private static void Click(AddEnvironmentWizard wizard, string text)
		{
			// Buttons are matched by their exact text, including the "&" mnemonic.
			Field<Control>(wizard, "wizard1").Controls.OfType<Panel>().SelectMany(p => p.Controls.OfType<Button>()).Single(b => b.Text == text).PerformClick();
		}

		private static string Page(AddEnvironmentWizard wizard)
		{
			return Field<ActiproSoftware.Wizard.Wizard>(wizard, "wizard1").SelectedPage.Name;
		}

		[Fact]
		public void TheEnteredNameDescriptionAndVariablesMakeANewEnvironmentOfTheParentOnCommit()
		{
			using (var wizard = new AddEnvironmentWizard(root, null))
			{
				wizard.Show();
				Click(wizard, "&Next >");
				Field<TextBox>(wizard, "nameTextBox").Text = "Test";
				Field<TextBox>(wizard, "descriptionTextBox").Text = "test servers";
				Click(wizard, "&Next >");
				Field<EditEnvironmentVariableCollectionControl>(wizard, "variablesControl").Variables.Add("Schema", "dbo", string.Empty);
				Click(wizard, "&Next >");
				Assert.Equal("reviewWizardPage", Page(wizard));
				// On the review page nothing has been added to the parent yet.
				Assert.Empty(root.Items.Cast<ObjectBase>().Where(o => o.Name == "Test"));
				Click(wizard, "&Finish");
				Assert.Equal(DialogResult.OK, wizard.DialogResult);

				// Only Commit adds the environment to the parent; Finish just closes with OK.
				wizard.Commit();

				Environment added = root.Items.Cast<ObjectBase>().OfType<Environment>().Single(o => o.Name == "Test");
				Assert.Same(wizard.RelatedObject, added);
				Assert.Equal("test servers", added.Description);
				Assert.Equal("dbo", added.Variables.GetItem("Schema").Value);
			}
		}

		[Fact]
		public void ANameTheParentAlreadyHoldsKeepsTheWizardOnTheNamePage()
		{
			using (var wizard = new AddEnvironmentWizard(root, null))
			{
				wizard.Show();
				Click(wizard, "&Next >");
				var name = Field<TextBox>(wizard, "nameTextBox");
				// "PROD" clashes with the existing "Prod": names are compared ignoring case.
				name.Text = "PROD";
				Click(wizard, "&Next >");

				Assert.Equal("nameWizardPage", Page(wizard));
				Assert.NotEmpty(Field<ErrorProvider>(wizard, "errorProvider1").GetError(name));
			}
		}
	}
}
