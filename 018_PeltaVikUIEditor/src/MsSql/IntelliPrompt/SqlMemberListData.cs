/*
 * Builds the SQL editor's completion list: each Add method turns a server, database, table or
 * script object into a SqlMemberListItem with a description and an image index, and appends it to
 * the inherited Items list. Names pass through CreateSqlMemberListItem, which strips existing
 * quoting with RemoveBrackets and re-quotes the insert text with AddBrackets. Aliases, columns,
 * GOTO labels, users and script variables are also tracked in per-kind dictionaries, so a repeated
 * name can be flagged or skipped instead of listed twice. The static Find methods resolve a typed
 * name to a server's database, schema, user, table, view, function or procedure. They compare
 * names case-insensitively, and an empty owner means any schema except INFORMATION_SCHEMA.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PeltaVik;
using PeltaVik.Containers;
using PeltaVik.ObjectBrowser.MsSql;
using PeltaVik.UI.Editor.IntelliPrompt;
using PeltaVik.UI.Editor.MsSql.IntelliPrompt.Contexts;
using PeltaVik.UI.Editor.MsSql.IntelliPrompt.MetaData;
namespace PeltaVik.UI.Editor.MsSql.IntelliPrompt
{
	/// <summary>
	/// Holds the collected items in Items from BaseMemberListData; the maps below are created on
	/// first use and live as long as this instance, so duplicate checks span every Add call made on
	/// it.
	/// </summary>
	public class SqlMemberListData : BaseMemberListData
	{
		/// <summary>
		/// Alias text to its item, compared with the current culture and ignoring case; AddAlias
		/// uses it to mark or skip a second alias of the same name.
		/// </summary>
		private Dictionary<string, SqlMemberListItem> aliasMap; 

		/// <summary>
		/// Column text to its item, used by AddColumn the same way aliasMap is used for aliases.
		/// </summary>
		private Dictionary<string, SqlMemberListItem> columnMap; 

		/// <summary>
		/// GOTO label name to its item; keyed by the raw name passed to AddGotoLabel, not by
		/// bracket-stripped text.
		/// </summary>
		private Dictionary<string, SqlMemberListItem> gotoLabelMap; 

		/// <summary>
		/// User text to its item; AddUser uses it only to drop later duplicates, with no collision
		/// marker.
		/// </summary>
		private Dictionary<string, SqlMemberListItem> userMap; 

		// Characters that force a name into brackets
		private static readonly char[] badChars = new char[] {' ', '-'};

		/// <summary>
		/// User variable name to its item; system variables are never stored here, so only user
		/// variables are checked for duplicates.
		/// </summary>
		private Dictionary<string, SqlMemberListItem> variableMap; 
		/// <summary>
		/// Quotes a name when forced, when the setting asks for brackets on every name, or when the
		/// name holds a space or hyphen. Any closing bracket inside is doubled, so "a]b" becomes
		/// "[a]]b]" and "my table" becomes "[my table]"; "Orders" is returned unchanged unless
		/// forced or the setting is on.
		/// </summary>
		public static string AddBrackets(string name, bool force)
		{
			if (force || MsSqlSettings.Instance.AlwaysIncludeSquareBrackets || -1 != name.IndexOfAny(badChars))
				return "[" + name.Replace("]", "]]") + "]";
			else
				return name;
		}

		/// <summary>
		/// Looks up a database on the server by name, ignoring case and surrounding brackets or
		/// quotes; returns null for a null server, an empty name or no match.
		/// </summary>
		public static Database FindDatabase(Server server, string name)
		{
			if (null == server || name.Length == 0)
				return null;
			name = RemoveBrackets(name);
			// Searches DatabasesLight, not Databases, and skips null entries; the first
			// case-insensitive match wins.
			return server.DatabasesLight.FirstOrDefault(database => null != database && string.Compare(name, database.Name, StringComparison.OrdinalIgnoreCase) == 0);
		}

		/// <summary>
		/// Resolves a parsed object reference to a function on this server, using currentDatabase
		/// when the reference names no database.
		/// </summary>
		public static Function FindFunction(Server server, string currentDatabase, DBObject dbObject)
		{
			if (null == server || null == currentDatabase || currentDatabase.Length == 0 || null == dbObject)
				return null;
			// A reference through a linked server cannot be resolved against this server's
			// metadata, so it yields null.
			if (dbObject.LinkedServer.Length > 0)
				return null;
			string database = dbObject.Database;
			// For an unqualified reference such as "dbo.fn" the database part is empty, and the
			// editor's current database is used instead.
			if (database.Length == 0)
				database = currentDatabase;
			Database dbFound = FindDatabase(server, database);
			if (null == dbFound)
				return null;
			return FindFunction(dbFound, dbObject.Owner, dbObject.Name);
		}

		/// <summary>
		/// Finds a function by name within one database; user is a schema name, and name and user
		/// are compared as given, without bracket removal.
		/// </summary>
		public static Function FindFunction(Database database, string user, string name)
		{
			if (null == database || null == name || name.Length == 0)
				return null;
			// With an empty user, any schema matches except INFORMATION_SCHEMA. With user "dbo",
			// only functions in schema dbo match (case-insensitive). Null entries in the
			// collection are skipped.
			return database.Functions.Where(func => null != func).FirstOrDefault(func => 
				((string.IsNullOrEmpty(user) && string.Compare(func.Schema, "INFORMATION_SCHEMA", StringComparison.OrdinalIgnoreCase) != 0
				 || string.Compare(user, func.Schema, StringComparison.OrdinalIgnoreCase) == 0)
				 && string.Compare(name, func.Name, StringComparison.OrdinalIgnoreCase) == 0));
		}

		/// <summary>
		/// Finds a linked server by name, stripping brackets from the search name and ignoring
		/// case.
		/// </summary>
		public static LinkedServer FindLinkedServer(Server server, string name)
		{
			if (null == server || name.Length == 0)
				return null;
			return server.LinkedServers.FirstOrDefault(linkedServer => null != linkedServer && string.Compare(RemoveBrackets(name), linkedServer.Name, StringComparison.OrdinalIgnoreCase) == 0);
		}

		/// <summary>
		/// Resolves an owner qualifier: a database with no schemas is treated as user-owned and the
		/// name is looked up among users, otherwise among schemas.
		/// </summary>
		public static string FindOwner(Database database, string name)
		{
			if (null == database)
				return null;
			if (database.Schemas.Count == 0)
				return FindUser(database, name);
			else
				return FindSchema(database, name);
		}

		/// <summary>
		/// Returns the schema's stored name, so "[DBO]" resolves to the schema's own spelling such
		/// as "dbo"; returns null when no schema matches.
		/// </summary>
		public static string FindSchema(Database database, string name)
		{
			if (null == database)
				return null;
			// An empty or null name comes back unchanged rather than as null, so the caller can
			// tell "no qualifier" apart from "unknown qualifier".
			if (string.IsNullOrEmpty(name))
				return name;
			return database.Schemas.Where(schema => null != schema && string.Compare(RemoveBrackets(name), schema.Name, StringComparison.OrdinalIgnoreCase) == 0).Select(schema => schema.Name).FirstOrDefault();
		}

		/// <summary>
		/// Same resolution path as the Server overload of FindFunction, ending in a stored
		/// procedure lookup.
		/// </summary>
		public static StoredProcedure FindStoredProcedure(Server server, string currentDatabase, DBObject dbObject)
		{
			if (null == server || null == currentDatabase || currentDatabase.Length == 0 || null == dbObject)
				return null;
			if (dbObject.LinkedServer.Length > 0)
				return null;
			string database = dbObject.Database;
			if (database.Length == 0)
				database = currentDatabase;
			Database dbFound = FindDatabase(server, database);
			if (null == dbFound)
				return null;
			return FindStoredProcedure(dbFound, dbObject.Owner, dbObject.Name);
		}

		/// <summary>
		/// Same schema and name matching rules as FindFunction, applied to StoredProcedures.
		/// </summary>
		public static StoredProcedure FindStoredProcedure(Database database, string user, string name)
		{
			if (null == database || null == name || name.Length == 0)
				return null;
			return database.StoredProcedures.Where(proc => null != proc).FirstOrDefault(proc =>
				((string.IsNullOrEmpty(user) && string.Compare(proc.Schema, "INFORMATION_SCHEMA", StringComparison.OrdinalIgnoreCase) != 0
				 || string.Compare(user, proc.Schema, StringComparison.OrdinalIgnoreCase) == 0)
				 && string.Compare(name, proc.Name, StringComparison.OrdinalIgnoreCase) == 0));
		}

		/// <summary>
		/// Same schema and name matching rules as FindFunction, applied to Tables; the result is
		/// null when nothing matches.
		/// </summary>
		public static Table FindTable(Database database, string user, string name)
		{
			if (null == database || null == name || name.Length == 0)
				return null;
			return database.Tables.Where(table => null != table).FirstOrDefault(table => 
				((string.IsNullOrEmpty(user) && string.Compare(table.Schema, "INFORMATION_SCHEMA", StringComparison.OrdinalIgnoreCase) != 0
				 || string.Compare(user, table.Schema, StringComparison.OrdinalIgnoreCase) == 0)
				 && string.Compare(name, table.Name, StringComparison.OrdinalIgnoreCase) == 0));
		}

		/// <summary>
		/// Returns the matching user's stored name, or null when no user matches; an empty or null
		/// name is returned unchanged.
		/// </summary>
		public static string FindUser(Database database, string name)
		{
			if (null == database)
				return null;
			if (string.IsNullOrEmpty(name))
				return name;
			name = RemoveBrackets(name);
			// INFORMATION_SCHEMA is accepted as an owner even though it is not in Users, and is
			// returned in the spelling the caller gave after bracket removal.
			if (string.Compare(name, "INFORMATION_SCHEMA", StringComparison.OrdinalIgnoreCase) == 0)
				return name;
			else
				return database.Users.Where(user => null != user && string.Compare(name, user.Name, StringComparison.OrdinalIgnoreCase) == 0).Select(user => user.Name).FirstOrDefault();
		}

		/// <summary>
		/// Same schema and name matching rules as FindFunction, applied to Views.
		/// </summary>
		public static View FindView(Database database, string user, string name)
		{
			if (null == database || null == name || name.Length == 0)
				return null;
			return database.Views.Where(view => null != view).FirstOrDefault(view => 
				((string.IsNullOrEmpty(user) && string.Compare(view.Schema, "INFORMATION_SCHEMA", StringComparison.OrdinalIgnoreCase) != 0
				 || string.Compare(user, view.Schema, StringComparison.OrdinalIgnoreCase) == 0)
				 && string.Compare(name, view.Name, StringComparison.OrdinalIgnoreCase) == 0));
		}

		/// <summary>
		/// Strips one pair of enclosing square brackets, double quotes or single quotes; "[Order
		/// Details]" becomes "Order Details" and "'x'" becomes "x". Inner doubled brackets are not
		/// undone, and a null name throws ArgumentNullException.
		/// </summary>
		public static string RemoveBrackets(string name)
		{
			if (name == null)
				throw new ArgumentNullException("name");
			if (name.Length == 0)
				return string.Empty;

			// Only the outermost pair is removed, and only when both ends match: "[a" and "a]" are
			// returned as they are, and "[]" becomes empty.
			if (name[0] == '[' && name[name.Length - 1] == ']')
				// This item also named with brackets
				name = name.Substring(1, name.Length - 2);
			else if (name.Length > 1 && name[0] == '"' && name[name.Length - 1] == '"')
				// This item also named with quotes
				name = name.Substring(1, name.Length - 2);
			else if (name.Length > 1 && name[0] == '\'' && name[name.Length - 1] == '\'')
				// This item also named with quotes
				name = name.Substring(1, name.Length - 2);
			// Callers such as CreateSqlMemberListItem trim the result afterwards, so spaces inside
			// the removed brackets do not survive.
			return name;
		}

		/// <summary>
		/// Routes item creation from the base class through the SQL factory, so those items get the
		/// same bracket handling without forced quoting.
		/// </summary>
		protected override IMemberListItem CreateMemberListItem(string text)
		{
			return CreateSqlMemberListItem(text);
		}

		/// <summary>
		/// Applies AddBrackets, with quoting not forced, before the base class prepares the
		/// inserted text.
		/// </summary>
		protected override string PrepareAutoCompletePreText(string text)
		{
			return PrepareAutoCompletePreText(text, false);
		}

		/// <summary>
		/// Adds a table alias. When the alias already exists, skipIfExists leaves the first entry
		/// as it is. Otherwise the first entry is relabelled as a collision and the new one is not
		/// added, so the list shows one alias per name.
		/// </summary>
		public void AddAlias(string name, string description, bool skipIfExists)
		{
			SqlMemberListItem item = this.CreateSqlMemberListItem(name);
			if (item != null)
			{
				// onlyOne stays true for a new name; the first call has nothing to collide with,
				// because the map is only being created.
				bool onlyOne = true;
				if (aliasMap == null)
					aliasMap = new Dictionary<string, SqlMemberListItem>(StringComparer.CurrentCultureIgnoreCase);
				else
				{
					SqlMemberListItem itemFound;
					// Lookup uses item.Text, the bracket-stripped and trimmed name, so "[t]" and
					// "T" count as the same alias under the case-insensitive comparer.
					if (aliasMap.TryGetValue(item.Text, out itemFound) && itemFound != null)
					{
						if (skipIfExists)
							return;
						itemFound.Description = "(This alias is defined more than once)";
						itemFound.ImageIndex = SqlImageList.AliasCollision;
						onlyOne = false;
					}
				}
				if (onlyOne)
				{
					item.Description = description;
					item.ImageIndex = SqlImageList.Alias;
					// Items and aliasMap are updated together, so every map entry points at an
					// item that is in the list.
					Items.Add(item);
					aliasMap.Add(item.Text, item);
				}
			}
		}

		/// <summary>
		/// Adds a check constraint by name with an empty description; a null constraint is ignored.
		/// </summary>
		public void AddCheckConstraint(CheckConstraint checkConstraint)
		{
			if (null == checkConstraint)
				return;
			this.AddCheckConstraint(checkConstraint.Name, string.Empty);
		}

		/// <summary>
		/// Shared shape for the plain Add methods: build the item, leave it out if the name is null
		/// or blank after stripping, then set its description and image and append it. No duplicate
		/// check is made.
		/// </summary>
		public void AddCheckConstraint(string name, string description)
		{
			SqlMemberListItem item = this.CreateSqlMemberListItem(name);
			if (item != null)
			{
				item.Description = description;
				item.ImageIndex = SqlImageList.CheckConstraint;
				Items.Add(item);
			}
		}

		/// <summary>
		/// Adds every check constraint of one table, in the table's collection order.
		/// </summary>
		public void AddCheckConstraints(Table table)
		{
			if (null == table)
				return;
			foreach (CheckConstraint checkConstraint in table.CheckConstraints)
				this.AddCheckConstraint(checkConstraint);
		}

		/// <summary>
		/// Walks every table in the database to list all check constraints; tables are passed on
		/// without system-object filtering.
		/// </summary>
		public void AddCheckConstraints(Database database)
		{
			if (null == database)
				return;
			foreach (Table dbTable in database.Tables)
				this.AddCheckConstraints(dbTable);
		}

		/// <summary>
		/// Adds a column using its DisplayName as the description, with the same duplicate handling
		/// as the string overload.
		/// </summary>
		public void AddColumn(Column column, bool skipIfExists)
		{
			if (null == column)
				return;
			this.AddColumn(column.Name, column.DisplayName, skipIfExists);
		}

		/// <summary>
		/// Without skipIfExists, a repeated column name is marked as a collision instead of being
		/// silently ignored.
		/// </summary>
		public void AddColumn(string name, string description) { this.AddColumn(name, description, false); }
		/// <summary>
		/// Same duplicate scheme as AddAlias, with columnMap: a second column of the same text
		/// either returns early (skipIfExists) or turns the first entry into a "defined more than
		/// once" collision item.
		/// </summary>
		public void AddColumn(string name, string description, bool skipIfExists)
		{
			SqlMemberListItem item = this.CreateSqlMemberListItem(name);
			if (item != null)
			{
				bool onlyOne = true;
				if (this.columnMap == null)
					this.columnMap = new Dictionary<string, SqlMemberListItem>(StringComparer.CurrentCultureIgnoreCase);
				else
				{
					SqlMemberListItem itemFound;
					// On a hit with skipIfExists false, the existing item is relabelled and the
					// new one is dropped, so the column appears once.
					if (this.columnMap.TryGetValue(item.Text, out itemFound) && item != null)
					{
						if (skipIfExists)
							return;

						itemFound.Description = "(This column is defined more than once)";
						itemFound.ImageIndex = SqlImageList.ColumnCollision;
						onlyOne = false;
					}
				}
				if (onlyOne)
				{
					item.Description = description;
					item.ImageIndex = SqlImageList.Column;
					Items.Add(item);
					this.columnMap.Add(item.Text, item);
				}
			}
		}

		public void AddColumns(TableViewBase tableViewBase) { this.AddColumns(tableViewBase, false); }
		/// <summary>
		/// Adds every column of a table or view in collection order; passing skipIfExists true lets
		/// columns from several sources merge without collision markers.
		/// </summary>
		public void AddColumns(TableViewBase tableViewBase, bool skipIfExists)
		{
			if (null == tableViewBase)
				return;
			foreach (Column column in tableViewBase.Columns)
				this.AddColumn(column, skipIfExists);
		}

		public void AddColumns(TableVariable table) { this.AddColumns(table, false); }
		/// <summary>
		/// Table variable columns are plain strings, so they get an empty description.
		/// </summary>
		public void AddColumns(TableVariable table, bool skipIfExists)
		{
			if (null == table)
				return;
			foreach (string column in table.Columns)
				this.AddColumn(column, string.Empty, skipIfExists);
		}

		/// <summary>
		/// Leaves out system databases when system objects are filtered and user databases when
		/// user objects are filtered; both flags come from the base class.
		/// </summary>
		public void AddDatabase(Database database)
		{
			// Check to see if the database is a system object and whether 
			// system objects are allowed in the member lists
			if (null == database ||
				(database.IsSystemObject && this.FilterSystemObjects) ||
				(!database.IsSystemObject && this.FilterUserObjects))
				return;

			// The description is HTML-like markup with the display name and owner, for example
			// "<b>Name</b> - Sales<br/><b>Owner</b> - sa".
			AddDatabase(database.Name, string.Format("<b>Name</b> - {0}<br/><b>Owner</b> - {1}",
				database.DisplayName, database.Owner));
		}

		/// <summary>
		/// Adds a database item; unlike aliases, the same name added twice appears twice.
		/// </summary>
		public void AddDatabase(string name, string description)
		{
			SqlMemberListItem item = this.CreateSqlMemberListItem(name);
			if (item != null)
			{
				item.Description = description;
				item.ImageIndex = SqlImageList.Database;
				Items.Add(item);
			}
		}

		/// <summary>
		/// Reads both settings once and then walks server.Databases, skipping system databases or
		/// ones marked inaccessible according to them; AddDatabase then applies the instance
		/// filters as well.
		/// </summary>
		public void AddDatabases(Server server)
		{
			if (null == server)
				return;

			bool systemPref = MsSqlSettings.Instance.ShowSystemObjectsInMemberLists;
			bool inaccessiblePref = MsSqlSettings.Instance.ShowInaccessibleDBsInMemberLists;
			foreach (Database database in server.Databases)
			{
				if (!systemPref && database.IsSystemObject)
					continue;
				if (!inaccessiblePref && !database.IsAccessible)
					continue;
				this.AddDatabase(database);
			}
		}

		// Data Files
		public void AddDataFile(DataFile dataFile)
		{
			if (null == dataFile)
				return;
			this.AddDataFile(dataFile.Name, string.Empty);
		}

		/// <summary>
		/// Same build-and-append path as AddCheckConstraint, with the DataFile image.
		/// </summary>
		public void AddDataFile(string name, string description)
		{
			SqlMemberListItem item = this.CreateSqlMemberListItem(name);
			if (item != null)
			{
				item.Description = description;
				item.ImageIndex = SqlImageList.DataFile;
				Items.Add(item);
			}
		}

		/// <summary>
		/// Skips null entries before adding; order follows database.DataFiles.
		/// </summary>
		public void AddDataFiles(Database database)
		{
			if (null == database)
				return;
			foreach (DataFile dataFile in database.DataFiles)
			{
				if (null != dataFile)
					this.AddDataFile(dataFile);
			}
		}

		// Defaults
		public void AddDefault(Default def)
		{
			if (null == def)
				return;
			this.AddDefault(def.Name, string.Empty);
		}

		/// <summary>
		/// Adds the default only when its schema matches user; an empty user accepts every schema
		/// except INFORMATION_SCHEMA, the same rule the Find methods use.
		/// </summary>
		public void AddDefault(Default def, string user)
		{
			if (null == def)
				return;
			if((string.IsNullOrEmpty(user) && string.Compare(def.Schema, "INFORMATION_SCHEMA", StringComparison.OrdinalIgnoreCase) != 0
				|| string.Compare(user, def.Schema, StringComparison.OrdinalIgnoreCase) == 0))
				this.AddDefault(def);
		}

		/// <summary>
		/// Same build-and-append path as AddCheckConstraint, with the Default image.
		/// </summary>
		public void AddDefault(string name, string description)
		{
			SqlMemberListItem item = this.CreateSqlMemberListItem(name);
			if (item != null)
			{
				item.Description = description;
				item.ImageIndex = SqlImageList.Default;
				Items.Add(item);
			}
		}

		/// <summary>
		/// Applies the schema filter of AddDefault(Default, string) to every default in the
		/// database.
		/// </summary>
		public void AddDefaults(Database database, string user)
		{
			if (null == database)
				return;
			foreach (Default def in database.Defaults)
				this.AddDefault(def, user);
		}

		// Default Constraints
		public void AddDefaultConstraint(DefaultConstraint defaultConstraint)
		{
			if (null == defaultConstraint)
				return;
			this.AddDefaultConstraint(defaultConstraint.Name, string.Empty);
		}

		/// <summary>
		/// Same build-and-append path as AddCheckConstraint, with the DefaultConstraint image.
		/// </summary>
		public void AddDefaultConstraint(string name, string description)
		{
			SqlMemberListItem item = this.CreateSqlMemberListItem(name);
			if (item != null)
			{
				item.Description = description;
				item.ImageIndex = SqlImageList.DefaultConstraint;
				Items.Add(item);
			}
		}

		public void AddDefaultConstraints(Table table)
		{
			if (null == table)
				return;
			foreach (DefaultConstraint defaultConstraint in table.DefaultConstraints)
				this.AddDefaultConstraint(defaultConstraint);
		}

		/// <summary>
		/// Collects default constraints from every table of the database, table by table.
		/// </summary>
		public void AddDefaultConstraints(Database database)
		{
			if (null == database)
				return;
			foreach (Table dbTable in database.Tables)
				this.AddDefaultConstraints(dbTable);
		}

		// File Groups
		public void AddFileGroup(FileGroup fileGroup)
		{
			if (null == fileGroup)
				return;
			this.AddFileGroup(fileGroup.Name, string.Empty);
		}

		/// <summary>
		/// File group names are always quoted: "PRIMARY" gets the insert text "[PRIMARY]" no matter
		/// what the bracket setting is, while Text stays "PRIMARY".
		/// </summary>
		public void AddFileGroup(string name, string description)
		{
			SqlMemberListItem item = this.CreateSqlMemberListItem(name, true);
			if (item != null)
			{
				item.Description = description;
				item.ImageIndex = SqlImageList.FileGroup;
				Items.Add(item);
			}
		}

		/// <summary>
		/// Adds every file group of the database in collection order.
		/// </summary>
		public void AddFileGroups(Database database)
		{
			if (null == database)
				return;
			foreach (FileGroup fileGroup in database.FileGroups)
				this.AddFileGroup(fileGroup);
		}

		// Foreign Keys
		public void AddForeignKey(ForeignKey foreignKey)
		{
			if (null == foreignKey)
				return;
			this.AddForeignKey(foreignKey.Name, string.Empty);
		}

		/// <summary>
		/// Same build-and-append path as AddCheckConstraint, with the ForeignKey image.
		/// </summary>
		public void AddForeignKey(string name, string description)
		{
			SqlMemberListItem item = this.CreateSqlMemberListItem(name);
			if (item != null)
			{
				item.Description = description;
				item.ImageIndex = SqlImageList.ForeignKey;
				Items.Add(item);
			}
		}

		public void AddForeignKeys(Table table)
		{
			if (null == table)
				return;
			foreach (ForeignKey foreignKey in table.ForeignKeys)
				this.AddForeignKey(foreignKey);
		}

		/// <summary>
		/// Collects foreign keys from every table of the database.
		/// </summary>
		public void AddForeignKeys(Database database)
		{
			if (null == database)
				return;
			foreach (Table dbTable in database.Tables)
				this.AddForeignKeys(dbTable);
		}

		// Functions
		public void AddFunction(Function function)
		{
			// Ignore system functions if it has been set to
			if (null == function ||
				(function.IsSystemObject && this.FilterSystemObjects) ||
				(!function.IsSystemObject && this.FilterUserObjects))
				return;
			// IsScalar picks the image, so scalar and table-valued functions look different in the
			// list.
			this.AddFunction(function.Name, string.Empty, function.IsScalar);
		}

		public void AddFunction(Function function, string user)
		{
			// Accepts both scalar and table-valued functions, leaving only the schema and object
			// filters to decide.
			this.AddFunction(function, user, true, true);
		}

		public void AddFunction(Function function, string user, bool scalarFunctions, bool tableFunctions)
		{
			// Ignore system functions if it has been set to
			if (null == function
				|| (function.IsSystemObject && this.FilterSystemObjects)
				|| (!function.IsSystemObject && this.FilterUserObjects))
				return;
			// The else binds to the inner if: after the schema check, a scalar function is added
			// only when scalarFunctions is set and a table-valued one only when tableFunctions is
			// set. With both false nothing is added.
			if((string.IsNullOrEmpty(user) && string.Compare(function.Schema, "INFORMATION_SCHEMA", StringComparison.OrdinalIgnoreCase) != 0
				|| string.Compare(user, function.Schema, StringComparison.OrdinalIgnoreCase) == 0))
				if(scalarFunctions && function.IsScalar)
					this.AddFunction(function);
				else if(tableFunctions && !function.IsScalar)
					this.AddFunction(function);
		}

		/// <summary>
		/// Adds a function item with FunctionScalar or FunctionTable as its image; no duplicate
		/// check.
		/// </summary>
		public void AddFunction(string name, string description, bool isScalar)
		{
			SqlMemberListItem item = this.CreateSqlMemberListItem(name);
			if (item != null)
			{
				item.Description = description;
				item.ImageIndex = isScalar ? SqlImageList.FunctionScalar : SqlImageList.FunctionTable;
				Items.Add(item);
			}
		}

		public void AddFunctions(Database database, string user)
		{
			if (null == database)
				return;
			// The setting is read once per call; system functions are dropped here when it is off,
			// before AddFunction applies the instance filters.
			bool systemPref = MsSqlSettings.Instance.ShowSystemObjectsInMemberLists;
			foreach (Function function in database.Functions)
			{
				if (!systemPref && function.IsSystemObject)
					continue;
				this.AddFunction(function, user);
			}
		}

		/// <summary>
		/// Like the two-argument overload, but passes the scalar and table flags through, for
		/// example to list only table-valued functions where a table source is expected.
		/// </summary>
		public void AddFunctions(Database database, string user, bool scalarFunctions, bool tableFunctions)
		{
			if (null == database)
				return;
			bool systemPref = MsSqlSettings.Instance.ShowSystemObjectsInMemberLists;
			foreach (Function function in database.Functions)
			{
				if (!systemPref && function.IsSystemObject)
					continue;
				this.AddFunction(function, user, scalarFunctions, tableFunctions);
			}
		}

		// GOTO Labels
		public void AddGotoLabel(string name, string description)
		{
			if (string.IsNullOrEmpty(name))
				return;

			bool onlyOne = true;
			if (gotoLabelMap == null)
				gotoLabelMap = new Dictionary<string, SqlMemberListItem>(StringComparer.CurrentCultureIgnoreCase);
			else
			{
				SqlMemberListItem itemFound;
				// A repeated label relabels the first entry as a collision and is not added again;
				// unlike aliases there is no option to skip quietly.
				if (gotoLabelMap.TryGetValue(name, out itemFound) && itemFound != null)
				{
					itemFound.Description = "(This label is defined more than once)";
					itemFound.ImageIndex = SqlImageList.GotoLabelCollision;
					onlyOne = false;
				}
			}
			if (onlyOne)
			{
				SqlMemberListItem item = new SqlMemberListItem(name, SqlImageList.GotoLabel, description);
				Items.Add(item);
				gotoLabelMap.Add(name, item);
			}
		}

		// Indexes
		public void AddIndex(Index index)
		{
			if (null == index)
				return;
			this.AddIndex(index.Name, string.Empty, index.IsClustered);
		}

		/// <summary>
		/// isClustered selects between the clustered and nonclustered index images.
		/// </summary>
		public void AddIndex(string name, string description, bool isClustered)
		{
			SqlMemberListItem item = this.CreateSqlMemberListItem(name);
			if (item != null)
			{
				item.Description = description;
				item.ImageIndex = isClustered ? SqlImageList.IndexClustered : SqlImageList.IndexNonClustered;
				Items.Add(item);
			}
		}

		/// <summary>
		/// Adds every index of a table or view in collection order.
		/// </summary>
		public void AddIndexes(TableViewBase tableViewBase)
		{
			if (null == tableViewBase)
				return;
			foreach (Index index in tableViewBase.Indexes)
				this.AddIndex(index);
		}

		// Linked Servers
		public void AddLinkedServer(LinkedServer linkedServer)
		{
			if (null == linkedServer)
				return;
			string description = string.Empty;
			this.AddLinkedServer(linkedServer.Name, description);
		}

		/// <summary>
		/// Same build-and-append path as AddCheckConstraint, with the LinkedServer image.
		/// </summary>
		public void AddLinkedServer(string name, string description)
		{
			SqlMemberListItem item = this.CreateSqlMemberListItem(name);
			if (item != null)
			{
				item.Description = description;
				item.ImageIndex = SqlImageList.LinkedServer;
				Items.Add(item);
			}
		}

		/// <summary>
		/// Adds every linked server on the server, with an empty description.
		/// </summary>
		public void AddLinkedServers(Server server)
		{
			if (null == server)
				return;
			foreach (LinkedServer linkedServer in server.LinkedServers)
				this.AddLinkedServer(linkedServer);
		}

		// Log Files
		public void AddLogFile(LogFile logFile)
		{
			if (null == logFile)
				return;
			this.AddLogFile(logFile.Name, string.Empty);
		}

		/// <summary>
		/// Same build-and-append path as AddCheckConstraint, with the LogFile image.
		/// </summary>
		public void AddLogFile(string name, string description)
		{
			SqlMemberListItem item = this.CreateSqlMemberListItem(name);
			if (item != null)
			{
				item.Description = description;
				item.ImageIndex = SqlImageList.LogFile;
				Items.Add(item);
			}
		}

		/// <summary>
		/// Skips null entries; order follows database.LogFiles.
		/// </summary>
		public void AddLogFiles(Database database)
		{
			if (null == database)
				return;
			foreach (LogFile logFile in database.LogFiles)
			{
				if (null != logFile)
					this.AddLogFile(logFile);
			}
		}

		// Procedures
		public void AddProcedure(StoredProcedure procedure)
		{
			// Ignore system procedures it has 
			// been set to in the options
			if (null == procedure ||
				(procedure.IsSystemObject && this.FilterSystemObjects) ||
				(!procedure.IsSystemObject && this.FilterUserObjects))
				return;
			this.AddProcedure(procedure.Name, string.Empty);
		}

		/// <summary>
		/// Schema filter as in AddDefault(Default, string), followed by the system and user object
		/// filters inside AddProcedure(StoredProcedure).
		/// </summary>
		public void AddProcedure(StoredProcedure procedure, string user)
		{
			if (null == procedure)
				return;
			if ((string.IsNullOrEmpty(user) && string.Compare(procedure.Schema, "INFORMATION_SCHEMA", StringComparison.OrdinalIgnoreCase) != 0
				|| string.Compare(user, procedure.Schema, StringComparison.OrdinalIgnoreCase) == 0))
				this.AddProcedure(procedure);
		}

		/// <summary>
		/// Same build-and-append path as AddCheckConstraint, with the Procedure image.
		/// </summary>
		public void AddProcedure(string name, string description)
		{
			SqlMemberListItem item = this.CreateSqlMemberListItem(name);
			if (item != null)
			{
				item.Description = description;
				item.ImageIndex = SqlImageList.Procedure;
				Items.Add(item);
			}
		}

		/// <summary>
		/// Drops system procedures when the setting is off, then applies the schema filter to each
		/// remaining procedure.
		/// </summary>
		public void AddProcedures(Database database, string user)
		{
			if (null == database)
				return;
			bool systemPref = MsSqlSettings.Instance.ShowSystemObjectsInMemberLists;
			foreach (StoredProcedure procedure in database.StoredProcedures)
			{
				if (!systemPref && procedure.IsSystemObject)
					continue;
				this.AddProcedure(procedure, user);
			}
		}

		// Roles
		public void AddRole(DatabaseRole role)
		{
			if (null == role)
				return;
			this.AddRole(role.Name, string.Empty);
		}

		public void AddRole(string name, string description)
		{
			SqlMemberListItem item = this.CreateSqlMemberListItem(name);
			if (item != null)
			{
				item.Description = description;
				item.ImageIndex = SqlImageList.Role;
				Items.Add(item);
			}
		}

		/// <summary>
		/// Fixed roles are included only when addFixedRoles is true; null roles are skipped in
		/// either case.
		/// </summary>
		public void AddRoles(Database database, bool addFixedRoles)
		{
			if (null == database)
				return;
			foreach (DatabaseRole role in database.Roles)
			{
				if (null == role)
					continue;
				if(addFixedRoles || !role.IsFixedRole)
					this.AddRole(role);
			}
		}

		// Rules
		public void AddRule(Rule rule)
		{
			if (null == rule)
				return;
			this.AddRule(rule.Name, string.Empty);
		}

		/// <summary>
		/// Schema filter as in AddDefault(Default, string).
		/// </summary>
		public void AddRule(Rule rule, string user)
		{
			if (null == rule)
				return;
			if((string.IsNullOrEmpty(user) && string.Compare(rule.Schema, "INFORMATION_SCHEMA", StringComparison.OrdinalIgnoreCase) != 0
				|| string.Compare(user, rule.Schema, StringComparison.OrdinalIgnoreCase) == 0))
				this.AddRule(rule);
		}

		public void AddRule(string name, string description)
		{
			SqlMemberListItem item = this.CreateSqlMemberListItem(name);
			if (item != null)
			{
				item.Description = description;
				item.ImageIndex = SqlImageList.Rule;
				Items.Add(item);
			}
		}

		/// <summary>
		/// Applies the schema filter to every rule of the database.
		/// </summary>
		public void AddRules(Database database, string user)
		{
			if (null == database)
				return;
			foreach (Rule rule in database.Rules)
				this.AddRule(rule, user);
		}

		// Schemas
		public void AddSchema(Schema schema)
		{
			if (null == schema)
				return;
			this.AddSchema(schema.Name, string.Empty);
		}

		/// <summary>
		/// Same build-and-append path as AddCheckConstraint, with the Schema image.
		/// </summary>
		public void AddSchema(string name, string description)
		{
			SqlMemberListItem item = this.CreateSqlMemberListItem(name);
			if (item != null)
			{
				item.Description = description;
				item.ImageIndex = SqlImageList.Schema;
				Items.Add(item);
			}
		}

		public void AddSchemas(Database database)
		{
			if (null == database)
				return;
			foreach (Schema schema in database.Schemas)
				this.AddSchema(schema);
		}

		// Statistics
		public void AddStatistic(Statistic statistic)
		{
			if (null == statistic)
				return;
			this.AddStatistic(statistic.Name, string.Empty);
		}

		/// <summary>
		/// Same build-and-append path as AddCheckConstraint, with the Statistic image.
		/// </summary>
		public void AddStatistic(string name, string description)
		{
			SqlMemberListItem item = this.CreateSqlMemberListItem(name);
			if (item != null)
			{
				item.Description = description;
				item.ImageIndex = SqlImageList.Statistic;
				Items.Add(item);
			}
		}

		/// <summary>
		/// Adds every statistic of a table or view in collection order.
		/// </summary>
		public void AddStatistics(TableViewBase tableViewBase)
		{
			if (null == tableViewBase)
				return;
			foreach (Statistic statistic in tableViewBase.Statistics)
				this.AddStatistic(statistic);
		}

		// Tables
		public void AddTable(Table table)
		{
			// Ignore system tables it has been set to
			if (null == table ||
				(table.IsSystemObject && this.FilterSystemObjects) ||
				(!table.IsSystemObject && this.FilterUserObjects))
				return;
			this.AddTable(table.Name, string.Empty);
		}

		/// <summary>
		/// Schema filter as in AddDefault(Default, string), then the system and user object filters
		/// in AddTable(Table).
		/// </summary>
		public void AddTable(Table table, string user)
		{
			if (null == table)
				return;
			if ((string.IsNullOrEmpty(user) && string.Compare(table.Schema, "INFORMATION_SCHEMA", StringComparison.OrdinalIgnoreCase) != 0
				|| string.Compare(user, table.Schema, StringComparison.OrdinalIgnoreCase) == 0))
				this.AddTable(table);
		}

		/// <summary>
		/// Same build-and-append path as AddCheckConstraint, with the Table image.
		/// </summary>
		public void AddTable(string name, string description)
		{
			SqlMemberListItem item = this.CreateSqlMemberListItem(name);
			if (item != null)
			{
				item.Description = description;
				item.ImageIndex = SqlImageList.Table;
				Items.Add(item);
			}
		}

		/// <summary>
		/// Drops system tables when the setting is off, then filters by schema; order follows
		/// database.Tables.
		/// </summary>
		public void AddTables(Database database, string user)
		{
			if (null == database)
				return;
			bool systemPref = MsSqlSettings.Instance.ShowSystemObjectsInMemberLists;
			foreach (Table table in database.Tables)
			{
				if (!systemPref && table.IsSystemObject)
					continue;
				this.AddTable(table, user);
			}
		}

		// Transactions
		public void AddTransaction(TransactionName tranName)
		{
			if (null == tranName)
				return;
			this.AddTransaction(tranName.Name, string.Empty);
		}

		/// <summary>
		/// Same build-and-append path as AddCheckConstraint, with the Transaction image.
		/// </summary>
		public void AddTransaction(string name, string description)
		{
			SqlMemberListItem item = this.CreateSqlMemberListItem(name);
			if (item != null)
			{
				item.Description = description;
				item.ImageIndex = SqlImageList.Transaction;
				Items.Add(item);
			}
		}

		public void AddTransactionSavePoint(TransactionName tranName)
		{
			if (null == tranName)
				return;
			this.AddTransactionSavePoint(tranName.Name, string.Empty);
		}

		/// <summary>
		/// Savepoint names share the transaction name type but get their own image.
		/// </summary>
		public void AddTransactionSavePoint(string name, string description)
		{
			SqlMemberListItem item = this.CreateSqlMemberListItem(name);
			if (item != null)
			{
				item.Description = description;
				item.ImageIndex = SqlImageList.TransactionSavePoint;
				Items.Add(item);
			}
		}

		// Triggers
		public void AddTrigger(Trigger trigger)
		{
			if (null == trigger)
				return;
			this.AddTrigger(trigger.Name, string.Empty);
		}

		/// <summary>
		/// The user argument is not used; every non-null trigger is added through
		/// AddTrigger(Trigger).
		/// </summary>
		public void AddTrigger(Trigger trigger, string user)
		{
			if (null == trigger)
				return;
			this.AddTrigger(trigger);
		}

		public void AddTrigger(string name, string description)
		{
			SqlMemberListItem item = this.CreateSqlMemberListItem(name);
			if (item != null)
			{
				item.Description = description;
				item.ImageIndex = SqlImageList.Trigger;
				Items.Add(item);
			}
		}

		/// <summary>
		/// Adds every trigger of one table or view.
		/// </summary>
		public void AddTriggers(TableViewBase tableViewBase, string user)
		{
			if (null == tableViewBase)
				return;
			foreach (Trigger trigger in tableViewBase.Triggers)
				this.AddTrigger(trigger, user);
		}

		/// <summary>
		/// Table triggers are added first and view triggers after them, which fixes their order in
		/// the list.
		/// </summary>
		public void AddTriggers(Database database, string user)
		{
			if (null == database)
				return;
			foreach (Table table in database.Tables)
				this.AddTriggers(table, user);
			foreach (View view in database.Views)
				this.AddTriggers(view, user);
		}

		// User Defined Data Types
		public void AddUserDefinedDataType(UserDefinedDataType userDefinedDataType)
		{
			// Ignore user defined data types if user objects are filtered
			if (null == userDefinedDataType || FilterUserObjects)
				return;
			this.AddUserDefinedDataType(userDefinedDataType.Name, string.Empty);
		}

		/// <summary>
		/// Schema filter as in AddDefault(Default, string), then the user-object filter.
		/// </summary>
		public void AddUserDefinedDataType(UserDefinedDataType userDefinedDataType, string user)
		{
			if (null == userDefinedDataType)
				return;
			if ((string.IsNullOrEmpty(user) && string.Compare(userDefinedDataType.Schema, "INFORMATION_SCHEMA", StringComparison.OrdinalIgnoreCase) != 0
				|| string.Compare(user, userDefinedDataType.Schema, StringComparison.OrdinalIgnoreCase) == 0))
				this.AddUserDefinedDataType(userDefinedDataType);
		}

		public void AddUserDefinedDataType(string name, string description)
		{
			SqlMemberListItem item = this.CreateSqlMemberListItem(name);
			if (item != null)
			{
				item.Description = description;
				item.ImageIndex = SqlImageList.UserDefinedDataType;
				Items.Add(item);
			}
		}

		/// <summary>
		/// Applies the schema filter to every user-defined data type of the database.
		/// </summary>
		public void AddUserDefinedDataTypes(Database database, string user)
		{
			if (null == database)
				return;
			foreach (UserDefinedDataType userDefinedDataType in database.UserDefinedDataTypes)
				this.AddUserDefinedDataType(userDefinedDataType, user);
		}

		// Users
		public void AddUser(User user)
		{
			if (null == user)
				return;
			this.AddUser(user.Name, string.Empty);
		}

		/// <summary>
		/// A user whose text is already in userMap is dropped silently, with no collision marker;
		/// the first entry keeps its description.
		/// </summary>
		public void AddUser(string name, string description)
		{
			SqlMemberListItem item = this.CreateSqlMemberListItem(name);
			if (item != null)
			{
				bool onlyOne = true;
				if (userMap == null)
					userMap = new Dictionary<string, SqlMemberListItem>(StringComparer.CurrentCultureIgnoreCase);
				else if (userMap.ContainsKey(item.Text))
					onlyOne = false;
				if (onlyOne)
				{
					item.Description = description;
					// Users are shown with the Login image.
					item.ImageIndex = SqlImageList.Login;
					Items.Add(item);
					userMap.Add(item.Text,item);
				}
			}
		}

		/// <summary>
		/// INFORMATION_SCHEMA is added after the real users, so if a user of that name (ignoring
		/// case) was already added it is not listed twice.
		/// </summary>
		public void AddUsers(Database database, bool includeInformationSchema)
		{
			if (null == database)
				return;
			foreach (User user in database.Users)
				this.AddUser(user);

			if (includeInformationSchema)
				this.AddUser("INFORMATION_SCHEMA", string.Empty);
		}

		// Variables
		public void AddVariable(Variable variable)
		{
			if (null == variable)
				return;
			// The description shows the variable name and its declared type text.
			this.AddVariable(variable.Name, string.Format("<b>Name</b> - {0}<br/><b>Data Type</b> - {1}",
				variable.Name, variable.DataTypeText), false);
		}

		public void AddVariable(SqlSystemVariable variable)
		{
			if (null == variable)
				return;
			// System variables use their prefixed name as both text and title, and their
			// description is appended after the return type.
			this.AddVariable(variable.NameWithPrefix, string.Format("<b>Name</b> - {0}<br/><b>Data Type</b> - {1}<br/>{2}",
				variable.NameWithPrefix, variable.ReturnType, variable.Description), true);
		}

		/// <summary>
		/// Adds a variable without going through CreateSqlMemberListItem, so its name keeps its
		/// prefix and is not bracket-processed. Only user variables are checked for duplicates.
		/// </summary>
		public void AddVariable(string name, string description, bool systemVariable)
		{
			if (string.IsNullOrEmpty(name))
				return;
			bool onlyOne = true;
			if (!systemVariable)
			{
				if (this.variableMap == null)
					this.variableMap = new Dictionary<string, SqlMemberListItem>(StringComparer.CurrentCultureIgnoreCase); 
				else
				{
					SqlMemberListItem itemFound;
					// A second user variable of the same name relabels the first as a collision
					// and is not added; the key is the raw name, compared ignoring case.
					if (variableMap.TryGetValue(name, out itemFound) && itemFound != null)
					{
						itemFound.Description = "(This variable is defined more than once)";
						itemFound.ImageIndex = SqlImageList.UserVariableCollision;
						onlyOne = false;
					}
				}
			}
			if (onlyOne)
			{
				int imageListIndex = SqlImageList.UserVariable;
				// System variables get a separate image and are never put into variableMap, so a
				// repeated system variable is listed again.
				if (systemVariable)
					imageListIndex = SqlImageList.SystemVariable;
				SqlMemberListItem item = new SqlMemberListItem(name, imageListIndex, description);
				Items.Add(item);
				if (!systemVariable)
					this.variableMap.Add(name, item);
			}
		}

		// Views
		public void AddView(View view)
		{
			// Ignore system views it has been set to
			if (null == view ||
				(view.IsSystemObject && this.FilterSystemObjects) ||
				(!view.IsSystemObject && this.FilterUserObjects))
				return;
			this.AddView(view.Name, string.Empty);
		}

		/// <summary>
		/// Schema filter as in AddDefault(Default, string), then the system and user object filters
		/// in AddView(View).
		/// </summary>
		public void AddView(View view, string user)
		{
			if (null == view)
				return;
			if ((string.IsNullOrEmpty(user) && string.Compare(view.Schema, "INFORMATION_SCHEMA", StringComparison.OrdinalIgnoreCase) != 0
				|| string.Compare(user, view.Schema, StringComparison.OrdinalIgnoreCase) == 0))
				this.AddView(view);
		}

		/// <summary>
		/// Same build-and-append path as AddCheckConstraint, with the View image.
		/// </summary>
		public void AddView(string name, string description)
		{
			SqlMemberListItem item = this.CreateSqlMemberListItem(name);
			if (item != null)
			{
				item.Description = description;
				item.ImageIndex = SqlImageList.View;
				Items.Add(item);
			}
		}

		/// <summary>
		/// Drops system views when the setting is off, then filters by schema; order follows
		/// database.Views.
		/// </summary>
		public void AddViews(Database database, string user)
		{
			if (null == database)
				return;
			bool systemPref = MsSqlSettings.Instance.ShowSystemObjectsInMemberLists;
			foreach (View view in database.Views)
			{
				if (!systemPref && view.IsSystemObject)
					continue;
				this.AddView(view, user);
			}
		}

		#region CreateSqlMemberListItem
		// =============================================
		// = Creates item and handles adding brackets	=
		// =============================================
		protected virtual SqlMemberListItem CreateSqlMemberListItem(string text)
		{
			// Normal items use forceBrackets false, so quoting depends on AddBrackets' setting and
			// character rules.
			return CreateSqlMemberListItem(text, false);
		}

		// =============================================
		// = Creates item and handles adding brackets	=
		// =============================================
		protected virtual SqlMemberListItem CreateSqlMemberListItem(string text, bool forceBrackets)
		{
			// Every plain Add method relies on this null result to skip null names without
			// throwing from RemoveBrackets.
			if (text == null)
				return null;

			// Remove any existing brackets
			text = RemoveBrackets(text).Trim();
			// Trimming happens after stripping, so " [x] " keeps its brackets and becomes "[x]",
			// while "[ x ]" becomes "x". A name that is blank after this step gives no item.
			if (text.Length == 0)
				return null;
			// Text holds the bare name used for display and the map keys; AutoCompletePreText
			// holds the possibly quoted form, so "Order Details" is shown bare and inserted as
			// "[Order Details]".
			return new SqlMemberListItem
			       	{
			       		Text = text,
			       		AutoCompletePreText = PrepareAutoCompletePreText(text, forceBrackets),
			       	};
		}
		#endregion

		#region PrepareAutoComplete
		/// <summary>
		/// Quotes first and then lets the base class finish the insert text, so any base processing
		/// sees the bracketed form.
		/// </summary>
		protected virtual string PrepareAutoCompletePreText(string text, bool forceBrackets)
		{
			return base.PrepareAutoCompletePreText(AddBrackets(text, forceBrackets));
		}
		#endregion
	}
}
