using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using PeltaVik.ConnectionProperties;
using PeltaVik.ObjectBrowser;
using PeltaVik.ObjectBrowser.MsSql;
using PeltaVik.ObjectBrowser.UI;
using Xunit;

namespace PeltaVik.Tests.CombineContainers
{
	/// <summary>
	/// What the object browser's Copy and Cut put on the clipboard (serialized as ClipboardEx does) and Paste reads back.
	/// </summary>
	public class ServerClipboardDataTests
	{
		[Fact]
		public void ACopiedGroupComesBackFromTheClipboardWithItsServers()
		{
			TestHost.Ensure();
			var group = new CombineGroup { Name = "Europe" };
			group.Items.Add(new Server(new SqlConnectionProperties { DataSource = "SRV9", IntegratedSecurity = true }, false));
			var copied = new ServerClipboardData();
			copied.AddNode(new ObjectBrowserTreeNodeEx { ObjectBase = group });
			// A null node adds nothing; the Single below shows that only the group went in.
			copied.AddNode(null);

			var stream = new MemoryStream();
			// The BinaryFormatter round trip checks that everything copied can be serialized, as
			// the clipboard requires.
			new BinaryFormatter().Serialize(stream, copied);
			stream.Position = 0;
			var pasted = (ServerClipboardData)new BinaryFormatter().Deserialize(stream);

			CombineServerInfo info = Assert.Single(pasted.Items);
			Assert.True(info.IsGroup);
			CombineGroup copy = info.ToGroup();
			Assert.Equal("Europe", copy.Name);
			Assert.Equal("SRV9", Assert.IsType<Server>(Assert.Single(copy.Items)).ConnectionProperties.DataSource);
		}
	}
}
