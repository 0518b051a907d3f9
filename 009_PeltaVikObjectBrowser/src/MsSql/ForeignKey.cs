#region Using Directives
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using PeltaVik;
using Microsoft.SqlServer.Management.Smo;
using PeltaVik.ComponentModel;
using PeltaVik.Design;
using Infragistics.Win;
#endregion

namespace PeltaVik.ObjectBrowser.MsSql
	{
	/// <summary>
	/// Extends the
	/// <see cref="PeltaVik.ObjectBrowser.MsSql.Key">Key</see>
	/// class and represents ForeignKey Constraint.
	/// </summary>
	[Description("")]
	[Editor(typeof(ObjectBaseEditor), typeof(System.Drawing.Design.UITypeEditor))]
	[TypeConverterAttribute(typeof(ObjectBaseConverter))]
	public class ForeignKey : Key
		{
		#region Private Fields

		/// <summary>
		/// Empty strings act as "not read"; the getters map them to "N/A" for dates and to
		/// "Unknown" for actions.
		/// </summary>
		private string dateCreated = string.Empty;
		private string dateLastModified = string.Empty;
		private string deleteAction = string.Empty;
		private string updateAction = string.Empty;
		private readonly Microsoft.SqlServer.Management.Smo.ForeignKey smoForeignKey;

		#endregion Private Fields

		//=========================================================

		#region Constructor(s)

		public ForeignKey(Microsoft.SqlServer.Management.Smo.ForeignKey smoForeignKey)
			: base(smoForeignKey)
			{
			this.smoForeignKey = smoForeignKey;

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
			// Delete does nothing when the SMO key is null.
			get { return true; }
			} // CanDelete

		/// <summary>
		/// Returns the type of key this instance represents.
		/// </summary>
		public override string KeyType
			{
			// Fixed label shown as the key type for every instance of this class.
			get { return "Foreign Key"; }
			} // KeyType

		/// <summary>
		/// Gets the SMO ForeignKey object for this instance.
		/// </summary>
		[Browsable(false), XmlIgnore()]
		public virtual Microsoft.SqlServer.Management.Smo.ForeignKey SMOForeignKey
			{
			get { return smoForeignKey; }
			} // SMOForeignKey

		/// <summary>
		/// Gets the date that the source was created.
		/// </summary>
		[DisplayName("Date Created")]
		public string DateCreated
			{
			get
				{
				if (0 == dateCreated.Length)
					return "N/A";

				return dateCreated;
				}
			}

		/// <summary>
		/// Gets the date the source was last modified.
		/// </summary>
		[DisplayName("Date Last Modified")]
		public string DateLastModified
			{
			get
				{
				if (0 == dateLastModified.Length)
					return "N/A";

				return dateLastModified;
				}
			}

		/// <summary>
		/// Gets the delete action for the key.
		/// </summary>
		[DisplayName("Delete Action")]
		public string DeleteAction
			{
			get
				{
				// Empty means either the action could not be read or GetForeignKeyActionText had
				// no text for it.
				if (0 == deleteAction.Length)
					return "Unknown";

				return deleteAction;
				}
			}

		/// <summary>
		/// Gets if the constraint is checked.
		/// </summary>
		[DisplayName("Is Checked")]
		public bool IsChecked
			{
			get
				{
				try
					{
					if (null != SMOForeignKey)
						return SMOForeignKey.IsChecked;
					}

				catch (SmoException)
					{}

				return false;
				}
			}

		/// <summary>
		/// Gets if the foreign key constraint is enabled.
		/// </summary>
		[DisplayName("Is Enabled")]
		public bool IsEnabled
			{
			get
				{
				try
					{
					if (null != SMOForeignKey)
						return SMOForeignKey.IsEnabled;
					}

				catch (SmoException)
					{}

				return false;
				}
			}

		/// <summary>
		/// Gets if the key is system named.
		/// </summary>
		[DisplayName("Is System Named")]
		public bool IsSystemNamed
			{
			get
				{
				try
					{
					if (null != SMOForeignKey)
						return SMOForeignKey.IsSystemNamed;
					}

				catch (SmoException)
					{}

				return false;
				}
			}

		/// <summary>
		/// Gets if the foreign key is not for replication.
		/// </summary>
		[DisplayName("Not For Replication")]
		public bool NotForReplication
			{
			get
				{
				try
					{
					if (null != SMOForeignKey)
						return SMOForeignKey.NotForReplication;
					}

				catch (SmoException)
					{}

				return false;
				}
			}

		/// <summary>
		/// Gets the referenced Key for the foreign key.
		/// </summary>
		[DisplayName("Referenced Key")]
		public string ReferencedKey
			{
			get
				{
				try
					{
					// An empty referenced key name gets the same "N/A" as a missing object or an
					// SMO error.
					if ((null != SMOForeignKey) && (0 != SMOForeignKey.ReferencedKey.Length))
						return SMOForeignKey.ReferencedKey;
					}

				catch (SmoException)
					{}

				return "N/A";
				}
			}

		/// <summary>
		/// Gets the referenced Table for the foreign key.
		/// </summary>
		[DisplayName("Referenced Table")]
		public string ReferencedTable
			{
			get
				{
				try
					{
					// An empty table name shows "N/A" as well, so the grid never shows a blank
					// cell here.
					if ((null != SMOForeignKey) && (0 != SMOForeignKey.ReferencedTable.Length))
						return SMOForeignKey.ReferencedTable;
					}

				catch (SmoException)
					{}

				return "N/A";
				}
			}

		/// <summary>
		/// Gets the Update action for the key.
		/// </summary>
		[DisplayName("Update Action")]
		public string UpdateAction
			{
			get
				{
				if (0 == updateAction.Length)
					return "Unknown";

				return updateAction;
				}
			}

		#endregion Public Properties

		//=========================================================

		#region Public Methods

		/// <summary>
		/// Deletes the database object in an RDBMS-specific manner.
		/// </summary>
		public override void Delete()
			{
			if (null != SMOForeignKey)
				SMOForeignKey.Drop();
			} // Delete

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
		/// Retrieves the text associated with this action.
		/// </summary>
		protected string GetForeignKeyActionText(ForeignKeyAction action)
			{
			// Only the four listed actions get text; any other enum value falls through to the
			// empty string.
			switch (action)
				{
				case ForeignKeyAction.Cascade:
					return "Cascade";

				case ForeignKeyAction.NoAction:
					return "No Action";

				case ForeignKeyAction.SetDefault:
					return "Set Default";

				case ForeignKeyAction.SetNull:
					return "Set Null";
				}

			// The empty string is the "unknown" marker; UpdateAction and DeleteAction show it as
			// "Unknown".
			return string.Empty;
			} // GetForeignKeyActionText()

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

			// Update all the type specific stuff.
			//
			if (null != SMOForeignKey)
				{
				try
					{
					dateCreated = SMOForeignKey.CreateDate.ToString("g");
					}

				catch (SmoException)
					{
					dateCreated = string.Empty;
					}

				try
					{
					dateLastModified = SMOForeignKey.DateLastModified.ToString("g");
					}

				catch (SmoException)
					{
					dateLastModified = string.Empty;
					}

				// Each property read gets its own try, so one SmoException does not clear the
				// values already loaded.
				try
					{
					deleteAction = GetForeignKeyActionText(SMOForeignKey.DeleteAction);
					}

				catch (SmoException)
					{
					deleteAction = string.Empty;
					}

				try
					{
					updateAction = GetForeignKeyActionText(SMOForeignKey.UpdateAction);
					}

				catch (SmoException)
					{
					updateAction = string.Empty;
					}
				}
			} // LocalRefresh()

		#endregion Private Methods
		} // end class
	} // end namespace
