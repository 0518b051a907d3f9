/*
 * Abstract base for settings objects kept as XML files under SettingsDirectory.SettingsPath and
 * listed in one shared static registry. Load deserializes a file and raises AfterLoad; Save raises
 * BeforeSave, writes the file, then raises AfterSave, returning false on bad input or failure.
 * Subclass setters call OnSettingsChanged, which raises SettingsChanged and then AutoSave.
 * AutoSave writes at once unless saving is suspended; SuspendAutoSave and ResumeAutoSave nest
 * through a counter, and a save asked for while suspended runs when the count returns to zero.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Threading;
using System.Xml.Serialization;
using log4net;
using PeltaVik.Diagnostics;
using PeltaVik.Xml.Serialization;

namespace PeltaVik.Configuration {
	[Serializable]
	[XmlSerializerAssembly( "PeltaVik.XmlSerializers" )]
	public abstract class Settings : ICloneable {
		/// <summary>
		/// Shared registry walked by SaveAll; entries are added by callers such as
		/// SourceControlSettings.CreateInstance.
		/// </summary>
		private static readonly List<Settings> items = new List<Settings>();
		private static readonly ILog Log = LogManager.GetLogger( MethodBase.GetCurrentMethod().DeclaringType );

		[field: NonSerialized]
		public event AfterLoadHandler AfterLoad;
		[field: NonSerialized]
		public event AfterSaveHandler AfterSave;
		[field: NonSerialized]
		public event BeforeSaveHandler BeforeSave;
		[field: NonSerialized]
		public event SettingsChangedHandler SettingsChanged;

		[Browsable( false )]
		[XmlIgnore]
		public virtual bool AutoSaveEnabled {
			get { return autoSaveEnabled; }
			set { autoSaveEnabled = value; }
		}

		[ Browsable( false ) ]
		public abstract string FileName { get; }

		[ Browsable( false ) ]
		public virtual string DisplayName {
			get { return GetType().Name; }
		}

		[Browsable( false )]
		[XmlIgnore]
		public virtual bool IsAutoSaveSuspended {
			get {
				lock ( suspendedAutoSaveLock ) {
					return suspendedAutoSave != 0;
				}
			}
		}

		[Browsable( false )]
		public virtual bool ShowInOptions {
			get { return false; }
		}

		public static List<Settings> Items {
			get { return items; }
		}

		public static Settings Load( string fileName, Type type, Encoding encoding = null ) {
			Settings settings = null;
			string file = Path.Combine( SettingsDirectory.SettingsPath, fileName );

			// A missing file returns null without raising AfterLoad, so callers must fall back to
			// a new instance.
			if ( File.Exists( file ) ) {
				try {
					settings = ( Settings ) XmlSerializerEx.Deserialize( file, type, encoding );
					if ( settings != null ) {
						settings.OnAfterLoad();
					}
				} catch ( IOException ) {
				} catch ( Exception e ) {
					// Other failures are logged, while an IOException is dropped silently; both
					// paths leave settings null.
					Lawg.Error( Log, e );
				}
			}
			return settings;
		}

		public static bool Save( string fileName, Settings settings, Encoding encoding ) {
			if ( string.IsNullOrEmpty( fileName ) ) {
				return false;
			}
			if ( settings == null ) {
				return false;
			}

			bool savedOK = false;
			string file = Path.Combine( SettingsDirectory.SettingsPath, fileName );

			try {
				// AfterSave fires only once Serialize has returned, and savedOK is set just before
				// it.
				settings.OnBeforeSave();
				XmlSerializerEx.Serialize( file, settings, encoding );
				savedOK = true;
				settings.OnAfterSave();
			} catch ( IOException ) {
			} catch ( Exception e ) {
				Lawg.Error( Log, e );
			}


			return savedOK;
		}

		public static void SaveAll() {
			// A named system mutex keeps SaveAll calls from overlapping; if it is not acquired
			// within 15 seconds, nothing is saved.
			Mutex m = new Mutex( false, "PeltaVik.Configuration.Settings.SaveAll" );
			if ( m.WaitOne( 15000, false ) ) {
				try {
					foreach ( Settings settings in Items ) {
						// Only instances with auto-save off are written here; auto-saving ones
						// already save through AutoSave on each change.
						if ( ( settings != null ) && ( !settings.AutoSaveEnabled ) ) {
							settings.Save();
						}
					}
				} finally {
					m.ReleaseMutex();
				}
			}
		}

		public object Clone() {
			BinaryFormatter formatter = new BinaryFormatter();
			Stream stream = new MemoryStream();

			// Deep copy by binary round trip; NonSerialized fields come back at their defaults, so
			// the clone starts with auto-save off and no suspensions.
			formatter.Serialize( stream, this );
			stream.Seek( 0, SeekOrigin.Begin );
			Settings other = formatter.Deserialize( stream ) as Settings;
			if ( other != null ) {
				// Field initializers do not run during binary deserialization, so the lock object
				// must be recreated before the clone's suspend methods can lock on it.
				other.suspendedAutoSaveLock = new object();
			}
			stream.Close();

			return other;
		}

		public virtual void CopyFrom( Settings source ) {
			// Suspending first turns the saves that each setter would trigger into at most one
			// deferred save when the finally block resumes.
			SuspendAutoSave();
			try {
				// Properties are paired by position, not by name, so source and target must expose
				// the same public properties in the same order; AutoSaveEnabled is skipped by the
				// source property's name.
				PropertyInfo[] targetPropertyArray = GetType().GetProperties( BindingFlags.Instance | BindingFlags.Public );

				int index = 0;
				foreach ( PropertyInfo sourceProperty in source.GetType().GetProperties( BindingFlags.Instance | BindingFlags.Public ) ) {
					if ( targetPropertyArray[ index ].CanWrite && string.Compare( sourceProperty.Name, "AutoSaveEnabled", StringComparison.OrdinalIgnoreCase ) != 0 ) {
						targetPropertyArray[ index ].SetValue( this, sourceProperty.GetValue( source, null ), null );
					}
					++index;
				}
			} finally {
				ResumeAutoSave();
			}
		}

		public virtual void ResumeAutoSave() {
			int count;
			lock ( suspendedAutoSaveLock ) {
				if ( suspendedAutoSave <= 1 ) {
					suspendedAutoSave = 0;
				} else {
					--suspendedAutoSave;
				}
				count = suspendedAutoSave;
			}

			// The deferred save runs outside the lock, only after the outermost suspension is
			// released.
			if ( ( count == 0 ) && autoSaveAfterResume ) {
				autoSaveAfterResume = false;
				AutoSave();
			}
		}

		public virtual bool Save() {
			return Save( FileName, this, null );
		}

		/// <summary>
		/// Nested calls count up: two suspends give 2, the first resume leaves 1 and saves nothing,
		/// the second reaches 0 and runs any pending save; extra resumes leave the count at 0.
		/// </summary>
		public virtual void SuspendAutoSave() {
			lock ( suspendedAutoSaveLock ) {
				if ( suspendedAutoSave <= 0 ) {
					suspendedAutoSave = 1;
				} else {
					++suspendedAutoSave;
				}
			}
		}

		/// <summary>
		/// While suspended, only a flag is set, so many changes collapse into one save on resume.
		/// </summary>
		protected virtual void AutoSave() {
			if ( AutoSaveEnabled ) {
				if ( IsAutoSaveSuspended ) {
					autoSaveAfterResume = true;
				} else {
					Save();
				}
			}
		}

		protected virtual void OnAfterLoad() {
			if ( AfterLoad != null ) {
				AfterLoad( this, EventArgs.Empty );
			}
		}

		protected virtual void OnAfterSave() {
			if ( AfterSave != null ) {
				AfterSave( this, EventArgs.Empty );
			}
		}

		protected virtual void OnBeforeSave() {
			if ( BeforeSave != null ) {
				BeforeSave( this, EventArgs.Empty );
			}
		}

		protected virtual void OnSettingsChanged() {
			if ( SettingsChanged != null ) {
				SettingsChanged( this, EventArgs.Empty );
			}
			AutoSave();
		}

		/// <summary>
		/// Runtime-only state; none of these fields survive the binary round trip in Clone.
		/// </summary>
		[NonSerialized]
		private object suspendedAutoSaveLock = new object();
		[NonSerialized]
		private bool autoSaveAfterResume;
		[NonSerialized]
		private bool autoSaveEnabled;
		[NonSerialized]
		private int suspendedAutoSave;

		public delegate void AfterLoadHandler( object sender, EventArgs e );
		public delegate void AfterSaveHandler( object sender, EventArgs e );
		public delegate void BeforeSaveHandler( object sender, EventArgs e );
		public delegate void SettingsChangedHandler( object sender, EventArgs e );
	} // class
} // namespace
