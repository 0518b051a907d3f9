/*
 * Presents an SMO linked server as a deletable node whose grid properties are read live from
 * SMOLinkedServer. Each getter returns a fallback of empty string, false or 0 when the SMO object
 * is null or the read throws SmoException; other exception types still propagate. Only the
 * last-modified date is cached. LocalRefresh marks it stale and loads it at once only when
 * ShouldRetrievePropertiesResolved is true; otherwise DateLastModified loads it on first read.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using Microsoft.SqlServer.Management.Smo;
using Microsoft.SqlServer.Management.Sdk.Sfc;
using Microsoft.SqlServer.Management.Common;
using PeltaVik.ComponentModel;
using PeltaVik.Design;
using SMO = Microsoft.SqlServer.Management.Smo;

namespace PeltaVik.ObjectBrowser.MsSql
{
	/// <summary>
	/// Represents a linked server located on a SQL Server.
	/// </summary>
	[Serializable]
	[ Description( "" ) ]
	[TypeConverter(typeof(ObjectBaseConverter))]
	[XmlSerializerAssembly("PeltaVik.ObjectBrowser.XmlSerializers")]
	[Editor(typeof(PeltaVik.Design.ObjectBaseEditor), typeof(System.Drawing.Design.UITypeEditor))]
	public class LinkedServer : MsSqlNamedSource
	{
		[ Browsable(false) ]
		public override bool CanDelete { get { return true; } }

		[DisplayName("Catalog")]
		[Category("Connection")]
		public string Catalog
		{
			get
			{
				// Catalog and the getters after it share one pattern: read the SMO value, and on a
				// null SMO object or a SmoException fall through to the type's fallback.
				try
				{
					if (this.SMOLinkedServer != null)
					{
						return this.SMOLinkedServer.Catalog;
					}
				}
				catch (SmoException) { /* just eat the exception */}

				return string.Empty;
			}
		}

		[DisplayName("Collation Compatible")]
		[Category("Collation")]
		public bool CollationCompatible
		{
			get
			{
				try
				{
					if (this.SMOLinkedServer != null)
					{
						return this.SMOLinkedServer.CollationCompatible;
					}
				}
				catch (SmoException) { /* just eat the exception */}

				// False is also returned when the value cannot be read, so the grid cannot tell an
				// unreadable flag from a cleared one.
				return false;
			}
		}

		[DisplayName("Collation Name")]
		[Category("Collation")]
		public string CollationName
		{
			get
			{
				try
				{
					if (this.SMOLinkedServer != null)
					{
						return this.SMOLinkedServer.CollationName;
					}
				}
				catch (SmoException) { /* just eat the exception */}

				return string.Empty;
			}
		}

		[DisplayName("Connection Timeout")]
		[Category("Connection")]
		public int ConnectionTimeout
		{
			get
			{
				try
				{
					if (this.SMOLinkedServer != null)
					{
						// Shown as ConnectionTimeout but read from the SMO ConnectTimeout
						// property.
						return this.SMOLinkedServer.ConnectTimeout;
					}
				}
				catch (SmoException) { /* just eat the exception */}

				// 0 stands for a missing SMO object, a failed read and a real timeout of 0 alike.
				return 0;
			}
		}

		[DisplayName("Data Access")]
		public bool DataAccess
		{
			get
			{
				try
				{
					if (this.SMOLinkedServer != null)
					{
						return this.SMOLinkedServer.DataAccess;
					}
				}
				catch (SmoException) { /* just eat the exception */}

				return false;
			}
		}

		[DisplayName("Data Source")]
		[Category("Connection")]
		public string DataSource
		{
			get
			{
				try
				{
					if (this.SMOLinkedServer != null)
					{
						return this.SMOLinkedServer.DataSource;
					}
				}
				catch (SmoException) { /* just eat the exception */}

				return string.Empty;
			}
		}

		[DisplayName("Date Last Modified")]
		public string DateLastModified
		{
			get
			{
                // Loads at most once per refresh; a null SMO object skips loading, and the empty
                // field then shows as N/A.
                if ( false == this.dateLastModifiedLoaded && null != this.SMOLinkedServer ) { this.LoadDateLastModified( ); }

				return (this.dateLastModified.Length > 0 ? this.dateLastModified : "N/A");
			}
		}

		[DisplayName("Distribution Publisher")]
		[Category("Replication")]
		public bool DistributionPublisher
		{
			get
			{
				try
				{
					if (this.SMOLinkedServer != null)
					{
						// Shown as DistributionPublisher but read from the SMO DistPublisher
						// property.
						return this.SMOLinkedServer.DistPublisher;
					}
				}
				catch (SmoException) { /* just eat the exception */}

				return false;
			}
		}

		[DisplayName("Distributor")]
		[Category("Replication")]
		public bool Distributor
		{
			get
			{
				try
				{
					if (this.SMOLinkedServer != null)
					{
						return this.SMOLinkedServer.Distributor;
					}
				}
				catch (SmoException) { /* just eat the exception */}

				return false;
			}
		}

		[DisplayName("Location")]
		[Category("Connection")]
		public string Location
		{
			get
			{
				try
				{
					if (this.SMOLinkedServer != null)
					{
						return this.SMOLinkedServer.Location;
					}
				}
				catch (SmoException) { /* just eat the exception */}

				return string.Empty;
			}
		}

		[DisplayName("Product Name")]
		[Category("Connection")]
		public string ProductName
		{
			get
			{
				try
				{
					if (this.SMOLinkedServer != null)
					{
						return this.SMOLinkedServer.ProductName;
					}
				}
				catch (SmoException) { /* just eat the exception */}

				return string.Empty;
			}
		}

		[DisplayName("Provider Name")]
		[Category("Connection")]
		public string ProviderName
		{
			get
			{
				try
				{
					if (this.SMOLinkedServer != null)
					{
						return this.SMOLinkedServer.ProviderName;
					}
				}
				catch (SmoException) { /* just eat the exception */}

				return string.Empty;
			}
		}

		[DisplayName("Publisher")]
		[Category("Replication")]
		public bool Publisher
		{
			get
			{
				try
				{
					if (this.SMOLinkedServer != null)
					{
						return this.SMOLinkedServer.Publisher;
					}
				}
				catch (SmoException) { /* just eat the exception */}

				return false;
			}
		}

		[DisplayName("Rpc")]
		public bool Rpc
		{
			get
			{
				try
				{
					if (this.SMOLinkedServer != null)
					{
						return this.SMOLinkedServer.Rpc;
					}
				}
				catch (SmoException) { /* just eat the exception */}

				return false;
			}
		}

		[DisplayName("Rpc Out")]
		public bool RpcOut
		{
			get
			{
				try
				{
					if (this.SMOLinkedServer != null)
					{
						return this.SMOLinkedServer.RpcOut;
					}
				}
				catch (SmoException) { /* just eat the exception */}

				return false;
			}
		}

		[DisplayName("Query Timeout")]
		[Category("Connection")]
		public int QueryTimeout
		{
			get
			{
				try
				{
					if (this.SMOLinkedServer != null)
					{
						return this.SMOLinkedServer.QueryTimeout;
					}
				}
				catch (SmoException) { /* just eat the exception */}

				// Uses the same 0 fallback as ConnectionTimeout.
				return 0;
			}
		}

		/// <summary>
		/// Retrieves the SMO object associated with the
		/// current <see cref="PeltaVik.ObjectBrowser.MsSql.LinkedServer"/> item
		/// </summary>
		[ Browsable(false) ]
		[ XmlIgnore ]
		public SMO.LinkedServer SMOLinkedServer { get { return this.smoLinkedServer; } }
		/// <summary>
		/// Fixed at construction; every getter, Delete and the date load read the SMO object
		/// through this field.
		/// </summary>
		private readonly SMO.LinkedServer smoLinkedServer;
		
		[DisplayName("Subscriber")]
		[Category("Replication")]
		public bool Subscriber
		{
			get
			{
				try
				{
					if (this.SMOLinkedServer != null)
					{
						return this.SMOLinkedServer.Subscriber;
					}
				}
				catch (SmoException) { /* just eat the exception */}

				return false;
			}
		}

		[DisplayName("Use Remote Collation")]
		[Category("Collation")]
		public bool UseRemoteCollation
		{
			get
			{
				try
				{
					if (this.SMOLinkedServer != null)
					{
						return this.SMOLinkedServer.UseRemoteCollation;
					}
				}
				catch (SmoException) { /* just eat the exception */}

				return false;
			}
		}

		
		private string dateLastModified = string.Empty;
		/// <summary>
		/// Not serialized, so after deserialization it is false, and the next DateLastModified read
		/// loads the date again if an SMO object is present.
		/// </summary>
		[ NonSerialized ]
		private bool dateLastModifiedLoaded = false;

		public LinkedServer(Server server, SMO.LinkedServer smoLinkedServer)
			: base(server, smoLinkedServer)
		{
			this.smoLinkedServer = smoLinkedServer;

			// With every flag false, this only resets the date cache and, if
			// ShouldRetrievePropertiesResolved is true, loads the date now.
			LocalRefresh( false, false, false, false );
		}

		public override void Delete()
		{
			var linkedServer = this.SMOLinkedServer;
			if ( null != linkedServer )
			{
				// Drops the linked server on the server; with no SMO object, Delete does nothing.
				linkedServer.Drop();
			}
		}

		public override void Refresh(bool callBaseRefresh, bool removeDynamicItems, bool updateDisplayName, bool refreshSMOObject)
		{
			this.LocalRefresh( callBaseRefresh, removeDynamicItems, updateDisplayName, refreshSMOObject );
		} //Refresh

		private void LoadDateLastModified( )
        {
			// "g" is the current culture's short date with short time; a SmoException leaves the
			// field empty, which the getter shows as N/A.
			try { this.dateLastModified = this.SMOLinkedServer.DateLastModified.ToString( "g" ); }
			catch ( SmoException ) { this.dateLastModified = string.Empty; }

			// Marked loaded even after a failed read, so DateLastModified does not retry until
			// LocalRefresh clears the flag again.
			this.dateLastModifiedLoaded = true;
        } //LoadDateLastModified

		private void LocalRefresh(bool callBaseRefresh, bool removeDynamicItems, bool updateDisplayName, bool refreshSMOObject)
		{
			//Remove dynamic items?
			if( removeDynamicItems )
			{
				this.RemoveDynamicItems( );
			}//if

			//Refresh SMO object?
			if( refreshSMOObject )
			{
				this.RefreshSMOObject( );
			}//if

			//Call base refresh?
			if( callBaseRefresh )
			{
				base.Refresh( callBaseRefresh, false, false, false );
			}//if

			//Update display name?
			if( updateDisplayName )
			{
				this.UpdateDisplayName( );
			}//if

			var smoLinkedServer = this.SMOLinkedServer;
			if ( null != smoLinkedServer )
			{
				// Clearing the flag makes the next DateLastModified read fetch a fresh value
				// instead of the one cached before this refresh.
				this.dateLastModifiedLoaded = false;

				// Loads eagerly only when the inherited ShouldRetrievePropertiesResolved says so;
				// otherwise the load waits until the date is first displayed.
				if ( this.ShouldRetrievePropertiesResolved )
				{
					LoadDateLastModified( );
				} //if
			} //if
		} //LocalRefresh
	}
}
