using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using PeltaVik.ConnectionProperties;
using PeltaVik.Containers;
using PeltaVik.Containers.UI;
using Environment = PeltaVik.Containers.Environment;
using Xunit;

namespace PeltaVik.Tests.ContainersUI
{
	/// <summary>
	/// The static and dynamic container wizards and the repository wizard, filled in through their own controls as the container manager opens them.
	/// </summary>
	[Collection("Windows Forms")]
	public class ContainerWizardsTests
	{
		private readonly Environment environment;
		private readonly Folder folder;
		private readonly Container reference;

		public ContainerWizardsTests()
		{
			TestHost.Ensure();
			environment = new Environment { Name = "Prod" };
			folder = new Folder { Name = "Sales" };
			reference = new Container { Name = "Reference" };
			environment.Items.Add(folder);
			folder.Items.Add(reference);
			reference.Items.Add(new MsSqlDatabaseInfo { DataSource = "SRV1", DatabaseName = "Sales" });
		}

		private static T Field<T>(object owner, string name)
		{
			return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
		}

		private static void Click(Form wizard, string text)
		{
			Field<Control>(wizard, "wizard1").Controls.OfType<Panel>().SelectMany(p => p.Controls.OfType<Button>()).Single(b => b.Text == text).PerformClick();
		}

		private static void AddDatabase(AddStaticContainerWizard wizard, string server, string database)
		{
			Field<ComboBox>(wizard, "serverCombo").Text = server;
			Field<ComboBox>(wizard, "databaseCombo").Text = database;
			Field<Button>(wizard, "addButton").PerformClick();
		}

		[Fact]
		public void AddingDatabasesRefusesOneTheListHoldsAndCommitLeavesTheContainerWithTheListedOnes()
		{
			using (var wizard = new AddStaticContainerWizard(folder, reference, true))
			{
				wizard.Show();
				Assert.Equal("databasesWizardPage", Field<ActiproSoftware.Wizard.Wizard>(wizard, "wizard1").SelectedPage.Name);
				var list = Field<ListView>(wizard, "databasesListView");

				AddDatabase(wizard, "SRV1", "Sales");
				Assert.Equal(1, list.Items.Count);
				Assert.NotEmpty(Field<ErrorProvider>(wizard, "errorProvider1").GetError(Field<ComboBox>(wizard, "databaseCombo")));

				AddDatabase(wizard, "SRV2", "Hr");
				list.Items[0].Selected = true;
				Field<Button>(wizard, "removeButton").PerformClick();
				Click(wizard, "&Next >");
				Click(wizard, "&Finish");
				Assert.Equal(1, reference.Items.Count);

				wizard.Commit();

				Assert.Equal(new[] { "SRV2 [Hr]" }, reference.Items.Cast<ObjectBase>().OfType<MsSqlDatabaseInfo>().Select(d => d.Name).ToArray());
			}
		}

		[Fact]
		public void SqlLoginPropertiesAppliedWhileWindowsAuthenticationIsShownKeepTheirLogin()
		{
			using (var wizard = new AddRepositoryWizard(new ContainerStoreManager()))
			{
				wizard.Show();
				wizard.ConnectionProperties = new SqlConnectionProperties { DataSource = "SRV1", IntegratedSecurity = false, UserID = "sa", Password = "pw" };

				Assert.Equal(new[] { "sa", "pw" }, new[] { wizard.ConnectionProperties.UserID, wizard.ConnectionProperties.Password });
				Assert.Equal("sa", Field<TextBox>(wizard, "loginNameTextBox").Text);
			}
		}

		[Fact]
		public void ANewDynamicContainerReferencesTheChosenStaticContainerOfItsEnvironmentAndKeepsTheQuery()
		{
			using (var wizard = new AddDynamicContainerWizard(folder, null))
			{
				wizard.Show();
				Assert.Equal(new object[] { reference }, Field<ComboBox>(wizard, "referenceCombo").Items.Cast<object>().ToArray());
				Field<TextBox>(wizard, "queryTextBox").Text = "SELECT 'SRV1', 'Hr'";
				Field<CheckBox>(wizard, "openQueryCheck").Checked = true;

				wizard.Commit();

				DynamicContainer added = folder.Items.Cast<ObjectBase>().OfType<DynamicContainer>().Single();
				Assert.Same(wizard.RelatedObject, added);
				Assert.Same(reference, added.Reference.Container);
				Assert.Equal("SELECT 'SRV1', 'Hr'", added.Query.Text);
				Assert.True(wizard.OpenQueryWhenDone);
			}
		}
	}
}
