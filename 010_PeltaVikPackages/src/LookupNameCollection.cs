/*
 * Holds named, numbered entries (ID, name, description) and keeps them in a collection sorted by
 * ID, where each ID appears once and adding an entry replaces any entry with the same ID. Each
 * entry raises a cancelable changing notification before an edit and a changed notification after
 * it. The collection subscribes to every entry it holds and passes those notifications on to its
 * own listeners. Its own edits raise one collection-level pair of notifications with an empty
 * property name. A nesting counter keeps inner calls, such as Add calling Remove calling RemoveAt,
 * from raising their own. The collection also supports binary serialization, property-grid display
 * with one descriptor per entry, and export to a three-column table.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Data;
using System.Runtime.Serialization;

namespace PeltaVik.Packages
{
	#region ExplicitTableName
	/// <summary>
	///	An definition of a name and id.
	/// </summary>
	[Serializable()]
	[XmlSerializerAssembly("PeltaVik.Packages.XmlSerializers")]
	public class ExplicitTableName : ICloneable, IComparable, IComparable<ExplicitTableName>, IEquatable<ExplicitTableName>, System.ComponentModel.INotifyPropertyChanged, PeltaVik.ComponentModel.INotifyPropertyChanging, ISerializable
	{
		/// <summary>The name.</summary>
		private string name = string.Empty;

		/// <summary>The table description.</summary>
		private string description = string.Empty;

		/// <summary>The reference id.</summary>
		private int id;

		/// <summary>
		/// Runtime-only payload: it is left out of binary serialization, is ignored by XML
		/// serialization, and is not copied by Clone or InitializeFrom.
		/// </summary>
		[NonSerialized]
		private object tag;

		/// <summary>
		/// Event fields are kept out of serialization so subscribers are not serialized along with
		/// the entry.
		/// </summary>
		[field: NonSerialized]
		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		[field: NonSerialized]
		public event PeltaVik.ComponentModel.PropertyChangingEventHandler PropertyChanging;

		public string Description
		{
			get
			{
				return this.description;
			}

			// Null is stored as an empty string, so the getter never returns null for an instance
			// built through this setter. The PropertyChanging pair is skipped when the value is
			// unchanged, and the new value is not stored if a listener cancels.
			set 
			{
				var newValue = value ?? string.Empty;
				if (newValue != this.description)
				{
					if (!this.OnPropertyChanging("Description"))
					{
						this.description = newValue;
						this.OnPropertyChanged("Description");
					}
				}
			}
		}

		public int ID
		{
			get
			{
				return this.id;
			}

			// Negative IDs are clamped, so setting -5 stores 0. Because the collection sorts and
			// deduplicates by ID, changing this value moves the entry within the collection.
			set 
			{
				var newValue = value;
				if (newValue < 0)
					newValue = 0;
				if (newValue != this.id)
				{
					if (!this.OnPropertyChanging("ID"))
					{
						this.id = newValue;
						this.OnPropertyChanged("ID");
					}
				}
			}
		}

		private static readonly char[] InvalidNameChars = PeltaVik.StringEx.InvalidNameChars;

		public string Name
		{
			get
			{
				return this.name;
			}

			// The incoming value is normalized before comparison. Two spellings that normalize to
			// the same text therefore raise no events.
			set 
			{
				var newValue = ExplicitTableName.NormalizeName(value);
				if (newValue != this.name)
				{
					if (!this.OnPropertyChanging("Name"))
					{
						this.name = newValue;
						this.OnPropertyChanged("Name");
					}
				}
			}
		}

		[XmlIgnore()]
		[System.ComponentModel.Browsable(false)]
		public object Tag
		{
			get 
			{
				return this.tag;
			}

			set 
			{
				this.tag = value;
			}
		}


		public ExplicitTableName()
		{
		}

		/// <summary>
		/// Reads the fields directly rather than through the setters, so no change events fire
		/// during deserialization. Only the name is passed through NormalizeName again; description
		/// and id are taken exactly as they were stored.
		/// </summary>
		protected ExplicitTableName(SerializationInfo info, StreamingContext context)
		{
			this.description = PeltaVik.IO.SerializableHelper.GetString(info, "ExplicitTableName+description");
			this.id = PeltaVik.IO.SerializableHelper.GetInt32(info, "ExplicitTableName+id");
			this.name = PeltaVik.IO.SerializableHelper.GetString(info, "ExplicitTableName+name");

			if (this.name != null)
			{
				this.name = ExplicitTableName.NormalizeName(this.name);
			}
		}

		/// <summary>
		/// Parses the text as a delimited identifier with the argument 2 and replaces every
		/// character in InvalidNameChars with an underscore. Every Name assignment passes through
		/// this method.
		/// </summary>
		public static string NormalizeName(string name)
		{
			return PeltaVik.Data.SqlClient.DelimitedIdentifier.Parse(name, 2).ReplaceChars('_', InvalidNameChars).ToString();
		}

		/// <summary>
		/// A lighter variant of NormalizeName: it only trims the text and replaces invalid
		/// characters, without identifier parsing. Null or empty input yields an empty string.
		/// </summary>
		public static string PrepareName(string name)
		{
			if (!string.IsNullOrEmpty(name))
				return PeltaVik.StringEx.ReplaceChars(name.Trim(), '_', InvalidNameChars);
			return string.Empty;
		}

		#region ICloneable Members
		object ICloneable.Clone()
		{
			return this.Clone();
		}
		#endregion

		#region IComparable Members
		int IComparable.CompareTo(object obj)
		{
			return this.CompareTo(obj as ExplicitTableName);
		}
		#endregion

		#region IComparable<ExplicitTableName> Members
		/// <summary>
		/// Ordering uses only ID, so entries with equal IDs compare as 0 whatever their names. A
		/// null argument returns 1, which places a non-null entry after null.
		/// </summary>
		public int CompareTo(ExplicitTableName obj)
		{
			if (null != obj)
			{
				if (this.ID > obj.ID)
					return 1;
				if (this.ID == obj.ID)
					return 0;
				else
					return -1;
			}

			return 1;
		}
		#endregion

		#region IEquatable<ExplicitTableName> Members
		/// <summary>
		/// Equality follows CompareTo, so it means "same ID". A null argument gives false because
		/// CompareTo returns 1 for null.
		/// </summary>
		public bool Equals(ExplicitTableName other)
		{
			return 0 == this.CompareTo(other);
		}
		#endregion

		#region ISerializable Members
		public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("ExplicitTableName+description", this.description);
			info.AddValue("ExplicitTableName+id", this.id);
			info.AddValue("ExplicitTableName+name", this.name);
		}
		#endregion

		/// <summary>
		/// Activator.CreateInstance needs a public parameterless constructor on the runtime type,
		/// so any subclass must provide one. The copy is filled through the public setters, so Tag
		/// is not carried over.
		/// </summary>
		public virtual ExplicitTableName Clone()
		{
			ExplicitTableName copy = (ExplicitTableName)Activator.CreateInstance(this.GetType());
			copy.InitializeFrom(this);
			return copy;
		}

		/// <summary>
		/// Assigns through the setters, so this instance's listeners receive changing and changed
		/// events, and any of them can cancel a single field.
		/// </summary>
		public virtual void InitializeFrom(ExplicitTableName source)
		{
			this.Description = source.Description;
			this.ID = source.ID;
			this.Name = source.Name;
		}

		protected virtual void OnPropertyChanged(string propertyName)
		{
			var e = new System.ComponentModel.PropertyChangedEventArgs(propertyName);
			this.OnPropertyChanged(e);
		}

		protected virtual void OnPropertyChanged(System.ComponentModel.PropertyChangedEventArgs e)
		{
			if (this.PropertyChanged != null)
				this.PropertyChanged(this, e);
		}

		/// <summary>
		/// Returns true when a listener set Cancel. Each setter writes its field only when this
		/// returns false.
		/// </summary>
		protected virtual bool OnPropertyChanging(string propertyName)
		{
			var e = new PeltaVik.ComponentModel.PropertyChangingEventArgs(propertyName);
			this.OnPropertyChanging(e);
			return e.Cancel;
		}

		protected virtual void OnPropertyChanging(PeltaVik.ComponentModel.PropertyChangingEventArgs e)
		{
			if (this.PropertyChanging != null)
				this.PropertyChanging(this, e);
		}

		public void ResetDescription()
		{
			this.Description = string.Empty;
		}

		public void ResetID()
		{
			this.ID = 0;
		}

		public void ResetName()
		{
			this.Name = string.Empty;
		}

		/// <summary>
		/// The ShouldSerialize and Reset methods follow the property-designer naming convention, so
		/// the designer shows the default values as empty strings and 0.
		/// </summary>
		public bool ShouldSerializeDescription()
		{
			return !string.IsNullOrEmpty(this.Description);
		}

		public bool ShouldSerializeID()
		{
			return 0 != this.ID;
		}

		public bool ShouldSerializeName()
		{
			return !string.IsNullOrEmpty(this.Name);
		}
	} // End ExplicitTableName
	#endregion

	#region ExplicitTableNameCollection class
	/// <summary>
	///	A collection of ExplicitTableNames.
	/// </summary>
	[Serializable()]
	[System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.All)]
	[XmlSerializerAssembly("PeltaVik.Packages.XmlSerializers")]
	[System.ComponentModel.Editor(typeof(PeltaVik.ComponentModel.ModifyComponentEditor), typeof(System.Drawing.Design.UITypeEditor))]
	public class ExplicitTableNameCollection : ICloneable, System.ComponentModel.ICustomTypeDescriptor, IDeserializationCallback, IList<ExplicitTableName>,  PeltaVik.ComponentModel.IModifyComponent, System.ComponentModel.INotifyPropertyChanged, PeltaVik.ComponentModel.INotifyPropertyChanging, ISerializable
	{
		/// <summary>
		/// Kept sorted by ExplicitTableName.CompareTo, which orders by ID, after every Add, Insert
		/// and entry change. Add and Remove treat entries with the same ID as duplicates.
		/// </summary>
		private readonly List<ExplicitTableName> items = new List<ExplicitTableName>();

		/// <summary>
		/// Nesting depth of collection operations in progress. While it is above zero, every
		/// notification method returns early, and OnPropertyChanging reports "not cancelled" so
		/// inner calls go ahead.
		/// </summary>
		private int suppressPropertyEvents = 0;

		/// <summary>
		/// Static event, shared by all instances, raised with a null sender after each instance's
		/// own ModifyComponent event.
		/// </summary>
		[field: NonSerialized]
		public static event EventHandler<PeltaVik.ComponentModel.ModifyComponentEventArgs> GlobalModifyComponent;

		[field: NonSerialized]
		public event EventHandler<PeltaVik.ComponentModel.ModifyComponentEventArgs> ModifyComponent;

		[field: NonSerialized]
		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		[field: NonSerialized]
		public event PeltaVik.ComponentModel.PropertyChangingEventHandler PropertyChanging;

		public int Count
		{
			get
			{
				return this.items.Count;
			}
		}

		public bool IsReadOnly
		{
			get
			{
				return false;
			}
		}

		public ExplicitTableName this[int index] 
		{
	
			get 
			{
				return this.items[index];
			}

			// Unlike Add and Insert, this setter neither re-sorts nor removes other entries with
			// the same ID. It does move the event subscriptions from the old entry to the new one.
			set 
			{
				if (!this.OnPropertyChanging())
				{
					++suppressPropertyEvents;
					try 
					{
						var oldItem = this.items[index];
						if (null != oldItem)
						{
							oldItem.PropertyChanged -= this.item_PropertyChanged;
							oldItem.PropertyChanging -= this.item_PropertyChanging;
						}
						this.items[index] = value;
						if (null != value)
						{
							value.PropertyChanged += this.item_PropertyChanged;
							value.PropertyChanging += this.item_PropertyChanging;
						}
					}
					finally
					{
						--suppressPropertyEvents;
						// Runs after the counter is lowered, so a top-level assignment raises
						// exactly one changed notification. If this call is nested, the counter is
						// still non-zero and the notification is dropped.
						this.OnPropertyChanged();
					}
				}
			}
		}

		public ExplicitTableNameCollection()
		{
		}

		/// <summary>
		/// Only the item list is restored here, with no event wiring. OnDeserialization must run
		/// afterwards to subscribe to each entry, because the event fields are not serialized.
		/// </summary>
		protected ExplicitTableNameCollection(SerializationInfo info, StreamingContext context)
		{
			this.items = PeltaVik.IO.SerializableHelper.GetList<ExplicitTableName>(info, "ExplicitTableNameCollection+items");
			if (null == this.items)
				this.items = new List<ExplicitTableName>();
		}

		protected internal static void OnGlobalModifyComponent(PeltaVik.ComponentModel.ModifyComponentEventArgs e)
		{
			if (null != GlobalModifyComponent)
				GlobalModifyComponent(null, e);
		}

		#region ICloneable Members
		object ICloneable.Clone()
		{
			return this.Clone();
		}
		#endregion

		#region ICustomTypeDescriptor Members
		public virtual System.ComponentModel.AttributeCollection GetAttributes() 
		{
			return System.ComponentModel.TypeDescriptor.GetAttributes(this, true);
		}

		public virtual string GetClassName() 
		{
			return System.ComponentModel.TypeDescriptor.GetClassName(this, true);
		}

		public virtual string GetComponentName() 
		{
			return System.ComponentModel.TypeDescriptor.GetComponentName(this, true);
		}

		public virtual System.ComponentModel.TypeConverter GetConverter() 
		{
			return System.ComponentModel.TypeDescriptor.GetConverter(this, true);
		}

		public virtual System.ComponentModel.EventDescriptor GetDefaultEvent() 
		{
			return System.ComponentModel.TypeDescriptor.GetDefaultEvent(this, true);
		}

		public virtual System.ComponentModel.PropertyDescriptor GetDefaultProperty() 
		{
			return System.ComponentModel.TypeDescriptor.GetDefaultProperty(this, true);
		}

		public virtual object GetEditor(Type editorBaseType) 
		{
			return System.ComponentModel.TypeDescriptor.GetEditor(this, editorBaseType, true);
		}

		public virtual System.ComponentModel.EventDescriptorCollection GetEvents() 
		{
			return System.ComponentModel.TypeDescriptor.GetEvents(this, true);
		}

		public virtual System.ComponentModel.EventDescriptorCollection GetEvents(Attribute[] attributes) 
		{
			return System.ComponentModel.TypeDescriptor.GetEvents(this, attributes, true);
		}

		/// <summary>
		/// Gives a property grid one descriptor per entry in sorted order instead of the
		/// collection's own properties. The attribute filter in the overload below is ignored.
		/// </summary>
		public virtual System.ComponentModel.PropertyDescriptorCollection GetProperties() 
		{
			System.ComponentModel.PropertyDescriptorCollection pdc = new System.ComponentModel.PropertyDescriptorCollection(null);
			foreach (var item in this.items)
			{
				PeltaVik.Packages.Design.ExplicitTableNamePropertyDescriptor pd = new PeltaVik.Packages.Design.ExplicitTableNamePropertyDescriptor(item);
				pdc.Add(pd);
			}
			return pdc;
		}

		public virtual System.ComponentModel.PropertyDescriptorCollection GetProperties(System.Attribute[] attributes) 
		{
			return this.GetProperties();
		}

		public virtual object GetPropertyOwner(System.ComponentModel.PropertyDescriptor pd) 
		{
			return this;
		}
	#endregion

		#region IDeserializationCallback Members
		/// <summary>
		/// Re-attaches the item handlers after deserialization. Without this step, edits to
		/// deserialized entries would neither re-sort the list nor reach this collection's
		/// listeners.
		/// </summary>
		public void OnDeserialization(object sender)
		{
			foreach (var item in this.items)
			{
				item.PropertyChanged += this.item_PropertyChanged;
				item.PropertyChanging += this.item_PropertyChanging;
			}
		}
		#endregion

		#region IList<ExplicitTableName> Members
		/// <summary>
		/// Replace-by-ID: Remove drops every existing entry with the same ID, and re-sorting puts
		/// the new one in ID order. For example, adding ID 3 to IDs [1,3,5] leaves three entries,
		/// and the new one sits at index 1. The nested Remove raises no events because the counter
		/// is already raised.
		/// </summary>
		public void Add(ExplicitTableName item)
		{
			if (null == item)
				throw new ArgumentNullException("item");

			if (!this.OnPropertyChanging())
			{
				++suppressPropertyEvents;
				try 
				{
					this.Remove(item);
					this.items.Add(item);
					this.items.Sort();
					if (null != item)
					{
						item.PropertyChanged += this.item_PropertyChanged;
						item.PropertyChanging += this.item_PropertyChanging;
					}
				}
				finally
				{
					--suppressPropertyEvents;
					this.OnPropertyChanged();
				}
			}
		}

		public void Clear()
		{
			if (!this.OnPropertyChanging())
			{
				++suppressPropertyEvents;
				try 
				{
					foreach (var item in this.items)
					{
						if (null != item)
						{
							item.PropertyChanged -= this.item_PropertyChanged;
							item.PropertyChanging -= this.item_PropertyChanging;
						}
					}
					this.items.Clear();
				}
				finally
				{
					--suppressPropertyEvents;
					this.OnPropertyChanged();
				}
			}
		}

		/// <summary>
		/// Membership is decided by ID alone, not by reference.
		/// </summary>
		public bool Contains(ExplicitTableName item)
		{
			if (null == item)
				throw new ArgumentNullException("item");

			return this.Contains(item.ID);
		}

		public void CopyTo(ExplicitTableName[] array, int arrayIndex)
		{
			this.items.CopyTo(array, arrayIndex);
		}

		public bool Remove(ExplicitTableName item)
		{
			if (null == item)
				throw new ArgumentNullException("item");

			return this.Remove(item.ID);
		}
		#endregion

		#region IEnumerable<ExplicitTableName> Members
		public IEnumerator<ExplicitTableName> GetEnumerator()
		{
			return this.items.GetEnumerator();
		}
		#endregion
		#region IEnumerable Members
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return this.items.GetEnumerator();
		}
		#endregion

		#region IList Members

		public int IndexOf(ExplicitTableName item)
		{
			if (null == item)
				throw new ArgumentNullException("item");

			return this.IndexOf(item.ID);
		}


		/// <summary>
		/// The index adjustment accounts for removing the existing same-ID entry first. For
		/// example, an entry at 2 inserted at 5 becomes position 4 after the removal. The Sort that
		/// follows moves it by ID anyway. A null item throws ArgumentNullException from IndexOf.
		/// </summary>
		public void Insert(int index, ExplicitTableName item)
		{
			if (!this.OnPropertyChanging())
			{
				++suppressPropertyEvents;
				try 
				{
					var originalIndex = this.IndexOf(item);
					if (-1 != originalIndex)
					{
						this.RemoveAt(originalIndex);
						if (originalIndex < index)
							--index;
					}
					this.items.Insert(index, item);
					this.items.Sort();
					if (null != item)
					{
						item.PropertyChanged += this.item_PropertyChanged;
						item.PropertyChanging += this.item_PropertyChanging;
					}
				}

				finally
				{
					--suppressPropertyEvents;
					this.OnPropertyChanged();
				}
			}
		}

		public void RemoveAt(int index)
		{
			if (!this.OnPropertyChanging())
			{
				++suppressPropertyEvents;
				try 
				{
					var oldItem = this.items[index];
					if (null != oldItem)
					{
						oldItem.PropertyChanged -= this.item_PropertyChanged;
						oldItem.PropertyChanging -= this.item_PropertyChanging;
					}
					this.items.RemoveAt(index);
				}
				finally
				{
					--suppressPropertyEvents;
					this.OnPropertyChanged();
				}
			}
		}
		#endregion

		/// <summary>
		/// Raises the instance event first and the static GlobalModifyComponent second, with the
		/// same arguments.
		/// </summary>
		public void OnModifyComponent(PeltaVik.ComponentModel.ModifyComponentEventArgs e)
		{
			if (null != this.ModifyComponent)
				this.ModifyComponent(this, e);
			OnGlobalModifyComponent(e);
		}

		#region ISerializable Members
		public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("ExplicitTableNameCollection+items", this.items);
		}
		#endregion

		/// <summary>
		/// Returns text such as "No Names", "1 Name" or "4 Names", which a property grid can show
		/// as the collection's summary.
		/// </summary>
		public override string ToString()
		{
			int count = 0;
			if (null != this.items)
				count = this.items.Count;

			if (0 == count)
				return "No Names";
			else if (1 == count)
				return "1 Name";
			return string.Format("{0} Names", count);
		}

		/// <summary>
		/// Builds a copy of the runtime type and fills it with cloned entries, so the copy and the
		/// original share no entry instances.
		/// </summary>
		public virtual ExplicitTableNameCollection Clone()
		{
			ExplicitTableNameCollection copy= (ExplicitTableNameCollection)Activator.CreateInstance(this.GetType());
			copy.InitializeFrom(this);
			return copy;
		}

		/// <summary>
		/// Clears the collection, then adds a clone of each source entry, and the Add calls re-sort
		/// the result by ID. The return inside the try still runs the finally block, so callers get
		/// one changed notification. A null source leaves the collection empty.
		/// </summary>
		public virtual void InitializeFrom(ExplicitTableNameCollection source)
		{
			if (!this.OnPropertyChanging())
			{
				++suppressPropertyEvents;
				try 
				{
					this.Clear();
					if (null != source)
					{
						foreach (var item in source)
						{
							var newItem = item.Clone();
							this.Add(newItem);
						}
						return;
					}
				}
				finally
				{
					--suppressPropertyEvents;
					this.OnPropertyChanged();
				}
			}
		}

		/// <summary>
		/// Collection-level notifications use an empty property name, which by the
		/// PropertyChangedEventArgs convention means the object as a whole changed.
		/// </summary>
		protected virtual void OnPropertyChanged()
		{
			if (0 != suppressPropertyEvents)
				return;

			var e = new System.ComponentModel.PropertyChangedEventArgs(string.Empty);
			this.OnPropertyChanged(this, e);
		}

		/// <summary>
		/// Also used to forward entry events, in which case the sender is the entry, not the
		/// collection.
		/// </summary>
		protected virtual void OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if (0 != suppressPropertyEvents)
				return;

			if (null != this.PropertyChanged)
				this.PropertyChanged(sender, e);
		}

		/// <summary>
		/// Returns false while suppressed, so the nested operation is never treated as cancelled.
		/// At top level, any listener can veto the whole operation by setting Cancel.
		/// </summary>
		protected virtual bool OnPropertyChanging()
		{
			if (0 != suppressPropertyEvents)
				return false;
			
			var e = new PeltaVik.ComponentModel.PropertyChangingEventArgs(string.Empty);
			this.OnPropertyChanging(this, e);
			return e.Cancel;
		}

		protected virtual void OnPropertyChanging(object sender, PeltaVik.ComponentModel.PropertyChangingEventArgs e)
		{
			if (0 != suppressPropertyEvents)
				return;

			if (null != this.PropertyChanging)
				this.PropertyChanging(sender, e);
		}

		/// <summary>
		/// Builds the entry through its setters, so the name is normalized, a negative id becomes 0
		/// and a null description becomes empty, before the replace-by-ID Add.
		/// </summary>
		public void Add(int id, string name, string description)
		{
			ExplicitTableName item = new ExplicitTableName();
			item.Name = name;
			item.ID = id;
			item.Description = description;
			this.Add(item);
		}

		public bool Contains(int id)
		{
			return (-1 != this.IndexOf(id));
		}

		/// <summary>
		/// Returns null rather than throwing when no entry has the ID.
		/// </summary>
		public ExplicitTableName GetItem(int id)
		{
			var index = this.IndexOf(id);
			if (-1 == index)
				return null;
			return this.items[index];
		}

		/// <summary>
		/// A linear scan that skips null slots. It does not binary-search, even though the list is
		/// sorted by ID.
		/// </summary>
		public int IndexOf(int id)
		{
			for (int i = 0; i < this.items.Count; ++i)
			{
				var item = this.items[i];
				if ((null != item) && (id == item.ID))
					return i;
			}

			return -1;
		}

		/// <summary>
		/// Iterates from the end so that each RemoveAt does not shift the indexes still to be
		/// visited. Every entry with the ID is removed, and the method returns true if at least one
		/// was. When a listener cancels, it returns false and nothing changes.
		/// </summary>
		public bool Remove(int id)
		{
			bool result = false;
			if (!this.OnPropertyChanging())
			{
				++suppressPropertyEvents;
				try 
				{
					for (var i = this.items.Count - 1; i >= 0; --i)
					{
						var item = this.items[i];
						if ((null != item) && (id == item.ID))
						{
							this.RemoveAt(i);
							result = true;
						}
					}
				}
				finally
				{
					--suppressPropertyEvents;
					this.OnPropertyChanged();
				}
			}

			return result;
		}

		/// <summary>
		/// Makes a first pass to find the longest name and the longest description, then sizes each
		/// string column to that length plus one. For example, names "A" and "Orders" give a Name
		/// column width of 7. The ID column gets -1. Null entries are skipped in both passes, and
		/// null strings are written as empty.
		/// </summary>
		public PeltaVik.Data.DataTableEx ToDataTableEx()
		{
			int nameLength = 0;
			int descriptionLength = 0;
			foreach (var item in this)
			{
				if (null != item)
				{
					var length = (null == item.Name) ? 0: item.Name.Length;
					if (nameLength < length)
						nameLength = length;
					length = (null == item.Description) ? 0: item.Description.Length;
					if (descriptionLength < length)
						descriptionLength = length;
				}
			}

			var table = new PeltaVik.Data.DataTableEx();
			var column = new PeltaVik.Data.DataColumnEx("ID", table.Columns.Count, -1, typeof(int));
			table.Columns.Add(column);
			column = new PeltaVik.Data.DataColumnEx("Name", table.Columns.Count, nameLength + 1, typeof(string));
			table.Columns.Add(column);
			column = new PeltaVik.Data.DataColumnEx("Description", table.Columns.Count, descriptionLength + 1, typeof(string));
			table.Columns.Add(column);
			table.UpdatePropertyDescriptorCache();
			// Rows are added between BeginAdd and EndAdd, reusing one values array for each row.
			table.Rows.BeginAdd();
			var values = new object[3];
			foreach (var item in this)
			{
				if (null != item)
				{
					values[0] = item.ID;
					values[1] = string.Empty;
					if (null != item.Name)
						values[1] = item.Name;
					values[2] = string.Empty;
					if (null != item.Description)
						values[2] = item.Description;
					table.Rows.Add(values);
				}
			}
			table.Rows.EndAdd();
			return table;
		}

		/// <summary>
		/// Re-sorts before forwarding, because the change may have been to an entry's ID. The
		/// forwarded event keeps the entry as its sender.
		/// </summary>
		private void item_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			this.items.Sort();
			this.OnPropertyChanged(sender, e);
		}

		/// <summary>
		/// Listeners receive the entry's own event args, so setting Cancel here vetoes the entry's
		/// edit, unless a collection operation is in progress and forwarding is suppressed.
		/// </summary>
		private void item_PropertyChanging(object sender, PeltaVik.ComponentModel.PropertyChangingEventArgs e)
		{
			this.OnPropertyChanging(sender, e);
		}
	} // End ExplicitTableNameCollection class
	#endregion
} // PeltaVik.Packages namespace
