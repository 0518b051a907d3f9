/*
 * Shows one SMO column as a browser node whose properties are read live from SMO and fall back to
 * false, an empty string or -1 when the column is absent or SMO throws. The constructor and
 * Refresh both go through LocalRefresh, which caches the data type text that UpdateDisplayName
 * puts into the label. Renaming and deleting act on the SMO column directly and are offered only
 * when the column sits under a user table.
 */
using System;
using System.Xml.Serialization;

using Microsoft.SqlServer.Management.Smo;

namespace PeltaVik.ObjectBrowser.MsSql
{
	/// <summary>
	/// A SQL Server 2000/2005 column.
	/// </summary>
	[System.ComponentModel.Description("")]
	[System.ComponentModel.Editor(typeof(PeltaVik.Design.ObjectBaseEditor), typeof(System.Drawing.Design.UITypeEditor))]
	[System.ComponentModel.TypeConverter(typeof(PeltaVik.ComponentModel.ObjectBaseConverter))]
	public class Column: MsSqlNamedSource
	{
		public Column(global::Microsoft.SqlServer.Management.Smo.Column smoColumn): base(smoColumn)
		{
			// Assigned before LocalRefresh, which reads it to compute the cached type text; with
			// every flag false, that is all the constructor's refresh does.
			SMOColumn = smoColumn;
			LocalRefresh(false, false, false, false);
		}

		public override void Delete()
		{
			if (SMOColumn != null)
				SMOColumn.Drop();
		}

		public override void Refresh(bool callBaseRefresh, bool removeDynamicItems, bool updateDisplayName, bool refreshSMOObject)
		{
			LocalRefresh(callBaseRefresh, removeDynamicItems, updateDisplayName, refreshSMOObject);
		}

		[System.ComponentModel.Browsable(false)]
		public override bool CanDelete
		{
			get
			{
				// Find the first ancestor that is not a source folder
				var ancestor = Parent;	
				// Folders are skipped, so a column inside a table's folder still counts as the
				// table's; a view's column, or one with no parent, gives false.
				while (ancestor is SourceFolderBase)
					ancestor = ancestor.Parent;

				return (ancestor is UserTable);
			}
		}

		[System.ComponentModel.Browsable(false)]
		public override bool CanRename
		{
			get
			{
				// Find the first ancestor that is not a source folder
				var ancestor = Parent;	
				while (ancestor is SourceFolderBase)
					ancestor = ancestor.Parent;

				return (ancestor is UserTable);
			}
		}
		
		[System.ComponentModel.Browsable(false)]
		[XmlIgnore]
		public override bool ContainsDynamicItems
		{
			get{return false;}
		}


		[System.ComponentModel.Browsable(false)]
		[XmlIgnore]
		public virtual global::Microsoft.SqlServer.Management.Smo.Column SMOColumn {get;}

		[System.ComponentModel.DisplayName("Allow Nulls")]
		public bool AllowNulls
		{
			get
			{
				// Every getter below follows this pattern, with a fallback instead of an error.
				// Here the fallback is false, so UpdateDisplayName labels an unreadable column as
				// not null.
				try
				{
					if (SMOColumn != null)
						return SMOColumn.Nullable;
				}
				catch(SmoException){}
             
				return false;
			}
		}

		[System.ComponentModel.DisplayName("Computed Text")]
		public string ComputedText
		{
			get
			{
				try
				{
					if (SMOColumn != null)
						return SMOColumn.ComputedText;
				}
				catch(SmoException){}
             
				return string.Empty;
			}
		}

		[System.ComponentModel.DisplayName("Data Type")]
		public string DataType
		{
			get
			{
				try
				{
					if (SMOColumn != null)
						return SMOColumn.DataType.Name;
				}
				catch(SmoException){}
             
				return string.Empty;
			}
		}

		[System.ComponentModel.DisplayName("Default Value")]
		public string DefaultValue
		{
			get
			{
				try
				{
					if (SMOColumn != null)
						return SMOColumn.Default;
				}
				catch(SmoException){}
             
				return string.Empty;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public string FullDataType {get{return fullDataType;}}

		public bool Identity
		{
			get
			{
				try
				{
					if (SMOColumn != null)
						return SMOColumn.Identity;
				}
				catch(SmoException){}
             
				return false;
			}
		}

		[System.ComponentModel.DisplayName("Identity increment")]
		public long IdentityIncrement
		{
			get
			{
				try
				{
					if (SMOColumn != null)
						return SMOColumn.IdentityIncrement;
				}
				catch(SmoException){}
             
				// Like Length, NumericPrecision and NumericScale, this returns -1 when the value
				// can't be read.
				return -1;
			}
		}

		[System.ComponentModel.DisplayName("Identity seed")]
		public long IdentitySeed
		{
			get
			{
				try
				{
					if (SMOColumn != null)
						return SMOColumn.IdentitySeed;
				}
				catch(SmoException){}
             
				return -1;
			}
		}

		[System.ComponentModel.DisplayName("Is Computed")]
		public bool IsComputed
		{
			get
			{
				try
				{
					if (SMOColumn != null)
						return SMOColumn.Computed;
				}
				catch(SmoException){}
             
				return false;
			}
		}

		[System.ComponentModel.DisplayName("Is Foreign Key")]
		public bool IsForeignKey
		{
			get
			{
				try
				{
					if (SMOColumn != null)
						return SMOColumn.IsForeignKey;
				}
				catch(SmoException){}
             
				return false;
			}
		}

		public int Length
		{
			get
			{
				try
				{
					if (SMOColumn != null)
						return SMOColumn.DataType.MaximumLength;
				}
				catch(SmoException){}
             
				return -1;
			}
		}

		public override string Name
		{
			get
			{
				return base.Name;
			}
			set
			{
				// Remove leading or trailing spaces
				String name = (value == null? string.Empty: value);
				name = name.Trim();

				if (SMOColumn != null && name != SMOColumn.Name)
				{
					// Validate the new name
					var e = new BeforeNameChangedEventArgs(SMOColumn.Name, name, ValidateResult.Valid);
					// Handlers may cancel or replace the name, so the rename below uses e.NewName
					// rather than the trimmed value.
					OnBeforeNameChanged(e);

					// The node is refreshed before the after-change handlers run, so they see the
					// new label; Modified is set last.
					if (!e.Cancel)
					{
						// Alter the column
						SMOColumn.Rename(e.NewName);

						// Refresh the UI item
						Refresh();

						// What todo after the name has been changed
						OnAfterNameChanged();

						// Tell the application that the object has changed
						Modified = true;
					}
				}
			}
		}

		[System.ComponentModel.DisplayName("Numeric Precision")]
		public int NumericPrecision
		{
			get
			{
				try
				{
					if (SMOColumn != null)
						return SMOColumn.DataType.NumericPrecision;
				}
				catch(SmoException){}
             
				return -1;
			}
		}

		[System.ComponentModel.DisplayName("Numeric Scale")]
		public int NumericScale
		{
			get
			{
				try
				{
					if (SMOColumn != null)
						return SMOColumn.DataType.NumericScale;
				}
				catch(SmoException){}
             
				return -1;
			}
		}

		[System.ComponentModel.DisplayName("Primary Key")]
		public bool PrimaryKey
		{
			get
			{
				try
				{
					if (SMOColumn != null)
						return SMOColumn.InPrimaryKey;
				}
				catch(SmoException){}
             
				return false;
			}
		}

		protected override void UpdateDisplayName()
		{
			// For a primary-key, non-nullable column named Id with type text T the label is "Id
			// (PK, T, not null)"; for a plain nullable one it is "Id (T, null)".
			var name = new System.Text.StringBuilder(string.Format("{0} (", Name));

			if (PrimaryKey)
				name.Append("PK, ");
			
			if (IsForeignKey)
				name.Append("FK, ");

			name.Append(fullDataType);
			name.Append(", ");

			if (!AllowNulls)
				name.Append("not ");

			name.Append("null)");
			SetDisplayName(name.ToString());
		}

		/// <summary>
		/// Steps run in a fixed order: drop dynamic items, refresh SMO, base refresh, type text,
		/// label. The base refresh gets only its own flag, so it doesn't repeat the other steps.
		/// </summary>
		private void LocalRefresh(bool callBaseRefresh, bool removeDynamicItems, bool updateDisplayName, bool refreshSMOObject)
		{
			if (removeDynamicItems)
				RemoveDynamicItems();

			if (refreshSMOObject)
				RefreshSMOObject();

			if (callBaseRefresh)
				base.Refresh(callBaseRefresh, false, false, false);

			// This runs before UpdateDisplayName, so a label built in the same refresh uses the
			// fresh type text.
			if (SMOColumn != null)
			{
				try
				{
					fullDataType = MsSqlSource.GetDataTypeText(SMOColumn.DataType);
				}
				catch(SmoException)
				{
					fullDataType = "unknown";
				}
			}

			if (updateDisplayName)
				UpdateDisplayName();
		}

		/// <summary>
		/// Cached type text read by FullDataType and the label; it stays empty until a refresh
		/// finds an SMO column.
		/// </summary>
		private string fullDataType = string.Empty;
	}
}
