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
	/// <see cref="PeltaVik.ObjectBrowser.MsSql.Constraint">Constraint</see>
	/// class and represents DefaultConstraint.
	/// </summary>
	[Description("")]
	[Editor(typeof(ObjectBaseEditor), typeof(System.Drawing.Design.UITypeEditor))]
	[TypeConverterAttribute(typeof(ObjectBaseConverter))]
	public class DefaultConstraint : Constraint
		{
		#region Private Fields

		/// <summary>
		/// An empty string means the date could not be read; the getters show it as "N/A" instead.
		/// </summary>
		private string dateCreated = string.Empty;
		private string dateLastModified = string.Empty;
		private readonly Microsoft.SqlServer.Management.Smo.DefaultConstraint smoDefaultConstraint;

		#endregion Private Fields

		//=========================================================

		#region Constructor(s)

		public DefaultConstraint(Microsoft.SqlServer.Management.Smo.DefaultConstraint smoDefaultConstraint)
			: base(smoDefaultConstraint)
			{
			this.smoDefaultConstraint = smoDefaultConstraint;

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
			}

		/// <summary>
		/// Returns the type of constraint this instance represents.
		/// </summary>
		[DisplayName("Constraint Type")]
		public override string ConstraintType
			{
			get { return "Default Constraint"; }
			} // ConstraintType

		/// <summary>
		/// Gets or sets the name of the object.
		/// </summary>
		public override string Name
			{
			get { return base.Name; }

			set
				{
				// Null becomes empty and surrounding spaces are trimmed, so " DF_X " and "DF_X"
				// count as the same name.
				string newName = value ?? string.Empty;
				newName = newName.Trim();

				// Nothing happens when the trimmed name equals the current server name, so setting
				// the same name fires no events and sets no Modified flag.
				if ((null != SMODefaultConstraint) && (newName != SMODefaultConstraint.Name))
					{
					BeforeNameChangedEventArgs e =
						new BeforeNameChangedEventArgs(SMODefaultConstraint.Name, newName, ValidateResult.Valid);

					// Handlers may cancel or replace the name; the rename uses e.NewName, not
					// newName.
					OnBeforeNameChanged(e);

					if (!e.Cancel)
						{
						// Rename runs on the server before Refresh, so the refreshed state
						// reflects the new name.
						SMODefaultConstraint.Rename(e.NewName);

						Refresh();
						OnAfterNameChanged();

						// Set only after a successful rename; if Rename throws, Modified is left
						// unchanged.
						Modified = true;
						} // if not cancelled
					} // if object exists and name has changed
				} // set
			} // Name

		/// <summary>
		/// Gets the SMO DefaultConstraint object for this instance.
		/// </summary>
		[Browsable(false), XmlIgnore()]
		public virtual Microsoft.SqlServer.Management.Smo.DefaultConstraint SMODefaultConstraint
			{
			get { return smoDefaultConstraint; }
			} // SMODefaultConstraint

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
		/// Gets if the constraint is system named.
		/// </summary>
		[DisplayName("Is System Named")]
		public bool IsSystemNamed
			{
			get
				{
				// SMO errors while reading the flag are swallowed, so the grid shows false instead
				// of failing.
				try
					{
					if (null != SMODefaultConstraint)
						return SMODefaultConstraint.IsSystemNamed;
					}

				catch (SmoException)
					{}

				return false;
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
			if (null != SMODefaultConstraint)
				SMODefaultConstraint.Drop();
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
			// Routed to the private LocalRefresh so the constructor can use the same logic without
			// a virtual call.
			LocalRefresh(callBaseRefresh, removeDynamicItems, updateDisplayName, refreshSMOObject);
			} // Refresh()

		#endregion Public Methods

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
			if (null != SMODefaultConstraint)
				{
				// Each date is read on its own, so a failure on one still lets the other load.
				try
					{
					// The "g" format is the short date with short time of the current culture,
					// e.g. 3/14/2010 2:05 PM under en-US.
					dateCreated = SMODefaultConstraint.CreateDate.ToString("g");
					}

				catch (SmoException)
					{
					dateCreated = string.Empty;
					}

				try
					{
					dateLastModified = SMODefaultConstraint.DateLastModified.ToString("g");
					}

				catch (SmoException)
					{
					dateLastModified = string.Empty;
					}
				}
			} // LocalRefresh()

		#endregion Private Methods
		} // end class
	} // end namespace
