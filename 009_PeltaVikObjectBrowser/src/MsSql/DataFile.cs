/*
 * Shows an SMO data file as a browser node whose size-related values appear as formatted text.
 * Five values (available space, growth, max size, size and used space) are cached in
 * non-serialized string fields. Each field has a loaded flag: a getter loads its value on first
 * access. LocalRefresh clears every flag and, when ShouldRetrievePropertiesResolved is true,
 * reloads all five. File group, file name and the Boolean states are read from SMO on each access
 * and fall back to empty or false. Renaming and dropping come from DatabaseFile.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;

using Microsoft.SqlServer.Management.Smo;

using PeltaVik.Design;
using PeltaVik.IO;

namespace PeltaVik.ObjectBrowser.MsSql
{
	[
	Description( "Data File" ),
	Editor( typeof( ObjectBaseEditor ), typeof( System.Drawing.Design.UITypeEditor ) ),
	TypeConverter( typeof( PeltaVik.ComponentModel.ObjectBaseConverter ) )
	]
	public class DataFile : DatabaseFile
	{
		/// <summary>
		/// Available Space (MB)
		/// </summary>
		[NonSerialized]
		private string availableSpace = string.Empty;
		/// <summary>
		/// Set to true after the first load attempt even if the read failed, so a failed read is
		/// not retried until LocalRefresh clears the flag.
		/// </summary>
		[NonSerialized]
		private bool availableSpaceLoaded = false;
		/// <summary>
		/// Growth
		/// </summary>
		[NonSerialized]
		private string growth = string.Empty;
		[NonSerialized]
		private bool growthLoaded = false;
		/// <summary>
		/// Max Size (MB)
		/// </summary>
		[NonSerialized]
		private string maxSize = string.Empty;
		[NonSerialized]
		private bool maxSizeLoaded = false;
		/// <summary>
		/// Size (MB)
		/// </summary>
		[NonSerialized]
		private string size = string.Empty;
		[NonSerialized]
		private bool sizeLoaded = false;
		/// <summary>
		/// Used Space (MB)
		/// </summary>
		[NonSerialized]
		private string usedSpace = string.Empty;
		[NonSerialized]
		private bool usedSpaceLoaded = false;

		private readonly Microsoft.SqlServer.Management.Smo.DataFile smoDataFile;

		#region Non-Browsable Properties

		[Browsable( false )]
		[System.Xml.Serialization.XmlIgnore]
		public virtual Microsoft.SqlServer.Management.Smo.DataFile SMODataFile
		{
			get { return smoDataFile; }
		}

		#endregion

		#region Extended Properties

		[DisplayName( "Available Space" )]
		public string AvailableSpace
		{
			get
			{
				// Lazy load: the value is fetched on the first read after construction or refresh,
				// then served from the cache.
				if ( !availableSpaceLoaded )
				{
					LoadAvailableSpace();
				}

				// An empty cache after loading means the SMO read failed, so "Unknown" is shown.
				if ( availableSpace.Length == 0 )
				{
					return "Unknown";
				}

				return availableSpace;
			}
		}

		[DisplayName( "File Group" )]
		public string FileGroup
		{
			get
			{
				try
				{
					if ( SMODataFile != null )
					{
						// The parent of an SMO data file is its file group. A null parent or an
						// SmoException yields an empty name.
						Microsoft.SqlServer.Management.Smo.FileGroup fg = SMODataFile.Parent;
						if ( fg != null )
						{
							return fg.Name;
						}
					}
				}
				catch ( SmoException )
				{
				}

				return string.Empty;
			}
		}

		[DisplayName( "File Name" )]
		public string FileName
		{
			get
			{
				try
				{
					if ( SMODataFile != null )
					{
						return SMODataFile.FileName;
					}
				}
				catch ( SmoException )
				{
				}

				return string.Empty;
			}
		}

		[DisplayName( "Growth" )]
		public string Growth
		{
			get
			{
				if ( !growthLoaded )
				{
					LoadGrowth();
				}

				if ( growth.Length == 0 )
				{
					return "Unknown";
				}

				return growth;
			}
		}

		[DisplayName( "Growth Type" )]
		public string GrowthType
		{
			get
			{
				try
				{
					if ( SMODataFile != null )
					{
						// Maps SMO's growth type to display text: KB growth shows as "Fixed",
						// Percent as "Percent", and None or any other value as "None". Empty is
						// returned only when the SMO object is null or the read throws.
						switch ( SMODataFile.GrowthType )
						{
							case FileGrowthType.KB:
								return "Fixed";

							case FileGrowthType.Percent:
								return "Percent";

							case FileGrowthType.None:
							default:
								return "None";
						}
					}
				}
				catch ( SmoException )
				{
				}

				return string.Empty;
			}
		}

		[DisplayName( "Is Offline" )]
		public bool IsOffline
		{
			get
			{
				try
				{
					if ( SMODataFile != null )
					{
						return SMODataFile.IsOffline;
					}
				}
				catch ( SmoException )
				{
				}
				
				return false;
			}
		}

		[DisplayName( "Is Primary File" )]
		public bool IsPrimaryFile
		{
			get
			{
				try
				{
					if ( SMODataFile != null )
					{
						return SMODataFile.IsPrimaryFile;
					}
				}
				catch ( SmoException )
				{
				}

				return false;
			}
		}

		[DisplayName( "Is Read-Only" )]
		public bool IsReadOnly
		{
			get
			{
				try
				{
					if ( SMODataFile != null )
					{
						return SMODataFile.IsReadOnly;
					}
				}
				catch ( SmoException )
				{
				}
				
				return false;
			}
		}

		[DisplayName( "Is Read-Only Media" )]
		public bool IsReadOnlyMedia
		{
			get
			{
				try
				{
					if ( SMODataFile != null )
					{
						return SMODataFile.IsReadOnlyMedia;
					}
				}
				catch ( SmoException )
				{
				}
				
				return false;
			}
		}

		[DisplayName( "Is Sparse" )]
		public bool IsSparse
		{
			get
			{
				try
				{
					if ( SMODataFile != null )
					{
						return SMODataFile.IsSparse;
					}
				}
				catch ( SmoException )
				{
				}
				
				return false;
			}
		}

		[DisplayName( "Max Size" )]
		public string MaxSize
		{
			get
			{
				if ( !maxSizeLoaded )
				{
					LoadMaxSize();
				}

				if ( maxSize.Length == 0 )
				{
					return "Unknown";
				}

				return maxSize;
			}
		}

		[DisplayName( "Size" )]
		public string Size
		{
			get
			{
				if ( !sizeLoaded )
				{
					LoadSize();
				}

				if ( size.Length == 0 )
				{
					return "Unknown";
				}

				return size;
			}
		}

		[DisplayName( "Used Space" )]
		public string UsedSpace
		{
			get
			{
				if ( !usedSpaceLoaded )
				{
					LoadUsedSpace();
				}

				if ( usedSpace.Length == 0 )
				{
					return "Unknown";
				}

				return usedSpace;
			}
		}

		#endregion

		public DataFile( Server server, Microsoft.SqlServer.Management.Smo.DataFile smoDataFile )
			: base( server, smoDataFile )
		{
			this.smoDataFile = smoDataFile;
			// With every flag off, LocalRefresh only resets the cache flags, and preloads the
			// values if ShouldRetrievePropertiesResolved is true.
			LocalRefresh( false, false, false, false );
		}

		#region Public Method Overrides

		public override void Refresh( bool callBaseRefresh, bool removeDynamicItems, bool updateDisplayName, bool refreshSMOObject )
		{
			LocalRefresh( callBaseRefresh, removeDynamicItems, updateDisplayName, refreshSMOObject );
		}

		#endregion

		#region Protected Methods

		private void LoadAvailableSpace()
		{
			try
			{
				// SMO gives the value in kilobytes for FileSizeEx to format. An SmoException
				// leaves the empty string.
				availableSpace = FileSizeEx.ConvertKilobyteToString( SMODataFile.AvailableSpace );
			}
			catch ( SmoException )
			{
				availableSpace = string.Empty;
			}

			availableSpaceLoaded = true;
		}

		private void LoadGrowth()
		{
			try
			{
				// The meaning of SMO's Growth value depends on GrowthType. KB growth is formatted
				// as a size. Percent growth is formatted with two decimals: 10 becomes "10.00%",
				// and 1234.5 becomes "1,234.50%" under a culture that groups with commas. None
				// leaves the value empty, which is shown as "Unknown".
				switch ( SMODataFile.GrowthType )
				{
					case FileGrowthType.KB:
						growth = FileSizeEx.ConvertKilobyteToString( SMODataFile.Growth );
						break;

					case FileGrowthType.Percent:
						growth = string.Format( "{0:#,##0.00}%", SMODataFile.Growth );
						break;

					case FileGrowthType.None:
					default:
						growth = string.Empty;
						break;
				}
			}
			catch ( SmoException )
			{
				growth = string.Empty;
			}

			growthLoaded = true;
		}

		private void LoadMaxSize()
		{
			try
			{
				double sizeValue = SMODataFile.MaxSize;
				// A MaxSize of -1 means no limit; it is shown as "Unrestricted" instead of being
				// passed to the size formatter.
				if ( sizeValue == -1 )
				{
					maxSize = "Unrestricted";
				}
				else
				{
					maxSize = FileSizeEx.ConvertKilobyteToString( sizeValue );
				}
			}
			catch ( SmoException )
			{
				maxSize = string.Empty;
			}

			maxSizeLoaded = true;
		}

		private void LoadSize()
		{
			try
			{
				size = FileSizeEx.ConvertKilobyteToString( SMODataFile.Size );
			}
			catch ( SmoException )
			{
				size = string.Empty;
			}

			sizeLoaded = true;
		}

		private void LoadUsedSpace()
		{
			try
			{
				usedSpace = FileSizeEx.ConvertKilobyteToString( SMODataFile.UsedSpace );
			}
			catch ( SmoException )
			{
				usedSpace = string.Empty;
			}

			usedSpaceLoaded = true;
		}

		private void LocalRefresh( bool callBaseRefresh, bool removeDynamicItems, bool updateDisplayName, bool refreshSMOObject )
		{
			if ( removeDynamicItems )
			{
				RemoveDynamicItems();
			}
			if ( refreshSMOObject )
			{
				RefreshSMOObject();
			}
			if ( callBaseRefresh )
			{
				// The base refresh gets only callBaseRefresh, so the steps already done here are
				// not repeated.
				base.Refresh( callBaseRefresh, false, false, false );
			}
			if ( updateDisplayName )
			{
				UpdateDisplayName();
			}

			if ( SMODataFile != null )
			{
				// Reset flags
				availableSpaceLoaded = false;
				growthLoaded = false;
				maxSizeLoaded = false;
				sizeLoaded = false;
				usedSpaceLoaded = false;

				// With ShouldRetrievePropertiesResolved set, all five values are loaded eagerly
				// during refresh, including the constructor's call. Otherwise they stay unloaded
				// until a getter asks for them.
				if ( ShouldRetrievePropertiesResolved )
				{
					LoadAvailableSpace();
					LoadGrowth();
					LoadMaxSize();
					LoadSize();
					LoadUsedSpace();
				}
			}
		}

		#endregion
	}
}
