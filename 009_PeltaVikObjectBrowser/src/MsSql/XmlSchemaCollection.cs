/*
 * Wraps an SMO XML schema collection as a deletable node whose children are its namespaces. If the
 * SMO object exists, the connection lock is obtained and the folder expects XmlSchema children,
 * PopulateFolder reads the namespace table and adds one XmlSchema per row. The lock is released in
 * a finally block. Unlike View, this class reads its creation and modification dates eagerly in
 * every LocalRefresh, including the constructor's, and shows "N/A" when they are empty.
 */
using System.ComponentModel;

using Microsoft.SqlServer.Management.Smo;

using PeltaVik.ComponentModel;
using PeltaVik.Design;

namespace PeltaVik.ObjectBrowser.MsSql {
	[Description("")]
	[Editor(typeof(ObjectBaseEditor), typeof(System.Drawing.Design.UITypeEditor))]
	[TypeConverter(typeof(ObjectBaseConverter))]
	public class XmlSchemaCollection : MsSqlSchemaSource {
		/// <summary>
		/// Filled by LocalRefresh. They stay empty, and display as "N/A", when there is no SMO
		/// object or SMO throws.
		/// </summary>
		private string dateCreated = string.Empty;
		private string dateLastModified = string.Empty;

		private readonly Microsoft.SqlServer.Management.Smo.XmlSchemaCollection smoXmlSchemaCollection;

		#region Properties

		[Browsable(false)]
		public override bool CanDelete {
			get {
				return true;
			}
		}

		[Browsable(false)]
		[System.Xml.Serialization.XmlIgnore]
		public virtual Microsoft.SqlServer.Management.Smo.XmlSchemaCollection SMOXmlSchemaCollection {
			get {
				return this.smoXmlSchemaCollection;
			}
		}

		#region dynamic properties
		[DisplayName("Date Created")]
		public string DateCreated {
			get {
				if (dateCreated.Length == 0) {
					return "N/A";
				}
				else {
					return dateCreated;
				}
			}
		}

		[DisplayName("Date Last Modified")]
		public string DateLastModified {
			get {
				if (dateLastModified.Length == 0) {
					return "N/A";
				}
				else {
					return dateLastModified;
				}
			}
		}
		#endregion

		#endregion

		/// <summary>
		/// The constructor's LocalRefresh call with every option off still reads both dates, so a
		/// new node has them at once.
		/// </summary>
		public XmlSchemaCollection(Microsoft.SqlServer.Management.Smo.XmlSchemaCollection smoXmlSchemaCollection)
			: base(smoXmlSchemaCollection) {
			this.smoXmlSchemaCollection = smoXmlSchemaCollection;
			LocalRefresh(false, false, false, false);
		}

		public override void Delete() {
			if (SMOXmlSchemaCollection != null) {
				SMOXmlSchemaCollection.Drop();
			}
		}

		/// <summary>
		/// Adds nothing when the SMO object is null or LockConnection returns false. Once the lock
		/// is held, the finally block releases it even if adding items throws.
		/// </summary>
		public override void PopulateFolder(SourceFolderBase folder) {
			if (SMOXmlSchemaCollection != null
				&& LockConnection()) {
				try {
					bool found = false;
					// Only a folder whose ChildSourceType is exactly XmlSchema is filled. Any
					// other folder is left untouched, though the lock is still taken and released.
					if (folder.ChildSourceType == typeof(XmlSchema)) {
						found = true;
					}
					if (found) {
						try {
							var namespaces =
								SMOXmlSchemaCollection.EnumNamespaces();

							// Each row of the namespace table becomes one XmlSchema. If an
							// SmoException occurs part way through, it is swallowed and the items
							// already added stay.
							foreach (System.Data.DataRow dataRow in namespaces.Rows) {
								XmlSchema xse = new XmlSchema(dataRow);
								folder.Items.Add(xse);
							}
						}
						catch (SmoException) {
						}
					}
				}
				finally {
					UnlockConnection();
				}
			}
		}

		public override void Refresh(bool callBaseRefresh, bool removeDynamicItems, bool updateDisplayName, bool refreshSMOObject) {
			LocalRefresh(callBaseRefresh, removeDynamicItems, updateDisplayName, refreshSMOObject);
		}

		#region internal methods
		/// <summary>
		/// Runs the optional steps in the same order as View, then reloads both dates.
		/// </summary>
		private void LocalRefresh(bool callBaseRefresh, bool removeDynamicItems, bool updateDisplayName, bool refreshSMOObject) {
			if (removeDynamicItems) {
				RemoveDynamicItems();
			}
			if (refreshSMOObject) {
				RefreshSMOObject();
			}
			if (callBaseRefresh) {
				base.Refresh(callBaseRefresh, false, false, false);
			}
			if (updateDisplayName) {
				UpdateDisplayName();
			}
			// Each date is read separately, so a failure on one clears only that one and leaves
			// the other.
			if (SMOXmlSchemaCollection != null) {
				try {
					dateCreated = SMOXmlSchemaCollection.CreateDate.ToString("g");
				}
				catch (SmoException) {
					dateCreated = string.Empty;
				}
				try {
					dateLastModified = SMOXmlSchemaCollection.DateLastModified.ToString("g");
				}
				catch (SmoException) {
					dateLastModified = string.Empty;
				}
			}
		}
		#endregion
	}
}
