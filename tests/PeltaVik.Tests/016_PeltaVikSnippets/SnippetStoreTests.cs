using System;
using System.IO;
using System.Linq;
using Infragistics.Win.UltraWinTree;
using PeltaVik.Snippets;
using PeltaVik.Snippets.UI;
using Xunit;

namespace PeltaVik.Tests.Snippets
{
	public class SnippetStoreTests : IDisposable
	{
		/// <summary>
		/// xUnit makes a new instance for each test, so every test gets its own folder tree, which
		/// Dispose deletes.
		/// </summary>
		readonly string root = Path.Combine(Path.GetTempPath(), "snippets-" + Guid.NewGuid().ToString("N"));

		public SnippetStoreTests()
		{
			Directory.CreateDirectory(Path.Combine(root, "Queries"));
			// The extensions differ in case (.snippet and .SNIPPET) and both are read. readme.txt
			// is not a snippet and is skipped.
			File.WriteAllText(Path.Combine(root, "Select.snippet"), "<CodeSnippet/>");
			File.WriteAllText(Path.Combine(root, "Queries", "Top10.SNIPPET"), "<CodeSnippet/>");
			File.WriteAllText(Path.Combine(root, "Queries", "readme.txt"), "not a snippet");
		}

		public void Dispose()
		{
			Directory.Delete(root, true);
		}

		[Fact]
		public void StoreSavesItsRootFoldersAndReadsTheirSnippetsBack()
		{
			var store = new TempSnippetStore(root);
			// The store holds root folders. Save writes MySnippets.xml into the test folder.
			store.StoredObjectBase.Items.Add(new SnippetRootFolder(root));
			Assert.True(store.Save());

			// A second store reads the file back, so the assertions check what was saved rather
			// than the object in memory.
			var reread = new TempSnippetStore(root);
			reread.Load();

			var folder = Assert.IsType<SnippetRootFolder>(Assert.Single(reread.StoredObjectBase.Items));
			Assert.Equal(root, folder.FolderName);
			Assert.True(folder.Loaded);
			// Snippet names drop the extension and readme.txt is absent. OrderBy makes the order
			// irrelevant here.
			Assert.Equal(new[] { "Queries", "Select" }, folder.Items.Cast<ObjectBase>().Select(i => i.Name).OrderBy(n => n));
			var queries = folder.Items.Cast<ObjectBase>().OfType<SnippetFolder>().Single();
			var top10 = Assert.IsType<Snippet>(Assert.Single(queries.Items));
			Assert.Equal("Top10", top10.Name);
			// SnippetFile keeps the extension's original case.
			Assert.Equal(Path.Combine(root, "Queries", "Top10.SNIPPET"), top10.SnippetFile);
		}

		[Fact]
		public void MissingFolderKeepsItsNameAndIsMarkedMissing()
		{
			// A folder that does not exist still takes its name from the last path part, and loads
			// no items.
			var folder = new SnippetRootFolder(Path.Combine(root, "Gone"));

			Assert.Equal("Gone", folder.Name);
			Assert.Equal("missing", folder.State);
			Assert.False(folder.Loaded);
			Assert.Empty(folder.Items);
		}

		[Fact]
		public void SnippetReadsItsFileAndFallsBackToTheFileNameForTitle()
		{
			string file = Path.Combine(root, "Top.snippet");
			File.WriteAllText(file, "<CodeSnippets><CodeSnippet><Header><Title>Top rows</Title><Shortcut>top</Shortcut></Header>" +
				"<Snippet><Code Language=\"tsql\">SELECT TOP 10 * FROM t</Code></Snippet></CodeSnippet></CodeSnippets>");
			var snippet = new Snippet(file, true);

			Assert.Equal("Top rows", snippet.Name);
			Assert.Equal("top", snippet.Shortcut);
			Assert.Equal("tsql", snippet.Language);
			Assert.Equal("SELECT TOP 10 * FROM t", snippet.SnippetCode);
			Assert.False(snippet.Modified);

			// Without a Header, Name falls back to the file name without its extension, and
			// Language defaults to "sql".
			File.WriteAllText(file, "<CodeSnippet><Code>SELECT 1</Code></CodeSnippet>");
			snippet = new Snippet(file, true);
			Assert.Equal("Top", snippet.Name);
			Assert.Equal("sql", snippet.Language);
		}

		[Fact]
		public void TreeListsFoldersBeforeSnippetsEachInOrdinalOrder()
		{
			// "b" and "alpha" start with lower case so that ordinal order differs from
			// alphabetical order.
			Directory.CreateDirectory(Path.Combine(root, "b"));
			File.WriteAllText(Path.Combine(root, "b", "in.snippet"), "<CodeSnippet/>");
			File.WriteAllText(Path.Combine(root, "alpha.snippet"), "<CodeSnippet/>");
			var store = new TempSnippetStore(root);
			store.StoredObjectBase.Items.Add(new SnippetRootFolder(root));
			var manager = new SnippetStoreManager();
			manager.Stores.Add(store);

			using (var tree = new SnippetTreeEx())
			{
				tree.StoreManager = manager;

				// Nodes[0] is the store, and its first child is the root folder.
				UltraTreeNode folder = tree.Nodes[0].Nodes[0];
				// Folders come before snippets. Ordinal comparison puts upper case first, so
				// "Queries" precedes "b" and "Select" precedes "alpha".
				Assert.Equal(new[] { "Queries", "b", "Select", "alpha" }, folder.Nodes.Cast<UltraTreeNode>().Select(n => n.Text));
			}
		}
	}

	/// <summary>The user's snippet store with its file in the test folder instead of the settings directory.</summary>
	class TempSnippetStore : SnippetAppDataFileStore
	{
		readonly string fileName;

		public TempSnippetStore(string dir)
		{
			fileName = Path.Combine(dir, "MySnippets.xml");
		}

		/// <summary>
		/// The setter ignores assignments, so the file always stays in the test folder.
		/// </summary>
		public override string FileName
		{
			get { return fileName; }
			set { }
		}
	}
}
