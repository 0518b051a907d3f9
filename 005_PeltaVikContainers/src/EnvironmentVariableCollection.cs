/*
 * Keeps an ordered list of environment variables that belong to an Environment. Each add, replace
 * and removal is mirrored into a SQL repository through the items' own ExecuteRepositoryOperation
 * calls. Names are matched case-insensitively after CombineVariable.PrepareName, so adding a name
 * that is already present replaces the earlier entry. Every mutator raises a shared suppression
 * counter, does its nested work, then lowers it and calls FireItemModified, so only the outermost
 * call notifies the Environment. The collection also shows each variable as a property in property
 * grids, serializes its list under a fixed key, and substitutes <$name$> markers in text while
 * recording where each substitution or missing name sits.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data.SqlClient;
using System.Drawing.Design;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using PeltaVik.ComponentModel;
using PeltaVik.Containers.Design;
using PeltaVik.Containers.Variables;
using PeltaVik.Data;
using PeltaVik.IO;

namespace PeltaVik.Containers
{
	[Serializable]
	[XmlSerializerAssembly("PeltaVik.Containers.XmlSerializers")]
	[Editor(typeof(ModifyComponentEditor), typeof(UITypeEditor))]
	[RefreshProperties(RefreshProperties.All)]
	public class EnvironmentVariableCollection : ICloneable
		, ICustomTypeDescriptor
		, IList<EnvironmentVariable>
		, IModifyComponent, ISerializable
	{
		/// <summary>
		/// Not serialized, so a deserialized collection has no Environment until one is assigned.
		/// </summary>
		[NonSerialized]
		private Environment environment;
		private readonly List<EnvironmentVariable> items = new List<EnvironmentVariable>();
		/// <summary>
		/// Nesting depth of running mutators; while it is above zero FireItemModified does nothing,
		/// so nested Remove or Add calls inside a larger change raise no extra notification.
		/// </summary>
		private int suppressItemModified;

		public EnvironmentVariableCollection()
		{
		}

		public EnvironmentVariableCollection(Environment environment)
		{
			// The list is still empty here, so this only stores the environment.
			Environment = environment;
		}

		#region Properties

		[XmlIgnore]
		[Browsable(false)]
		public Environment Environment
		{
			get { return environment; }
			set
			{
				// Assigning the current value again does nothing. Otherwise every item is detached
				// from the old environment and then attached to the new one, so items always point
				// at the collection's environment.
				if (value != environment)
				{
					if (null != environment)
					{
						foreach (var var in items)
						{
							var.Environment = null;
						}
					}

					environment = value;

					if (null != environment)
					{
						foreach (var var in items)
						{
							var.Environment = environment;
						}
					}
				}
			}
		}

		#endregion

		#region IModifyComponent Members

		[field: NonSerialized]
		public event EventHandler<ModifyComponentEventArgs>
			ModifyComponent;

		[field: NonSerialized]
		public static event EventHandler<ModifyComponentEventArgs>
			GlobalModifyComponent;
		/// <summary>
		/// Raised with a null sender, so global listeners cannot tell which collection changed
		/// except through the event arguments.
		/// </summary>
		protected internal static void OnGlobalModifyComponent(ModifyComponentEventArgs e)
		{
			if (null != GlobalModifyComponent)
				GlobalModifyComponent(null, e);
		}
		#endregion

		#region ISerializable Members

		/// <summary>
		/// Only the item list is restored; environment stays null and the suppression counter
		/// starts at zero. A missing entry yields an empty list.
		/// </summary>
		protected EnvironmentVariableCollection(
			SerializationInfo info, StreamingContext context)
		{
			items = SerializableHelper.GetList<EnvironmentVariable>(
									 info, "EnvironmentVariableCollection+items") ??
					new List<EnvironmentVariable>();
		}

		#endregion

		#region Public Methods

		object ICloneable.Clone()
		{
			return Clone();
		}

		#region ICustomTypeDescriptor Members

		public virtual AttributeCollection GetAttributes()
		{
			return TypeDescriptor.GetAttributes(this, true);
		}

		public virtual string GetClassName()
		{
			return TypeDescriptor.GetClassName(this, true);
		}

		public virtual string GetComponentName()
		{
			return TypeDescriptor.GetComponentName(this, true);
		}

		public virtual TypeConverter GetConverter()
		{
			return TypeDescriptor.GetConverter(this, true);
		}

		public virtual EventDescriptor GetDefaultEvent()
		{
			return TypeDescriptor.GetDefaultEvent(this, true);
		}

		public virtual PropertyDescriptor GetDefaultProperty()
		{
			return TypeDescriptor.GetDefaultProperty(this, true);
		}

		public virtual object GetEditor(Type editorBaseType)
		{
			return TypeDescriptor.GetEditor(this, editorBaseType, true);
		}

		public virtual EventDescriptorCollection GetEvents()
		{
			return TypeDescriptor.GetEvents(this, true);
		}

		public virtual EventDescriptorCollection GetEvents(
			Attribute[] attributes)
		{
			return TypeDescriptor.GetEvents(this, attributes, true);
		}

		/// <summary>
		/// Builds one EnvironmentVariablePropertyDescriptor per item, so a property grid shows each
		/// variable as its own row rather than the class's real properties.
		/// </summary>
		public virtual PropertyDescriptorCollection GetProperties()
		{
			var pdc = new PropertyDescriptorCollection(
				(PropertyDescriptor[]) null);

			foreach (var item in items)
			{
				var pd = new EnvironmentVariablePropertyDescriptor(item);
				pdc.Add(pd);
			}

			return pdc;
		}

		/// <summary>
		/// The attribute filter is ignored; the same per-variable descriptors are returned.
		/// </summary>
		public virtual PropertyDescriptorCollection GetProperties(
			Attribute[] attributes)
		{
			return GetProperties();
		}

		/// <summary>
		/// The collection owns every descriptor, so the grid reads and writes values through this
		/// instance.
		/// </summary>
		public virtual object GetPropertyOwner(PropertyDescriptor pd)
		{
			return this;
		}
		#endregion

		#region IList<EnvironmentVariable> Members

		public void Add(EnvironmentVariable item)
		{
			Add(item, false);
		}

		/// <summary>
		/// Each item is deleted from the repository before it is detached, and the whole clear
		/// produces one notification in the finally block.
		/// </summary>
		public void Clear()
		{
			suppressItemModified++;
			try
			{
				foreach (var item in items)
				{
					item.ExecuteRepositoryOperation(RepositoryOperation.Delete);
					item.Environment = null;
				}
				items.Clear();
			}
			finally
			{
				suppressItemModified--;
				FireItemModified();
			}
		}

		/// <summary>
		/// Matches by name, not by reference, so a different object with the same name counts as
		/// contained.
		/// </summary>
		public bool Contains(EnvironmentVariable item)
		{
			if (null == item)
				throw new ArgumentNullException("item");
			return Contains(item.Name);
		}

		public void CopyTo(EnvironmentVariable[] array, int arrayIndex)
		{
			items.CopyTo(array, arrayIndex);
		}

		public bool Remove(EnvironmentVariable item)
		{
			if (null == item)
				throw new ArgumentNullException("item");
			return Remove(item.Name);
		}

		public IEnumerator<EnvironmentVariable> GetEnumerator()
		{
			return items.GetEnumerator();
		}

		System.Collections.IEnumerator
			System.Collections.IEnumerable.GetEnumerator()
		{
			return items.GetEnumerator();
		}

		public int IndexOf(EnvironmentVariable item)
		{
			if (null == item)
				throw new ArgumentNullException("item");
			return IndexOf(item.Name);
		}

		/// <summary>
		/// If the name already exists, the old entry is removed first and the index is shifted to
		/// allow for it. Example: [A,B,C] with B' inserted at 2 finds B at 1, which is below 2, so
		/// index becomes 1; after the removal the list is [A,C], and the result is [A,B',C].
		/// </summary>
		public void Insert(int index, EnvironmentVariable item)
		{
			suppressItemModified++;
			try
			{
				var itemIndex = IndexOf(item);
				if (-1 != itemIndex)
				{
					RemoveAt(itemIndex);
					if (itemIndex < index)
						index--;
				}
				items.Insert(index, item);
				if (item != null)
				{
					item.Environment = Environment;
					item.ExecuteRepositoryOperation(RepositoryOperation.InsertUpdate);
				}
			}
			finally
			{
				suppressItemModified--;
				FireItemModified();
			}
		}

		public void RemoveAt(int index)
		{
			suppressItemModified++;
			try
			{
				var item = items[index];
				if (item != null)
				{
					item.ExecuteRepositoryOperation(RepositoryOperation.Delete);
					item.Environment = null;
				}
				items.RemoveAt(index);
			}
			finally
			{
				suppressItemModified--;
				FireItemModified();
			}
		}

		public int Count
		{
			get { return items.Count; }
		}

		public bool IsReadOnly
		{
			get { return false; }
		}

		/// <summary>
		/// The setter deletes the displaced item from the repository and writes the new one, all
		/// under one notification.
		/// </summary>
		public EnvironmentVariable this[int index]
		{
			get { return items[index]; }
			set
			{
				suppressItemModified++;
				try
				{
					var item = items[index];
					if (item != null)
					{
						item.ExecuteRepositoryOperation(RepositoryOperation.Delete);
						item.Environment = null;
					}
					items[index] = value;

					if (value != null)
					{
						value.Environment = Environment;
						value.ExecuteRepositoryOperation(RepositoryOperation.InsertUpdate);
					}
				}
				finally
				{
					suppressItemModified--;
					FireItemModified();
				}
			}
		}
		#endregion

		/// <summary>
		/// Instance listeners run first, then the static global event.
		/// </summary>
		public void OnModifyComponent(ModifyComponentEventArgs e)
		{
			if (null != ModifyComponent)
				ModifyComponent(this, e);
			OnGlobalModifyComponent(e);
		}

		public virtual void GetObjectData(
			SerializationInfo info, StreamingContext context)
		{
			info.AddValue("EnvironmentVariableCollection+items",
						  items);
		}

		/// <summary>
		/// Yields "No Variables", "1 Variable" or, for example, "3 Variables".
		/// </summary>
		public override string ToString()
		{
			var cnt = 0;
			if (null != items)
			{
				cnt = items.Count;
			}
			switch (cnt)
			{
				case 0:
					return "No Variables";
				case 1:
					return "1 Variable";
				default:
					return string.Format("{0} Variables", cnt);
			}
		}

		/// <summary>
		/// Activator.CreateInstance needs a public parameterless constructor on the runtime type.
		/// The new collection has no Environment, so the copied items are not attached to one.
		/// </summary>
		public virtual EnvironmentVariableCollection Clone()
		{
			var newItem = (EnvironmentVariableCollection)Activator.CreateInstance(GetType());
			newItem.InitializeFrom(this);
			return newItem;
		}

		/// <summary>
		/// Synchronizes this collection with source by name: entries absent from source are
		/// removed, matching entries take the source's description, name and value through the
		/// silent setters, and source entries missing here are appended as clones. A null source
		/// clears everything.
		/// </summary>
		public virtual void InitializeFrom(EnvironmentVariableCollection source)
		{
			suppressItemModified++;
			try
			{
				if (null == source)
				{
					Clear();
					// Clear runs inside the raised counter, so the only notification comes from
					// the outer finally.
					return;
				}

				// iterate over "this" but remove items missing in source
				SqlConnection conn = null;
				// One repository connection from the Environment is shared by every item
				// operation; closeConnection is passed as false so the items leave it open, and it
				// is disposed once in the inner finally.
				try
				{
					if (null != Environment)
					{
						conn = Environment.RepositoryConnection;
					}
					// Walking backwards keeps RemoveAt from shifting items that have not yet been
					// visited.
					for (var i = items.Count - 1; i >= 0; i--)
					{
						var item = items[i];
						var sourceItem = source.GetItem(item.Name);
						if (null == sourceItem)
						{
							items.RemoveAt(i);
							item.ExecuteRepositoryOperation(conn, RepositoryOperation.Delete, false);
							item.Environment = null;
						}
						else
						{
							item.DescriptionSilent = sourceItem.Description;
							item.NameSilent = sourceItem.Name;
							item.ValueSilent = sourceItem.Value;
							item.ExecuteRepositoryOperation(conn, RepositoryOperation.InsertUpdate, false);
						}
					}
					foreach (var item in source)
					{
						if (!Contains(item.Name))
						{
							var newItem = item.Clone();
							// skipRepoOp avoids a write that would open its own connection; the
							// write on the next line uses the shared connection instead.
							Add(newItem, true);
							newItem.ExecuteRepositoryOperation(conn, RepositoryOperation.InsertUpdate, false);
						}
					}
				}
				finally
				{
					if (null != conn)
						conn.Dispose();
				}
			}
			finally
			{
				suppressItemModified--;
				FireItemModified();
			}
		}

		/// <summary>
		/// All stops at the first item that returns false and returns true for an empty list.
		/// </summary>
		protected virtual bool InternalExecuteRepositoryOperation(SqlConnection conn,
			RepositoryOperation operation)
		{
			return items.All(item => item.ExecuteRepositoryOperation(conn,
				operation, false));
		}

		public void Add(string name, string value, string description)
		{
			Add(name, value, description, false);
		}
		public void Add(string name, string value, string description, bool skipRepoOp)
		{
			var item = new EnvironmentVariable { Description = description, Name = name, Value = value };
			Add(item, skipRepoOp);
		}

		/// <summary>
		/// Remove first drops any entry with the same name, deleting it from the repository, and
		/// the new item is then appended. Replacing therefore moves a name to the end: [A,B,C] plus
		/// B' gives [A,C,B'].
		/// </summary>
		public void Add(EnvironmentVariable item, bool skipRepoOp)
		{
			if (null == item)
				throw new ArgumentNullException("item");
			suppressItemModified++;
			try
			{
				Remove(item);

				items.Add(item);
				item.Environment = Environment;
				if (!skipRepoOp)
				{
					item.ExecuteRepositoryOperation(RepositoryOperation.InsertUpdate);
				}
			}
			finally
			{
				suppressItemModified--;
				FireItemModified();
			}
		}

		public void AddRange(IEnumerable<EnvironmentVariable> items)
		{
			AddRange(items, false);
		}

		/// <summary>
		/// Clones are added, so the caller's objects are never attached. Without addMissingOnly,
		/// existing names are replaced. Each Add raises its own notification because the counter is
		/// not raised here.
		/// </summary>
		public void AddRange(IEnumerable<EnvironmentVariable> items,
			bool addMissingOnly)
		{
			foreach (var item in items)
			{
				if (addMissingOnly && Contains(item.Name))
					continue;
				Add(item.Clone());
			}
		}

		public bool Contains(string name)
		{
			return -1 != IndexOf(name);
		}

		public bool ExecuteRepositoryOperation(RepositoryOperation operation)
		{
			return ExecuteRepositoryOperation(null, operation, true);
		}

		public bool ExecuteRepositoryOperation(SqlConnection conn,
			RepositoryOperation operation)
		{
			return ExecuteRepositoryOperation(conn, operation, true);
		}

		/// <summary>
		/// When no connection is passed, one is taken from the Environment and closeConnection is
		/// forced to true, so a connection opened here is always disposed. A caller's connection is
		/// disposed only when closeConnection is true. With neither a connection nor an
		/// Environment, the result is false.
		/// </summary>
		public bool ExecuteRepositoryOperation(SqlConnection conn,
			RepositoryOperation operation, bool closeConnection)
		{
			var result = false;

			try
			{
				if (null == conn)
				{
					if (null != Environment)
					{
						conn = Environment.RepositoryConnection;
					}
					closeConnection = true;
				}
				if (null != conn)
				{
					result = InternalExecuteRepositoryOperation(conn, operation);
				}
			}
			finally
			{
				if (null != conn && closeConnection)
				{
					conn.Dispose();
				}
			}

			return result;
		}

		public EnvironmentVariable GetItem(string name)
		{
			var index = IndexOf(name);
			if (-1 == index)
			{
				return null;
			}
			return items[index];
		}

		/// <summary>
		/// Returns the first item whose RepositoryID equals id, or null.
		/// </summary>
		public EnvironmentVariable GetItemByRepositoryID(int id)
		{
			return items.FirstOrDefault(var => null != var && id == var.RepositoryID);
		}

		/// <summary>
		/// The name is normalized the same way as in Remove and ReplaceVariables before a
		/// case-insensitive compare. Null slots are skipped, and the first match wins.
		/// </summary>
		public int IndexOf(string name)
		{
			name = CombineVariable.PrepareName(name);
			for (var i = 0; i < items.Count; i++)
			{
				var item = items[i];
				if (null == item) continue;
				if (0 == string.Compare(item.Name, name,
								StringComparison.OrdinalIgnoreCase))
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// Scans backwards and removes every matching entry, not only the first. Notification
		/// happens only when something was removed.
		/// </summary>
		public bool Remove(string name)
		{
			var result = false;

			suppressItemModified++;
			try
			{
				name = CombineVariable.PrepareName(name);
				for (var i = items.Count - 1; i >= 0; i--)
				{
					var item = items[i];
					if (null == item) continue;
					if (0 == string.Compare(item.Name, name,
									StringComparison.OrdinalIgnoreCase))
					{
						item.ExecuteRepositoryOperation(RepositoryOperation.Delete);
						item.Environment = null;
						items.RemoveAt(i);
						result = true;
					}
				}
			}
			finally
			{
				suppressItemModified--;
				if (result)
				{
					FireItemModified();
				}
			}

			return result;
		}

		/// <summary>
		/// Returns null for null or empty text. Otherwise each marker is replaced by its variable's
		/// value, or copied unchanged when the variable is unknown or empty and empty values are
		/// not allowed.
		/// </summary>
		public VariableReplacementResult ReplaceVariables(string text)
		{
			VariableReplacementResult result = null;

			if (!string.IsNullOrEmpty(text))
			{
				result = new VariableReplacementResult();
				var buffer = new StringBuilder(text.Length + 100);
				var lastMatchIndex = 0;

				var match = ReplaceVarsRegEx.Match(text);

				while (match.Success)
				{
					// The pattern defines the whole marker and the inner name as two groups, so a
					// successful match has three groups.
					if (3 != match.Groups.Count)
						break;

					var nameGroup = match.Groups[1];
					var valueGroup = match.Groups[2];

					// Copies the plain text between the previous marker and this one.
					var substring = text.Substring(lastMatchIndex, nameGroup.Index - lastMatchIndex);

					buffer.Append(substring);

					var varName = CombineVariable.PrepareName(valueGroup.ToString());
					var variable = GetItem(varName);

					if (null != variable
						&& (ContainerSettings.Instance.AllowEmptyEnvironmentVariables
							|| !string.IsNullOrEmpty(variable.Value)))
					{
						//Detected a variable with value

						//Check if this var has been replaced before
						var replacedVariable = result.ReplacedVariables.GetItem(varName);
						if (replacedVariable == null)
						{
							//Add a ReplacedVariable object
							replacedVariable = new ReplacedVariable(varName, variable.Value);
							result.ReplacedVariables.Add(replacedVariable);
						}

						//Add a ReplacedVariableLocation to the ReplacedVariable
						var location = new ReplacedVariableLocation
						{
							NameLength = nameGroup.Length,
							NameOffset = nameGroup.Index,
							ValueOffset = buffer.Length
						};
						replacedVariable.Locations.Add(location);
						buffer.Append(variable.Value);
					}
					else
					{
						//Detected a variable without a value
						//Check if this var has been detected before
						var missingVariable = result.MissingVariables.GetItem(varName);
						if (missingVariable == null)
						{
							//Add a MissingVariable object
							missingVariable = new MissingVariable(varName);
							result.MissingVariables.Add(missingVariable);
						}
						//Add a MissingVariableLocation to the MissingVariable
						var location = new MissingVariableLocation
						{
							Length = nameGroup.Length,
							Offset = buffer.Length
						};
						missingVariable.Locations.Add(location);
						buffer.Append(nameGroup);
					}

					lastMatchIndex = nameGroup.Index + nameGroup.Length;
					// Matching resumes after the marker in the original text, so substituted
					// values are never scanned for further markers.
					match = ReplaceVarsRegEx.Match(text, lastMatchIndex);
				}

				// Appends whatever follows the last marker, or the whole text when there were
				// none.
				if (lastMatchIndex < text.Length)
					buffer.Append(text.Substring(lastMatchIndex));
				result.Text = buffer.ToString();
			}

			return result;
		}

		/// <summary>
		/// The first pass finds the longest description, name and value, counting null as zero
		/// length. Columns Name, Value and Description are then sized at that length plus one, and
		/// the second pass adds one row per non-null item, with null fields written as empty
		/// strings.
		/// </summary>
		public DataTableEx ToDataTableEx()
		{
			var maxCaptionLen = 0;
			var maxNameLen = 0;
			var maxValueLen = 0;

			foreach (var variable in this)
			{
				if (null == variable) continue;
				int tmp;

				tmp = variable.Description == null ? 0 : variable.Description.Length;
				if (maxCaptionLen < tmp)
					maxCaptionLen = tmp;

				tmp = variable.Name == null ? 0 : variable.Name.Length;
				if (maxNameLen < tmp)
					maxNameLen = tmp;

				tmp = variable.Value == null ? 0 : variable.Value.Length;
				if (maxValueLen < tmp)
					maxValueLen = tmp;
			}

			var table = new DataTableEx();
			var dataColumn = new DataColumnEx("Name",
																table.Columns.Count, maxNameLen + 1, typeof(string));
			table.Columns.Add(dataColumn);
			dataColumn = new DataColumnEx("Value",
										  table.Columns.Count, maxValueLen + 1, typeof(string));
			table.Columns.Add(dataColumn);
			dataColumn = new DataColumnEx("Description",
										  table.Columns.Count, maxCaptionLen + 1, typeof(string));
			table.Columns.Add(dataColumn);
			table.UpdatePropertyDescriptorCache();

			table.Rows.BeginAdd();
			var values = new object[3];

			foreach (var variable in this)
			{
				if (null == variable) continue;
				values[0] = variable.Name ?? string.Empty;
				values[1] = variable.Value ?? string.Empty;
				values[2] = variable.Description ?? string.Empty;
				table.Rows.Add(values);
			}

			table.Rows.EndAdd();

			return table;
		}

		/// <summary>
		/// Notifies the Environment only when no mutator is still running and an Environment is
		/// attached.
		/// </summary>
		private void FireItemModified()
		{
			if (suppressItemModified > 0)
				return;

			if (null != Environment)
				Environment.OnItemModified();
		}
		#endregion

		#region Private Fields
		/// <summary>
		/// The lazy .*? ends each name at the first $&gt;, so "&lt;$A$&gt;x&lt;$B$&gt;" yields two
		/// markers named A and B.
		/// </summary>
		private static readonly Regex ReplaceVarsRegEx = new Regex(@"(<\$(.*?)\$>)", RegexOptions.IgnoreCase | RegexOptions.Multiline);
		#endregion
	}
}
