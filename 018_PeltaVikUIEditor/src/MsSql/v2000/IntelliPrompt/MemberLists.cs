/*
 * Declares integer identifiers for member lists and bundles them into static arrays, so a caller
 * can name one list kind by a single constant or several at once by an array. The constants fall
 * into numeric blocks: the 1000s for schema objects, the 1100s for variable types, 1200 to 1205
 * for cursors, transactions and temp tables, 1400 to 1422 for lists such as DateParts, the
 * property sets and the hints, 1500 to 8900 for statement keywords and options, and 10000 up for
 * data types. Each array is built only from these constants. Because the constants are
 * compile-time values, the arrays can name them whatever the declaration order. No instance state
 * is kept, since every member is either const or static.
 */
using PeltaVik.UI.Editor.IntelliPrompt;
using System;

namespace PeltaVik.UI.Editor.MsSql.v2000.IntelliPrompt
{
	/// <summary>
	/// Inherits from BaseMemberLists, and every member declared here is const or static, so no
	/// instance of this class carries data of its own.
	/// </summary>
	public class MemberLists : BaseMemberLists
	{
		#region Public Constants
		/// <summary>
		/// Object-list identifiers run from 1001 to 1031. Being const, each value is copied at
		/// compile time into any assembly that uses it, so renumbering one means rebuilding those
		/// assemblies, or they keep the old number.
		/// </summary>
		public const int Columns = 1001;
		public const int Databases = 1002;
		public const int Defaults = 1003;
		public const int Indexes = 1004;
		public const int LinkedServers = 1005;
		public const int Procedures = 1006;
		public const int Rules = 1007;
		public const int Owners = 1008;
		public const int Statistics = 1009;
		public const int Tables = 1010;
		public const int Triggers = 1011;
		public const int Views = 1012;
		public const int CheckConstraints = 1013;
		public const int ForeignKeys = 1014;
		/// <summary>
		/// No constant uses 1015 to 1017, so the object block is not contiguous; code that assumes
		/// every value from 1001 to 1031 is defined would meet gaps.
		/// </summary>
		public const int Roles = 1018;
		public const int Users = 1019;
		public const int ScalarFunctions = 1020;
		public const int TableFunctions = 1021;
		public const int Parameters = 1022;
		public const int ModifyColumns = 1023;
		public const int FileGroups = 1024;
		public const int DataFiles = 1025;
		public const int LogFiles = 1026;
		public const int TableCheckConstraints = 1027;
		public const int TableDefaults = 1028;
		public const int TableForeignKeys = 1029;
		public const int TableTriggers = 1030;
		/// <summary>
		/// UserDefinedDataTypes sits in the object block and appears in DBObject, yet it is also
		/// listed in five of the DataTypes arrays below, next to values from 10000 up.
		/// </summary>
		public const int UserDefinedDataTypes = 1031;

		/// <summary>
		/// Variable-type identifiers fill 1100 through 1129 with no gaps: 30 values in
		/// case-insensitive alphabetical order of their type names, which is the same order the
		/// Variables array lists them in.
		/// </summary>
		public const int VariablesBigInt = 1100;
		public const int VariablesBinary = 1101;
		public const int VariablesBit = 1102;
		public const int VariablesChar = 1103;
		public const int VariablesCursor = 1104;
		public const int VariablesDateTime = 1105;
		public const int VariablesDecimal = 1106;
		public const int VariablesFloat = 1107;
		public const int VariablesImage = 1108;
		public const int VariablesInt = 1109;
		public const int VariablesMoney = 1110;
		public const int VariablesNChar = 1111;
		public const int VariablesNText = 1112;
		public const int VariablesNumeric = 1113;
		public const int VariablesNVarChar = 1114;
		public const int VariablesReal = 1115;
		public const int VariablesSmallDateTime = 1116;
		public const int VariablesSmallInt = 1117;
		public const int VariablesSmallMoney = 1118;
		public const int VariablesSysName = 1119;
		public const int VariablesTable = 1120;
		public const int VariablesText = 1121;
		public const int VariablesTimestamp = 1122;
		public const int VariablesTinyInt = 1123;
		public const int VariablesUniqueIdentifier = 1124;
		public const int VariablesUserDefinedDataType = 1125;
		public const int VariablesUserDefinedType = 1126;
		public const int VariablesVarBinary = 1127;
		public const int VariablesVarChar = 1128;
		public const int VariablesVariant = 1129;

		/// <summary>
		/// Single values 1200 to 1205 cover cursors, system variables, transactions and temp
		/// tables; CursorsLocal and CursorsGlobal are also bundled in the Cursors array, and
		/// TempTables appears in SelectableDBObject.
		/// </summary>
		public const int CursorsLocal = 1200;
		public const int CursorsGlobal = 1201;

		public const int SystemVariables = 1202;

		public const int Transactions = 1203;
		public const int TransactionSavePoints = 1204;

		public const int TempTables = 1205;

		/// <summary>
		/// Values 1400 to 1422 count up one by one with no gaps across the property lists, the hint
		/// lists and CastFunctionAsKeyword.
		/// </summary>
		public const int DateParts = 1400;
		public const int CollationProperties = 1401;
		public const int ParseNameObjectPieces = 1402;
		public const int ServerProperties = 1403;
		public const int SessionProperties = 1404;
		public const int ColumnProperties = 1405;
		public const int DatabaseProperties = 1406;
		public const int DatabaseExProperties = 1407;
		public const int FileGroupProperties = 1408;
		public const int FileProperties = 1409;
		public const int FullTextCatalogProperties = 1410;
		public const int FullTextServiceProperties = 1411;
		public const int IndexKeyProperties = 1412;
		public const int IndexProperties = 1413;
		public const int ObjectProperties = 1414;
		public const int SqlVariantProperties = 1415;
		public const int TypeProperties = 1416;
		public const int CursorStatusSources = 1417;

		public const int LockHints = 1418;
		public const int LockHintsLimited = 1419;
		public const int LockHintsLimitedInsertOnly = 1420;
		public const int QueryHints = 1421;

		public const int CastFunctionAsKeyword = 1422;

		/// <summary>
		/// Statement keyword and option lists start here. Each statement family takes its own base
		/// and counts up from it; for example, AlterFunction runs from 1600 to 1606 and
		/// AlterProcedure from 1700 to 1705.
		/// </summary>
		public const int AlterOptions = 1500;

		public const int AlterFunctionAsKeyword = 1600;
		public const int AlterFunctionReturnsKeyword = 1601;
		public const int AlterFunctionWithKeyword = 1602;
		public const int AlterFunctionWithOptions = 1603;
		public const int AlterFunctionBeginEndKeywords = 1604;
		public const int AlterFunctionReturnKeyword = 1605;
		public const int AlterFunctionSelectKeyword = 1606;

		public const int AlterProcedureVaryingKeyword = 1700;
		public const int AlterProcedureOutputKeyword = 1701;
		public const int AlterProcedureWithKeyword = 1702;
		public const int AlterProcedureWithOptions = 1703;
		public const int AlterProcedureForReplicationKeyword = 1704;
		public const int AlterProcedureAsKeyword = 1705;

		/// <summary>
		/// AlterTable entries split into two runs: 1800 to 1815 here and 3800 to 3822 further down.
		/// </summary>
		public const int AlterTableAlterKeyword = 1800;
		public const int AlterTableColumnKeyword = 1801;
		public const int AlterTableAddKeywordOptional = 1802;
		public const int AlterTableAddKeywordRequired = 1803;
		public const int AlterTableDropKeywordOptional = 1804;
		public const int AlterTableDropKeywordRequired = 1805;
		public const int AlterTableAddDropOptions = 1806;
		public const int AlterTableDefaultWithOptions = 1807;
		public const int AlterTableDropOptions = 1808;
		public const int AlterTableForKeyword = 1809;
		public const int AlterTableCheckOptions = 1810;
		public const int AlterTableConstraintAllKeyword = 1811;
		public const int AlterTableConstraintKeywordRequired = 1812;
		public const int AlterTableEnableOptions = 1813;
		public const int AlterTableTriggerKeywordRequired = 1814;
		public const int AlterTableTriggerAllKeyword = 1815;

		/// <summary>
		/// These 23 values, 3800 to 3822, are the same numbers as the CreateTable constants below,
		/// name for name; AlterTableCollateKeyword and CreateTableCollateKeyword are both 3800. An
		/// int comparison cannot tell such a pair apart, and a C# switch cannot use both names as
		/// case labels because the compiler rejects duplicate case values.
		/// </summary>
		public const int AlterTableCollateKeyword = 3800;
		public const int AlterTableDefaultKeyword = 3801;
		public const int AlterTableIdentityKeyword = 3802;
		public const int AlterTableNotForReplicationKeyword = 3803;
		public const int AlterTableRowguidcolKeyword = 3804;
		public const int AlterTableAsKeyword = 3805;
		public const int AlterTableClusteredOptions = 3806;
		public const int AlterTableWithKeyword = 3807;
		public const int AlterTableFillFactorKeyword = 3808;
		public const int AlterTableOnKeyword = 3809;
		public const int AlterTableOnDeleteKeyword = 3810;
		public const int AlterTableOnUpdateKeyword = 3811;
		public const int AlterTableOnOptions = 3812;
		public const int AlterTableConstraintKeyword = 3813;
		public const int AlterTablePrimaryKeyKeyword = 3814;
		public const int AlterTableUniqueKeyword = 3815;
		public const int AlterTableForeignKeyKeyword = 3816;
		public const int AlterTableReferencesKeywordOptional = 3817;
		public const int AlterTableReferencesKeywordRequired = 3818;
		public const int AlterTableCheckKeyword = 3819;
		public const int AlterTableTextImageOnKeyword = 3820;
		public const int AlterTableColNullOptions = 3821;
		public const int AlterTableSortOptions = 3822;

		/// <summary>
		/// AlterView takes 2000 to 2004, which puts it numerically before the AlterTable run that
		/// starts at 3800 above; declaration order here does not follow numeric order.
		/// </summary>
		public const int AlterViewWithKeyword = 2000;
		public const int AlterViewWithOptions = 2001;
		public const int AlterViewAsKeyword = 2002;
		public const int AlterViewSelectKeyword = 2003;
		public const int AlterViewWithOptions2 = 2004;

		/// <summary>
		/// Transaction keyword lists use bases 2300, 2800, 7700 and 7900 for begin, commit,
		/// rollback and save. In each family, the TranKeyword and TransactionKeyword values differ
		/// by one.
		/// </summary>
		public const int BeginTranWithKeyword = 2300;
		public const int BeginTranWithOptions = 2301;
		public const int BeginTranTranKeyword = 2302;
		public const int BeginTranTransactionKeyword = 2303;

		public const int CommitTranTranKeyword = 2800;
		public const int CommitTranTransactionKeyword = 2801;

		/// <summary>
		/// CreateOptions at 3000 and DropOptions at 4700 stand alone. The Create families that
		/// follow use the bases 3200, 3400, 3800 and 4000.
		/// </summary>
		public const int CreateOptions = 3000;

		public const int CreateFunctionAsKeyword = 3200;
		public const int CreateFunctionReturnsKeyword = 3201;
		public const int CreateFunctionWithKeyword = 3202;
		public const int CreateFunctionWithOptions = 3203;
		public const int CreateFunctionBeginEndKeywords = 3204;
		public const int CreateFunctionReturnKeyword = 3205;
		public const int CreateFunctionSelectKeyword = 3206;

		public const int CreateProcedureVaryingKeyword = 3400;
		public const int CreateProcedureOutputKeyword = 3401;
		public const int CreateProcedureWithKeyword = 3402;
		public const int CreateProcedureWithOptions = 3403;
		public const int CreateProcedureForReplicationKeyword = 3404;
		public const int CreateProcedureAsKeyword = 3405;

		/// <summary>
		/// These values match AlterTableCollateKeyword through AlterTableSortOptions entry for
		/// entry, so either name can be passed where the other is expected and the callee sees the
		/// same int.
		/// </summary>
		public const int CreateTableCollateKeyword = 3800;
		public const int CreateTableDefaultKeyword = 3801;
		public const int CreateTableIdentityKeyword = 3802;
		public const int CreateTableNotForReplicationKeyword = 3803;
		public const int CreateTableRowguidcolKeyword = 3804;
		public const int CreateTableAsKeyword = 3805;
		public const int CreateTableClusteredOptions = 3806;
		public const int CreateTableWithKeyword = 3807;
		public const int CreateTableFillFactorKeyword = 3808;
		public const int CreateTableOnKeyword = 3809;
		public const int CreateTableOnDeleteKeyword = 3810;
		public const int CreateTableOnUpdateKeyword = 3811;
		public const int CreateTableOnOptions = 3812;
		public const int CreateTableConstraintKeyword = 3813;
		public const int CreateTablePrimaryKeyKeyword = 3814;
		public const int CreateTableUniqueKeyword = 3815;
		public const int CreateTableForeignKeyKeyword = 3816;
		public const int CreateTableReferencesKeywordOptional = 3817;
		public const int CreateTableReferencesKeywordRequired = 3818;
		public const int CreateTableCheckKeyword = 3819;
		public const int CreateTableTextImageOnKeyword = 3820;
		public const int CreateTableColNullOptions = 3821;
		public const int CreateTableSortOptions = 3822;

		public const int CreateViewWithKeyword = 4000;
		public const int CreateViewWithOptions = 4001;
		public const int CreateViewAsKeyword = 4002;
		public const int CreateViewSelectKeyword = 4003;
		public const int CreateViewWithOptions2 = 4004;

		/// <summary>
		/// DBCC lists give each command a decade, from 4110 for CheckAlloc up to 4240 for
		/// ShowContig, and 4180 is skipped. The With option, the repair or index options and the
		/// With options count up inside each decade. From 4250 the remaining entries run one by one
		/// to 4256, and DbccOptionsAllItems at 4100 heads the block.
		/// </summary>
		public const int DbccOptionsAllItems = 4100;
		public const int DbccCheckAllocWithOption = 4110;
		public const int DbccCheckAllocRepairOptions = 4111;
		public const int DbccCheckAllocWithOptions = 4112;
		public const int DbccCheckCatalogWithOption = 4120;
		public const int DbccCheckCatalogWithOptions = 4121;
		public const int DbccCheckConstraintsWithOption = 4130;
		public const int DbccCheckConstraintsWithOptions = 4131;
		public const int DbccCheckDBWithOption = 4140;
		public const int DbccCheckDBRepairOptions = 4141;
		public const int DbccCheckDBWithOptions = 4142;
		public const int DbccCheckFileGroupWithOption = 4150;
		public const int DbccCheckFileGroupIndexOptions = 4151;
		public const int DbccCheckFileGroupWithOptions = 4152;
		public const int DbccCheckIdentSeedOptions = 4160;
		public const int DbccCheckTableWithOption = 4170;
		public const int DbccCheckTableRepairOptions = 4171;
		public const int DbccCheckTableWithOptions = 4172;
		/// <summary>
		/// ConcurrencyViolation at 4190 and 4191, DLLFree at 4210 and 4211, and SqlPerf at 4252 and
		/// 4253 each come as a plain list plus a WithParens variant one number higher.
		/// </summary>
		public const int DbccConcurrencyViolationOptions = 4190;
		public const int DbccConcurrencyViolationOptionsWithParens = 4191;
		public const int DbccDBReindexWithOption = 4200;
		public const int DbccDBReindexWithOptions = 4201;
		public const int DbccDLLFreeOptions = 4210;
		public const int DbccDLLFreeOptionsWithParens = 4211;
		public const int DbccIndexDefragWithOption = 4220;
		public const int DbccIndexDefragWithOptions = 4221;
		public const int DbccOpenTranWithOption = 4230;
		public const int DbccOpenTranWithOptions = 4231;
		public const int DbccShowContigWithOption = 4240;
		public const int DbccShowContigWithOptions = 4241;
		public const int DbccShrinkDatabaseTruncateOptions = 4250;
		public const int DbccShrinkFileOptions = 4251;
		public const int DbccSqlPerfOptions = 4252;
		public const int DbccSqlPerfOptionsWithParens = 4253;
		public const int DbccUpdateUsageWithOption = 4254;
		public const int DbccUpdateUsageWithOptions = 4255;
		public const int DbccUpdateUsageCurrentDB = 4256;

		/// <summary>
		/// Declare cursor entries run from 4400 to 4411, and the nine numbered option sets Options1
		/// to Options9 take 4402 to 4410.
		/// </summary>
		public const int DeclareCursorKeyword = 4400;
		public const int DeclareCursorSQL92Options = 4401;
		public const int DeclareCursorOptions1 = 4402;
		public const int DeclareCursorOptions2 = 4403;
		public const int DeclareCursorOptions3 = 4404;
		public const int DeclareCursorOptions4 = 4405;
		public const int DeclareCursorOptions5 = 4406;
		public const int DeclareCursorOptions6 = 4407;
		public const int DeclareCursorOptions7 = 4408;
		public const int DeclareCursorOptions8 = 4409;
		public const int DeclareCursorOptions9 = 4410;
		public const int DeclareCursorSelect = 4411;

		/// <summary>
		/// Deny, Grant and Revoke each start with an All, Statement and Object permission triple at
		/// the base, base + 1 and base + 2 (4600, 6100 and 7600). The DenyAllPermissions,
		/// GrantAllPermissions and RevokeAllPermissions arrays bundle these triples.
		/// </summary>
		public const int DenyAllPermission = 4600;
		public const int DenyStatementPermissions = 4601;
		public const int DenyObjectPermissions = 4602;
		public const int DenyPrivilegesKeyword = 4603;
		public const int DenyOnKeyword = 4604;
		public const int DenyToKeyword = 4605;
		public const int DenyCascadeKeyword = 4606;

		public const int DropOptions = 4700;

		/// <summary>
		/// There are four fetch option values, 5800 to 5803, but the FetchOptions array below holds
		/// only FetchOptions1 to FetchOptions3. FetchOptions4 is therefore not included when that
		/// array is used.
		/// </summary>
		public const int FetchOptions1 = 5800;
		public const int FetchOptions2 = 5801;
		public const int FetchOptions3 = 5802;
		public const int FetchOptions4 = 5803;

		public const int GotoLabels = 6000;

		public const int GrantAllPermission = 6100;
		public const int GrantStatementPermissions = 6101;
		public const int GrantObjectPermissions = 6102;
		public const int GrantPrivilegesKeyword = 6103;
		public const int GrantOnKeyword = 6104;
		public const int GrantToKeyword = 6105;
		public const int GrantWithOption = 6106;
		public const int GrantWithOptions = 6107;
		public const int GrantAsKeyword = 6108;

		/// <summary>
		/// Kill and Reconfigure follow the same shape: WithKeyword at the base and WithOptions at
		/// the base + 1, giving 6400 and 6401 for Kill and 6900 and 6901 for Reconfigure.
		/// </summary>
		public const int KillWithKeyword = 6400;
		public const int KillWithOptions = 6401;

		public const int RaiseErrorWithKeyword = 6700;
		public const int RaiseErrorWithLogKeyword = 6701;
		public const int RaiseErrorWithNoWaitKeyword = 6702;
		public const int RaiseErrorWithSetErrorKeyword = 6703;

		public const int ReconfigureWithKeyword = 6900;
		public const int ReconfigureWithOptions = 6901;

		public const int RevokeAllPermission = 7600;
		public const int RevokeStatementPermissions = 7601;
		public const int RevokeObjectPermissions = 7602;
		public const int RevokeGrantOption = 7603;
		public const int RevokePrivilegesKeyword = 7604;
		public const int RevokeOnKeyword = 7605;
		public const int RevokeToFromKeywords = 7606;
		public const int RevokeCascadeKeyword = 7607;
		public const int RevokeAsKeyword = 7608;

		public const int RollbackTranTranKeyword = 7700;
		public const int RollbackTranTransactionKeyword = 7701;

		public const int SaveTranTranKeyword = 7900;
		public const int SaveTranTransactionKeyword = 7901;

		/// <summary>
		/// SET option lists use 8100 to 8120. SetOptionsOnOffItems and SetOptionsOtherItems are
		/// also bundled as SetOptionsAllItems.
		/// </summary>
		public const int SetOptionsOnOffItems = 8100;
		public const int SetOptionsOtherItems = 8101;
		public const int SetOptionsOnOff = 8102;
		public const int SetOptionsDateFormat = 8103;
		public const int SetOptionsDeadLockPriority = 8104;
		public const int SetOptionsFIPSFlagger = 8105;
		public const int SetOptionsOffsets = 8106;
		public const int SetOptionsStatistics = 8107;
		public const int SetOptionsTransactionIsolationLevel = 8108;
		/// <summary>
		/// The ten numbered variable lists take 8109 to 8118, so SetOptionsVariableN equals 8109 +
		/// N; for example, SetOptionsVariable3 is 8112. SetOptionsVariableSelect and
		/// SetOptionsDateFirst follow at 8119 and 8120.
		/// </summary>
		public const int SetOptionsVariable0 = 8109;
		public const int SetOptionsVariable1 = 8110;
		public const int SetOptionsVariable2 = 8111;
		public const int SetOptionsVariable3 = 8112;
		public const int SetOptionsVariable4 = 8113;
		public const int SetOptionsVariable5 = 8114;
		public const int SetOptionsVariable6 = 8115;
		public const int SetOptionsVariable7 = 8116;
		public const int SetOptionsVariable8 = 8117;
		public const int SetOptionsVariable9 = 8118;
		public const int SetOptionsVariableSelect = 8119;
		public const int SetOptionsDateFirst = 8120;

		public const int ShutdownWithKeyword = 8300;
		public const int ShutdownWithOptions = 8301;

		public const int TruncateTableOptions = 8400;

		public const int WaitForOptions = 8900;

		/// <summary>
		/// Data-type identifiers run from 10000 to 10015 without gaps. The DataTypes arrays below
		/// combine them with UserDefinedDataTypes from the object block.
		/// </summary>
		public const int DataTypesIntegers = 10000;
		public const int DataTypesBit = 10001;
		public const int DataTypesDecimal = 10002;
		public const int DataTypesMoney = 10003;
		public const int DataTypesFloat = 10004;
		public const int DataTypesDateTime = 10005;
		public const int DataTypesString = 10006;
		public const int DataTypesBinary = 10007;
		public const int DataTypesCursor = 10008;
		public const int DataTypesSqlVariant = 10009;
		public const int DataTypesTable = 10010;
		public const int DataTypesTimestamp = 10011;
		public const int DataTypesUniqueidentifier = 10012;
		public const int DataTypesXml = 10013;
		public const int DataTypesText = 10014;
		public const int DataTypesImage = 10015;
		#endregion

		#region Constructors
		/// <summary>
		/// The body is empty, so this adds nothing over the base constructor. No member here is
		/// per-instance, so callers can use the constants and arrays without creating an object.
		/// </summary>
		public MemberLists()
		{
		}
		#endregion

		#region Intelliprompt Object Lists
		/// <summary>
		/// The arrays are static readonly and shared by every caller in the process. Readonly fixes
		/// only the array reference, so assigning an element, such as DBObject[0] = Views, changes
		/// the list for every other user. DBObject holds twelve schema object kinds, all from the
		/// 1000 block.
		/// </summary>
		public static readonly int[] DBObject = new int[]
		{
			LinkedServers, 
			Databases, 
			Owners, 
			Defaults, 
			ScalarFunctions, 
			TableFunctions, 
			Procedures, 
			Rules, 
			Tables, 
			Triggers, 
			UserDefinedDataTypes, 
			Views
		};

		/// <summary>
		/// SelectableDBObject reaches outside the object block for TempTables (1205) and
		/// VariablesTable (1120), so temp tables and table variables sit alongside tables, views
		/// and table functions. ScalarFunctions and Procedures are absent.
		/// </summary>
		public static readonly int[] SelectableDBObject = new int[]
		{
			LinkedServers, 
			Databases, 
			Owners, 
			TableFunctions,
			Tables, 
			Views, 
			TempTables, 
			VariablesTable
		};

		/// <summary>
		/// The FullyQualified arrays share one pattern: LinkedServers, Databases and Owners first,
		/// then the object kind or kinds. FullyQualifiedFunctions ends with both ScalarFunctions
		/// and TableFunctions, while FullyQualifiedScalarFunctions keeps only ScalarFunctions.
		/// </summary>
		public static readonly int[] FullyQualifiedTables = new int[]
		{
			LinkedServers, 
			Databases, 
			Owners,
			Tables
		};

		public static readonly int[] FullyQualifiedViews = new int[]
		{
			LinkedServers, 
			Databases, 
			Owners,
			Views
		};

		public static readonly int[] FullyQualifiedProcedures = new int[]
		{
			LinkedServers, 
			Databases, 
			Owners,
			Procedures
		};

		public static readonly int[] FullyQualifiedFunctions = new int[]
		{
			LinkedServers, 
			Databases, 
			Owners, 
			ScalarFunctions,
			TableFunctions
		};

		public static readonly int[] FullyQualifiedScalarFunctions = new int[]
		{
			LinkedServers, 
			Databases, 
			Owners,
			ScalarFunctions
		};

		/// <summary>
		/// The LocallyQualified arrays drop LinkedServers from that prefix and keep Databases and
		/// Owners. LocallyQualifiedOwners is the prefix alone, with no object kind after it.
		/// </summary>
		public static readonly int[] LocallyQualifiedOwners = new int[]
		{
			Databases, 
			Owners
		};

		public static readonly int[] LocallyQualifiedTables = new int[]
		{
			Databases, 
			Owners,
			Tables
		};

		public static readonly int[] LocallyQualifiedViews = new int[]
		{
			Databases, 
			Owners,
			Views
		};

		/// <summary>
		/// The OwnerQualified arrays keep only Owners before the object kind, so each is two
		/// entries long. The exception is OwnerQualifiedFunctions, which has three because it names
		/// both function kinds.
		/// </summary>
		public static readonly int[] OwnerQualifiedDefaults = new int[]
		{
			Owners,
			Defaults
		};

		public static readonly int[] OwnerQualifiedFunctions = new int[]
		{
			Owners,
			ScalarFunctions,
			TableFunctions
		};

		public static readonly int[] OwnerQualifiedRules = new int[]
		{
			Owners,
			Rules
		};

		public static readonly int[] OwnerQualifiedProcedures = new int[]
		{
			Owners,
			Procedures
		};

		public static readonly int[] OwnerQualifiedTriggers = new int[]
		{
			Owners,
			Triggers
		};

		public static readonly int[] OwnerQualifiedViews = new int[]
		{
			Owners,
			Views
		};

		/// <summary>
		/// TableViewObject pairs Statistics and Indexes, and none of its entries also appears in
		/// TableObject below.
		/// </summary>
		public static readonly int[] TableViewObject = new int[] 
		{
			Statistics, 
			Indexes
		};

		public static readonly int[] RolesAndUsers = new int[]
		{
			Roles, 
			Users
		};

		/// <summary>
		/// TableConstraints is TableObject without TableTriggers. Both use the Table constants 1027
		/// to 1030 rather than the CheckConstraints, Defaults and ForeignKeys constants at 1013,
		/// 1003 and 1014.
		/// </summary>
		public static readonly int[] TableConstraints = new int[]
		{
			TableCheckConstraints, 
			TableDefaults, 
			TableForeignKeys
		};

		public static readonly int[] TableObject = new int[] 
		{
			TableCheckConstraints, 
			TableDefaults, 
			TableForeignKeys, 
			TableTriggers
		};

		/// <summary>
		/// VariablesIntegers and VariablesStrings are subsets of Variables, taking 4 and 7 of its
		/// 30 entries; neither includes VariablesNumeric, VariablesDecimal or
		/// VariablesUniqueIdentifier.
		/// </summary>
		public static readonly int[] VariablesIntegers = new int[]
		{
			VariablesBigInt, 
			VariablesInt, 
			VariablesSmallInt, 
			VariablesTinyInt
		};

		public static readonly int[] VariablesStrings = new int[]
		{
			VariablesChar, 
			VariablesNChar, 
			VariablesNText, 
			VariablesNVarChar, 
			VariablesSysName, 
			VariablesText, 
			VariablesVarChar
		};

		/// <summary>
		/// Every constant from 1100 to 1129 appears here once, in ascending order. A new Variables
		/// constant is not picked up here unless it is added to this initializer by hand.
		/// </summary>
		public static readonly int[] Variables = new int[]
		{
			VariablesBigInt, 
			VariablesBinary, 
			VariablesBit, 
			VariablesChar, 
			VariablesCursor, 
			VariablesDateTime, 
			VariablesDecimal, 
			VariablesFloat, 
			VariablesImage, 
			VariablesInt, 
			VariablesMoney, 
			VariablesNChar, 
			VariablesNText, 
			VariablesNumeric, 
			VariablesNVarChar, 
			VariablesReal, 
			VariablesSmallDateTime, 
			VariablesSmallInt, 
			VariablesSmallMoney, 
			VariablesSysName, 
			VariablesTable, 
			VariablesText, 
			VariablesTimestamp, 
			VariablesTinyInt, 
			VariablesUniqueIdentifier,
			VariablesUserDefinedDataType,
			VariablesUserDefinedType,
			VariablesVarBinary, 
			VariablesVarChar, 
			VariablesVariant
		};

		public static readonly int[] Cursors = new int[]
		{
			CursorsLocal, 
			CursorsGlobal
		};

		public static readonly int[] DenyAllPermissions = new int[]
		{
			DenyAllPermission, 
			DenyStatementPermissions, 
			DenyObjectPermissions
		};

		public static readonly int[] FetchOptions = new int[]
		{
			FetchOptions1, 
			FetchOptions2, 
			FetchOptions3
		};

		public static readonly int[] GrantAllPermissions = new int[]
		{
			GrantAllPermission, 
			GrantStatementPermissions, 
			GrantObjectPermissions
		};

		public static readonly int[] RevokeAllPermissions = new int[]
		{
			RevokeAllPermission, 
			RevokeStatementPermissions, 
			RevokeObjectPermissions
		};

		/// <summary>
		/// This array is RevokeAllPermissions plus RevokeGrantOption, four entries in all; adding a
		/// constant to one of the two arrays does not add it to the other.
		/// </summary>
		public static readonly int[] RevokeAllPermissionsAndGrant = new int[]
		{
			RevokeAllPermission, 
			RevokeStatementPermissions, 
			RevokeObjectPermissions, 
			RevokeGrantOption
		};

		/// <summary>
		/// The two item lists at 8100 and 8101 are bundled here, and the value lists from 8102
		/// onward are left out.
		/// </summary>
		public static readonly int[] SetOptionsAllItems = new int[]
		{
			SetOptionsOnOffItems,
			SetOptionsOtherItems
		};

		/// <summary>
		/// There are 15 entries: the 14 values 10000 to 10013 plus UserDefinedDataTypes. Adding the
		/// two entries of DataTypesTextNTextImage gives the 17 entries of DataTypesAll.
		/// </summary>
		public static readonly int[] DataTypesAllExceptTextNTextImage = new int[]
		{
			DataTypesIntegers,
			DataTypesBit,
			DataTypesDecimal,
			DataTypesMoney,
			DataTypesFloat,
			DataTypesDateTime,
			DataTypesString,
			DataTypesBinary,
			DataTypesCursor,
			DataTypesSqlVariant,
			DataTypesTable,
			DataTypesTimestamp,
			DataTypesUniqueidentifier,
			DataTypesXml,
			UserDefinedDataTypes
		};

		public static readonly int[] DataTypesTextNTextImage = new int[]
		{
			DataTypesText,
			DataTypesImage
		};

		/// <summary>
		/// This array lists every DataTypes constant from 10000 to 10015 plus UserDefinedDataTypes,
		/// 17 entries in all. Each narrower array below is this list with some entries removed and
		/// the rest kept in the same order.
		/// </summary>
		public static readonly int[] DataTypesAll = new int[]
		{
			DataTypesIntegers,
			DataTypesBit,
			DataTypesDecimal,
			DataTypesMoney,
			DataTypesFloat,
			DataTypesDateTime,
			DataTypesString,
			DataTypesBinary,
			DataTypesCursor,
			DataTypesSqlVariant,
			DataTypesTable,
			DataTypesTimestamp,
			DataTypesUniqueidentifier,
			DataTypesXml,
			DataTypesText,
			DataTypesImage,
			UserDefinedDataTypes
		};

		/// <summary>
		/// This is DataTypesAll minus DataTypesCursor, DataTypesTable and DataTypesTimestamp, so 17
		/// - 3 = 14 entries.
		/// </summary>
		public static readonly int[] DataTypesScalarParameter = new int[]
		{
			DataTypesIntegers,
			DataTypesBit,
			DataTypesDecimal,
			DataTypesMoney,
			DataTypesFloat,
			DataTypesDateTime,
			DataTypesString,
			DataTypesBinary,
			DataTypesSqlVariant,
			DataTypesUniqueidentifier,
			DataTypesXml,
			DataTypesText,
			DataTypesImage,
			UserDefinedDataTypes
		};

		/// <summary>
		/// DataTypesText and DataTypesImage are also removed from the scalar parameter list,
		/// leaving 12 entries.
		/// </summary>
		public static readonly int[] DataTypesScalarReturn = new int[]
		{
			DataTypesIntegers,
			DataTypesBit,
			DataTypesDecimal,
			DataTypesMoney,
			DataTypesFloat,
			DataTypesDateTime,
			DataTypesString,
			DataTypesBinary,
			DataTypesSqlVariant,
			DataTypesUniqueidentifier,
			DataTypesXml,
			UserDefinedDataTypes
		};

		/// <summary>
		/// This array differs from DataTypesAll only by leaving out DataTypesTable. It keeps the
		/// cursor, timestamp, text and image types, for 16 entries.
		/// </summary>
		public static readonly int[] DataTypesProcedureParameter = new int[]
		{
			DataTypesIntegers,
			DataTypesBit,
			DataTypesDecimal,
			DataTypesMoney,
			DataTypesFloat,
			DataTypesDateTime,
			DataTypesString,
			DataTypesBinary,
			DataTypesCursor,
			DataTypesSqlVariant,
			DataTypesTimestamp,
			DataTypesUniqueidentifier,
			DataTypesXml,
			DataTypesText,
			DataTypesImage,
			UserDefinedDataTypes
		};
		#endregion
	}
}
