using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;
using PeltaVik.ConnectionProperties;
using PeltaVik.UI;
using Xunit;

namespace PeltaVik.Tests.UI
{
	/// <summary>
	/// Tests in this collection share one SQL Server fixture.
	/// </summary>
	[Collection("SqlServer")]
	public class ConnectionPropertiesDialogTests
	{
		readonly SqlServerFixture server;

		public ConnectionPropertiesDialogTests(SqlServerFixture server)
		{
			TestHost.Ensure();
			this.server = server;
		}

		/// <summary>
		/// Depth-first, each item before its children.
		/// </summary>
		private static IEnumerable<GridItem> Items(GridItem item)
		{
			yield return item;
			foreach (GridItem child in item.GridItems)
				foreach (GridItem descendant in Items(child))
					yield return descendant;
		}

		/// <summary>
		/// The Advanced dialog's Initial Catalog drop-down lists the server's databases, as SqlClient asks for them.
		/// </summary>
		[Fact]
		public void InitialCatalogListsTheServersDatabases()
		{
			// A random suffix keeps repeated and parallel runs from colliding on the name.
			string database = "Listed" + Guid.NewGuid().ToString("N").Substring(0, 8);
			using (var connection = new SqlConnection(server.ConnectionString("master")))
			{
				connection.Open();
				new SqlCommand("CREATE DATABASE [" + database + "]", connection).ExecuteNonQuery();
			}
			var properties = new SqlConnectionProperties { ConnectionString = server.ConnectionString("master") };
			using (var dialog = new ConnectionPropertiesDialog<SqlConnectionProperties>(properties))
			{
				dialog.Show();
				// Climb from the selected item to the grid's root so that every item can be
				// searched.
				GridItem root = dialog.Controls.OfType<PropertyGrid>().Single().SelectedGridItem;
				while (root.Parent != null) root = root.Parent;
				// The label is compared with spaces removed. Only the item whose converter offers
				// a list of values matches.
				GridItem catalog = Items(root).Single(i => i.Label.Replace(" ", "") == "InitialCatalog" && i.PropertyDescriptor.Converter.GetStandardValuesSupported((ITypeDescriptorContext)i));
				var names = catalog.PropertyDescriptor.Converter.GetStandardValues((ITypeDescriptorContext)catalog).Cast<string>().ToList();
				Assert.Contains("master", names);
				Assert.Contains(database, names);
			}
		}
	}
}
