/*
 * Wraps an SMO view as a browser node with read-through properties for triggers, indexes,
 * encryption and schema binding. Each of these falls back to false when the SMO view is null or
 * throws SmoException. The two date properties are loaded lazily: they read "Not Retrieved" until
 * RetrieveProperties loads all SMO properties and formats both dates. Every refresh, including the
 * constructor's, goes through LocalRefresh, which runs its steps in a fixed order and marks the
 * dates as not loaded again.
 */
using System;
using System.ComponentModel;

using Microsoft.SqlServer.Management.Common;
using Microsoft.SqlServer.Management.Smo;

using PeltaVik.ComponentModel;
using PeltaVik.Design;

namespace PeltaVik.ObjectBrowser.MsSql {
	[Description("View")]
	[Editor(typeof(ObjectBaseEditor), typeof(System.Drawing.Design.UITypeEditor))]
	[TypeConverter(typeof(ObjectBaseConverter))]
	public class View : TableViewBase {
		/// <summary>
		/// Formatted date text, meaningful only while the matching loaded flag is true. Empty text
		/// means the load failed.
		/// </summary>
		private string dateCreated = string.Empty;
		private string dateLastModified = string.Empty;

		/// <summary>
		/// The NonSerialized attribute keeps these flags out of binary serialization. While a flag
		/// is false, its date property ignores the stored string.
		/// </summary>
		[NonSerialized]
		private bool dateCreatedLoaded;
		[NonSerialized]
		private bool dateLastModifiedLoaded;

		private readonly Microsoft.SqlServer.Management.Smo.View smoView;

		#region Properties

		/// <summary>
		/// Returns false, not an error, when the SMO view is missing or throws.
		/// </summary>
		[Browsable(false)]
		public override bool IsSystemObject {
			get {
				try {
					if (SMOView != null) {
						return this.SMOView.IsSystemObject;
					}
				}
				catch (SmoException) {
				}
				return false;
			}
		}

		[Browsable(false)]
		[System.Xml.Serialization.XmlIgnore]
		public virtual Microsoft.SqlServer.Management.Smo.View SMOView {
			get {
				return this.smoView;
			}
		}
		#endregion

		#region Dynamic Properties
		/// <summary>
		/// Has three outcomes: "Not Retrieved" before any load, "N/A" when the load left the text
		/// empty, and otherwise the formatted date.
		/// </summary>
		[DisplayName("Date Created")]
		public string DateCreated {
			get {
				if (!dateCreatedLoaded) {
					return "Not Retrieved";
				}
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
				if (!dateLastModifiedLoaded) {
					return "Not Retrieved";
				}
				if (dateLastModified.Length == 0) {
					return "N/A";
				}
				else {
					return dateLastModified;
				}
			}
		}

		/// <summary>
		/// From here on, the getters read through the SMO view and fall back to false on null or
		/// SmoException.
		/// </summary>
		[Category("Triggers")]
		[DisplayName("Has After Trigger")]
		public bool HasAfterTrigger {
			get {
				try {
					if (SMOView != null) {
						return this.SMOView.HasAfterTrigger;
					}
				}
				catch (SmoException) {
				}
				return false;
			}
		}

		[DisplayName("Has Column Specification")]
		public bool HasColumnSpecification {
			get {
				try {
					if (SMOView != null) {
						return this.SMOView.HasColumnSpecification;
					}
				}
				catch (SmoException) {
				}
				return false;
			}
		}

		[Category("Triggers")]
		[DisplayName("Has Delete Trigger")]
		public bool HasDeleteTrigger {
			get {
				try {
					if (SMOView != null) {
						return this.SMOView.HasDeleteTrigger;
					}
				}
				catch (SmoException) {
				}
				return false;
			}
		}

		[Category("Indexes")]
		[DisplayName("Has Index")]
		public bool HasIndex {
			get {
				try {
					if (SMOView != null) {
						return this.SMOView.HasIndex;
					}
				}
				catch (SmoException) {
				}
				return false;
			}
		}

		[Category("Triggers")]
		[DisplayName("Has Insert Trigger")]
		public bool HasInsertTrigger {
			get {
				try {
					if (SMOView != null) {
						return this.SMOView.HasInsertTrigger;
					}
				}
				catch (SmoException) {
				}
				return false;
			}
		}

		[Category("Triggers")]
		[DisplayName("Has Instead Of Trigger")]
		public bool HasInsteadOfTrigger {
			get {
				try {
					if (SMOView != null) {
						return this.SMOView.HasInsteadOfTrigger;
					}
				}
				catch (SmoException) {
				}
				return false;
			}
		}

		[Category("Triggers")]
		[DisplayName("Has Update Trigger")]
		public bool HasUpdateTrigger {
			get {
				try {
					if (SMOView != null) {
						return this.SMOView.HasUpdateTrigger;
					}
				}
				catch (SmoException) {
				}
				return false;
			}
		}

		[DisplayName("Is Encrypted")]
		public bool IsEncrypted {
			get {
				try {
					if (SMOView != null) {
						return this.SMOView.IsEncrypted;
					}
				}
				catch (SmoException) {
				}
				return false;
			}
		}

		[Category("Indexes")]
		[DisplayName("Is Indexable")]
		public bool IsIndexable {
			get {
				try {
					if (SMOView != null) {
						return this.SMOView.IsIndexable;
					}
				}
				catch (SmoException) {
				}
				return false;
			}
		}

		[DisplayName("Is Schema Bound")]
		public bool IsSchemaBound {
			get {
				try {
					if (SMOView != null) {
						return this.SMOView.IsSchemaBound;
					}
				}
				catch (SmoException) {
				}
				return false;
			}
		}
		#endregion
		
		/// <summary>
		/// The constructor's LocalRefresh call has every option off, so it only clears the two date
		/// flags.
		/// </summary>
		public View(Server server, Microsoft.SqlServer.Management.Smo.View smoView)
			: base(server, smoView) {
			this.smoView = smoView;
			LocalRefresh(false, false, false, false);
		}

		/// <summary>
		/// Every refresh is routed through LocalRefresh, so the date flags are reset on each one.
		/// </summary>
		public override void Refresh(bool callBaseRefresh, bool removeDynamicItems, bool updateDisplayName, bool refreshSMOObject) {
			LocalRefresh(callBaseRefresh, removeDynamicItems, updateDisplayName, refreshSMOObject);
		}
		
		/// <summary>
		/// Does nothing unless ShouldRetrievePropertiesResolved is true and an SMO view exists.
		/// Initialize(true) loads all SMO properties before the two dates are read.
		/// </summary>
		public override void RetrieveProperties() {
			if (ShouldRetrievePropertiesResolved) {
				if (SMOView != null) {
					this.SMOView.Initialize(true);
					LoadDateCreated();
					LoadDateLastModified();
				}
			}
		}

		#region internal methods
		/// <summary>
		/// "g" is the current culture's general short date and time pattern. On SmoException the
		/// text is cleared, so DateCreated shows "N/A". The loaded flag is set either way.
		/// </summary>
		private void LoadDateCreated() {
			try {
				this.dateCreated = SMOView.CreateDate.ToString("g");
			}
			catch (SmoException) {
				this.dateCreated = string.Empty;
			}
			this.dateCreatedLoaded = true;
		}

		/// <summary>
		/// Same as LoadDateCreated, but for the last-modified date, so a failure shows "N/A" rather
		/// than "Not Retrieved".
		/// </summary>
		private void LoadDateLastModified() {
			try {
				this.dateLastModified = SMOView.DateLastModified.ToString("g");
			}
			catch (SmoException) {
				this.dateLastModified = string.Empty;
			}
			this.dateLastModifiedLoaded = true;
		}

		/// <summary>
		/// Runs in this order: remove dynamic items, refresh the SMO object, run the base refresh
		/// with its other options off, then rebuild the display name.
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
			// Runs on every refresh, even with all options false, so the dates go back to "Not
			// Retrieved" until RetrieveProperties runs again.
			dateCreatedLoaded = false;
			dateLastModifiedLoaded = false;
		}
		#endregion
	}
}
