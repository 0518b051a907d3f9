using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTree;
using PeltaVik.Combine;
using PeltaVik.Containers;
using PeltaVik.Data;
using PeltaVik.Harvest.Engine;
using Xunit;

namespace PeltaVik.Tests.CombineScript
{
	/// <summary>
	/// The dialog a run shows when scripts fail on some databases: the failed scripts by server, and the choice of how
	/// each database goes on.
	/// </summary>
	[Collection("Windows Forms")]
	public class ScriptExecutionErrorDialogTests
	{
		/// <summary>
		/// Builds one failed script with one message on the given server and database. All of them
		/// share the same script path.
		/// </summary>
		private static FailedScript Failed(string server, string database, string message)
		{
			var dataSet = new DataSetEx();
			dataSet.Messages.Add(new DataMessageEx(message));
			return new FailedScript(new MsSqlDatabaseInfo { DataSource = server, DatabaseName = database }, dataSet, @"Build\01 Create");
		}

		private static T Field<T>(ScriptExecutionErrorDialog dialog, string name)
		{
			return (T)typeof(ScriptExecutionErrorDialog).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dialog);
		}

		[Fact]
		public void TheChoiceOnAServerAppliesToItsFailedDatabasesOnlyAndAMixedServerShowsNoChoice()
		{
			TestHost.Ensure();
			var salesA = Failed("ServerA", "Sales", "Invalid object name 'T'.");
			var hrA = Failed("ServerA", "HR", "Invalid object name 'T'.");
			var salesB = Failed("ServerB", "Sales", "Deadlock.");
			// Keeps salesB's starting action to show that a choice made on ServerA leaves
			// ServerB's database alone.
			ResolutionAction initial = salesB.ResolutionAction;

			using (var dialog = new ScriptExecutionErrorDialog(new List<FailedScript> { salesA, hrA, salesB }, false, "", "Errors"))
			{
				var tree = Field<UltraTree>(dialog, "ultraTree1");
				// There is one root with a node per server. Sales on two servers stays under two
				// separate server nodes.
				UltraTreeNode root = Assert.Single(tree.Nodes.Cast<UltraTreeNode>());
				Assert.Equal(new[] { "ServerA", "ServerB" }, root.Nodes.Cast<UltraTreeNode>().Select(n => n.Text).OrderBy(t => t));
				UltraTreeNode serverA = tree.GetNodeByKey("ServerA");
				Assert.Equal(2, serverA.Nodes.Count);

				// With a server node selected, the checked choice is applied to each of that
				// server's failed databases.
				serverA.Selected = true;
				Field<RadioButton>(dialog, "radioButtonCancel").Checked = true;

				Assert.Equal(ResolutionAction.CancelDatabase, salesA.ResolutionAction);
				Assert.Equal(ResolutionAction.CancelDatabase, hrA.ResolutionAction);
				Assert.Equal(initial, salesB.ResolutionAction);
				Assert.Contains("[CANCEL DB]", serverA.Nodes[0].Text);

				// One database of the server set to re-run: the server's databases now differ, so no choice is checked.
				serverA.Nodes.Cast<UltraTreeNode>().Single(n => n.Tag == hrA).Selected = true;
				Field<RadioButton>(dialog, "radioButtonReRun").Checked = true;
				Assert.Equal(ResolutionAction.ReRunRetryScript, hrA.ResolutionAction);
				Assert.Equal(ResolutionAction.CancelDatabase, salesA.ResolutionAction);

				serverA.Selected = true;
				Assert.False(Field<RadioButton>(dialog, "radioButtonReRun").Checked);
				Assert.False(Field<RadioButton>(dialog, "radioButtonCancel").Checked);
				// The dialog's Items keep the order and the objects they were given.
				Assert.Same(dialog.Items[1], hrA);
			}
		}
	}
}
