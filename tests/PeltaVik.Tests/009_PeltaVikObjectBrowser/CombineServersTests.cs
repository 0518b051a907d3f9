using System.IO;
using System.Linq;
using PeltaVik.Configuration;
using PeltaVik.ConnectionProperties;
using PeltaVik.ObjectBrowser;
using PeltaVik.ObjectBrowser.MsSql;
using Xunit;

namespace PeltaVik.Tests.ObjectBrowser
{
	public class CombineServersTests
	{
		[Fact]
		public void ServersAndGroupsAreSavedEncryptedAndReadBack()
		{
			TestHost.Ensure();
			// Deleting the file first means the load starts empty and the text read below is what
			// this test wrote.
			string file = Path.Combine(SettingsDirectory.SettingsPath, "CombineServers.xml");
			File.Delete(file);
			var servers = new CombineServers();
			servers.LoadDynamicItems();

			var group = new CombineGroup { Name = "Reporting" };
			group.Items.Add(new Server(new SqlConnectionProperties { DataSource = "127.0.0.1,1434", UserID = "report", Password = "s3cret-pw" }, false));
			servers.Items.Add(group);
			servers.Items.Add(new Server(new SqlConnectionProperties { DataSource = "127.0.0.1", IntegratedSecurity = true }, false));

			// No save call comes before this read, so adding the items must itself write the file.
			string saved = File.ReadAllText(file);
			// The password must not appear as written, yet must read back intact.
			Assert.DoesNotContain("s3cret-pw", saved);

			// A new instance reads from the file, not from the first instance's memory.
			var reread = new CombineServers();
			reread.LoadDynamicItems();
			var readGroup = Assert.IsType<CombineGroup>(reread.Items.Cast<ObjectBase>().Single(i => i is CombineGroup));
			Assert.Equal("Reporting", readGroup.Name);
			var grouped = Assert.IsType<Server>(Assert.Single(readGroup.Items));
			Assert.Equal("127.0.0.1,1434", grouped.ConnectionProperties.DataSource);
			Assert.Equal("report", grouped.ConnectionProperties.UserID);
			Assert.Equal("s3cret-pw", grouped.ConnectionProperties.Password);
			var single = reread.Items.Cast<ObjectBase>().OfType<Server>().Single();
			Assert.True(single.ConnectionProperties.IntegratedSecurity);
		}
	}
}
