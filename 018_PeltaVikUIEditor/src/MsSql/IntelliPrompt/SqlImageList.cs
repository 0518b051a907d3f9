using PeltaVik.UI;
using PeltaVik.UI.Editor.IntelliPrompt;

namespace PeltaVik.UI.Editor.MsSql.IntelliPrompt
{
	/// <summary>
	/// Images of the SQL completion lists: the base images, then one per kind of database object.
	/// Like the base indexes, these are set by the constructor.
	/// </summary>
	public class SqlImageList : BaseImageList
	{
		#region Class Fields

		/// <summary>
		/// The static indexes below are written by the instance constructor. Until an instance is
		/// built they are all 0, which is the position of a base image.
		/// </summary>
		private static SqlImageList instance;
		private static int alias;
		private static int aliasCollision;
		private static int checkConstraint;
		private static int column;
		private static int columnCollision;
		private static int dataFile;
		private static int database;
		private static int @default;
		/// <summary>
		/// The field is named default and escaped with @ because default is a C# keyword.
		/// </summary>
		private static int defaultConstraint;
		private static int fileGroup;
		private static int foreignKey;
		private static int functionScalar;
		private static int functionTable;
		private static int gotoLabel;
		private static int gotoLabelCollision;
		private static int indexClustered;
		private static int indexNonClustered;
		private static int linkedServer;
		private static int logFile;
		private static int login;
		private static int procedure;
		private static int role;
		private static int rule;
		private static int schema;
		private static int statistic;
		private static int systemVariable;
		private static int table;
		private static int transaction;
		private static int transactionSavePoint;
		private static int trigger;
		private static int userDefinedDataType;
		private static int userVariable;
		private static int userVariableCollision;
		private static int view;

		#endregion

		#region Class Properties

		/// <summary>
		/// The shared image list, built on first use.
		/// </summary>
		public static SqlImageList Instance
		{
			// The first read builds the list, and that also sets every static index below.
			get
			{
				if (null == instance)
					instance = new SqlImageList();
				return instance;
			}
		}

		/// <summary>
		/// Each getter returns what the most recent constructor run stored, not a fixed number.
		/// </summary>
		public static int Alias
		{
			get { return alias; }
		}

		public static int AliasCollision
		{
			get { return aliasCollision; }
		}

		public static int CheckConstraint
		{
			get { return checkConstraint; }
		}

		public static int Column
		{
			get { return column; }
		}

		public static int ColumnCollision
		{
			get { return columnCollision; }
		}

		public static int DataFile
		{
			get { return dataFile; }
		}

		public static int Database
		{
			get { return database; }
		}

		public static int Default
		{
			get { return @default; }
		}

		public static int DefaultConstraint
		{
			get { return defaultConstraint; }
		}

		public static int FileGroup
		{
			get { return fileGroup; }
		}

		public static int ForeignKey
		{
			get { return foreignKey; }
		}

		public static int FunctionScalar
		{
			get { return functionScalar; }
		}

		public static int FunctionTable
		{
			get { return functionTable; }
		}

		public static int GotoLabel
		{
			get { return gotoLabel; }
		}

		public static int GotoLabelCollision
		{
			get { return gotoLabelCollision; }
		}

		public static int IndexClustered
		{
			get { return indexClustered; }
		}

		public static int IndexNonClustered
		{
			get { return indexNonClustered; }
		}

		public static int LinkedServer
		{
			get { return linkedServer; }
		}

		public static int LogFile
		{
			get { return logFile; }
		}

		public static int Login
		{
			get { return login; }
		}

		public static int Procedure
		{
			get { return procedure; }
		}

		public static int Role
		{
			get { return role; }
		}

		public static int Rule
		{
			get { return rule; }
		}

		public static int Schema
		{
			get { return schema; }
		}

		public static int Statistic
		{
			get { return statistic; }
		}

		public static int SystemVariable
		{
			get { return systemVariable; }
		}

		public static int Table
		{
			get { return table; }
		}

		public static int Transaction
		{
			get { return transaction; }
		}

		public static int TransactionSavePoint
		{
			get { return transactionSavePoint; }
		}

		public static int Trigger
		{
			get { return trigger; }
		}

		public static int UserDefinedDataType
		{
			get { return userDefinedDataType; }
		}

		public static int UserVariable
		{
			get { return userVariable; }
		}

		public static int UserVariableCollision
		{
			get { return userVariableCollision; }
		}

		public static int View
		{
			get { return view; }
		}

		#endregion

		#region Constructors

		/// <summary>
		/// The base constructor runs first, so these images follow the base images. Every new
		/// instance writes the shared statics again.
		/// </summary>
		public SqlImageList() : base()
		{
			// Count is read before Add, so the index names the slot the next image takes. Swapping
			// the two lines would shift every index by one.
			alias = this.ImageList.Images.Count;
			this.ImageList.Images.Add(ResourceLoader.GetImage("databaseAlias.png"));

			// Each index assumes exactly one Add after it. Adding or removing an image between two
			// pairs moves every later index.
			aliasCollision = this.ImageList.Images.Count;
			this.ImageList.Images.Add(ResourceLoader.GetImage("databaseAliasCollision.png"));

			checkConstraint = this.ImageList.Images.Count;
			this.ImageList.Images.Add(ResourceLoader.GetImage("databaseCheckConstraint.png"));

			column = this.ImageList.Images.Count;
			this.ImageList.Images.Add(ResourceLoader.GetImage("databaseColumn.png"));

			columnCollision = this.ImageList.Images.Count;
			this.ImageList.Images.Add(ResourceLoader.GetImage("databaseColumnCollision.png"));

			dataFile = this.ImageList.Images.Count;
			this.ImageList.Images.Add(ResourceLoader.GetImage("databaseDataFile.png"));

			database = this.ImageList.Images.Count;
			this.ImageList.Images.Add(ResourceLoader.GetImage("databaseDatabase.png"));

			@default = this.ImageList.Images.Count;
			this.ImageList.Images.Add(ResourceLoader.GetImage("databaseDefault.png"));

			defaultConstraint = this.ImageList.Images.Count;
			this.ImageList.Images.Add(ResourceLoader.GetImage("databaseDefaultConstraint.png"));

			fileGroup = this.ImageList.Images.Count;
			this.ImageList.Images.Add(ResourceLoader.GetImage("databaseFileGroup.png"));

			foreignKey = this.ImageList.Images.Count;
			this.ImageList.Images.Add(ResourceLoader.GetImage("databaseForeignKey.png"));

			functionScalar = this.ImageList.Images.Count;
			this.ImageList.Images.Add(ResourceLoader.GetImage("databaseFunctionScalar.png"));

			functionTable = this.ImageList.Images.Count;
			this.ImageList.Images.Add(ResourceLoader.GetImage("databaseFunctionTable.png"));

			gotoLabel = this.ImageList.Images.Count;
			this.ImageList.Images.Add(ResourceLoader.GetImage("databaseGotoLabel.png"));

			gotoLabelCollision = this.ImageList.Images.Count;
			this.ImageList.Images.Add(ResourceLoader.GetImage("databaseGotoLabelCollision.png"));

			indexClustered = this.ImageList.Images.Count;
			this.ImageList.Images.Add(ResourceLoader.GetImage("databaseIndexClustered.png"));

			indexNonClustered = this.ImageList.Images.Count;
			this.ImageList.Images.Add(ResourceLoader.GetImage("databaseIndexNonClustered.png"));

			linkedServer = this.ImageList.Images.Count;
			this.ImageList.Images.Add(ResourceLoader.GetImage("databaseLinkedServer.png"));

			logFile = this.ImageList.Images.Count;
			this.ImageList.Images.Add(ResourceLoader.GetImage("databaseLogFile.png"));

			login = this.ImageList.Images.Count;
			this.ImageList.Images.Add(ResourceLoader.GetImage("databaseLogin.png"));

			procedure = this.ImageList.Images.Count;
			this.ImageList.Images.Add(ResourceLoader.GetImage("databaseProcedure.png"));

			role = this.ImageList.Images.Count;
			this.ImageList.Images.Add(ResourceLoader.GetImage("databaseRole.png"));

			rule = this.ImageList.Images.Count;
			this.ImageList.Images.Add(ResourceLoader.GetImage("databaseRule.png"));

			schema = this.ImageList.Images.Count;
			this.ImageList.Images.Add(ResourceLoader.GetImage("databaseSchema.png"));

			statistic = this.ImageList.Images.Count;
			this.ImageList.Images.Add(ResourceLoader.GetImage("databaseStatistic.png"));

			systemVariable = this.ImageList.Images.Count;
			this.ImageList.Images.Add(ResourceLoader.GetImage("databaseSystemVariable.png"));

			table = this.ImageList.Images.Count;
			this.ImageList.Images.Add(ResourceLoader.GetImage("databaseTable.png"));

			transaction = this.ImageList.Images.Count;
			this.ImageList.Images.Add(ResourceLoader.GetImage("databaseTransaction.png"));

			transactionSavePoint = this.ImageList.Images.Count;
			this.ImageList.Images.Add(ResourceLoader.GetImage("databaseTransactionSavePoint.png"));

			trigger = this.ImageList.Images.Count;
			this.ImageList.Images.Add(ResourceLoader.GetImage("databaseTrigger.png"));

			userDefinedDataType = this.ImageList.Images.Count;
			this.ImageList.Images.Add(ResourceLoader.GetImage("databaseUserDefinedDataType.png"));

			userVariable = this.ImageList.Images.Count;
			this.ImageList.Images.Add(ResourceLoader.GetImage("databaseUserVariable.png"));

			userVariableCollision = this.ImageList.Images.Count;
			this.ImageList.Images.Add(ResourceLoader.GetImage("databaseUserVariableCollision.png"));

			// The class adds 34 images. With n base images, Alias is n and View is n + 33.
			view = this.ImageList.Images.Count;
			this.ImageList.Images.Add(ResourceLoader.GetImage("databaseView.png"));
		}

		#endregion
	}
}
