using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

using Microsoft.SqlServer.Management.Smo;

using PeltaVik.Design;

namespace PeltaVik.ObjectBrowser.MsSql
{
	/// <summary>
	/// The SqlAssembly object exposes properties, methods, and events for managing a CLR Assembly.
	/// </summary>
	[Description(""), Editor(typeof(ObjectBaseEditor), typeof(System.Drawing.Design.UITypeEditor))]
	[TypeConverter(typeof(ComponentModel.ObjectBaseConverter))]
	public class SqlAssembly : MsSqlNamedSource
	{
		/// <summary>
		/// Empty means the create date was unreadable; DateCreated then shows "N/A".
		/// </summary>
		private string dateCreated = string.Empty;
		private readonly Microsoft.SqlServer.Management.Smo.SqlAssembly smoSqlAssembly;

		public SqlAssembly(Microsoft.SqlServer.Management.Smo.SqlAssembly smoSqlAssembly) :
			base(smoSqlAssembly)
		{
			this.smoSqlAssembly = smoSqlAssembly;
			// All flags false: only the create date is cached while the object is constructed.
			LocalRefresh(false, false, false, false);
		}

		#region Behaviors
		/// <summary>
		/// Deletes the object.
		/// </summary>
		public override void Delete()
		{
			// Does nothing when there is no SMO object; errors from Drop are not caught here.
			if (SMOSqlAssembly != null)
			{
				SMOSqlAssembly.Drop();
			}
		}
		/// <summary>
		/// Populates the sub items in a folder.
		/// </summary>
		/// <param name="folder">The folder to populate.</param>
		public override void PopulateFolder(SourceFolderBase folder)
		{
			// The connection lock is taken only when there is an SMO object, and is always
			// released in the finally block.
			if (SMOSqlAssembly != null && LockConnection())
			{
				try
				{
					bool getSqlAssemblyFiles = false;

					// Only folders whose children are assembly files are filled; any other folder
					// is left unchanged.
					if (folder.ChildSourceType == typeof(SqlAssemblyFile))
					{
						getSqlAssemblyFiles = true;
					}

					if (getSqlAssemblyFiles)
					{
						foreach (Microsoft.SqlServer.Management.Smo.SqlAssemblyFile smoSqlAssemblyFile in SMOSqlAssembly.SqlAssemblyFiles)
						{
							var sqlAssemblyFile = new SqlAssemblyFile(smoSqlAssemblyFile);
							folder.Items.Add(sqlAssemblyFile);
						}
					}
				}
				finally
				{
					UnlockConnection();
				}
			}
		}
		/// <summary>
		/// Refreshes the object.
		/// </summary>
		/// <param name="callBaseRefresh">If true, calls the base refresh method.</param>
		/// <param name="removeDynamicItems">If true remove sub items that are added dynamically from the SMO object.</param>
		/// <param name="updateDisplayName">If true reloads the display name from the SMO object.</param>
		/// <param name="refreshSMOObject">If true refresh the SMO object collection.</param>
		public override void Refresh(bool callBaseRefresh, bool removeDynamicItems, bool updateDisplayName, bool refreshSMOObject)
		{
			LocalRefresh(callBaseRefresh, removeDynamicItems, updateDisplayName, refreshSMOObject);
		}
		/// <summary>
		/// Refreshes the object.
		/// </summary>
		/// <param name="callBaseRefresh">If true, calls the base refresh method.</param>
		/// <param name="removeDynamicItems">If true remove sub items that are added dynamically from the SMO object.</param>
		/// <param name="updateDisplayName">If true reloads the display name from the SMO object.</param>
		/// <param name="refreshSMOObject">If true refresh the SMO object collection.</param>
		private void LocalRefresh(bool callBaseRefresh, bool removeDynamicItems, bool updateDisplayName, bool refreshSMOObject)
		{
			if (removeDynamicItems)
			{
				RemoveDynamicItems();
			}

			if (refreshSMOObject)
			{
				RefreshSMOObject();
			}

			if (callBaseRefresh)
			{
				base.Refresh(callBaseRefresh, false, false, false);
			}

			if (updateDisplayName)
			{
				UpdateDisplayName();
			}

			if (SMOSqlAssembly != null)
			{
				try
				{
					dateCreated = SMOSqlAssembly.CreateDate.ToString("g");
				}
				catch (SmoException)
				{
					dateCreated = string.Empty;
				}
			}
		}
		/// <summary>
		/// Refreshes the sub items in a folder.
		/// </summary>
		/// <param name="folder">The folder to refresh.</param>
		public override void RefreshFolder(SourceFolderBase folder)
		{
			// The base refresh runs first, then the file collection is reloaded from the server
			// under the connection lock.
			base.RefreshFolder(folder);

			if (SMOSqlAssembly != null && LockConnection())
			{
				try
				{
					if (folder.ChildSourceType == typeof(SqlAssemblyFile))
					{
						SMOSqlAssembly.SqlAssemblyFiles.Refresh(true);
					}
				}
				finally
				{
					UnlockConnection();
				}
			}
		}
		/// <summary>
		/// Refreshes the SMO object.
		/// </summary>
		public override void RefreshSMOObject()
		{
			base.RefreshSMOObject();

			if (SMOSqlAssembly != null)
			{
				// Reloads the assembly files so a later PopulateFolder sees current server data.
				SMOSqlAssembly.SqlAssemblyFiles.Refresh(true);
			}
		}
		#endregion

		#region ObjectBase Overrides
		/// <summary>
		/// Gets a value indicating whether the object can be deleted.
		/// </summary>
		[Browsable(false)]
		public override bool CanDelete
		{
			get
			{
				return true;
			}
		}
		#endregion

		#region Properties
		/// <summary>
		/// Gets the version of the assembly.
		/// </summary>
		[DisplayName("Version")]
		public string AssemblyVersion
		{
			get
			{
				try
				{
					if (SMOSqlAssembly != null)
					{
						// An SmoException or a null SMO object yields an empty string rather than
						// an error.
						return SMOSqlAssembly.Version.ToString();
					}
				}
				catch (SmoException)
				{
				}
				return string.Empty;
			}
		}
		/// <summary>
		/// The language culture ID.
		/// </summary>
		[DisplayName("Culture")]
		public string Culture
		{
			get
			{
				try
				{
					if (SMOSqlAssembly != null)
					{
						return SMOSqlAssembly.Culture;
					}
				}
				catch (SmoException)
				{
				}
				return string.Empty;
			}
		}
		/// <summary>
		/// Gets the date the assembly was created.
		/// </summary>
		[DisplayName("Date Created")]
		public string DateCreated
		{
			get
			{
				if (dateCreated.Length > 0)
				{
					return dateCreated;
				}
				return "N/A";
			}
		}
		#endregion

		#region Browsables
		/// <summary>
		/// Gets the SMO assembly object.
		/// </summary>
		[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Exception type cast and consolidation doubling coupling")]
		[Browsable(false)]
		[System.Xml.Serialization.XmlIgnore]
		public virtual Microsoft.SqlServer.Management.Smo.SqlAssembly SMOSqlAssembly
		{
			get
			{
				return smoSqlAssembly;
			}
		}
		#endregion
	}
}
