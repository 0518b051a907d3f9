using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTree;
using PeltaVik.Containers;
using PeltaVik.Containers.UI;
using PeltaVik.Data.SqlClient;
using PeltaVik.UI.UltraTreeExs;
using Xunit;

namespace PeltaVik.Tests.ContainersUI
{
	/// <summary>
	/// Sharing the "Windows Forms" collection makes xUnit run these tests one after another, never
	/// alongside the other form tests.
	/// </summary>
	[Collection("Windows Forms")]
	public class SelectDatabasesDialogTests
	{
		private readonly Container sales;
		private readonly MsSqlDatabaseInfo good, failed, untested;

		public SelectDatabasesDialogTests()
		{
			TestHost.Ensure();
			sales = new Container { Name = "Sales" };
			good = new MsSqlDatabaseInfo { DataSource = "SRV1", DatabaseName = "Good" };
			failed = new MsSqlDatabaseInfo { DataSource = "SRV2", DatabaseName = "Failed" };
			untested = new MsSqlDatabaseInfo { DataSource = "SRV1", DatabaseName = "Untested" };
			// Only good and failed get a connectivity result; untested keeps no Tag and is counted
			// as not tested.
			good.Tag = new ConnectivityTestResult { Succeeded = true };
			failed.Tag = new ConnectivityTestResult { Succeeded = false, ErrorMessage = "login failed" };
			foreach (var db in new[] { good, failed, untested })
				sales.Items.Add(db);
		}

		private SelectDatabasesDialog Open(IDictionary<MsSqlDatabaseInfo, ConnectionInfo> connections)
		{
			return new SelectDatabasesDialog(
				new Dictionary<Guid, Container> { { sales.Key, sales } },
				new Dictionary<Guid, List<MsSqlDatabaseInfo>> { { sales.Key, new List<MsSqlDatabaseInfo> { good, failed, untested } } },
				connections);
		}

		/// <summary>
		/// Private fields are read by name, so renaming one in the dialog fails these tests only
		/// when they run.
		/// </summary>
		private static T Field<T>(SelectDatabasesDialog dialog, string name)
		{
			return (T)typeof(SelectDatabasesDialog).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dialog);
		}

		/// <summary>
		/// Sorting by name keeps the comparison independent of the order the dialog keeps its
		/// checked databases in.
		/// </summary>
		private MsSqlDatabaseInfo[] Checked(SelectDatabasesDialog dialog)
		{
			return dialog.ContainerKeyToDatabasesHash[sales.Key].OrderBy(d => d.DatabaseName).ToArray();
		}

		[Fact]
		public void DatabasesThatFailedTheConnectivityTestStartUncheckedAndAreLeftOut()
		{
			using (var dialog = Open(null))
			{
				Assert.Equal(new[] { good, untested }, Checked(dialog));
				UltraTreeNode containerNode = Field<UltraTreeEx>(dialog, "ultraTree1").GetNodeByKey(sales.Key.ToString());
				// Two of the three databases are checked, so the container shows neither checked
				// nor unchecked.
				Assert.Equal(CheckState.Indeterminate, containerNode.CheckedState);
				// The numbers are 2 servers (SRV1, SRV2), 3 databases, 1 failed (failed) and 2
				// checked (good, untested).
				Assert.Equal("Sales (2 servers, 3 databases, 1 failed, 2 checked)", containerNode.Text);
				Assert.Equal("      Failed (1)", Field<Label>(dialog, "failedLabel").Text);
				Assert.Equal("      Not Tested (1)", Field<Label>(dialog, "notTestedLabel").Text);
			}
		}

		[Fact]
		public void CheckingTheContainerChecksAllItsDatabases()
		{
			using (var dialog = Open(null))
			{
				Field<UltraTreeEx>(dialog, "ultraTree1").GetNodeByKey(sales.Key.ToString()).CheckedState = CheckState.Checked;

				Assert.Equal(new[] { failed, good, untested }, Checked(dialog));
			}
		}

		[Fact]
		public void DatabasesReachingTheSameServerDatabaseThroughOtherConnectionsAreCountedAsDuplicates()
		{
			// good and failed reach the same server and database, HOST\SQL and Sales, through
			// different processes, which counts as 2 duplicates. untested reaches Other and is not
			// counted.
			var connections = new Dictionary<MsSqlDatabaseInfo, ConnectionInfo>
			{
				{ good, new ConnectionInfo { ServerNameWithInstanceName = @"HOST\SQL", DatabaseName = "Sales", ProcessID = 51 } },
				{ failed, new ConnectionInfo { ServerNameWithInstanceName = @"HOST\SQL", DatabaseName = "Sales", ProcessID = 52 } },
				{ untested, new ConnectionInfo { ServerNameWithInstanceName = @"HOST\SQL", DatabaseName = "Other", ProcessID = 53 } },
			};

			using (var dialog = Open(connections))
			{
				Label duplicates = Field<Label>(dialog, "duplicateDatabaseLabel");
				Assert.Equal("      Duplicate DBs (2)", duplicates.Text);
				Assert.True(duplicates.Enabled);
			}
		}
	}
}
