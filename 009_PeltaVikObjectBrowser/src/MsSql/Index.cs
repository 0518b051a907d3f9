#region Using Directives
using System;
using System.ComponentModel;
using System.Text;
using System.Xml.Serialization;
using PeltaVik;
using PeltaVik.IO;
using Microsoft.SqlServer.Management.Smo;
using PeltaVik.ComponentModel;
using PeltaVik.Design;
using Infragistics.Win;
#endregion

namespace PeltaVik.ObjectBrowser.MsSql
	{
	/// <summary>
	/// Extends the
	/// <see cref="PeltaVik.ObjectBrowser.MsSql.MsSqlNamedSource">MsSqlNamedSource</see>
	/// class and represents Index.
	/// </summary>
	[Description("")]
	[Editor(typeof(ObjectBaseEditor), typeof(System.Drawing.Design.UITypeEditor))]
	[TypeConverterAttribute(typeof(ObjectBaseConverter))]
	public abstract class Index : MsSqlNamedSource
		{
		#region Private Fields

		private readonly Microsoft.SqlServer.Management.Smo.Index smoIndex;
		/// <summary>
		/// Filled only by LocalRefresh; stays empty when SMOIndex is null.
		/// </summary>
		private string spaceUsed = string.Empty;

		#endregion Private Fields

		//=========================================================

		#region Constructor(s)

		public Index(Microsoft.SqlServer.Management.Smo.Index smoIndex)
			: base(smoIndex)
			{
			this.smoIndex = smoIndex;

			//	When a tree node is liquefied or a designer is opened, these
			//	will be refreshed beneath the scenes. This constructor only
			//	needs to refresh the SMO object's properties.
			//
			LocalRefresh(false, false, false, false);
			} // ctor

		#endregion Constructor(s)

		//=========================================================

		#region Public Properties

		/// <summary>
		/// Indicates if this source can be deleted. Overriden to return true.
		/// </summary>
		[Browsable(false)]
		public override bool CanDelete
			{
			get { return true; }
			} // CanDelete

		/// <summary>
		/// Indicates if this source can be renamed. Overriden to return true.
		/// </summary>
		[Browsable(false)]
		public override bool CanRename
			{
			get { return true; }
			} // CanRename

		/// <summary>
		/// Overrides the base property and always returns false.
		/// </summary>
		public override bool ContainsDynamicItems
			{
			get { return false; }
			} // ContainsDynamicItems

		/// <summary>
		/// Gets or sets the name of the Index.
		/// </summary>
		public override string Name
			{
			get { return base.Name; }

			set
				{
				string newName = value ?? string.Empty;
				newName = newName.Trim();

				// Trimmed names that equal the current name do nothing and raise no events.
				if ((null != SMOIndex) && (newName != SMOIndex.Name))
					{
					BeforeNameChangedEventArgs e =
						new BeforeNameChangedEventArgs(SMOIndex.Name, newName, ValidateResult.Valid);

					OnBeforeNameChanged(e);

					if (!e.Cancel)
						{
						// Handlers may replace the name, so e.NewName is used; Refresh then
						// rebuilds the display text with the new name.
						SMOIndex.Rename(e.NewName);

						Refresh();
						OnAfterNameChanged();

						Modified = true;
						} // if not cancelled
					} // if object exists and name has changed
				} // set
			} // Name

		/// <summary>
		/// Gets the SMO Index object for this instance.
		/// </summary>
		[Browsable(false), XmlIgnore()]
		public virtual Microsoft.SqlServer.Management.Smo.Index SMOIndex
			{
			get { return smoIndex; }
			} // SMOIndex

		/// <summary>
		/// The location of the Index.
		/// </summary>
		[DisplayName("File Group")]
		public string FileGroup
			{
			get
				{
				try
					{
					if (null != SMOIndex)
						return SMOIndex.FileGroup;
					}

				catch (SmoException)
					{}

				// Errors and a missing object both give an empty file group.
				return string.Empty;
				}
			}

		/// <summary>
		/// Indexes are partitions on the filegroup, where the index is located.
		/// The Fill Factor indicates how much space is left in each partition
		/// for adding data/indexes as tables/tables and indexes grow. Even if
		/// disk space is being conserved, you should choose a value here that
		/// allows for good performance until your next re-partition of the
		/// database filegroup.
		/// </summary>
		[DisplayName("Fill Factor")]
		public byte FillFactor
			{
			get
				{
				try
					{
					if (null != SMOIndex)
						return SMOIndex.FillFactor;
					}

				catch (SmoException)
					{}

				// Zero is returned both on error and when there is no SMO object, so it cannot be
				// told apart from a real fill factor of 0.
				return 0;
				}
			}

		/// <summary>
		/// Gets if this is a clustered index.
		/// </summary>
		[DisplayName("Is Clustered")]
		public bool IsClustered
			{
			get
				{
				try
					{
					if (null != SMOIndex)
						return SMOIndex.IsClustered;
					}

				catch (SmoException)
					{}

				return false;
				}
			}

		/// <summary>
		/// Gets if this index is disabled.
		/// </summary>
		[DisplayName("Is Disabled")]
		public bool IsDisabled
			{
			get
				{
				try
					{
					if (null != SMOIndex)
						return SMOIndex.IsDisabled;
					}

				catch (SmoException)
					{}

				return false;
				}
			}

		/// <summary>
		/// Gets if this is a Full Text Key.
		/// </summary>
		[DisplayName("Is Full Text Key")]
		public bool IsFullTextKey
			{
			get
				{
				try
					{
					if (null != SMOIndex)
						return SMOIndex.IsFullTextKey;
					}

				catch (SmoException)
					{}

				return false;
				}
			}

		/// <summary>
		/// Gets if this index is on a computed column.
		/// </summary>
		[DisplayName("Is Index On Computed")]
		public bool IsIndexOnComputed
			{
			get
				{
				try
					{
					if (null != SMOIndex)
						return SMOIndex.IsIndexOnComputed;
					}

				catch (SmoException)
					{}

				return false;
				}
			}

		/// <summary>
		/// Gets if this index is on a table.
		/// </summary>
		[DisplayName("Is Index On Table")]
		public bool IsIndexOnTable
			{
			get
				{
				try
					{
					if (null != SMOIndex)
						return SMOIndex.IsIndexOnTable;
					}

				catch (SmoException)
					{}

				return false;
				}
			}

		/// <summary>
		/// Gets if this index is partitioned.
		/// </summary>
		[DisplayName("Is Partitioned")]
		public bool IsPartitioned
			{
			get
				{
				try
					{
					if (null != SMOIndex)
						return SMOIndex.IsPartitioned;
					}

				catch (SmoException)
					{}

				return false;
				}
			}

		/// <summary>
		/// Gets if this index is system named.
		/// </summary>
		[DisplayName("Is System Named")]
		public bool IsSystemNamed
			{
			get
				{
				try
					{
					if (null != SMOIndex)
						return SMOIndex.IsSystemNamed;
					}

				catch (SmoException)
					{}

				return false;
				}
			}

		/// <summary>
		/// Gets if this is a unique index.
		/// </summary>
		[DisplayName("Is Unique")]
		public bool IsUnique
			{
			get
				{
				try
					{
					if (null != SMOIndex)
						return SMOIndex.IsUnique;
					}

				catch (SmoException)
					{}

				return false;
				}
			}

		/// <summary>
		/// Gets if this is an XML index.
		/// </summary>
		[DisplayName("Is Xml Index")]
		public bool IsXmlIndex
			{
			get
				{
				try
					{
					if (null != SMOIndex)
						return SMOIndex.IsXmlIndex;
					}

				catch (SmoException)
					{}

				return false;
				}
			}

		/// <summary>
		/// Gets the space used by these entries on disk.
		/// </summary>
		[DisplayName("Space Used")]
		public string SpaceUsed
			{
			get { return spaceUsed; }
			} // SpaceUsed

		#endregion Public Properties

		//=========================================================

		#region Public Methods

		/// <summary>
		/// Deletes the database object in an RDBMS-specific manner.
		/// </summary>
		public override void Delete()
			{
			if (null != SMOIndex)
				SMOIndex.Drop();
			}

		/// <summary>
		/// Refreshes the state of this instance.
		/// </summary>
		/// <param name="callBaseRefresh">
		/// Passed to base Source.
		/// </param>
		/// <param name="removeDynamicItems">
		/// True to execute RemoveDynamicItems().
		/// </param>
		/// <param name="updateDisplayName">
		/// True to execute UpdateDisplayName().
		/// </param>
		/// <param name="refreshSMOObject">
		/// True to call RefreshSMOObject().
		/// </param>
		public override void Refresh(bool callBaseRefresh, bool removeDynamicItems, bool updateDisplayName, bool refreshSMOObject)
			{
			LocalRefresh(callBaseRefresh, removeDynamicItems, updateDisplayName, refreshSMOObject);
			} // Refresh()

		#endregion Public Methods

		//=========================================================

		#region Protected Methods

		/// <summary>
		/// Updates the display name used in display.
		/// </summary>
		protected override void UpdateDisplayName()
			{
			// Example: a clustered, unique, non full-text index IX gives "IX (Clustered, Unique)".
			StringBuilder message = new StringBuilder(string.Format("{0} (", Name));

			if (true == IsClustered)
				message.Append("Clustered");
			else
				message.Append("Non-Clustered");

			if (true == IsUnique)
				message.Append(", Unique");
			else
				message.Append(", Non-Unique");

			// The closing parenthesis is added in both branches, so the text is always balanced.
			if (true == IsFullTextKey)
				message.Append(", Full-Text)");
			else
				message.Append(")");

			//	Update the display name.
			//
			SetDisplayName(message.ToString());
			} // UpdateDisplayName()

		#endregion Protected Methods

		//=========================================================

		#region Private Methods

		/// <summary>
		/// Refreshes the state of this instance.
		/// </summary>
		/// <param name="callBaseRefresh">
		/// Passed to base Source.
		/// </param>
		/// <param name="removeDynamicItems">
		/// True to execute RemoveDynamicItems().
		/// </param>
		/// <param name="updateDisplayName">
		/// True to execute UpdateDisplayName().
		/// </param>
		/// <param name="refreshSMOObject">
		/// True to call RefreshSMOObject().
		/// </param>
		private void LocalRefresh(bool callBaseRefresh, bool removeDynamicItems, bool updateDisplayName, bool refreshSMOObject)
			{
			//	RemoveDynamicItems is protected so can only be
			//	called from derived classes. and we've got an object!
			//
			if (removeDynamicItems == true)
				base.RemoveDynamicItems();

			//	If it needs to be refreshed...
			//
			if (refreshSMOObject == true)
				RefreshSMOObject();

			//	Can be derived from Source derived class.
			//
			if (callBaseRefresh == true)
				base.Refresh(callBaseRefresh, false, false, false);

			//	Update the text used in display.
			//
			if (updateDisplayName == true)
				UpdateDisplayName();

			//	Update the space used.
			//
			if (null != SMOIndex)
				spaceUsed = FileSizeEx.ConvertKilobyteToString(SMOIndex.SpaceUsed);
			} // LocalRefresh()

		#endregion Private Methods
		} // end class
	} // end namespace
