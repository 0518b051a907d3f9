using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using PeltaVik.ExecutionPlan.UI;
using Xunit;

namespace PeltaVik.Tests.ExecutionPlan
{
	public class ExecutionPlanControlTests
	{
		static DataTable ShowPlan()
		{
			var table = new DataTable();
			foreach (string name in new[] { "StmtText", "Argument", "DefinedValues", "LogicalOp", "Type", "OutputList", "PhysicalOp", "Warnings" })
				table.Columns.Add(name, typeof(string));
			foreach (string name in new[] { "StmtId", "NodeId", "Parent", "AvgRowSize", "Executes", "Rows" })
				table.Columns.Add(name, typeof(int));
			foreach (string name in new[] { "EstimateCPU", "EstimateExecutions", "EstimateIO", "EstimateRows", "TotalSubtreeCost" })
				table.Columns.Add(name, typeof(double));
			table.Columns.Add("Parallel", typeof(bool));
			// The values follow the column order added above: 8 strings, 6 ints, 5 doubles, then
			// Parallel. Warnings, Executes and Rows are left null.
			void Row(int node, int parent, string type, string op, double subtree) =>
				table.Rows.Add("SELECT * FROM t JOIN u ON t.id = u.id", "", "", op, type, "", op, DBNull.Value, 1, node, parent, 10, DBNull.Value, DBNull.Value, 0.1, 1.0, 0.1, 5.0, subtree, false);
			// The plan is a tree in which node 1 (SELECT) is the root, node 2 (Nested Loops) sits
			// under it, and nodes 3 and 4 sit under node 2.
			Row(1, 0, "SELECT", "", 20.0);
			Row(2, 1, "PLAN_ROW", "Nested Loops", 20.0);
			Row(3, 2, "PLAN_ROW", "Index Seek", 5.0);
			Row(4, 2, "PLAN_ROW", "Table Scan", 10.0);
			return table;
		}

		/// <summary>
		/// Flattens nested group shapes depth-first, yielding each shape before its children.
		/// </summary>
		static IEnumerable<Shape> All(Shape shape)
		{
			yield return shape;
			if (shape is GroupShape group)
				foreach (Shape child in group.Shapes)
					foreach (Shape s in All(child))
						yield return s;
		}

		[Fact]
		public void LaysOutAPlanAsNodesJoinedByLines()
		{
			using (var control = new ExecutionPlanControl())
			{
				control.Add(ShowPlan());
				control.UpdateFromItems();

				var root = (ExecutionPlanStatement)Assert.Single(control.Items.Cast<object>());
				var join = (ExecutionPlanStatement)root.Items[0];
				Assert.Equal(new[] { "Index Seek", "Table Scan" }, join.Items.Cast<ExecutionPlanStatement>().Select(s => s.PhysicalOperation));
				Assert.Equal(25, join.CostPercentage); // 20 - 5 - 10 of a total of 20

				var flowChart = (FlowChartControl)typeof(ExecutionPlanControl).GetField("flowChart", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(control);
				List<Shape> shapes = All(flowChart.GroupShape).ToList();
				// There is one line per parent-child edge: 1-2, 2-3 and 2-4.
				Assert.Equal(3, shapes.OfType<LineShape>().Count());
				// The SELECT row has an empty PhysicalOp, so its NodeType names it. Distinct
				// leaves one name per statement however many shapes carry it.
				Assert.Equal(new[] { "Index Seek", "Nested Loops", "SELECT", "Table Scan" },
					shapes.Where(s => !(s is LineShape)).Select(s => s.Tag).OfType<ExecutionPlanStatement>().Select(s => s.PhysicalOperation.Length > 0 ? s.PhysicalOperation : s.NodeType).Distinct().OrderBy(n => n));
				Assert.True(flowChart.GroupShape.Size.Width > 0 && flowChart.GroupShape.Size.Height > 0);
			}
		}
	}
}
