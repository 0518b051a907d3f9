namespace PeltaVik.Data {
    using System;
    using System.ComponentModel;
    using PeltaVik.ComponentModel;
    using PeltaVik.Configuration;

    /// <summary>
    /// Represents the connection settings.
    /// </summary>
    [Serializable]
    [SettingsBitmap(typeof(ConnectionSettings))]
    public class ConnectionSettings : Settings, ICustomTypeDescriptor {
        /// <summary>
        /// Settings are saved to and loaded from this file name; CreateInstance passes it to
        /// Settings.Load.
        /// </summary>
        private static readonly string fileName = "ConnectionSettings.xml";
        private static ConnectionSettings instance;
        
        /// <summary>
        /// These initial values are the defaults. The Reset methods and the ShouldSerialize methods
        /// repeat them, so a change to one default must be made in all three places.
        /// </summary>
        private bool ansiNullDfltOn = true;
        private bool ansiNulls = true;
        private bool ansiPadding = true;
        private bool ansiWarnings = true;
        private bool arithAbort = true;
        private int bulkCopyTimeout = 0;
        private int commandTimeout = 0;
        private bool concatNullYieldsNull = true;
        private int connectionTimeout = 15;
        private bool cursorCloseOnCommit = false;
        /// <summary>
        /// No initializer, so this starts at the enum's zero value. ShouldSerializeDeadlockPriority
        /// compares against zero as the default.
        /// </summary>
        private DeadlockPriority deadlockPriority;
        private bool implicitTransactions = false;
        /// <summary>
        /// -1 is the default and means an infinite wait. The setter raises anything lower to -1.
        /// </summary>
        private int lockTimeout = -1;
        private bool noCount = false;
        private bool noExec = false;
        private bool parseOnly = false;
        private int queryGovernorCostLimit = 0;
        private bool quotedIdentifier = true;
        private int rowCount = 0;
        private bool showPlanText = false;
        private bool statisticsIo = false;
        private bool statisticsTime = false;
        /// <summary>
        /// int.MaxValue is the default. ShouldSerializeTextSize treats it as "not changed".
        /// </summary>
        private int textSize = int.MaxValue;
        private TransactionIsolationLevel transactionIsolationLevel = TransactionIsolationLevel.ReadCommitted;

        /// <summary>
        /// [A] Gets the display name for this group of settings.
        /// </summary>
        /// <value>The display name for this group of settings.</value>
        public override string DisplayName {
            get {
                return "Connection";
            }
        }

        /// <summary>
        /// [A] Gets the file name associated with this group of 
        /// settings.
        /// </summary>
        /// <value>The file name associated with this group of 
        /// settings.</value>
        public override string FileName {
            get { 
                return ConnectionSettings.fileName; 
            }
        }

        /// <summary>
        /// [A] Gets whether or not this settings object should be 
        /// displayed as a configuration option.
        /// </summary>
        /// <value>Whether or not this settings object should be 
        /// displayed as a configuration option.</value>
        public override bool ShowInOptions {
            get {
                return true;
            }
        }

        /// <summary>
        /// [P] Alters the session's behavior to override default nullability 
        /// of new columns when the ANSI null default option for the database 
        /// is false.
        /// </summary>
        [Category(@"ANSI")]
        [Description("Alters the session's behavior to override default " + 
            "nullability of new columns when the ANSI null default option " + 
            "for the database is false.")]
        [DisplayName("ANSI_NULL_DFLT_ON")]
        [TypeConverter(typeof(OnOffBooleanConverterEx))]
        public bool AnsiNullDfltOn {
            get {
                return ansiNullDfltOn;
            }
            set {
                // Each setter raises OnSettingsChanged only when the stored value actually
                // changes, so assigning the current value writes nothing and notifies no one.
                if (value != ansiNullDfltOn) {
                    ansiNullDfltOn = value;
                    OnSettingsChanged();
                }
            }
        }

        /// <summary>
        /// [P] Specifies SQL-92 compliant behavior of the Equals (=) and 
        /// Not Equal to (<>) comparison operators when used with null values.
        /// </summary>
		[Category(@"ANSI")]
        [Description("Specifies SQL-92 compliant behavior of the Equals " + 
            "(=) and Not Equal to (<>) comparison operators when used with " + 
            "null values.")]
		[DisplayName("ANSI_NULLS")]
        [TypeConverter(typeof(OnOffBooleanConverterEx))]
        public bool AnsiNulls {
			get { 
				return ansiNulls; 
			}
			set {
				if (value != ansiNulls) {
					ansiNulls = value;
                    OnSettingsChanged();
				}
			}
		}

        /// <summary>
        /// [P] Controls the way the column stores values shorter than the 
        /// defined size of the column, and the way the column stores values 
        /// that have trailing blanks in char, varchar, binary, and 
        /// varbinary data.
        /// </summary>
        [Category(@"ANSI")]
        [Description("Controls the way the column stores values shorter " + 
            "than the defined size of the column, and the way the column " + 
            "stores values that have trailing blanks in char, varchar, " + 
            "binary, and varbinary data.")]
        [DisplayName("ANSI_PADDING")]
        [TypeConverter(typeof(OnOffBooleanConverterEx))]
        public bool AnsiPadding {
            get {
                return ansiPadding;
            }
            set {
                if (value != ansiPadding) {
                    ansiPadding = value;
                    OnSettingsChanged();
                }
            }
        }

        /// <summary>
        /// [P] Specifies SQL-92 standard behavior for several error 
        /// conditions.
        /// </summary>
        [Category(@"ANSI")]
        [Description("Specifies SQL-92 standard behavior for several error " + 
            "conditions.")]
        [DisplayName("ANSI_WARNINGS")]
        [TypeConverter(typeof(OnOffBooleanConverterEx))]
        public bool AnsiWarnings {
            get {
                return ansiWarnings;
            }
            set {
                if (value != ansiWarnings) {
                    ansiWarnings = value;
                    OnSettingsChanged();
                }
            }
        }

        /// <summary>
        /// [P] Terminates a query when an overflow or divide-by-zero error 
        /// occurs during query execution.
        /// </summary>
        [Category(@"Advanced")]
        [Description("Terminates a query when an overflow or divide-by-zero " + 
            "error occurs during query execution.")]
        [DisplayName("ARITHABORT")]
        [TypeConverter(typeof(OnOffBooleanConverterEx))]
        public bool ArithAbort {
            get {
                return arithAbort;
            }
            set {
                if (value != arithAbort) {
                    arithAbort = value;
                    OnSettingsChanged();
                }
            }
        }

        /// <summary>
        /// [P] Indicates the wait time (in seconds) before terminating an 
        /// attempt to bulk copy data and generating an error. Set to 0 for 
        /// an infinite wait time.
        /// </summary>
        [Category(@"Timeouts")]
        [Description("Indicates the wait time (in seconds) before " + 
            "terminating an attempt to bulk copy data and generating an " + 
            "error. Set to 0 for an infinite wait time.")]
        [DisplayName("Bulk Copy Timeout")]
        public int BulkCopyTimeout {
            get {
                return bulkCopyTimeout;
            }
            set {
                if (value != bulkCopyTimeout) {
                    // Negative values are stored as 0, which means an infinite wait. The
                    // comparison runs on the raw value, before it is clamped.
                    bulkCopyTimeout = (value >= 0) ? value : 0;
                    OnSettingsChanged();
                }
            }
        }

        /// <summary>
        /// [P] Indicates the wait time (in seconds) before terminating the 
        /// attempt to execute a command and generating an error. Set to 0 
        /// for an infinite wait time.
        /// </summary>
        [Category(@"Timeouts")]
        [Description("Indicates the wait time (in seconds) before " + 
            "terminating the attempt to execute a command and generating " + 
            "an error. Set to 0 for an infinite wait time.")]
        [DisplayName("Command Timeout")]
        public int CommandTimeout {
            get {
                return commandTimeout;
            }
            set {
                if (value != commandTimeout) {
                    // Negative values are stored as 0, as in BulkCopyTimeout.
                    commandTimeout = (value >= 0) ? value : 0;
                    OnSettingsChanged();
                }
            }
        }

        /// <summary>
        /// [P] Controls whether or not concatenation results are treated 
        /// as null or empty string values.
        /// </summary>
        [Category(@"Advanced")]
        [Description("Controls whether or not concatenation results are " + 
            "treated as null or empty string values.")]
        [DisplayName(@"CONCAT_NULL_YIELDS_NULL")]
        [TypeConverter(typeof(OnOffBooleanConverterEx))]
        public bool ConcatNullYieldsNull {
            get {
                return concatNullYieldsNull;
            }
            set {
                if (value != concatNullYieldsNull) {
                    concatNullYieldsNull = value;
                    OnSettingsChanged();
                }
            }
        }

        /// <summary>
        /// [P] Indicates the time (in seconds) to wait while trying to 
        /// establish a connection before terminating the attempt and 
        /// generating an error.
        /// </summary>
        [Category(@"Timeouts")]
        [Description("Indicates the time (in seconds) to wait while trying " +
            "to establish a connection before terminating the attempt and " + 
            "generating an error.")]
        [DisplayName("Connection Timeout")]
        public int ConnectionTimeout {
            get {
                return connectionTimeout;
            }
            set {
                // The value is passed through MathEx.Range with bounds 1 and 600 before the
                // comparison. That keeps 0, which elsewhere means infinite, out of this property.
                int v = MathEx.Range(value, 1, 600);
                // Only the bounded value is compared and stored, so repeating an out-of-range
                // input after it was bounded raises no second change notification.
                if (v != connectionTimeout) {
                    connectionTimeout = v;
                    OnSettingsChanged();
                }
            }
        }

        /// <summary>
        /// [P] Controls whether or not a cursor is closed when a 
        /// transaction is committed.
        /// </summary>
        [Category(@"ANSI")]
        [Description("Controls whether or not a cursor is closed when a " + 
            "transaction is committed.")]
        [DisplayName("CURSOR_CLOSE_ON_COMMIT")]
        [TypeConverter(typeof(OnOffBooleanConverterEx))]
        public bool CursorCloseOnCommit {
            get {
                return cursorCloseOnCommit;
            }
            set {
                if (value != cursorCloseOnCommit) {
                    cursorCloseOnCommit = value;
                    OnSettingsChanged();
                }
            }
        }

        /// <summary>
        /// [P] Controls the way the session reacts when in a deadlock situation.
        /// </summary>
        [Category(@"Advanced")]
        [Description("Controls the way the session reacts when in a deadlock " +
            "situation.")]
        [DisplayName("DEADLOCK_PRIORITY")]
        public DeadlockPriority DeadlockPriority {
            get {
                return deadlockPriority;
            }
            set {
                if (value != deadlockPriority) {
                    deadlockPriority = value;
                    OnSettingsChanged();
                }
            }
        }

        /// <summary>
        /// [P] Sets implicit transaction mode for the connection.
        /// </summary>
        [Category(@"ANSI")]
        [Description("Sets implicit transaction mode for the connection.")]
        [DisplayName("IMPLICIT_TRANSACTIONS")]
        [TypeConverter(typeof(OnOffBooleanConverterEx))]
        public bool ImplicitTransactions {
            get {
                return implicitTransactions;
            }
            set {
                if (value != implicitTransactions) {
                    implicitTransactions = value;
                    OnSettingsChanged();
                }
            }
        }

        /// <summary>
        /// [P] Specifies the number of milliseconds a statement waits for 
        /// a lock to be released. Set to -1 for an infinite wait time.
        /// </summary>
        [Category(@"Advanced")]
        [Description("Specifies the number of milliseconds a statement waits " + 
            "for a lock to be released. Set to -1 for an infinite wait time.")]
        [DisplayName("LOCK_TIMEOUT")]
        public int LockTimeout {
            get {
                return lockTimeout;
            }
            set {
                int v = value;
                // Anything below -1 becomes -1, the infinite-wait value. For example, -5 is stored
                // as -1, and 0 and above are kept as given.
                if (v < -1) {
                    v = -1;
                }
                if (v != lockTimeout) {
                    lockTimeout = v;
                    OnSettingsChanged();
                }
            }
        }

        /// <summary>
        /// [P] Stops the message indicating the number of rows affected by a 
        /// Transact-SQL statement from being returned as part of the results.
        /// </summary>
        [Category(@"Advanced")]
		[Description("Stops the message indicating the number of rows " + 
            "affected by a Transact-SQL statement from being returned as " + 
            "part of the results.")]
		[DisplayName("NOCOUNT")]
        [TypeConverter(typeof(OnOffBooleanConverterEx))]
        public bool NoCount {
			get { 
				return noCount; 
			}
			set {
				if (value != noCount) {
					noCount = value;
                    OnSettingsChanged();
				}
			}
		}

		/// <summary>
		/// [P] Compiles each query but does not execute it.
		/// </summary>
        [Category(@"Execution")]
        [Description("Compiles each query but does not execute it.")]
        [DisplayName("NOEXEC")]
        [RefreshProperties(RefreshProperties.All)]
        [TypeConverter(typeof(OnOffBooleanConverterEx))]
        public bool NoExec {
			get { 
				return noExec; 
			}
			set {
				if (value != noExec) {
					noExec = value;
                    OnSettingsChanged();
				}
			}
		}
		
		/// <summary>
		/// [P] Checks the syntax of each Transact-SQL statement and returns 
		/// any error messages without compiling or executing the statement.
		/// </summary>
        [Category(@"Execution")]
        [Description("Checks the syntax of each Transact-SQL statement and " +
            "returns any error messages without compiling or executing the " +
            "statement.")]
        [DisplayName("PARSEONLY")]
        [RefreshProperties(RefreshProperties.All)]
        [TypeConverter(typeof(OnOffBooleanConverterEx))]
        public bool ParseOnly {
			// When NOEXEC is on, this reports false whatever is stored, so the stored flag
			// survives and shows again once NOEXEC is turned off.
			get { 
				if (NoExec) {
					return false;
				}
				return parseOnly; 
			}
			set {
				// The setter compares against the stored field rather than the getter, so it can
				// be changed while NoExec hides it.
				if (value != parseOnly) {
					parseOnly = value;
                    OnSettingsChanged();
				}
			}
		}

        /// <summary>
        /// [P] Overrides the currently configured value for the current 
        /// connection. Set to 0 to indicate that all queries are allowed 
        /// to run.
        /// </summary>
        [Category(@"Advanced")]
        [Description("Overrides the currently configured value for the " +
            "current connection. Set to 0 to indicate that all queries are " +
            "allowed to run.")]
        [DisplayName(@"QUERY_GOVERNOR_COST_LIMIT")]
        public int QueryGovernorCostLimit {
            get {
                return queryGovernorCostLimit;
            }
            set {
                int v = value;
                // Negative limits become 0, which means all queries are allowed to run.
                if (v < 0) {
                    v = 0;
                }
                if (v != queryGovernorCostLimit) {
                    queryGovernorCostLimit = v;
                    OnSettingsChanged();
                }
            }
        }

		/// <summary>
		/// [P] Causes SQL Server to follow the SQL-92 rules regarding 
		/// quotation mark delimiting identifiers and literal strings.
		/// </summary>
        [Category(@"ANSI")]
        [Description("Causes SQL Server to follow the SQL-92 rules " +
            "regarding quotation mark delimiting identifiers and literal " +
            "strings.")]
        [DisplayName("QUOTED_IDENTIFIER")]
        [TypeConverter(typeof(OnOffBooleanConverterEx))]
        public bool QuotedIdentifier {
			get { 
				return quotedIdentifier; 
			}
			set {
				if (value != quotedIdentifier) {
					quotedIdentifier = value;
                    OnSettingsChanged();
				}
			}
		}

        /// <summary>
        /// [P] Specifies that processing of a query will stop after the 
        /// specified number of rows are returned.
        /// </summary>
        [Category(@"Advanced")]
        [Description("Specifies that processing of a query will stop after the " +
            "specified number of rows are returned.")]
        [DisplayName(@"ROWCOUNT")]
        public int RowCount {
            get {
                return rowCount;
            }
            set {
                int v = value;
                // Negative counts become 0.
                if (v < 0) {
                    v = 0;
                }
                if (v != rowCount) {
                    rowCount = v;
                    OnSettingsChanged();
                }
            }
        }

        /// <summary>
        /// [P] Specifies that the TSQL statements should not be executed. 
        /// Instead, detailed information about how the statements are 
        /// executed should be returned.
        /// </summary>
        [Category(@"Execution")]
        [Description("Specifies that the TSQL statements should not be " +
            "executed. Instead, detailed information about how the " +
            "statements are executed should be returned.")]
        [DisplayName("SHOWPLAN_TEXT")]
        [RefreshProperties(RefreshProperties.All)]
        [TypeConverter(typeof(OnOffBooleanConverterEx))]
		public bool ShowPlanText {
			get { 
                // This reads the fields, not the properties. Either NOEXEC or a stored PARSEONLY
                // hides a stored SHOWPLAN_TEXT and makes it report false.
                if (noExec || parseOnly) {
                    return false;
                }
				return showPlanText; 
			}
			set {
				if (value != showPlanText) {
					showPlanText = value;
                    OnSettingsChanged();
				}
			}
		}

        /// <summary>
        /// [P] Specifies that the information regarding the amount of disk 
        /// activity generated by TSQL statements should be displayed.
        /// </summary>
        [Category(@"Advanced")]
        [Description("Specifies that the information regarding the amount " + 
            "of disk activity generated by TSQL statements should be " + 
            "displayed.")]
        [DisplayName("STATISTICS IO")]
        [TypeConverter(typeof(OnOffBooleanConverterEx))]
        public bool StatisticsIO {
            get {
                return statisticsIo;
            }
            set {
                if (value != statisticsIo) {
                    statisticsIo = value;
                    OnSettingsChanged();
                }
            }
        }

        /// <summary>
        /// [P] Specifies that the number of milliseconds required to parse, 
        /// compile, and execute each statement should be displayed.
        /// </summary>
        [Category(@"Advanced")]
        [Description("Specifies that the number of milliseconds required " +
            "to parse, compile, and execute each statement should be " +
            "displayed.")]
        [DisplayName(@"STATISTICS TIME")]
        [TypeConverter(typeof(OnOffBooleanConverterEx))]
        public bool StatisticsTime {
            get {
                return statisticsTime;
            }
            set {
                if (value != statisticsTime) {
                    statisticsTime = value;
                    OnSettingsChanged();
                }
            }
        }

		/// <summary>
		/// [P] Specifies the size of text and ntext data returned with a 
		/// SELECT statement.
		/// </summary>
        [Category(@"Advanced")]
        [Description("Specifies the size of text and ntext data returned " +
            "with a SELECT statement.")]
        [DisplayName("TEXTSIZE")]
        public int TextSize {
			get { 
				return textSize; 
			}
			set {
                int v = value;
                // Negative sizes become 0.
                if (v < 0) {
                    v = 0;
                }
				if (v != textSize) {
					textSize = v;
                    OnSettingsChanged();
				}
			}
		}

        /// <summary>
        /// [P] Controls the default transaction locking behavior for 
        /// all SELECT statements issued by a connection.
        /// </summary>
        [Category(@"Advanced")]
        [Description("Controls the default transaction locking behavior for " +
            "all SELECT statements issued by a connection.")]
        [DisplayName("TRANSACTION ISOLATION LEVEL")]
        public TransactionIsolationLevel TransactionIsolationLevel {
            get {
                return transactionIsolationLevel;
            }
            set {
                if (value != transactionIsolationLevel) {
                    transactionIsolationLevel = value;
                    OnSettingsChanged();
                }
            }
        }

        /// <summary>
        /// [P] Gets the default singleton settings object.
        /// </summary>
        /// <value>The default singleton settings object.</value>
        public static ConnectionSettings Instance {
            get {
                // This first check runs without the lock. CreateInstance checks again inside its
                // lock, so two threads racing here still end with a single instance.
                if (ConnectionSettings.instance == null) {
                    ConnectionSettings.CreateInstance();
                }
                return ConnectionSettings.instance;
            }
        }

        /// <summary>
        /// [M] Creates a default instance.
        /// </summary>
        public static void CreateInstance() {
            // Ensure multiple threads cannot request the singleton instance 
            // at once
            lock(typeof(ConnectionSettings)) {
                // The flag is set only when this call created the instance. AutoSave is then
                // switched on and the instance is added to Settings.Items exactly once, and a
                // repeat call adds no duplicate.
                bool load = false;
                if (ConnectionSettings.instance == null) {
                    // First try to load it from the settings file
                    ConnectionSettings.instance = PeltaVik.Configuration.Settings.Load(fileName,
                        typeof(ConnectionSettings), null) as ConnectionSettings;
                    load = true;
                }
                if (ConnectionSettings.instance == null) {
                    // Second, create it
                    ConnectionSettings.instance = new ConnectionSettings();
                    load = true;
                }
                // AutoSaveEnabled is turned on only after the load is complete.
                if (load && (ConnectionSettings.instance != null)) {
                    // Enable automatic saving
                    ConnectionSettings.instance.AutoSaveEnabled = true;
                    // Add the instance to the list of options
                    PeltaVik.Configuration.Settings.Items.Add(ConnectionSettings.instance); 
                }
            }
        }

        /// <summary>
        /// Returns a collection of custom attributes for this instance of a 
        /// component.
        /// </summary>
        /// <returns>
        /// An System.ComponentModel.AttributeCollection containing the attributes 
        /// for this object.
        /// </returns>
        public virtual AttributeCollection GetAttributes() {
            // The ICustomTypeDescriptor members below pass through to TypeDescriptor for this
            // type. Only GetProperties changes the result.
            return TypeDescriptor.GetAttributes(GetType());
		}

        /// <summary>
        /// Returns the class name of this instance of a component.
        /// </summary>
        /// <returns>The class name of the object, or null if the class does not have 
        /// a name.</returns>
        public virtual string GetClassName() {
            return TypeDescriptor.GetClassName(GetType());
		}
		
		/// <summary>
		/// Returns the name of this instance of a component.
		/// </summary>
        /// <returns>
        /// The name of the object, or null if the object does not have a name.
        /// </returns>
		public virtual string GetComponentName() {
            return TypeDescriptor.GetComponentName(GetType());
		}

        /// <summary>
        /// Returns a type converter for this instance of a component.
        /// </summary>
        /// <returns>
        ///	A System.ComponentModel.TypeConverter that is the converter for this 
        /// object, or null if there is no System.ComponentModel.TypeConverter for 
        /// this object.
        /// </returns>
        public virtual TypeConverter GetConverter() {
            return TypeDescriptor.GetConverter(GetType());
		}

		/// <summary>
		/// Returns the default event for this instance of a component.
		/// </summary>
		/// <returns>
		///	An System.ComponentModel.EventDescriptor that represents the default 
        /// event for this object, or null if this object does not have events.
		/// </returns>
		public virtual EventDescriptor GetDefaultEvent() {
            return TypeDescriptor.GetDefaultEvent(GetType());
		}

        /// <summary>
        /// Returns the default property for this instance of a component.
        /// </summary>
        /// <returns>
        /// A System.ComponentModel.PropertyDescriptor that represents the default 
        /// property for this object, or null if this object does not have properties.
        /// </returns>
        public virtual PropertyDescriptor GetDefaultProperty() {
            return TypeDescriptor.GetDefaultProperty(GetType());
		}

        /// <summary>
        /// Returns an editor of the specified type for this instance of a component.
        /// </summary>
        /// <param name="editorBaseType">
        /// A System.Type that represents the editor for this object.
        /// </param>
        /// <returns>
        /// An System.Object of the specified type that is the editor for this object, 
        /// or null if the editor cannot be found.
        /// </returns>
        public virtual object GetEditor(Type editorBaseType) {
            return TypeDescriptor.GetEditor(GetType(), editorBaseType);
		}

        /// <summary>
        /// Returns the events for this instance of a component.
        /// </summary>
        /// <returns>
        /// An System.ComponentModel.EventDescriptorCollection that represents the 
        /// events for this component instance.
        /// </returns>
        public virtual EventDescriptorCollection GetEvents() {
            // A null filter returns all events.
            return this.GetEvents(null);
		}

        /// <summary>
        /// Returns the events for this instance of a component using the specified 
        /// attribute array as a filter.
        /// </summary>
        /// <param name="attributes">
        /// An array of type System.Attribute that is used as a filter.
        /// </param>
        /// <returns>
        /// An System.ComponentModel.EventDescriptorCollection that 
        /// represents the filtered events for this component instance.
        /// </returns>
        public virtual EventDescriptorCollection GetEvents(Attribute[] attributes) {
            return TypeDescriptor.GetEvents(GetType(), attributes);
		}

        /// <summary>
        /// Returns the properties for this instance of a component.
        /// </summary>
        /// <returns>
        ///	A System.ComponentModel.PropertyDescriptorCollection that represents 
        /// the properties for this component instance.
        /// </returns>
        public virtual PropertyDescriptorCollection GetProperties() {
            // A null filter returns all properties, and they still go through the read-only
            // rewriting below.
            return this.GetProperties(null);
		}

        /// <summary>
        /// Returns the properties for this instance of a component using the attribute 
        /// array as a filter.
        /// </summary>
        /// <param name="attributes">
        /// An array of type System.Attribute that is used as a filter.
        /// </param>
        /// <returns>
        /// A System.ComponentModel.PropertyDescriptorCollection that represents the 
        /// filtered properties for this component instance.
        /// </returns>
        public virtual PropertyDescriptorCollection GetProperties(Attribute[] attributes) {
            PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(
                GetType(), attributes);
            // The three execution modes exclude each other in the grid. When one is on, the other
            // two are made read-only. The checks go in the order NoExec, ParseOnly, ShowPlanText,
            // and the first that is on decides.
            bool shouldReadOnlySPP = false;
            bool shouldReadOnlySP = false;
            bool shouldReadOnlyNoExec = false;
            // With NOEXEC on, the ParseOnly and ShowPlanText getters already report false. Here
            // both are also locked against editing.
            if (this.NoExec == true) {
                shouldReadOnlySP = true;
                shouldReadOnlyNoExec = true;
            } else if (this.ParseOnly == true) {
                shouldReadOnlySPP = true;
                shouldReadOnlyNoExec = true;
            } else if (this.ShowPlanText == true) {
                shouldReadOnlySPP = true;
                shouldReadOnlySP = true;
            }
            // A new array is built rather than changing the collection from TypeDescriptor, and it
            // keeps the same order and count.
            PropertyDescriptor[] newProperties = new PropertyDescriptor[properties.Count];
            for (int i = 0; i < properties.Count; i++) {
                PropertyDescriptor propertyDescriptor = properties[i];
                // Property names are matched ordinally and ignoring case. Renaming NoExec,
                // ParseOnly or ShowPlanText without changing these literals would silently remove
                // the lock.
                if (shouldReadOnlySPP 
                    && (string.Compare(propertyDescriptor.Name, @"NoExec", 
                    StringComparison.OrdinalIgnoreCase) == 0)) {
                    // The original descriptor is wrapped, so reading still goes to this object and
                    // only editing is blocked.
                    newProperties[i] = new ReadOnlyPropertyDescriptor(
                        propertyDescriptor, true);
                } else if (shouldReadOnlySP
                    && (string.Compare(propertyDescriptor.Name, @"ParseOnly",
                    StringComparison.OrdinalIgnoreCase) == 0)) {
                    newProperties[i] = new ReadOnlyPropertyDescriptor(
                        propertyDescriptor, true);
                } else if (shouldReadOnlyNoExec
                    && (string.Compare(propertyDescriptor.Name, @"ShowPlanText",
                    StringComparison.OrdinalIgnoreCase) == 0)) {
                    newProperties[i] = new ReadOnlyPropertyDescriptor(
                        propertyDescriptor, true);
                } else {
                    // Every other property is passed on unchanged.
                    newProperties[i] = propertyDescriptor;
                }
            }
            return new PropertyDescriptorCollection(newProperties);
		}
		
		/// <summary>
		/// Returns an object that contains the property described by the 
		/// specified property descriptor.
		/// </summary>
		/// <param name="pd">
		/// A System.ComponentModel.PropertyDescriptor that represents the 
		/// property whose owner is to be found.
        /// </param>
        /// <returns>
        /// An System.Object that represents the owner of the specified 
        /// property.
        /// </returns>
        public virtual object GetPropertyOwner(PropertyDescriptor pd) {
            // All properties are declared on this class, so this object always owns them.
            return this;
		}

        /// <summary>
        /// [M] Determines whether or not the settings should be 
        /// serialized to a file.
        /// </summary>
        /// <returns>
        /// Whether or not the settings should be serialized.
        /// </returns>
        public bool ShouldSerialize() {
            // True if any single setting differs from its default. The short-circuit stops at the
            // first one that differs.
            return (
                ShouldSerializeAnsiNullDfltOn() ||
                ShouldSerializeAnsiNulls() ||
                ShouldSerializeAnsiPadding() ||
                ShouldSerializeAnsiWarnings() ||
                ShouldSerializeArithAbort() ||
                ShouldSerializeBulkCopyTimeout() ||
                ShouldSerializeCommandTimeout() ||
                ShouldSerializeConcatNullYieldsNull() ||
                ShouldSerializeConnectionTimeout() ||
                ShouldSerializeCursorCloseOnCommit() ||
                ShouldSerializeDeadlockPriority() ||
                ShouldSerializeImplicitTransactions() ||
                ShouldSerializeLockTimeout() ||
                ShouldSerializeNoCount() ||
                ShouldSerializeNoExec() ||
                ShouldSerializeParseOnly() ||
                ShouldSerializeQueryGovernorCostLimit() ||
                ShouldSerializeQuotedIdentifier() ||
                ShouldSerializeRowCount() ||
                ShouldSerializeShowPlanText() ||
                ShouldSerializeStatisticsIO() ||
                ShouldSerializeStatisticsTime() ||
                ShouldSerializeTextSize() ||
                ShouldSerializeTransactionIsolationLevel());
        }

        /// <summary>
        /// [M] Resets the specific setting for this key.
        /// </summary>
        public void ResetAnsiNullDfltOn() {
            this.AnsiNullDfltOn = true;
        }

        /// <summary>
        /// [M] Resets the specific setting for this key.
        /// </summary>
        public void ResetAnsiNulls() {
            this.AnsiNulls = true;
        }

        /// <summary>
        /// [M] Resets the specific setting for this key.
        /// </summary>
        public void ResetAnsiPadding() {
            this.AnsiPadding = true;
        }

        /// <summary>
        /// [M] Resets the specific setting for this key.
        /// </summary>
        public void ResetAnsiWarnings() {
            this.AnsiWarnings = true;
        }

        /// <summary>
        /// [M] Resets the specific setting for this key.
        /// </summary>
        public void ResetArithAbort() {
            this.ArithAbort = true;
        }

        /// <summary>
        /// [M] Resets the specific setting for this key.
        /// </summary>
        public void ResetBulkCopyTimeout() {
            this.BulkCopyTimeout = 0;
        }

        /// <summary>
        /// [M] Resets the specific setting for this key.
        /// </summary>
        public void ResetCommandTimeout() {
            this.CommandTimeout = 0;
        }

        /// <summary>
        /// [M] Resets the specific setting for this key.
        /// </summary>
        public void ResetConcatNullYieldsNull() {
            this.ConcatNullYieldsNull = true;
        }

        /// <summary>
        /// [M] Resets the specific setting for this key.
        /// </summary>
        public void ResetConnectionTimeout() {
            this.ConnectionTimeout = 15;
        }

        /// <summary>
        /// [M] Resets the specific setting for this key.
        /// </summary>
        public void ResetCursorCloseOnCommit() {
            this.CursorCloseOnCommit = false;
        }

        /// <summary>
        /// [M] Resets the specific setting for this key.
        /// </summary>
        public void ResetDeadlockPriority() {
            this.DeadlockPriority = DeadlockPriority.Normal;
        }

        /// <summary>
        /// [M] Resets the specific setting for this key.
        /// </summary>
        public void ResetImplicitTransactions() {
            this.ImplicitTransactions = false;
        }

        /// <summary>
        /// [M] Resets the specific setting for this key.
        /// </summary>
        public void ResetLockTimeout() {
            this.LockTimeout = -1;
        }

        /// <summary>
        /// [M] Resets the specific setting for this key.
        /// </summary>
        public void ResetNoCount() {
            this.NoCount = false;
        }

        /// <summary>
        /// [M] Resets the specific setting for this key.
        /// </summary>
        public void ResetNoExec() {
            this.NoExec = false;
        }

        /// <summary>
        /// [M] Resets the specific setting for this key.
        /// </summary>
        public void ResetParseOnly() {
            this.ParseOnly = false;
        }

        /// <summary>
        /// [M] Resets the specific setting for this key.
        /// </summary>
        public void ResetQueryGovernorCostLimit() {
            this.QueryGovernorCostLimit = 0;
        }

        /// <summary>
        /// [M] Resets the specific setting for this key.
        /// </summary>
        public void ResetQuotedIdentifier() {
            this.QuotedIdentifier = true;
        }

        /// <summary>
        /// [M] Resets the specific setting for this key.
        /// </summary>
        public void ResetRowCount() {
            this.RowCount = 0;
        }

        /// <summary>
        /// [M] Resets the specific setting for this key.
        /// </summary>
        public void ResetShowPlanText() {
            // The setter stores the flag directly, so this also clears a stored value that NoExec
            // or ParseOnly is hiding.
            this.ShowPlanText = false;
        }

        /// <summary>
        /// [M] Resets the specific setting for this key.
        /// </summary>
        public void ResetStatisticsIO() {
            this.StatisticsIO = false;
        }

        /// <summary>
        /// [M] Resets the specific setting for this key.
        /// </summary>
        public void ResetStatisticsTime() {
            this.StatisticsTime = false;
        }

        /// <summary>
        /// [M] Resets the specific setting for this key.
        /// </summary>
        public void ResetTextSize() {
            this.TextSize = int.MaxValue;
        }

        /// <summary>
        /// [M] Resets the specific setting for this key.
        /// </summary>
        public void ResetTransactionIsolationLevel() {
            this.TransactionIsolationLevel = TransactionIsolationLevel.ReadCommitted;
        }

        /// <summary>
        /// [M] Determines whether or not this key should be serialized.
        /// </summary>
        public bool ShouldSerializeAnsiNullDfltOn() {
            // The ANSI flags default to true, so they are written only when false.
            return !this.AnsiNullDfltOn;
        }

        /// <summary>
        /// [M] Determines whether or not this key should be serialized.
        /// </summary>
        public bool ShouldSerializeAnsiNulls() {
            return (!this.AnsiNulls);
        }

        /// <summary>
        /// [M] Determines whether or not this key should be serialized.
        /// </summary>
        public bool ShouldSerializeAnsiPadding() {
            return (!this.AnsiPadding);
        }

        /// <summary>
        /// [M] Determines whether or not this key should be serialized.
        /// </summary>
        public bool ShouldSerializeAnsiWarnings() {
            return (!this.AnsiWarnings);
        }

        /// <summary>
        /// [M] Determines whether or not this key should be serialized.
        /// </summary>
        public bool ShouldSerializeArithAbort() {
            return (!this.ArithAbort);
        }

        /// <summary>
        /// [M] Determines whether or not this key should be serialized.
        /// </summary>
        public bool ShouldSerializeBulkCopyTimeout() {
            return (0 != this.BulkCopyTimeout);
        }

        /// <summary>
        /// [M] Determines whether or not this key should be serialized.
        /// </summary>
        public bool ShouldSerializeCommandTimeout() {
            return (0 != this.CommandTimeout);
        }

        /// <summary>
        /// [M] Determines whether or not this key should be serialized.
        /// </summary>
        public bool ShouldSerializeConcatNullYieldsNull() {
            return (!this.ConcatNullYieldsNull);
        }

        /// <summary>
        /// [M] Determines whether or not this key should be serialized.
        /// </summary>
        public bool ShouldSerializeConnectionTimeout() {
            // 15 matches the field initializer and ResetConnectionTimeout.
            return (15 != this.ConnectionTimeout);
        }

        /// <summary>
        /// [M] Determines whether or not this key should be serialized.
        /// </summary>
        public bool ShouldSerializeCursorCloseOnCommit() {
            return (this.CursorCloseOnCommit);
        }

        /// <summary>
        /// [M] Determines whether or not this key should be serialized.
        /// </summary>
        public bool ShouldSerializeDeadlockPriority() {
            // The enum is compared through its integer value against zero, the field's initial
            // value.
            return (0 != (int)this.DeadlockPriority);
        }

        /// <summary>
        /// [M] Determines whether or not this key should be serialized.
        /// </summary>
        public bool ShouldSerializeImplicitTransactions() {
            return (this.ImplicitTransactions);
        }

        /// <summary>
        /// [M] Determines whether or not this key should be serialized.
        /// </summary>
        public bool ShouldSerializeLockTimeout() {
            return (-1 != this.LockTimeout);
        }

        /// <summary>
        /// [M] Determines whether or not this key should be serialized.
        /// </summary>
        public bool ShouldSerializeNoCount() {
            return (this.NoCount);
        }

        /// <summary>
        /// [M] Determines whether or not this key should be serialized.
        /// </summary>
        public bool ShouldSerializeNoExec() {
            return (this.NoExec);
        }

        /// <summary>
        /// [M] Determines whether or not this key should be serialized.
        /// </summary>
        public bool ShouldSerializeParseOnly() {
            // This reads the getter, so a ParseOnly hidden by NoExec counts as not set and is not
            // written.
            return (this.ParseOnly);
        }

        /// <summary>
        /// [M] Determines whether or not this key should be serialized.
        /// </summary>
        public bool ShouldSerializeQueryGovernorCostLimit() {
            return (0 != this.QueryGovernorCostLimit);
        }

        /// <summary>
        /// [M] Determines whether or not this key should be serialized.
        /// </summary>
        public bool ShouldSerializeQuotedIdentifier() {
            return (!this.QuotedIdentifier);
        }

        /// <summary>
        /// [M] Determines whether or not this key should be serialized.
        /// </summary>
        public bool ShouldSerializeRowCount() {
            return (0 != this.RowCount);
        }

        /// <summary>
        /// [M] Determines whether or not this key should be serialized.
        /// </summary>
        public bool ShouldSerializeShowPlanText() {
            // This reads the getter, so a ShowPlanText hidden by NoExec or ParseOnly is not
            // written.
            return (this.ShowPlanText);
        }

        /// <summary>
        /// [M] Determines whether or not this key should be serialized.
        /// </summary>
        public bool ShouldSerializeStatisticsIO() {
            return (this.StatisticsIO);
        }

        /// <summary>
        /// [M] Determines whether or not this key should be serialized.
        /// </summary>
        public bool ShouldSerializeStatisticsTime() {
            return (this.StatisticsTime);
        }

        /// <summary>
        /// [M] Determines whether or not this key should be serialized.
        /// </summary>
        public bool ShouldSerializeTextSize() {
            // A TextSize stored as 0 differs from the int.MaxValue default, so it is written.
            return (int.MaxValue != this.TextSize);
        }

        /// <summary>
        /// [M] Determines whether or not this key should be serialized.
        /// </summary>
        public bool ShouldSerializeTransactionIsolationLevel() {
            return (TransactionIsolationLevel.ReadCommitted 
                != this.TransactionIsolationLevel);
        }
    }
}
