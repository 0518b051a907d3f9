using System;
using System.ComponentModel;

using Microsoft.SqlServer.Management.Smo;

using PeltaVik.Design;

namespace PeltaVik.ObjectBrowser.MsSql
{
	/// <summary>
	/// SQL Server statistics provide the query optimizer with information in a particular format
	/// about the distribution of values in one or more columns of a table.
	/// </summary>
	[Description(""), Editor(typeof(ObjectBaseEditor), typeof(System.Drawing.Design.UITypeEditor))]
	[TypeConverter(typeof(ComponentModel.ObjectBaseConverter))]
	public class Statistic : MsSqlNamedSource
	{
		/// <summary>
		/// Empty means the last update time was unreadable; LastUpdated then shows "N/A".
		/// </summary>
		private string lastUpdated = string.Empty;
		private readonly Microsoft.SqlServer.Management.Smo.Statistic smoStatistic;

		public Statistic(Microsoft.SqlServer.Management.Smo.Statistic smoStatistic) :
			base(smoStatistic)
		{
			this.smoStatistic = smoStatistic;
			// All flags false: only the last updated time is cached while the object is
			// constructed.
			LocalRefresh(false, false, false, false);
		}

		#region Behaviors
		/// <summary>
		/// Deletes the object.
		/// </summary>
		public override void Delete()
		{
			// Does nothing when there is no SMO object; errors from Drop are not caught here.
			if (SMOStatistic != null)
			{
				SMOStatistic.Drop();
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
			// Order matters: items are removed and the SMO object reloaded before the base refresh
			// and display name use it.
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

			if (SMOStatistic != null)
			{
				try
				{
					// Cached as a short date and time string ("g" format); an SmoException leaves
					// it empty.
					lastUpdated = SMOStatistic.LastUpdated.ToString("g");
				}
				catch (SmoException)
				{
					lastUpdated = string.Empty;
				}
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
		/// <summary>
		/// Gets a value indicating whether the object contains dynamically added items.
		/// </summary>
		public override bool ContainsDynamicItems
		{
			get
			{
				// Statistics hold no sub items, so a refresh has nothing dynamic to remove.
				return false;
			}
		}
		#endregion

		#region Browsables
		/// <summary>
		/// Gets the SMO statistic object.
		/// </summary>
		[Browsable(false)]
		[System.Xml.Serialization.XmlIgnore]
		public virtual Microsoft.SqlServer.Management.Smo.Statistic SMOStatistic
		{
			get
			{
				return smoStatistic;
			}
		}
		#endregion

		#region Properties
		/// <summary>
		/// Gets the file group that contains the index.
		/// </summary>
		[DisplayName("File Group")]
		public string FileGroup
		{
			get
			{
				try
				{
					// An SmoException or a null SMO object yields an empty string rather than an
					// error.
					if (SMOStatistic != null)
					{
						return SMOStatistic.FileGroup;
					}
				}
				catch (SmoException)
				{
				}
				return string.Empty;
			}
		}
		/// <summary>
		/// Gets a value indicating whether the statistics is automatically created.
		/// </summary>
		[DisplayName("Is Auto Created")]
		public bool IsAutoCreated
		{
			get
			{
				try
				{
					if (SMOStatistic != null)
					{
						return SMOStatistic.IsAutoCreated;
					}
				}
				catch (SmoException)
				{
				}
				return false;
			}
		}
		/// <summary>
		/// Gets a value indicating whether the index was created from an existing index.
		/// </summary>
		[DisplayName("Is From Index Creation")]
		public bool IsFromIndexCreation
		{
			get
			{
				try
				{
					if (SMOStatistic != null)
					{
						return SMOStatistic.IsFromIndexCreation;
					}
				}
				catch (SmoException)
				{
				}
				return false;
			}
		}
		/// <summary>
		/// Gets the date that the statistics were last updated.
		/// </summary>
		[DisplayName("Last Updated")]
		public string LastUpdated
		{
			get
			{
				if (lastUpdated.Length > 0)
				{
					return lastUpdated;
				}
				return "N/A";
			}
		}
		#endregion
	}
}
