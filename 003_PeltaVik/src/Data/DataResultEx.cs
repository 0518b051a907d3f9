/*
 * Wraps one result object for saving to and loading from XML through XmlSerializerEx, logging any
 * failure before rethrowing it. Before handing the loaded item back, Load runs a type-specific
 * step on it: Aggregate for a DataGroupEx, or ExecutionPlan.UpdateColumns for a DataSetEx.
 */
using System;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;


using log4net;


using PeltaVik.Diagnostics;
using PeltaVik.IO;
using PeltaVik.Xml.Serialization;


namespace PeltaVik.Data {
	[Serializable]
	[XmlSerializerAssemblyAttribute( "PeltaVik.XmlSerializers" )]
	public class DataResultEx {
		static readonly ILog Log= LogManager.GetLogger( MethodInfo.GetCurrentMethod().DeclaringType );

		object item;

		/// <summary>
		/// Excluded from both binary and XML serialization, so it is null after Load.
		/// </summary>
		[NonSerialized]
		object tag;

		public object Item {
			get {
				return item;
			}
			set {
				item= value;
			}
		}

		[XmlIgnore]
		public object Tag {
			get {
				return tag;
			}
			set {
				tag= value;
			}
		}

		/// <summary>
		/// Returns null when the file does not exist or its contents are not a DataResultEx. A
		/// failing read is logged and rethrown.
		/// </summary>
		public static DataResultEx Load( String fileName ) {
			DataResultEx dataResult= null;

			if (File.Exists( fileName )) {
				try {
					dataResult= XmlSerializerEx.Deserialize( fileName, typeof(DataResultEx) ) as DataResultEx;

					if (dataResult != null) {
						if (dataResult.Item is DataGroupEx) {
							DataGroupEx dataGroup= (DataGroupEx)dataResult.Item;
							dataGroup.Aggregate();
						}
						else if (dataResult.Item is DataSetEx) {
							DataSetEx dataSet= (DataSetEx)dataResult.Item;
							dataSet.ExecutionPlan.UpdateColumns();
						}
					}
				}
				catch (Exception ex) {
					Lawg.Error( Log, ex );
					// The bare throw keeps the original stack trace.
					throw;
				}
			}

			return dataResult;
		}

		public virtual void Reset() {
			ResetItem();
		}

		public virtual bool ShouldSerialize() {
			return ShouldSerializeItem();
		}

		public void ResetItem() {
			Item= null;
		}

		public void Save( String fileName ) {
			try {
				XmlSerializerEx.Serialize( fileName, this );
			}
			catch (Exception ex) {
				Lawg.Error( Log, ex );
				throw;
			}
		}

		public String SaveToString() {
			try {
				return XmlSerializerEx.SerializeToString( this );
			}
			catch (Exception ex) {
				Lawg.Error( Log, ex );
				throw;
			}
		}

		public bool ShouldSerializeItem() {
			return Item != null;
		}
	}
}
