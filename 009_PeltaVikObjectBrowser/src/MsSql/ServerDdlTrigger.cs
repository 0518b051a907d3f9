using System;
using System.ComponentModel;

using Microsoft.SqlServer.Management.Smo;

using PeltaVik.Design;

namespace PeltaVik.ObjectBrowser.MsSql
{
	/// <summary>
	/// Server-scoped DDL triggers are created within a server and fire for DDL events.
	/// </summary>
	[Description(""), Editor(typeof(ObjectBaseEditor), typeof(System.Drawing.Design.UITypeEditor))]
	[System.Xml.Serialization.XmlSerializerAssemblyAttribute("PeltaVik.ObjectBrowser.XmlSerializers")]
	[TypeConverter(typeof(ComponentModel.ObjectBaseConverter))]
	[Serializable]
	public class ServerDdlTrigger : DdlTrigger
	{
		/// <summary>
		/// Empty means the date could not be read; DateCreated then shows "N/A".
		/// </summary>
		private string dateCreated = string.Empty;
		private string dateLastModified = string.Empty;

		public ServerDdlTrigger(Microsoft.SqlServer.Management.Smo.ServerDdlTrigger smoServerDdlTrigger) :
			base(smoServerDdlTrigger)
		{
			SMOServerDdlTrigger = smoServerDdlTrigger;
			// Called with all flags false so only the cached dates are read; no base refresh, item
			// removal or reload runs during construction.
			LocalRefresh(false, false, false, false);
		}

		#region Behaviors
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
			// Order matters: dynamic items are dropped and the SMO object reloaded before the base
			// refresh and display name read from it.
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
				// Only the base refresh flag is passed on, so the base does not repeat removal,
				// name update or SMO reload done here.
				base.Refresh(callBaseRefresh, false, false, false);
			}

			if (updateDisplayName)
			{
				UpdateDisplayName();
			}

			// The dates are cached as short date and time strings ("g" format); an SmoException
			// while reading leaves the field empty instead of failing the refresh.
			if (SMOServerDdlTrigger != null)
			{
				try
				{
					dateCreated = SMOServerDdlTrigger.CreateDate.ToString("g");
				}
				catch (SmoException)
				{
					dateCreated = string.Empty;
				}

				try
				{
					dateLastModified = SMOServerDdlTrigger.DateLastModified.ToString("g");
				}
				catch (SmoException)
				{
					dateLastModified = string.Empty;
				}
			}
		}
		#endregion

		#region Browsables
		/// <summary>
		/// Gets the SMO trigger object.
		/// </summary>
		[Browsable(false)]
		[System.Xml.Serialization.XmlIgnore]
		public virtual Microsoft.SqlServer.Management.Smo.ServerDdlTrigger SMOServerDdlTrigger { get; }
		#endregion

		#region Properties
		/// <summary>
		/// Gets the date the object was created.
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
		/// <summary>
		/// Gets the date the trigger was last modified.
		/// </summary>
		[DisplayName("Date Last Modified")]
		public string DateLastModified
		{
			get
			{
				if (dateLastModified.Length > 0)
				{
					return dateLastModified;
				}
				return "N/A";
			}
		}
		/// <summary>
		/// Gets a value indicating whether the trigger is enabled.
		/// </summary>
		[DisplayName("Is Enabled")]
		public bool IsEnabled
		{
			get
			{
				try
				{
					// A null SMO object or an SmoException both report false, so the property
					// panel never throws.
					if (SMOServerDdlTrigger != null)
					{
						return SMOServerDdlTrigger.IsEnabled;
					}
				}
				catch (SmoException)
				{
				}
				return false;
			}
		}
		/// <summary>
		/// Gets a value indicating whether the trigger is encrypted.
		/// </summary>
		[DisplayName("Is Encrypted")]
		public bool IsEncrypted
		{
			get
			{
				try
				{
					if (SMOServerDdlTrigger != null)
					{
						return SMOServerDdlTrigger.IsEncrypted;
					}
				}
				catch (SmoException)
				{
				}
				return false;
			}
		}
		#endregion
	}
}
