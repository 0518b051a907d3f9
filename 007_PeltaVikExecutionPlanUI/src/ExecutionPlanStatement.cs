/*
 * Holds one node of a query execution plan read from a data row, and works out how much of the
 * plan's total cost the node itself accounts for. One of the two Create methods fills a fresh
 * statement column by column, skipping DBNull values. Items holds the child statements that
 * FixCost walks, so the tree must be built before FixCost is called on the root to set Cost and
 * CostPercentage. Title builds label text from the operation names.
 */
using System;
using System.Collections;
using System.Data;

namespace PeltaVik.ExecutionPlan.UI {
	/// <summary>
	/// Summary description for ExecutionPlanStatement.
	/// </summary>
	public class ExecutionPlanStatement {
		/// <summary>
		/// The three string fields start empty, but their setters trim and store a null as null,
		/// not as an empty string.
		/// </summary>
		private string		argument		= string.Empty;
		/// <summary>
		/// Cost and costPercentage are written by FixCost through setters that turn negatives into
		/// zero.
		/// </summary>
		private double		cost;
		private int			costPercentage;
		/// <summary>
		/// Child statements; FixCost casts every element to ExecutionPlanStatement, so nothing else
		/// may be added.
		/// </summary>
		private ArrayList	items			= new ArrayList();
		private string		statement		= string.Empty;
		private string		warnings		= string.Empty;

		public string Argument {
			get {
				return this.argument;
			}
			set {
				this.argument		= (null == value) ? null : value.Trim();
			}
		}

		/// <summary>
		/// Numeric properties defaulting to -1 keep that value when Create finds DBNull in their
		/// column, so -1 means the row gave no value.
		/// </summary>
		public int AverageRowSize {
			get;
			set;
		} = -1;

		public double Cost {
			get {
				return this.cost;
			}
			set {
				this.cost			= (value < 0.0) ? 0.0 : value;
			}
		}

		public int CostPercentage {
			get {
				return this.costPercentage;
			}
			set {
				this.costPercentage	= (value < 0) ? 0 : value;
			}
		}

		public string DefinedValues {
			get;
			set;
		} = string.Empty;

		public double EstimateCPUCost {
			get;
			set;
		} = -1;

		public double EstimateExecutions {
			get;
			set;
		} = -1;

		public double EstimateIOCost {
			get;
			set;
		} = -1;

		public double EstimateRows {
			get;
			set;
		} = -1;

		public int Executes {
			get;
			set;
		} = -1;

		public int Identifier {
			get;
			set;
		} = -1;

		public ArrayList Items {
			get {
				return this.items;
			}
			set {
				this.items			= value;
			}
		}

		public string LogicalOperation {
			get;
			set;
		} = string.Empty;

		public string NodeType {
			get;
			set;
		} = string.Empty;

		public string OutputList {
			get;
			set;
		} = string.Empty;

		public bool Parallel {
			get;
			set;
		}

		public ExecutionPlanStatement Parent {
			get;
			set;
		}

		public string PhysicalOperation {
			get;
			set;
		} = string.Empty;

		public int Rows {
			get;
			set;
		} = -1;

		public string Statement {
			get {
				return this.statement;
			}
			set {
				this.statement		= (null == value) ? null : value.Trim();
			}
		}

		public int StatementIdentifier {
			get;
			set;
		} = -1;

		/// <summary>
		/// Uses PhysicalOperation, or NodeType when that is empty, and appends the logical
		/// operation after a slash only when it is set and differs. Physical "Hash Match" with
		/// logical "Inner Join" gives "Hash Match/Inner Join", while equal names give one name.
		/// </summary>
		public string Title {
			get {
				string title		= this.PhysicalOperation;
				if (0 == title.Length) {
					title			= this.NodeType;
				}
				if (0 == this.LogicalOperation.Length || title == this.LogicalOperation) {
					return title;
				}
				return string.Format("{0}/{1}", title, this.LogicalOperation);
			}
		}

		public double TotalSubtreeCost {
			get;
			set;
		}

		public string Warnings {
			get {
				return this.warnings;
			}
			set {
				this.warnings		= (null == value) ? null : value.Trim();
			}
		}

		public ExecutionPlanStatement() {
		}

		/// <summary>
		/// Reads each column in turn, skipping DBNull. The (int) casts unbox, so a column holding
		/// any type other than Int32 throws. The catch then returns the statement with that column
		/// and every later column left at its default.
		/// </summary>
		public static ExecutionPlanStatement Create(DataRow dr) {
			ExecutionPlanStatement statement= new ExecutionPlanStatement();
			try {
				if (DBNull.Value != dr["Argument"]) {
					statement.Argument				= dr["Argument"].ToString();
				}
				if (DBNull.Value != dr["AvgRowSize"]) {
					statement.AverageRowSize		= (int) dr["AvgRowSize"];
				}
				if (DBNull.Value != dr["DefinedValues"]) {
					statement.DefinedValues			= dr["DefinedValues"].ToString();
				}
				if (DBNull.Value != dr["EstimateCPU"]) {
					statement.EstimateCPUCost		= Convert.ToDouble(dr["EstimateCPU"]);
				}
				if (DBNull.Value != dr["EstimateExecutions"]) {
					statement.EstimateExecutions	= Convert.ToDouble(dr["EstimateExecutions"]);
				}
				if (DBNull.Value != dr["EstimateIO"]) {
					statement.EstimateIOCost		= Convert.ToDouble(dr["EstimateIO"]);
				}
				if (DBNull.Value != dr["EstimateRows"]) {
					statement.EstimateRows			= Convert.ToDouble(dr["EstimateRows"]);
				}
				if (DBNull.Value != dr["NodeId"]) {
					statement.Identifier			= (int) dr["NodeId"];
				}
				if (DBNull.Value != dr["LogicalOp"]) {
					statement.LogicalOperation		= dr["LogicalOp"].ToString();
				}
				if (DBNull.Value != dr["Type"]) {
					statement.NodeType				= dr["Type"].ToString();
				}
				if (DBNull.Value != dr["OutputList"]) {
					statement.OutputList			= dr["OutputList"].ToString();
				}
				if (DBNull.Value != dr["Parallel"]) {
					statement.Parallel				= Convert.ToBoolean(dr["Parallel"]);
				}
				if (DBNull.Value != dr["PhysicalOp"]) {
					statement.PhysicalOperation		= dr["PhysicalOp"].ToString();
				}
				if (DBNull.Value != dr["StmtText"]) {
					statement.Statement				= dr["StmtText"].ToString();
				}
				if (DBNull.Value != dr["StmtId"]) {
					statement.StatementIdentifier	= (int) dr["StmtId"];
				}
				if (DBNull.Value != dr["TotalSubtreeCost"]) {
					statement.TotalSubtreeCost		= Convert.ToDouble(dr["TotalSubtreeCost"]);
				}
				if (DBNull.Value != dr["Warnings"]) {
					statement.Warnings				= dr["Warnings"].ToString();
				}
				if (DBNull.Value != dr["Executes"]) {
					statement.Executes				= (int) dr["Executes"];
				}
				if (DBNull.Value != dr["Rows"]) {
					statement.Rows					= (int) dr["Rows"];
				}
			}
			catch (Exception) {
			}
			return statement;
		}

		/// <summary>
		/// Uses the same mapping as the DataRow overload, but fetches each column once into value.
		/// Executes and Rows are read only when loadActualColumns is true; otherwise they stay -1.
		/// A failure likewise ends reading and keeps what was set before it.
		/// </summary>
		public static ExecutionPlanStatement Create(PeltaVik.Data.DataRowEx dr, bool loadActualColumns) {
			ExecutionPlanStatement statement		= new ExecutionPlanStatement();
			try {
				object value						= dr["Argument"];
				if (DBNull.Value != value) {
					statement.Argument				= value.ToString();
				}
				value								= dr["AvgRowSize"];
				if (DBNull.Value != value) {
					statement.AverageRowSize		= (int) value;
				}
				value								= dr["DefinedValues"];
				if (DBNull.Value != value) {
					statement.DefinedValues			= value.ToString();
				}
				value								= dr["EstimateCPU"];
				if (DBNull.Value != value) {
					statement.EstimateCPUCost		= Convert.ToDouble(value);
				}
				value								= dr["EstimateExecutions"];
				if (DBNull.Value != value) {
					statement.EstimateExecutions	= Convert.ToDouble(value);
				}
				value								= dr["EstimateIO"];
				if (DBNull.Value != value) {
					statement.EstimateIOCost		= Convert.ToDouble(value);
				}
				value								= dr["EstimateRows"];
				if (DBNull.Value != value) {
					statement.EstimateRows			= Convert.ToDouble(value);
				}
				value								= dr["NodeId"];
				if (DBNull.Value != value) {
					statement.Identifier			= (int) value;
				}
				value								= dr["LogicalOp"];
				if (DBNull.Value != value) {
					statement.LogicalOperation		= value.ToString();
				}
				value								= dr["Type"];
				if (DBNull.Value != value) {
					statement.NodeType				= value.ToString();
				}
				value								= dr["OutputList"];
				if (DBNull.Value != value) {
					statement.OutputList			= value.ToString();
				}
				value								= dr["Parallel"];
				if (DBNull.Value != value) {
					statement.Parallel				= Convert.ToBoolean(value);
				}
				value								= dr["PhysicalOp"];
				if (DBNull.Value != value) {
					statement.PhysicalOperation		= value.ToString();
				}
				value								= dr["StmtText"];
				if (DBNull.Value != value) {
					statement.Statement				= value.ToString();
				}
				value								= dr["StmtId"];
				if (DBNull.Value != value) {
					statement.StatementIdentifier	= (int) value;
				}
				value								= dr["TotalSubtreeCost"];
				if (DBNull.Value != value) {
					statement.TotalSubtreeCost		= Convert.ToDouble(value);
				}
				value								= dr["Warnings"];
				if (DBNull.Value != value) {
					statement.Warnings				= value.ToString();
				}
				if (loadActualColumns) {
					value							= dr["Executes"];
					if (DBNull.Value != value) {
						statement.Executes			= (int) value;
					}
					value							= dr["Rows"];
					if (DBNull.Value != value) {
						statement.Rows				= (int) value;
					}
				}
			}
			catch (Exception) {
			}
			return statement;
		}

		/// <summary>
		/// Uses this node's own TotalSubtreeCost as the total, so every percentage in the tree is
		/// relative to the node it is called on.
		/// </summary>
		public void FixCost() {
			this.FixCost(this.TotalSubtreeCost);
		}

		/// <summary>
		/// Children are fixed first, then each child's subtree cost is subtracted to leave this
		/// node's own cost. Example: total 10 with children of subtree cost 4 and 3 gives this node
		/// cost 3 and 30 percent; a leaf child of 4 gets cost 4 and 40 percent.
		/// </summary>
		protected void FixCost(double totalCost) {
			double cost				= this.TotalSubtreeCost;
			foreach (ExecutionPlanStatement child in this.items) {
				child.FixCost(totalCost);
				cost				-= child.TotalSubtreeCost;
			}
			this.Cost				= cost;
			// Adding 0.5 before the int cast rounds to the nearest percent for non-negative
			// ratios, so a ratio of 0.256 gives 26. A negative remainder, where children outweigh
			// the parent, ends as 0 in both Cost and CostPercentage through their setters.
			this.CostPercentage		= (int) (((cost / totalCost) * 100.0) + 0.5);
		}
	}
}
