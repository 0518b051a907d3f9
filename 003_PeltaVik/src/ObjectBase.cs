namespace PeltaVik
{
    using PeltaVik.Diagnostics;
    using PeltaVik.ComponentModel;
    using PeltaVik.Design;
    using PeltaVik.IO;
    using PeltaVik.Security;
    using PeltaVik.Security.Cryptography;
    using PeltaVik.Security.ProtectedObjects;
    using log4net;
    using System;
    using System.ComponentModel;
    using System.Data.SqlClient;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.Serialization;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Threading;
    using System.Xml.Serialization;

    /// <summary>
    /// Base class for objects that can exist in a data repository.
    /// </summary>
    [
    Editor( typeof( ObjectBaseEditor ), typeof( System.Drawing.Design.UITypeEditor ) ),
    Serializable,
    TypeConverter( typeof( ObjectBaseConverter ) ),
    XmlSerializerAssembly( "PeltaVik.XmlSerializers" ),
    ]
    public class ObjectBase : IDeserializationCallback, ISerializable, IDisposable
    {
        #region Class Delegates

        /// <summary>
        /// Delegate for the AfterNameChanged event.
        /// </summary>
        public delegate void AfterNameChangedHandler( ObjectBase sender, EventArgs e );

        /// <summary>
        /// Delegate for the BeforeItemModified event.
        /// </summary>
        public delegate void BeforeItemModifiedHandler( ObjectBase sender, BeforeItemAffectedEventArgs e );

        /// <summary>
        /// Delegate for the BeforeNameChanged event.
        /// </summary>
        public delegate void BeforeNameChangedHandler( ObjectBase sender, BeforeNameChangedEventArgs e );

        /// <summary>
        /// Delegate for the DisplayNameChanged event.
        /// </summary>
        public delegate void DisplayNameChangedHandler( ObjectBase sender, EventArgs e );

        /// <summary>
        /// Delegate for the DynamicItemsRemoved event.
        /// </summary>
        public delegate void DynamicItemsRemovedHandler( ObjectBase sender, EventArgs e );

        /// <summary>
        /// Delegate for the ItemAdded event.
        /// </summary>
        public delegate void ItemAddedHandler( ObjectBase sender, ItemAffectedEventArgs e );

        /// <summary>
        /// Delegate for the ItemModified event.
        /// </summary>
        public delegate void ItemModifiedHandler( ObjectBase sender, ItemAffectedEventArgs e );

        /// <summary>
        /// Delegate for the ItemRemoved event.
        /// </summary>
        public delegate void ItemRemovedHandler( ObjectBase sender, ItemAffectedEventArgs e );

        /// <summary>
        /// Delegate for the MergeItemsCollision event.
        /// </summary>
        public delegate void MergeItemsCollisionDetectedHandler( ObjectBase sender, MergeItemsCollisionDetectedEventArgs e );
        
        /// <summary>
        /// Delegate for the ModifiedChanged event.
        /// </summary>
        public delegate void ModifiedChangedHandler( ObjectBase sender, EventArgs e );

        /// <summary>
        /// Delegate for the ModifyObjectBase event.
        /// </summary>
        public delegate void ModifyObjectBaseHandler( ModifyObjectBaseEventArgs e );

        /// <summary>
        /// Delegate for the ParentChanged event.
        /// </summary>
        public delegate void ParentChangedHandler( ObjectBase sender, EventArgs e );

        /// <summary>
        /// Delegate for the StateChanged event.
        /// </summary>
        public delegate void StateChangedHandler( ObjectBase sender, EventArgs e );

        #endregion // Class Delegates

        #region Class Events

        /// <summary>
        /// Event fired after the Name property has been changed.
        /// </summary>
        [field: NonSerialized]
        public event AfterNameChangedHandler AfterNameChanged;

        /// <summary>
        /// Event fired before an item in the Items collection has been modified.
        /// </summary>
        [field: NonSerialized]
        public event BeforeItemModifiedHandler BeforeItemModified;

        /// <summary>
        /// Event fired before the Name property has been changed.
        /// </summary>
        [field: NonSerialized]
        public event BeforeNameChangedHandler BeforeNameChanged;
        
        /// <summary>
        /// Event fired after the DisplayName property has been changed.
        /// </summary>
        [field: NonSerialized]
        public event DisplayNameChangedHandler DisplayNameChanged;

        /// <summary>
        /// Event fired after the dynamically generated items have been removed.
        /// </summary>
        [field: NonSerialized]
        public event DynamicItemsRemovedHandler DynamicItemsRemoved;

        /// <summary>
        /// Event fired after an item has been added to the Items collection.
        /// </summary>
        [field: NonSerialized]
        public event ItemAddedHandler ItemAdded;

        /// <summary>
        /// Event fired after an item in the Items collection has been modified.
        /// </summary>
        [field: NonSerialized]
        public event ItemModifiedHandler ItemModified;

        /// <summary>
        /// Event fired after an item has been removed from the Items collection.
        /// </summary>
        [field: NonSerialized]
        public event ItemRemovedHandler ItemRemoved;

        /// <summary>
        /// Event fired while merging items and a name or item collision is detected.
        /// </summary>
        [field: NonSerialized]
        public event MergeItemsCollisionDetectedHandler MergeItemsCollisionDetected;

        /// <summary>
        /// Event fired after the Modified property has been changed.
        /// </summary>
        [field: NonSerialized]
        public event ModifiedChangedHandler ModifiedChanged;

        /// <summary>
        /// Event fired when calling the OnModifyObjectBase() method.
        /// </summary>
        [field: NonSerialized]
        public static event ModifyObjectBaseHandler ModifyObjectBase;

        /// <summary>
        /// Event fired after the Parent property has been changed.
        /// </summary>
        [field: NonSerialized]
        public event ParentChangedHandler ParentChanged;

        /// <summary>
        /// Event fired after the State property has been changed.
        /// </summary>
        [field: NonSerialized]
        public event StateChangedHandler StateChanged;

        #endregion // Class Events

        #region Class Fields

        /// <summary>
        /// Indicates whether the Items collection is encrypted.
        /// </summary>
        private bool areItemsEncrypted;

        /// <summary>
        /// Indicates whether the dynamically generated items are loaded
        /// </summary>
        [NonSerialized]
        private bool dynamicItemsLoaded;

        /// <summary>
        /// Indiciates the encrypted items when in that state.
        /// </summary>
        private ProtectedObject encryptedItems;

        /// <summary>
        /// Indicates a unique global identifier for the object.
        /// </summary>
        private Guid key = Guid.NewGuid();

        /// <summary>
        /// Indicates the name of the object.
        /// </summary>
        private string name = string.Empty;
        
        /// <summary>
        /// The collection of items below this object.
        /// </summary>
        private ObjectBaseCollection items;

        /// <summary>
        /// Indicates whether any of the properties of the object have been modified since it
        /// was last saved to the repository.
        /// </summary>
        [NonSerialized]
        private bool modified;

        /// <summary>
        /// Indicates a generic state, usually used for UI purposes.
        /// </summary>
        [NonSerialized]
        private string state = string.Empty;

        #endregion // Class Fields

        #region Class Constructors

        /// <summary>
        /// A new instance of the <see cref="ObjectBase"/> class.
        /// </summary>
        public ObjectBase()
        {
            this.items = new ObjectBaseCollection();
            // Parenting the collection to this object is what lets children added later report to
            // it.
            this.items.SetParent( this );
        }

        /// <summary>
        /// A new instance of the <see cref="ObjectBase"/> class.
        /// </summary>
        /// <param name="info">Indicates the serialization information.</param>
        /// <param name="context">Indicates the streaming context for the serialization operation.</param>
        protected ObjectBase( SerializationInfo info, StreamingContext context )
        {
            // Field initializers have already run, so a key that is present here replaces the
            // fresh Guid from the initializer.
            this.name = SerializableHelper.GetString( info, "ObjectBase+name", "ObjectBase+a" );
            this.areItemsEncrypted = SerializableHelper.GetBoolean( info, "ObjectBase+areItemsEncrypted", "ObjectBase+b" );
            this.encryptedItems = ( ProtectedObject ) SerializableHelper.GetValue( info, typeof( ProtectedObject ), "ObjectBase+encryptedItems", "ObjectBase+c" );
            this.items = ( ObjectBaseCollection ) SerializableHelper.GetValue( info, typeof( ObjectBaseCollection ), "ObjectBase+items", "ObjectBase+e" );
            this.key = ( Guid ) SerializableHelper.GetValue( info, typeof( Guid ), "ObjectBase+key", "ObjectBase+f" );
        }

        /// <summary>
        /// Destructor.
        /// </summary>
        ~ObjectBase()
        {
            this.Dispose( false );
        }

        #endregion // Class Constructors

        #region Class Properties

        /// <summary>
        /// Indicates all characters that are considered invalid when naming objects in the sql repository.
        /// </summary>
        [
        Browsable( false ),
        XmlIgnore,
        ]
        public static string InvalidCharacters
        {
            // This is a display string with the characters separated by spaces. A space is not
            // itself invalid; validation uses InvalidCharactersTestChars.
            get;
        } = "\\ / : * ? \" < > |";

        /// <summary>
        /// Indicates the name used when displaying the object.
        /// </summary>
        [
        Description( "Indicates the name used when displaying the object." ),
        MergableProperty( false ),
        ParenthesizePropertyName( true ),
        ]
        public virtual string Name
        {
            get
            {
                return this.name;
            }
            set
            {
                // A null name is treated as empty, and surrounding white space never becomes part
                // of a name.
                string newName = value ?? string.Empty;

                newName = newName.Trim();

                if( this.AllowRename && newName != this.name )
                {
                    // Handlers receive the validation result of the proposed name and may cancel
                    // or replace NewName. A replacement is not trimmed.
                    var e = new BeforeNameChangedEventArgs( this.name, newName, this.ValidateName( newName ) );

                    this.OnBeforeNameChanged( e );

                    // NewName is validated again because a handler may have changed it. An invalid
                    // name is dropped silently, with no exception.
                    if( !e.Cancel && ValidateResult.Valid == this.ValidateName( e.NewName ) )
                    {
                        this.name = e.NewName;
                        // Events fire before Modified is set and before the repository call, so
                        // handlers see Modified still at its old value. While Initializing, the
                        // events and the repository operation are skipped, but the validation
                        // still applies.
                        this.OnAfterNameChanged();
                        this.Modified = true;
                        this.ExecuteRepositoryOperation( RepositoryOperation.InsertUpdate );
                    }
                }
            }
        }

        /// <summary>
        /// Indicates whether or not the ValidChildTypes of the object should
        /// also include types that are derived from the specified type.
        /// </summary>
        [
        Browsable( false ),
        XmlIgnore,
        ]
        public virtual bool AllowDerivedChildTypes
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Indicates whether or not two objects of the same type are allowed to exist together as child items of another object.
        /// </summary>
        [
        Browsable( false ),
        XmlIgnore,
        ]
        public virtual bool AllowDuplicateItems
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Indicates whether or not duplicate names are allowed.
        /// </summary>
        [
        Browsable( false ),
        XmlIgnore,
        ]
        public virtual bool AllowDuplicateNames
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Indicates whether the object is allowed to contain invalid characters in its name.
        /// </summary>
        [
        Browsable( false ),
        XmlIgnore,
        ]
        public virtual bool AllowInvalidCharacters
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Indicates whether object renaming is allowed.
        /// </summary>
        [
        Browsable( false ),
        XmlIgnore,
        ]
        public virtual bool AllowRename
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Indicates whether or not the derived object contains dynamically populated children.
        /// </summary>
        [
        Browsable( false ),
        XmlIgnore,
        ]
        public virtual bool ContainsDynamicItems
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Indicates whether or not the object or any child objects have been modified since they were last loaded or saved.
        /// </summary>
        [
        Browsable( false ),
        XmlIgnore,
        ]
        public virtual bool DescendantsModified
        {
            get
            {
                if( !this.Modified )
                {
                    // Any modified object in the subtree makes this true. The setter pushes the
                    // value to every descendant, and each one raises ItemModified up the chain.
                    return this.Items.Cast<ObjectBase>().Any( o => o.DescendantsModified );
                }

                return true;
            }
            set
            {
                this.Modified = value;

                foreach( ObjectBase item in this.Items )
                {
                    item.DescendantsModified = value;
                }
            }
        }

        /// <summary>
        /// Indicates the display name.
        /// </summary>
        [
        Browsable( false ),
        XmlIgnore,
        ]
        public virtual string DisplayName
        {
            get
            {
                if( !this.Modified )
                {
                    return this.Name;
                }

                return this.Name + " *";
            }
        }

        /// <summary>
        /// Indicates whether the dynamically generated items are loaded or not.
        /// </summary>
        [
        Browsable( false ),
        XmlIgnore,
        ]
        public virtual bool DynamicItemsLoaded
        {
            get
            {
                return this.dynamicItemsLoaded;
            }
            set
            {
                this.dynamicItemsLoaded = value;
                // Setting this to true also ends the loading state. Setting it to false leaves
                // DynamicItemsLoading as it is.
                if( this.dynamicItemsLoaded )
                {
                    this.DynamicItemsLoading = false;
                }
            }
        }

        /// <summary>
        /// Indicates whether the dynamically generated items are loaded or loading.
        /// </summary>
        [
        Browsable( false ),
        XmlIgnore,
        ]
        public virtual bool DynamicItemsLoading
        {
            get;
            set;
        }

        /// <summary>
        /// Indicates whether the object has been disposed.
        /// </summary>
        [
        Browsable( false ),
        XmlIgnore,
        ]
        public virtual bool IsDisposed
        {
            get;
            protected set;
        }

        /// <summary>
        /// Indicates whether the object is considered to be a dynamically genertaed children item.
        /// </summary>
        [
        Browsable( false ),
        XmlIgnore,
        ]
        public virtual bool IsDynamicItem
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// The collection of child items contained by this object.
        /// </summary>
        [Browsable( false )]
        public virtual ObjectBaseCollection Items
        {
            get
            {
                return this.items;
            }
            set
            {
                // Assignment is vetoable through BeforeItemModified. The old collection is
                // detached from this object, and null becomes an empty collection, so Items is
                // never null afterwards.
                if( value != this.items && this.OnBeforeItemModified() )
                {
                    if( null != this.items )
                    {
                        this.items.SetParent( null ); 
                    }
                    
                    this.items = value ?? new ObjectBaseCollection();
                    this.items.SetParent( this );
                    this.Modified = true;
                }
            }
        }

        /// <summary>
        /// Indicates whether the object has been modified since it was last loaded or saved.
        /// </summary>
        [
        Browsable( false ),
        Category( "Debug" ),
        XmlIgnore,
        ]
        public virtual bool Modified
        {
            get
            {
                return this.modified;
            }
            set
            {
                if( value != this.modified )
                {
                    this.modified = value;
                    this.OnModifiedChanged();
                }
                // ItemModified is raised on every assignment, even when the value is unchanged.
                // Only ModifiedChanged depends on an actual change.
                this.OnItemModified();
            }
        }

        /// <summary>
        /// Indicates the path (relative to the root) for the object.
        /// </summary>
        [
        Browsable( false ),
        Category( "Debug" ),
        ]
        public virtual string Path
        {
            get
            {
                // A parent with an empty path, such as a root, adds no leading separator. For
                // example, a parent at "Root\Db" and the entry "T" give "Root\Db\T".
                if( null != this.Parent && 0 != this.Parent.Path.Length )
                {
                    return string.Format( "{0}\\{1}", this.Parent.Path, this.PathEntry );
                }
                
                return this.PathEntry;
            }
        }

        /// <summary>
        /// Indicates the display path (relative to the root) for the object.
        /// </summary>
        [
        Browsable( false ),
        Category( "Debug" ),
        ]
        public virtual string PathDisplay
        {
            get
            {
                if( null != this.Parent && 0 != this.Parent.PathDisplay.Length )
                {
                    return string.Format( "{0}\\{1}", this.Parent.PathDisplay, this.PathEntryDisplay );
                }
                
                return this.PathEntryDisplay;
            }
        }

        /// <summary>
        /// Indicates the string representing the relative path entry.
        /// </summary>
        [Browsable( false )]
        public virtual string PathEntry
        {
            get
            {
                // See if we need to surround the path with '{' and '}' curly brackets.
                // We need to do this if the Name has a path separator character within it.
                if( -1 == this.Name.IndexOf( '\\' ) )
                {
                    return this.Name;
                }

                return "{" + this.Name + "}";
            }
        }

        /// <summary>
        /// Indicates the string representing the relative path entry.
        /// </summary>
        [Browsable( false )]
        public virtual string PathEntryDisplay
        {
            get
            {
                // See if we need to surround the path with '{' and '}' curly brackets.
                // We need to do this if the Name has a path separator character within it.
                if( -1 == this.DisplayName.IndexOf( '\\' ) )
                {
                    return this.DisplayName;
                }

                return "{" + this.DisplayName + "}";
            }
        }

        /// <summary>
        /// Indicates the connection to use when accessing a repository.
        /// </summary>
        [
        Browsable( false ),
        XmlIgnore,
        ]
        public virtual SqlConnection RepositoryConnection
        {
            get
            {
                // The connection is taken from the nearest ancestor that supplies one. A
                // parentless object gets null.
                if( null == this.Parent ) return null;

                return this.Parent.RepositoryConnection;
            }
        }

        /// <summary>
        /// Indicates a hint saying that the items should be encrypted.
        /// </summary>
        [
        Browsable( false ),
        XmlIgnore,
        ]
        public virtual bool ShouldEncryptItems
        {
            get;
            set;
        }

        /// <summary>
        /// Indicates whether or not the items should be merged with those of another object.
        /// </summary>
        [
        Browsable( false ),
        XmlIgnore,
        ]
        public virtual bool ShouldMergeItems
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Indicates a generic state, usually used for UI purposes.
        /// </summary>
        [
        Browsable( false ),
        XmlIgnore,
        ]
        public virtual string State
        {
            get
            {
                if( !string.IsNullOrEmpty( this.state ) )
                {
                    return this.state;
                }

                // Null or empty reads back as "normal". Setting the value does not raise
                // StateChanged.
                return "normal";
            }
            set
            {
                this.state = value;
            }
        }

        /// <summary>
        /// Indicates whether this ObjectBase type is considered to be a top-level repository object,
        /// or, stated another way, whether it is allowed to exists at the root Repository.Items collection.
        /// </summary>
        [
        Browsable( false ),
        XmlIgnore,
        ]
        protected virtual bool IsTopLevelRepositoryObject
        {
            get
            {
                return false;
            }
        }

        #endregion // Class Properties

        #region Class Properties Explicitly Hidden From Type Descriptor

        /// <summary>
        /// Indicates whether the Items collection is encrypted.
        /// </summary>
        [Browsable( false )]
        public bool AreItemsEncrypted
        {
            get
            {
                return this.areItemsEncrypted;
            }
            set
            {
                if( value != this.areItemsEncrypted && this.OnBeforeItemModified() )
                {
                    this.areItemsEncrypted = value;
                    this.Modified = true;
                }
            }
        }

        /// <summary>
        /// Indiciates the encrypted items when in that state.
        /// </summary>
        [Browsable( false )]
        public ProtectedObject EncryptedItems
        {
            get
            {
                return this.encryptedItems;
            }
            set
            {
                if( value != this.encryptedItems && this.OnBeforeItemModified() )
                {
                    this.encryptedItems = value;
                    this.Modified = true;
                }
            }
        }

        /// <summary>
        /// Indicates the index of the object within its parent's Items collection.
        /// </summary>
        [
        Browsable( false ),
        XmlIgnore,
        ]
        public int Index
        {
            get
            {
                if( null != this.Parent )
                {
                    // This is -1 when there is no parent.
                    return this.Parent.Items.IndexOf( this );
                }
                return -1;
            }
        }

        /// <summary>
        /// Indicates a unique global identifer for the object.
        /// </summary>
        [
        Browsable( false ),
        Category( "Debug"),
        ]
        public Guid Key
        {
            get
            {
                return this.key;
            }
            set
            {
                // The change is vetoable, but unlike the other setters it does not mark the object
                // modified.
                if( this.OnBeforeItemModified() )
                {
                    this.key = value;
                }
            }
        }

        /// <summary>
        /// Indicates the ObjectBase instance that should be considered this object's parent.
        /// </summary>
        [
        Browsable( false ),
        XmlIgnore,
        ]
        public ObjectBase Parent
        {
            get;
            private set;
        }

        /// <summary>
        /// Indicates a unique identifier assigned to an object while it is still being loaded from the repository.
        /// </summary>
        [
        Browsable( false ),
        Category( "Debug" ),
        XmlIgnore,
        ]
        public int RepositoryID
        {
            get;
            set;
        } = -1;

        /// <summary>
        /// Property available for storing code specific user data.
        /// </summary>
        [
        Browsable( false ),
        XmlIgnore,
        ]
        public object Tag
        {
            get;
            set;
        }

        /// <summary>
        /// Indicates what action should be taken for item collisions when merging items.
        /// </summary>
        [
        Browsable( false ),
        XmlIgnore,
        ]
        public CollisionSolution ItemCollisionSolution
        {
            get;
            set;
        }

        /// <summary>
        /// Indicates whether the object is being initialized.
        /// </summary>
        [
        Browsable( false ),
        XmlIgnore,
        ]
        public bool Initializing
        {
            get;
            set;
        }

        #endregion // Class Properties Explicitly Hide From Type Descriptor

        #region Class Operators

        /// <summary>
        /// Indicates whether two ObjectBase instances are equal.
        /// </summary>
        /// <param name="lhs">Indicates the instance on the left-hand side of the binary operator.</param>
        /// <param name="rhs">Indicates the instance on the right-hand side of the binary operator.</param>
        /// <returns>True if the objects are equal; false otherwise.</returns>
        public static bool operator ==( ObjectBase lhs, ObjectBase rhs )
        {
            // The casts to object avoid recursing into this operator for the null checks.
            if( ( object ) lhs == null && ( object ) rhs == null ) return true;
            if( ( object ) lhs == null || ( object ) rhs == null ) return false;

            return lhs.Equals( rhs );
        }

        /// <summary>
        /// Indicates whether two ObjectBase instances are not equal.
        /// </summary>
        /// <param name="lhs">Indicates the instance on the left-hand side of the binary operator.</param>
        /// <param name="rhs">Indicates the instance on the right-hand side of the binary operator.</param>
        /// <returns>True if the object are not equal; false otherwise.</returns>
        public static bool operator !=( ObjectBase lhs, ObjectBase rhs )
        {
            return !( lhs == rhs );
        }

        #endregion // Class Operators

        #region Class Variables

        /// <summary>
        /// Indicates the log4net instance to use for logging.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger( MethodBase.GetCurrentMethod().DeclaringType );

        /// <summary>
        /// The lock is per instance, so loads on different objects do not block one another.
        /// </summary>
        private readonly object loadDynamicItemsLock = new object();

        /// <summary>
        /// Indicates a cache of characters considered unavailable for naming by the sql composite repository.
        /// </summary>
        private static readonly char[] InvalidCharactersTestChars =
        {
            '\\', '/', ':', '*', '?', '"', '<', '>', '|',
        };

        /// <summary>
        /// Indicates the test string of characters considered unavailable for naming by the sql composite repository.
        /// </summary>
        private const string InvalidCharactersTestString = "\\/:*?\"<>|";

        /// <summary>
        /// Group 1 captures a braced entry and group 2 a plain one, and group 0 includes one
        /// trailing separator. For example, "{a\b}\c" gives group 1 "a\b" and group 0 "{a\b}\";
        /// "x\y" gives group 2 "x" and group 0 "x\". A braced name ends at the first '}'.
        /// </summary>
        private static readonly Regex RegExPathItem = new Regex( "^(?:{(.+?)}\\\\?|([^\\\\]+)\\\\?)" );

        #endregion // Class Variables

        #region Class Methods Protected Static

        protected internal static void OnModifyObjectBase( ModifyObjectBaseEventArgs e )
        {
            if( null != ModifyObjectBase )
            {
                // This is a static event shared by all instances. Handlers stay referenced until
                // they are removed.
                ModifyObjectBase( e );
            }
        }

        /// <summary>
        /// Decrypts the specified object using the given pasword.
        /// </summary>
        /// <param name="obj">Indicates the protected object to decrypt.</param>
        /// <param name="password">Indicates the password used to unlock the object.</param>
        /// <returns>The decrypted object.</returns>
        protected static object DecryptObject( ProtectedObject obj, string password )
        {
            // The result is null when no access token matches the password or Unlock fails.
            // Exceptions are logged and rethrown unchanged.
            object o = null;

            try
            {
                AccessToken accessToken = obj.FindAccessToken( password );

                if( null != accessToken )
                {
                    if( obj.Unlock( accessToken ) )
                    {
                        o = obj.ObjectToProtect;
                    }
                }
            }
            catch( Exception ex )
            {
                Lawg.Error( Log, ex );
                throw;
            }

            return o;
        }

        #endregion // Class Methods Protected Static

        #region Class Methods Public Static

        /// <summary>
        /// Indicates the path entry (relative to the given ancestor) for the given object.
        /// </summary>
        /// <param name="obj">Indicates the object</param>
        /// <param name="relativeObj">Indicates the object to use as the relative ancestor.</param>
        /// <returns>The relative object path.</returns>
        public static string GetRelativePath( ObjectBase obj, ObjectBase relativeObj )
        {
            if( null == obj ) throw new ArgumentNullException( "obj" );
            if( null == relativeObj ) throw new ArgumentNullException( "relativeObj" );

            string scratchPath = obj.Path;
            string relativePath = relativeObj.Path;

            if( scratchPath == relativePath )
            {
                scratchPath = string.Empty;
            }
            else if( scratchPath.Length > relativePath.Length )
            {
                // For example, "A\B\C" relative to "A" gives "B\C", skipping the separator after
                // the prefix. When the object is not below relativeObj, its full path is returned
                // unchanged. Identical paths give an empty string.
                if( 0 != relativePath.Length && '\\' == scratchPath[relativePath.Length] && scratchPath.Substring( 0, relativePath.Length ) == relativePath )
                {
                    scratchPath = scratchPath.Substring( relativePath.Length + 1 );
                }
            }

            return scratchPath;
        }

        /// <summary>
        /// Indicates the display path entry (relative to the given ancestor) for the given object.
        /// </summary>
        /// <param name="obj">Indicates the object</param>
        /// <param name="relativeObj">Indicates the object to use as the relative ancestor.</param>
        /// <returns>The relative object display path.</returns>
        public static string GetRelativePathDisplay( ObjectBase obj, ObjectBase relativeObj )
        {
            if( null == obj ) throw new ArgumentNullException( "obj" );
            if( null == relativeObj ) throw new ArgumentNullException( "relativeObj" );

            string scratchPath = obj.PathDisplay;
            string relativePath = relativeObj.PathDisplay;

            if( scratchPath == relativePath )
            {
                scratchPath = string.Empty;
            }
            else if( scratchPath.Length > relativePath.Length )
            {
                // This works the same as GetRelativePath, but on display paths, so a modified
                // ancestor's " *" is part of the prefix being compared.
                if( 0 != relativePath.Length && '\\' == scratchPath[relativePath.Length] && scratchPath.Substring( 0, relativePath.Length ) == relativePath )
                {
                    scratchPath = scratchPath.Substring( relativePath.Length + 1 );
                }
            }

            return scratchPath;
        }
        
        /// <summary>
        /// Replaces invalid characters in the given name with the given replacement character.
        /// </summary>
        /// <param name="name">Indicates the name to process.</param>
        /// <returns>The name having replaced all invalid characters with the specified replacement character.</returns>
        public static string ReplaceInvalidCharacters( string name )
        {
            return ReplaceInvalidCharacters( name, '_' );
        }
        
        /// <summary>
        /// Replaces invalid characters in the given name with the given replacement character.
        /// </summary>
        /// <param name="name">Indicates the name to process.</param>
        /// <param name="replaceChar">Indicates the replacement character.</param>
        /// <returns>The name having replaced all invalid characters with the specified replacement character.</returns>
        public static string ReplaceInvalidCharacters( string name, char replaceChar )
        {
            if( string.IsNullOrEmpty( name ) ) return name;

            StringBuilder buffer = new StringBuilder( name.Length );

            foreach( char c in name )
            {
                // Each invalid character becomes one replacement character, so the length is
                // unchanged. For example, "a/b:c" becomes "a_b_c". A null or empty name is
                // returned as it is.
                buffer.Append( -1 == InvalidCharactersTestString.IndexOf( c ) ? c : replaceChar );
            }

            return buffer.ToString();
        }

        #endregion // Class Methods Public Static

        #region Class Methods Protected Virtual

        /// <summary>
        /// Called to create an instance of the ObjectBase derived type.
        /// </summary>
        /// <returns>The new instance of the ObjectBase derived type created.</returns>
        protected virtual ObjectBase CreateInstance()
        {
            // This needs a public parameterless constructor on the runtime type, or Activator
            // throws. Derived types without one must override it.
            return ( ObjectBase ) Activator.CreateInstance( this.GetType() );
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">Indicates whether the method is being called from Dispose.
        /// If disposing equals true, the method was called from Dispose, in which case
        /// managed resources should be released in addition to unmanaged resources..
        /// If disposing equals false, the method was called by the runtime from inside the
        /// destructor, in which case unmanaged resources should be released (so that managed
        /// resources often have already been automatically finalized).</param>
        /// <remakrs>See http://msdn2.microsoft.com/en-us/library/system.idisposable.dispose.aspx.</remakrs>
        protected virtual void Dispose( bool disposing )
        {
            // This object is being cleaned up by you explicitly calling 
            // Dispose(). This is the prefered way of dealing with IDisposable
            // objects. You should sprinkle calls to Dispose() liberally throughout
            // your code for objects you are finished with.

            if( disposing )
            {
                // Children are disposed recursively, but only on an explicit Dispose or Close. On
                // the finalizer path other objects may already be finalized, so they are not
                // touched.
                this.IsDisposed = true;

                foreach( ObjectBase item in this.Items )
                {
                    if( null != item )
                    {
                        item.Dispose();
                    }
                }
            }

            // Since Dispose calls GC.SuppressFinalize, only unmanaged resources, that
            // is, those that are being called from the finalizer, should be released in this
            // call of Dispose(). Managed resources should also be released at this point, but only
            // from the call to Dispose by the user.

            GC.SuppressFinalize( this );
        }
        
        /// <summary>
        /// Called internally to create a hash table of item names indexed on name.
        /// </summary>
        /// <returns>An IDictionary interface to a hash table containing with item names as the keys.</returns>
        protected virtual System.Collections.Generic.IDictionary<string, object> GetNameHash()
        {
            // Keys compare ignoring case under the current culture. When names repeat, the first
            // is kept. Only the keys are used; the values are always null.
            System.Collections.Generic.Dictionary<string, object> nameHash = new System.Collections.Generic.Dictionary<string, object>( this.Items.Count, StringComparer.CurrentCultureIgnoreCase );

            foreach( ObjectBase item in this.Items )
            {
                // most justification that we don't need to check for duplicate names on insert here is that we're doing the same thing in Parent.Items.OnInsertComplete()
                if( !nameHash.ContainsKey( item.Name ) )
                {
                    nameHash.Add( item.Name, null );
                }
            }

            return nameHash;
        }

        protected virtual bool InternalExecuteRepositoryOperation(SqlConnection conn, RepositoryOperation operation)
        {
            return true;
        }

        /// <summary>
        /// Called internally to load dynamically generated items.
        /// </summary>
        protected virtual void InternalLoadDynamicItems()
        {
        }

        /// <summary>
        /// Called internally to merge an item into this item.
        /// </summary>
        /// <param name="item">Indicates the item to merge.</param>
        /// <param name="removeItem">Inidcates whether or not to remove the source item.</param>
        /// <param name="index">Indicates the index of the item in the collection for relative insertion.</param>
        protected virtual void InternalMergeItem( ObjectBase item, ref CollisionSolution collisionSolution, bool removeItem, ref int index, MergeItemsCollisionDetectedHandler mergeItemsCollisionDetected )
        {
            // Merge rule: only the exact types in GetValidChildTypes() pass here.
            // AllowDerivedChildTypes is not consulted, unlike in ValidateAsChild. A null array
            // admits any type.
            System.Type[] validChildTypes = this.GetValidChildTypes();

            if( null != item )
            {
                if( null == validChildTypes || item.GetType().IsAnyOf( validChildTypes ) )
                {
                    // The parent receives a deep clone, not the source item. The clone keeps the
                    // fresh Guid it got at construction, because preserveKeys is false. Collision
                    // checks below still compare the source item's Key.
                    ObjectBase newItem = item.Clone( true ) as ObjectBase;
                    ObjectBaseCollection oldItems = null;
                    CollisionType collisionType = CollisionType.Item;
                    // A duplicate-item collision is looked for first. A name collision is only
                    // checked when no duplicate item exists, so collisionType reports the stronger
                    // of the two.
                    ObjectBase existingItem = this.FindDuplicateItem( item );

                    if( null == existingItem )
                    {
                        collisionType = CollisionType.Name;
                        existingItem = this.FindItem( item.Name );
                    }

                    // If its a name collision then we need to present the constraint error unless OverwriteAll should be used.
                    CollisionSolution correctedCollisionSolution = collisionSolution;

                    // Renaming cannot resolve an item collision, because the two items cannot
                    // coexist under any name. Rename is therefore turned into None, so the handler
                    // gets asked instead.
                    if( CollisionType.Item == collisionType )
                    {
                        if( CollisionSolution.Rename == correctedCollisionSolution )
                        {
                            correctedCollisionSolution = CollisionSolution.None;
                        }
                    }

                    // Note the appropriate action in the item.
                    item.ItemCollisionSolution = correctedCollisionSolution;

                    if( null != existingItem )
                    {
                        // We found an existing item that has a duplicate item or name -- so figure out what we should do.
                        if( existingItem.Key != item.Key )
                        {
                            // Because the keys do not match the items cannot be considered the same item, so we really have a collision and we must determine its resolution.
                            if( CollisionSolution.None == correctedCollisionSolution && null != mergeItemsCollisionDetected )
                            {
                                // We don't know what action to take for this item, so we notify MergeCollisionDetected delegate to solicit additional input.
                                MergeItemsCollisionDetectedEventArgs e = new MergeItemsCollisionDetectedEventArgs( item, existingItem, collisionType );

                                // The handler's answer replaces the caller's choice for this item
                                // only. It reaches the caller through collisionSolution only when
                                // it is Cancel or OverwriteAll.
                                mergeItemsCollisionDetected( this, e );

                                correctedCollisionSolution = e.CollisionSolution;
                                item.ItemCollisionSolution = correctedCollisionSolution;
                            }

                            // With None and no handler, none of the branches below apply, and
                            // execution goes straight on to insert the clone.
                            if( CollisionSolution.Cancel == correctedCollisionSolution )
                            {
                                // Return to the caller signaling that the merge action should be cancelled.
                                collisionSolution = correctedCollisionSolution;
                                item.ItemCollisionSolution = correctedCollisionSolution;
                                return; // bail

                            }
                            else if( CollisionSolution.Skip == correctedCollisionSolution )
                            {
                                // Inform the caller that the item will not be merged.
                                item.ItemCollisionSolution = correctedCollisionSolution;
                                // Skip is not written back, so the next item's collision is
                                // resolved from the caller's original choice.
                                return;
                            }
                            else if( CollisionSolution.Rename == correctedCollisionSolution )
                            {
                                // We want to rename the new item, so find a unique name for it.
                                newItem.Name = newItem.GetUniqueCopyOfName( this );
                                // The source item's Tag carries the generated name, so the caller
                                // can find out what the merged copy ended up being called.
                                item.Tag = newItem.Name;
                                item.ItemCollisionSolution = correctedCollisionSolution;
                            }
                            else if( CollisionSolution.Overwrite == correctedCollisionSolution || CollisionSolution.OverwriteAll == correctedCollisionSolution )
                            {
                                if( CollisionSolution.OverwriteAll == correctedCollisionSolution )
                                {
                                    // Return to the caller signaling that we want to automatically overwrite all subsequent conflicts.
                                    collisionSolution = correctedCollisionSolution;
                                }

                                if( newItem.ShouldMergeItems )
                                {
                                    // The clone takes over the existing item's children, and its
                                    // own children are kept in oldItems. They are merged back into
                                    // it after insertion, so the children of both sides survive
                                    // the overwrite.
                                    oldItems = newItem.Items;
                                    newItem.Items = existingItem.Items;
                                }

                                // Removing an item that sits before the insertion point shifts
                                // that point left by one. For example, with index 5 and the
                                // existing item at 2, the clone must go to 4.
                                if( index > this.Items.IndexOf( existingItem ) )
                                {
                                    index--;
                                }

                                existingItem.Remove();
                                item.ItemCollisionSolution = correctedCollisionSolution;
                            }
                        }
                        else if( removeItem )
                        {
                            // This branch is a move within the same parent. The source is marked
                            // Skip even though it may still be repositioned below.
                            item.ItemCollisionSolution = CollisionSolution.Skip;

                            int sourceIndex = this.Items.IndexOf( item );

                            // The item is already at the target slot, so nothing is moved. The
                            // index advances past it so the next merged item lands after it.
                            if( index == sourceIndex )
                            {
                                index++;
                                return;
                            }

                            // The source is removed before the clone is inserted, so a target
                            // after it moves left by one. For example, moving from 1 to 4 inserts
                            // at 3.
                            if( index > sourceIndex ) index--;

                            item.Remove();
                        }
                        else
                        {
                            // This branch is a copy within the same parent. The clone keeps its
                            // own new key but would clash on the name, so it gets a "Copy of"
                            // name.
                            newItem.Name = newItem.GetUniqueCopyOfName( this );
                            item.Tag = newItem.Name;
                        }
                    }

                    // An index of -1, or one past the end, appends the clone.
                    if( index < 0 || index >= this.Items.Count )
                    {
                        this.Items.Add( newItem );

                        // When the index is -1 it stays -1, so every later item in the same merge
                        // is appended as well.
                        if( index > 0 ) index++;
                    }
                    else
                    {
                        this.Items.Insert( index, newItem );
                        // Advancing the index keeps the source order. For example, merging A and B
                        // at index 3 places A at 3 and B at 4.
                        index++;
                    }

                    if( removeItem )
                    {
                        // The source goes only after its clone is in place. Remove does nothing
                        // when the item has already left its parent's collection, as in the move
                        // branch above.
                        item.Remove();
                    }

                    if( null != oldItems )
                    {
                        // The clone's original children are appended after the inherited ones.
                        // They share collisionSolution and the handler, so an OverwriteAll chosen
                        // below carries on to later items at this level.
                        int oldIndex = -1; // add/merge at the end
                        newItem.InternalMergeItems( oldItems, ref collisionSolution, removeItem, ref oldIndex, mergeItemsCollisionDetected );
                    }
                }
            }
        }

        /// <summary>
        /// Called internally to merge a collection of items.
        /// </summary>
        /// <param name="items">Indicates the collection whose items should be merged.</param>
        /// <param name="collisionSolution">Returns the discovered collision solution.</param>
        /// <param name="removeItem">Inidcates whether or not to remove source items.</param>
        /// <param name="index">Indicates the index of the item in the collection for relative insertion.</param>
        protected virtual void InternalMergeItems( ObjectBaseCollection items, ref CollisionSolution collisionSolution, bool removeItem, ref int index, MergeItemsCollisionDetectedHandler mergeItemsCollisionDetected )
        {
            if( null != items )
            {
                foreach( ObjectBase item in items )
                {
                    this.InternalMergeItem( item, ref collisionSolution, removeItem, ref index, mergeItemsCollisionDetected );
                }
            }
        }

        /// <summary>
        /// Called to remove dynamically generated child objects.
        /// </summary>
        /// <param name="checkLoading">Indiciates whether to check the DynamicItemsLoading property.
        /// If this property is true, then dynamic item removal will be aborted unless an object
        /// needs to be loaded repeatedly.</param>
        protected virtual void RemoveDynamicItems( bool checkLoading, bool resetLoaded )
        {
            // There is nothing to remove until a load has completed at least once.
            if( !this.DynamicItemsLoaded )
            {
                return;
            }

            // With checkLoading, a removal requested while a load is in progress is skipped, so a
            // load's own results are not torn down.
            if( !checkLoading || !this.DynamicItemsLoading )
            {
                if( resetLoaded )
                {
                    this.DynamicItemsLoaded = false;
                }

                bool removedItems = false;

                // The loop runs backwards so RemoveAt does not shift the positions of entries not
                // yet visited. Each dynamic item is disposed before it leaves the collection.
                for( int i = this.Items.Count - 1; 0 <= i; i-- )
                {
                    if( this.Items[i].IsDynamicItem )
                    {
                        this.Items[i].Dispose();
                        this.Items.RemoveAt( i );
                        removedItems = true;
                    }
                }

                // DynamicItemsRemoved is raised once per call, and only when at least one item was
                // removed.
                if( removedItems )
                {
                    this.OnDynamicItemsRemoved();
                }
            }
        }

        public virtual void OnDeserialization( object sender )
        {
            // Modified is not serialized and is reset here. The setter is bypassed, so no events
            // fire during deserialization.
            this.modified = false;

            if( null != this.Items )
            {
                foreach( ObjectBase item in this.Items )
                {
                    // Parent is not serialized, so each child's back-reference is restored here.
                    // SetParent validates, so a child that fails ValidateAsChild makes this throw.
                    item.SetParent( this );
                }
            }
        }

        /// <summary>
        /// Raises the AfterNameChanged event.
        /// </summary>
        protected virtual void OnAfterNameChanged()
        {
            if( !this.Initializing )
            {
                if( null != this.AfterNameChanged )
                {
                    this.AfterNameChanged( this, EventArgs.Empty );
                }

                // DisplayName is derived from Name, so a rename also raises DisplayNameChanged.
                this.OnDisplayNameChanged();
            }
        }

        /// <summary>
        /// Raises the BeforeNameChanged event.
        /// </summary>
        /// <param name="e">Indicates the arguments to pass with the event.</param>
        protected virtual void OnBeforeNameChanged( BeforeNameChangedEventArgs e )
        {
            if( !this.Initializing )
            {
                if( null != this.BeforeNameChanged )
                {
                    this.BeforeNameChanged( this, e );
                }
            }
        }

        /// <summary>
        /// Raises the DisplayNameChanged event.
        /// </summary>
        protected virtual void OnDisplayNameChanged()
        {
            this.OnDisplayNameChanged( false );
        }

        /// <summary>
        /// Raises the DisplayNamd event.
        /// </summary>
        /// <param name="propagateToChildren">Indicates whether to raise the event for the child items as well.</param>
        protected virtual void OnDisplayNameChanged( bool propagateToChildren )
        {
            if( !this.Initializing )
            {
                if( null != this.DisplayNameChanged )
                {
                    this.DisplayNameChanged( this, EventArgs.Empty );
                }

                // Descendants build PathDisplay from their ancestors' DisplayName, so their
                // display paths change too.
                if( propagateToChildren )
                {
                    foreach( ObjectBase item in this.Items )
                    {
                        item.OnDisplayNameChanged( true );
                    }
                }
            }
        }

        /// <summary>
        /// Raises the ItemAdded event.
        /// </summary>
        /// <param name="e">Indicates the arguments to pass with the event.</param>
        protected virtual void OnItemAdded( ItemAffectedEventArgs e )
        {
            if( !this.Initializing )
            {
                if( null != this.ItemAdded )
                {
                    this.ItemAdded( this, e );
                }

                if( null != this.Parent )
                {
                    if( ItemAffectedType.This == e.AffectedType ) e.AffectedType = ItemAffectedType.Item;
                    else if( ItemAffectedType.Item == e.AffectedType ) e.AffectedType = ItemAffectedType.Descendant;

                    this.Parent.OnItemAdded( e );
                }
            }
        }

        /// <summary>
        /// Raises the MergeItemsCollisionDetected event.
        /// </summary>
        /// <param name="e">Indicates the arguments to pass with the event.</param>
        protected virtual void OnMergeItemsCollisionDetected( MergeItemsCollisionDetectedEventArgs e )
        {
            if( !this.Initializing )
            {
                if( null != this.MergeItemsCollisionDetected )
                {
                    this.MergeItemsCollisionDetected( this, e );
                }
            }
        }

        /// <summary>
        /// Raises the ModifiedChanged event.
        /// </summary>
        protected virtual void OnModifiedChanged()
        {
            if( !this.Initializing )
            {
                if( null != this.ModifiedChanged )
                {
                    this.ModifiedChanged( this, EventArgs.Empty );
                }

                // DisplayName appends " *" while Modified is set, so every Modified change also
                // changes the display name.
                this.OnDisplayNameChanged();
            }
        }

        /// <summary>
        /// Raises the ParentChanged event.
        /// </summary>
        protected virtual void OnParentChanged()
        {
            if( !this.Initializing )
            {
                if( null != this.ParentChanged )
                {
                    this.ParentChanged( this, EventArgs.Empty );
                }
            }
        }

        /// <summary>
        /// Raises the StateChanged event.
        /// </summary>
        protected virtual void OnStateChanged()
        {
            if( !this.Initializing )
            {
                if( null != this.StateChanged )
                {
                    this.StateChanged( this, EventArgs.Empty );
                }
            }
        }

        public virtual void GetObjectData( SerializationInfo info, StreamingContext context )
        {
            // These key names must match the first key name passed for each field in the
            // deserialization constructor.
            info.AddValue( "ObjectBase+name", this.name );
            info.AddValue( "ObjectBase+areItemsEncrypted", this.areItemsEncrypted );
            info.AddValue( "ObjectBase+encryptedItems", this.encryptedItems );
            info.AddValue( "ObjectBase+items", this.items );
            info.AddValue( "ObjectBase+key", this.key );
        }

        #endregion // Class Methods Protected Virtual

        #region Class Methods Protected

        /// <summary>
        /// Decrypts the item collection.
        /// </summary>
        /// <param name="password">Indicates the password to use when decrypting the items.</param>
        protected void DecryptItems( string password )
        {
            if( !this.ShouldEncryptItems )
            {
                foreach( ObjectBase item in this.Items )
                {
                    item.Decrypt( password );
                }
            }
            else if( this.AreItemsEncrypted )
            {
                object decryptedObject = DecryptObject( this.EncryptedItems, password );

                // A wrong password yields null from DecryptObject, which is not a collection, so
                // the object stays encrypted and nothing changes.
                if( decryptedObject is ObjectBaseCollection )
                {
                    // The order matters: the plain children are restored first, then the encrypted
                    // payload is dropped, then the flag is cleared. Each step is vetoable on its
                    // own.
                    this.Items = decryptedObject as ObjectBaseCollection;
                    this.EncryptedItems = null;
                    this.AreItemsEncrypted = false;
                }
            }
        }

        /// <summary>
        /// Encrypts the item collection.
        /// </summary>
        /// <param name="encryptionType">Indicates the type of encryption to use.</param>
        /// <param name="password">Indicates the password to use when encrypting the items.</param>
        protected void EncryptItems( EncryptionType encryptionType, string password )
        {
            // An object that does not encrypt its own collection passes the request down, so each
            // child applies its own rule.
            if( !this.ShouldEncryptItems )
            {
                foreach( ObjectBase item in this.Items )
                {
                    item.Encrypt( encryptionType, password );
                }
            }
            else if( !this.AreItemsEncrypted )
            {
                this.EncryptedItems = this.EncryptObject( this.Items, encryptionType, password );
                // Assigning null swaps in an empty collection, so the plain children no longer
                // hang off this object once they are encrypted.
                this.Items = null;
                this.AreItemsEncrypted = true;
            }
        }

        protected ProtectedObject EncryptObject( object obj, EncryptionType encryptionType, string password )
        {
            // This overload uses a single access token built from the given type and password.
            return this.EncryptObject( obj, new AccessTokenCollection() {
                new AccessToken( encryptionType, password, string.Empty ),
            } );
        }

        protected ProtectedObject EncryptObject( object obj, AccessTokenCollection accessTokens )
        {
            ProtectedObject protectedObject;

            try
            {
                protectedObject = new ProtectedObject( obj );
                
                foreach( AccessToken accessToken in accessTokens )
                {
                    // Cloned tokens keep the protected object from sharing token instances with
                    // the caller's collection. Lock runs only after all tokens are added.
                    protectedObject.AccessTokens.Add( accessToken.Clone() as AccessToken );
                }
                
                protectedObject.Lock();
            }
            catch( Exception ex )
            {
                Lawg.Error( Log, ex );
                throw;
            }

            return protectedObject;
        }

        /// <summary>
        /// Called to remove dynamically generated child objects.
        /// </summary>
        /// <param name="checkLoading">Indiciates whether to check the DynamicItemsLoading property.
        /// If this property is true, then dynamic item removal will be aborted unless an object
        /// needs to be loaded repeatedly.</param>
        protected void RemoveDynamicItems( bool checkLoading )
        {
            this.RemoveDynamicItems( checkLoading, true );
        }
        
        protected void ResetRepositoryID()
        {
            this.RepositoryID = -1;

            foreach( ObjectBase item in this.Items )
            {
                item.ResetRepositoryID();
            }
        }

        #endregion // Class Methods Protected

        #region Class Methods Public

        /// <summary>
        /// Called to determine whether an object is equal to another.
        /// </summary>
        /// <param name="obj">Indicates the object to compare.</param>
        /// <returns>True if equal; false otherwise.</returns>
        public override bool Equals( object obj )
        {
            try
            {
                ObjectBase objectBase;

                // Equality needs the same key, name and child count, plus children equal pairwise
                // in order, compared recursively through ==. Any exception during the comparison
                // yields false.
                return null != ( objectBase = obj as ObjectBase ) &&
                    this.Items.Count == objectBase.Items.Count &&
                    this.Key == objectBase.Key &&
                    this.Name == objectBase.Name &&
                    ( 0 == this.Items.Count || !this.Items.Cast<ObjectBase>().Where( ( t, i ) => t != objectBase.Items[i] ).Any() );
            }
            catch( Exception ) {}

            return false;
        }

        /// <summary>
        /// Serves as a hash function for a particular ObjectBase instance.
        /// </summary>
        /// <returns>A hash code for the ObjectBase.</returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Free up resources allocated by the object.
        /// </summary>
        public void Close()
        {
            this.Dispose( true );
        }

        /// <summary>
        /// Free up resources allocated by the object.
        /// </summary>
        public void Dispose()
        {
            this.Dispose( true );
        }

        /// <summary>
        /// Called to clone the object.
        /// </summary>
        /// <param name="deep">Indicates whether or not to clone child objects as well.</param>
        /// <param name="preserveKeys">Preserve child object keys.</param>
        /// <returns>A new clone of the object.</returns>
        public virtual object Clone( bool deep = false, bool preserveKeys = false )
        {
            ObjectBase objectBase = this.CreateInstance();
            objectBase.InitializeFrom( this, deep, preserveKeys );

            return objectBase;
        }

        /// <summary>
        /// Releases the hounds!  Er, I mean decrypts the object with the given password.
        /// </summary>
        /// <param name="password">Indicates the password to use when decrypting the object.</param>
        public virtual void Decrypt( string password )
        {
            this.DecryptItems( password );
        }

        /// <summary>
        /// Encrypts the object using the given encryption type and password.
        /// </summary>
        /// <param name="encryptionType">Indicates the type of encryption to use.</param>
        /// <param name="password">Indicates the password to use when encrypting the object.</param>
        public virtual void Encrypt( EncryptionType encryptionType, string password )
        {
            this.EncryptItems( encryptionType, password );
        }

        public bool ExecuteRepositoryOperation( RepositoryOperation operation )
        {
            return this.ExecuteRepositoryOperation( null, operation );
        }

        public bool ExecuteRepositoryOperation( SqlConnection conn, RepositoryOperation operation )
        {
            return this.ExecuteRepositoryOperation( conn, operation, true );
        }

        public bool ExecuteRepositoryOperation( SqlConnection conn, RepositoryOperation operation, bool closeConnection )
        {
            bool operationFailed = false;

            // While Initializing, nothing runs and false is returned.
            if( !this.Initializing )
            {
                try
                {
                    // A connection obtained from RepositoryConnection is always disposed
                    // afterwards, whatever closeConnection says. A caller-supplied one is disposed
                    // only when closeConnection is true.
                    if( null == conn )
                    {
                        conn = this.RepositoryConnection;
                        closeConnection = true;
                    }

                    if( null != conn )
                    {
                        // The result is whatever InternalExecuteRepositoryOperation returns. The
                        // base version returns true.
                        operationFailed = this.InternalExecuteRepositoryOperation( conn, operation );
                    }
                }
                finally
                {
                    if( null != conn && closeConnection )
                    {
                        conn.Dispose();
                    }
                }
            }

            return operationFailed;
        }

        /// <summary>
        /// Searches the ancestors of the object for one of the specified type.
        /// </summary>
        /// <param name="type">Indicates the type of the ancestor.</param>
        /// <returns>The ancestor if found; null otherwise.</returns>
        public virtual ObjectBase FindAncestor( System.Type type )
        {
            for( ObjectBase ancestor = this.Parent; null != ancestor; ancestor = ancestor.Parent )
            {
                // Only the exact type matches here; derived types are ignored.
                if( ancestor.GetType() == type )
                {
                    return ancestor;
                }
            }

            return null;
        }

        /// <summary>
        /// Searches the ancestors of the object for one of the specified type.
        /// </summary>
        /// <returns>The ancestor if found; null otherwise.</returns>
        public virtual T FindAncestor<T>() where T : ObjectBase
        {
            return this.FindAncestor<T>( false );
        }

        /// <summary>
        /// Searches the ancestors of the object for one of the specified type.
        /// </summary>
        /// <param name="includeDerivedTypes">Indicates whether types derived from the specified type match as well.</param>
        /// <returns>The ancestor if found; null otherwise.</returns>
        public virtual T FindAncestor<T>( bool includeDerivedTypes ) where T : ObjectBase
        {
            for( ObjectBase ancestor = this.Parent; null != ancestor; ancestor = ancestor.Parent )
            {
                if( ( !includeDerivedTypes && ancestor.GetType() == typeof( T ) ) || ( includeDerivedTypes && ancestor is T ) )
                {
                    return ancestor as T;
                }
            }

            return null;
        }

        /// <summary>
        /// Searches the object's collection of child items for an item the given item is considered a duplicate of.
        /// </summary>
        /// <param name="item">Indicates the item to evaluate.</param>
        /// <returns>The duplicate item if found; null otherwise.</returns>
        public virtual ObjectBase FindDuplicateItem( ObjectBase item )
        {
            return this.Items.Cast<ObjectBase>().FirstOrDefault( item.IsDuplicateItem );
        }

        /// <summary>
        /// Searches the object's collection of child items for an object having the specified name.
        /// </summary>
        /// <param name="name">Indicates the name to search for.</param>
        /// <returns>The object found that matches the name specified; null otherwise.</returns>
        public virtual ObjectBase FindItem( string name )
        {
            return this.Items.Cast<ObjectBase>().FirstOrDefault( i => string.Equals( name, i.Name, StringComparison.OrdinalIgnoreCase ) );
        }

        /// <summary>
        /// Searches the object's collection of child items for an object of the specified type.
        /// </summary>
        /// <param name="type">Indicates the type to search for.</param>
        /// <returns>The object found that matches the type specified; null otherwise.</returns>
        public virtual ObjectBase FindItem( System.Type type )
        {
            return this.Items.Cast<ObjectBase>().FirstOrDefault( i => type == i.GetType() );
        }

        /// <summary>
        /// Searches the object's collection of child items for an object of the specified type.
        /// </summary>
        /// <param name="searchDescendents">Indicates whether or not to search the descendent objects as well.</param>
        /// <param name="includeDerivedTypes">Indicates whether types derived from the specified type match as well.</param>
        /// <returns>The object found; null otherwise.</returns>
        public virtual T FindItem<T>( bool searchDescendents, bool includeDerivedTypes ) where T : ObjectBase
        {
            foreach( ObjectBase item in this.Items )
            {
                // The search is depth-first: each child is tested before its descendants, and then
                // before the next sibling.
                if( ( !includeDerivedTypes && item.GetType() == typeof( T ) ) || ( includeDerivedTypes && item is T ) )
                {
                    return item as T;
                }

                if( searchDescendents )
                {
                    T foundItem = item.FindItem<T>( true, includeDerivedTypes );

                    if( null != foundItem )
                    {
                        return foundItem;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Searches the object's collection of child items for the specified item instance.
        /// </summary>
        /// <param name="searchDecendents">Indiciates whether or not to search
        /// this objects descendent objects as well.</param>
        /// <returns>The child item instance if found; null otherwise.</returns>
        public T GetItemByRepositoryID<T>( int id, bool searchDecendents = false ) where T : ObjectBase
        {
            // A match needs both the ID and the type T. A child whose ID matches but whose type
            // differs is still searched into when searchDecendents is set.
            if( 0 != this.Items.Count )
            {
                foreach( ObjectBase item in this.Items )
                {
                    if( null != item )
                    {
                        if( id == item.RepositoryID && item is T )
                        {
                            return item as T;
                        }
                        else if( searchDecendents )
                        {
                            T foundItem = item.GetItemByRepositoryID<T>( id, true );

                            if( null != foundItem )
                            {
                                return foundItem;
                            }
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Searches the object's tree of child items for an object at the specified relative path.
        /// </summary>
        /// <param name="relativePath">Indicates the relative path to search for.</param>
        /// <returns>The object found that matches the path specified; null otherwise.</returns>
        public virtual ObjectBase GetItem( string relativePath )
        {
            // An empty path, or one consisting only of white space, resolves to this object.
            // Lookup is recursive, one entry per level, and names match ignoring case. The path
            // must not be null.
            relativePath = relativePath.Trim();

            if( 0 == relativePath.Length )
            {
                return this;
            }

            System.Text.RegularExpressions.Match match = RegExPathItem.Match( relativePath );

            if( match.Success && 2 == match.Groups.Count || 3 == match.Groups.Count )
            {
                // Group 0 covers the entry and its separator, so the remainder passed to the next
                // level starts with the next entry.
                System.Text.RegularExpressions.Group matchGroup = match.Groups[0];

                // The second match group is for paths with curly brackets while the third group is for paths without curly brackets.
                System.Text.RegularExpressions.Group nameGroup = match.Groups[1];

                // Group 1 is empty when the plain form matched, so the name comes from group 2
                // instead.
                if( nameGroup.ToString().Length == 0 && 3 == match.Groups.Count ) nameGroup = match.Groups[2];

                ObjectBase item = this.FindItem( nameGroup.ToString() );

                if( null != item )
                {
                    relativePath = relativePath.Substring( matchGroup.Index + matchGroup.Length );
                    return item.GetItem( relativePath );
                }
            }

            return null;
        }

        /// <summary>
        /// Gets an item index to use while merging items.
        /// </summary>
        /// <param name="item">Indicates the item to use when calculating the index.</param>
        /// <param name="below">Indicates whether to insert above or below the given item.</param>
        /// <returns>The merge index to use.</returns>
        public virtual int GetMergeIndex( ObjectBase item, bool below )
        {
            int index = -1;

            if( null != item )
            {
                index = this.Items.IndexOf( item );

                // -1 means append. When the sibling is not found, -1 is returned even when below
                // is requested.
                if( below && -1 != index ) index++;
            }

            return index;
        }
        
        /// <summary>
        /// Called to get the format to use when a generating a unique name for a new object.
        /// </summary>
        /// <returns>The format to use when generating a unique name.</returns>
        public virtual string GetNameFormat()
        {
            return "New Item {0}";
        }

        public virtual string GetUniqueName()
        {
            return this.GetUniqueName( this.Parent );
        }

        public virtual string GetUniqueName( ObjectBase parent )
        {
            System.Collections.Generic.IDictionary<string, object> nameHash = null;

            if( null != parent )
            {
                nameHash = parent.GetNameHash();
            }

            int index = 1;
            string newName;
            string format = this.GetNameFormat();

            do
            {
                // Numbering starts at 1 with the default format, for example "New Item 1", then
                // "New Item 2". With no parent the first candidate is returned.
                newName = string.Format( format, index++ );
            }
            while( null != nameHash && nameHash.ContainsKey( newName ) );

            return newName;
        }

        public virtual string GetUniqueName( ObjectBase parent, string name )
        {
            if( string.IsNullOrEmpty( name ) )
            {
                return this.GetUniqueName( parent );
            }

            System.Collections.Generic.IDictionary<string, object> nameHash = null;

            if( null != parent )
            {
                nameHash = parent.GetNameHash();
            }

            // A free name is returned as it is. A taken one gets a number starting at 2, for
            // example "Table 2", then "Table 3".
            if( null != nameHash && nameHash.ContainsKey( name ) )
            {
                int index = 2;
                string format = name + " {0}";

                do
                {
                    name = string.Format( format, index++ );
                }
                while( null != nameHash && nameHash.ContainsKey( name ) );
            }

            return name;
        }

        public virtual string GetUniqueCopyOfName()
        {
            return this.GetUniqueCopyOfName( this.Parent );
        }

        public virtual string GetUniqueCopyOfName( ObjectBase parent )
        {
            string sourceName = "Copy of " + this.Name;
            int index = 2;

            // This produces "Copy of X", then "Copy (2) of X", "Copy (3) of X", and so on. Only
            // DuplicateName keeps the loop going, so a name that is invalid for other reasons is
            // returned as it is.
            while( ValidateResult.DuplicateName == this.ValidateName( sourceName, parent ) )
            {
                sourceName = string.Format( "Copy ({0}) of {1}", index, this.Name );
                index++;
            }

            return sourceName;
        }
        
        /// <summary>
        /// Gets the available child types for the derived object.
        /// </summary>
        /// <returns>The valid child types.</returns>
        public virtual System.Type[] GetValidChildTypes()
        {
            return null;
        } 

        /// <summary>
        /// Called to object from the specified object.
        /// </summary>
        /// <param name="source">Indicates the source object to use when initializing the new object.</param>
        /// <param name="deep">Indicates whether or not to init child objects as well.</param>
        public void InitializeFrom( ObjectBase source, bool deep )
        {
            this.InitializeFrom( source, deep, false );
        }

        /// <summary>
        /// Called to iniitalize the object derived from the specified object.
        /// </summary>
        /// <param name="source">Indicates the source object to use when initializing the new object.</param>
        /// <param name="deep">Indicates whether or not to init child objects as well.</param>
        /// <param name="preserveKeys">Preserve child object keys.</param>
        public virtual void InitializeFrom( ObjectBase source, bool deep, bool preserveKeys )
        {
            // Initializing suppresses events, vetoes and repository calls during the copy. finally
            // always clears it, even if a child clone throws.
            this.Initializing = true;

            try
            {
                // The name goes through the setter, so a source name that fails ValidateName for
                // this object is not copied.
                this.Name = source.Name;
                this.AreItemsEncrypted = source.AreItemsEncrypted;
                this.EncryptedItems = source.EncryptedItems;
                this.ShouldEncryptItems = source.ShouldEncryptItems;
                this.ItemCollisionSolution = source.ItemCollisionSolution;
                this.Tag = source.Tag;

                // Children of an encrypted source live only in EncryptedItems, so Items is left
                // alone. Dynamic items are never copied, because they are regenerated by
                // LoadDynamicItems.
                if( !source.AreItemsEncrypted )
                {
                    this.Items.Clear();

                    foreach( ObjectBase item in source.Items )
                    {
                        if( !item.IsDynamicItem )
                        {
                            this.Items.Add( item.Clone( true, preserveKeys ) as ObjectBase );
                        }
                    }
                }

                // Without preserveKeys the copy keeps the new Guid from its field initializer, so
                // it is a distinct item for Key comparisons.
                if( preserveKeys )
                {
                    this.Key = source.Key;
                }
            }
            finally
            {
                this.Initializing = false;
            }
        }

        /// <summary>
        /// Called to determine if an item is a duplicate item (an item that could not co-exists with another given item).
        /// </summary>
        /// <param name="item">Indicates the item to evaluate.</param>
        /// <returns>True if the given item is considered to be a duplicate item; false otherwise.</returns>
        public virtual bool IsDuplicateItem( ObjectBase item )
        {
            return false;
        }

        public virtual bool IsRootPathEntry( string path )
        {
            path = path.Trim();

            // Skip blank paths.
            if( 0 == path.Length ) return false;

            // Extract the next path segment.
            Match match = RegExPathItem.Match( path );

            if( match.Success && match.Groups.Count > 0 )
            {
                // The matched entry keeps its braces, so it is compared with PathEntry, which adds
                // braces the same way. The comparison is case-sensitive, unlike FindItem.
                string entry = match.Groups[0].ToString();

                // Handle a trailing path separator by removing it from the path entry.
                if( 0 != entry.Length && '\\' == entry[entry.Length - 1] )
                {
                    entry = entry.Substring( 0, entry.Length - 1 );
                }

                if( entry == this.PathEntry ) return true;
            }

            return false;
        }

        /// <summary>
        /// Loads the dynamically generated items associated with the Sql object.
        /// </summary>
        public virtual void LoadDynamicItems()
        {
            // This unlocked fast path makes a concurrent caller return at once instead of waiting,
            // possibly before the items exist. The check is repeated under the lock.
            if( this.DynamicItemsLoading ) return;

            lock( this.loadDynamicItemsLock )
            {
                if( !this.DynamicItemsLoading )
                {
                    this.DynamicItemsLoading = true;

                    try
                    {
                        // checkLoading must be false here. DynamicItemsLoading was just set to
                        // true, and the check would otherwise abort the removal of the previous
                        // dynamic items.
                        this.RemoveDynamicItems( false );
                        this.InternalLoadDynamicItems();
                    }
                    finally
                    {
                        // This runs in finally, so DynamicItemsLoaded is set even if
                        // InternalLoadDynamicItems throws. Setting it also clears
                        // DynamicItemsLoading, so a failed load does not block later calls. A
                        // later call reloads from scratch.
                        this.DynamicItemsLoaded = true;
                    }
                }
            }
        }

        public virtual void MergeItem( ObjectBase o, ref CollisionSolution collisionSolution, bool removeItem, ref int index )
        {
            if( null != o )
            {
                this.InternalMergeItem( o, ref collisionSolution, removeItem, ref index, this.MergeItemsCollisionDetected );
            }
        }

        public virtual void MergeItems( ObjectBaseCollection items, ref CollisionSolution collisionSolution, bool removeItems )
        {
            this.MergeItems( items, ref collisionSolution, removeItems, null, false );
        }

        public virtual void MergeItems( ObjectBaseCollection items, ref CollisionSolution collisionSolution, bool removeItems, ObjectBase siblingItem, bool insertBelowSibling )
        {
            int index = this.GetMergeIndex( siblingItem, insertBelowSibling );

            this.InternalMergeItems( items, ref collisionSolution, removeItems, ref index, this.MergeItemsCollisionDetected );
        }

        public virtual void Remove()
        {
            if( null != this.Parent )
            {
                int itemIndex = this.Parent.Items.IndexOf( this );

                if( -1 != itemIndex )
                {
                    // We items not tied to the other collections so no need to assign null as we do
                    // with the sibling and parent properties.
                    this.Parent.Items.RemoveAt( itemIndex );
                }
            }
        }

        /// <summary>
        /// Called to remove dynamically generated child objects unless they are being loaded.
        /// </summary>
        public void RemoveDynamicItems()
        {
            // checkLoading is true here, so this does nothing while a load is in progress.
            this.RemoveDynamicItems( true, true );
        }

        /// <summary>
        /// Removes the first path segment from the given path.
        /// </summary>
        /// <param name="path">Indicates the path to process.</param>
        /// <returns>The path without its first segment.</returns>
        public string RemoveRootPathEntry( string path )
        {
            path = path.Trim();

            if( 0 == path.Length ) return string.Empty;

            Match match = RegExPathItem.Match( path );

            if( match.Success && match.Groups.Count > 0 )
            {
                Group matchGroup = match.Groups[0];

                // For example, "x\y\z" gives "y\z", and "x" gives an empty string.
                path = matchGroup.Index + matchGroup.Length < path.Length ? path.Substring( matchGroup.Index + matchGroup.Length ) : string.Empty;

                return path;
            }

            return string.Empty;
        }

        public virtual void Reset()
        {
        }

        /// <summary>
        /// Assigns the parent object.
        /// </summary>
        /// <param name="parent">Indicates the parent object.</param>
        public virtual void SetParent( ObjectBase parent )
        {
            // This uses the overloaded != and therefore Equals, so a different parent instance
            // with the same key, name and children counts as unchanged.
            if( parent != this.Parent )
            {
                ValidateResult vr = this.ValidateAsChild( parent );

                // Validation happens before the assignment, so a rejected parent leaves Parent
                // untouched. The ValidateResult name appears in the message.
                if( ValidateResult.Valid != vr )
                {
                    throw new ArgumentException( string.Format( "This object cannot be added as a child for the following reason: {0}.", vr ) );
                }

                this.Parent = parent;
                // ParentChanged is raised before any RepositoryID reset below, so handlers still
                // see the old IDs.
                this.OnParentChanged();

                if( null != this.Parent && !this.IsTopLevelRepositoryObject )
                {
                    // A RepositoryID of -1 means not associated with the repository. If this
                    // object moves under an unassociated parent, its whole subtree drops its IDs.
                    // Top-level objects are exempt.
                    if( -1 == this.Parent.RepositoryID && -1 != this.RepositoryID )
                    {
                        this.ResetRepositoryID(); // De-associate itself from the repository since the parent is no longer associated.
                    }
                }
            }
        }

        /// <summary>
        /// Called to check whether the object should be serialized.
        /// </summary>
        /// <returns>True if the object should be serialized; false otherwise.</returns>
        public virtual bool ShouldSerialize()
        {
            // Both must hold, so an object with an empty name is not serialized.
            return this.ShouldSerializeItems() && this.ShouldSerializeName();
        }

        public virtual bool ShouldSerializeItems()
        {
            return true;
        }

        public virtual bool ShouldSerializeName()
        {
            return 0 != this.Name.Length;
        }

        /// <summary>
        /// Called to validate the object into the specified parent object.
        /// </summary>
        /// <param name="parent">Indicates the object into which to validate the object.</param>
        /// <returns>Indicates a ValidateResult value representing the result of the validation.</returns>
        public virtual ValidateResult ValidateAsChild( ObjectBase parent )
        {
            ValidateResult result = ValidateResult.Valid;

            if( null != parent )
            {
                System.Type[] validChildTypes = parent.GetValidChildTypes();

                if( null != validChildTypes )
                {
                    if( !parent.AllowDerivedChildTypes )
                    {
                        if( !this.GetType().IsAnyOf( validChildTypes ) )
                        {
                            result = ValidateResult.InvalidChildType;
                        }
                    }
                    else if( !this.GetType().IsAnyOfOrDerivedFromAnyOf( validChildTypes ) )
                    {
                        result = ValidateResult.InvalidChildType;
                    }
                }

                // A duplicate-item failure overwrites an InvalidChildType result found above. The
                // reference test keeps an object already in this parent from clashing with itself.
                if( !this.AllowDuplicateItems && parent.Items.Cast<ObjectBase>().Any( item => ( this.IsDuplicateItem( item ) && ( object ) this != item ) ) )
                {
                    result = ValidateResult.DuplicateItem;
                }
            }

            // The name is only checked when type and duplicate checks passed. With a null parent,
            // only the empty-name and invalid-character rules apply.
            if( ValidateResult.Valid == result )
            {
                result = this.ValidateName( parent );
            }

            return result;
        }

        public virtual ValidateResult ValidateName( string name )
        {
            return this.ValidateName( name, this.Parent );
        }

        public virtual ValidateResult ValidateName( ObjectBase parent )
        {
            return this.ValidateName( this.Name, parent );
        }

        public virtual ValidateResult ValidateName( string name, ObjectBase parent )
        {
            // Check order is NoName, then InvalidCharacters, then DuplicateName, and the first
            // failure is returned. The name must not be null; the Name setter guarantees that.
            if( 0 == name.Length )
            {
                return ValidateResult.NoName;
            }

            if( !this.AllowInvalidCharacters )
            {
                if( -1 != name.IndexOfAny( InvalidCharactersTestChars ) )
                {
                    return ValidateResult.InvalidCharacters;
                }
            }

            if( null != parent && !parent.AllowDuplicateNames )
            {
                // FindItem compares names ignoring case. A child with this object's own Key is not
                // a duplicate, so renaming "Orders" to "ORDERS" is valid.
                ObjectBase childObj = parent.FindItem( name );

                if( null != childObj && childObj.Key != this.Key )
                {
                    return ValidateResult.DuplicateName;
                }
            }

            return ValidateResult.Valid;
        }

        /// <summary>
        /// Called prior to an item being modified by being added or remvoed from the Items collection to determine whether the modification should be honored.
        /// </summary>
        /// <returns>True if the object allows the modification; false otherwise</returns>
        public virtual bool OnBeforeItemModified()
        {
            if( !this.Initializing )
            {
                BeforeItemAffectedEventArgs e = new BeforeItemAffectedEventArgs( this, ItemAffectedType.This );
                this.OnBeforeItemModified( e );

                // Vetoes are only consulted outside initialization. While Initializing, every
                // modification is allowed.
                return !e.Cancel;
            }
            return true;
        }

        public virtual void OnItemAdded()
        {
            if( !this.Initializing ) this.OnItemAdded( new ItemAffectedEventArgs( this, ItemAffectedType.This ) );
        }

        public virtual void OnItemModified()
        {
            if( !this.Initializing ) this.OnItemModified( new ItemAffectedEventArgs( this, ItemAffectedType.This ) );
        }

        public virtual void OnItemRemoved()
        {
            if( !this.Initializing ) this.OnItemRemoved( new ItemAffectedEventArgs( this, ItemAffectedType.This ) );
        }

        public virtual void OnItemRemoved( ObjectBase item )
        {
            if( !this.Initializing ) this.OnItemRemoved( new ItemAffectedEventArgs( item, ItemAffectedType.Item ) );
        }

        /// <summary>
        /// Raises the BeforeItemModified event.
        /// </summary>
        /// <param name="e">Indicates a BeforeItemAffectedEventArgs instance being passed with the event.</param>
        protected internal virtual void OnBeforeItemModified( BeforeItemAffectedEventArgs e )
        {
            if( !this.Initializing )
            {
                if( null != this.BeforeItemModified )
                {
                    this.BeforeItemModified( this, e );
                }

                // The same mapping of AffectedType applies here as for ItemModified. Because the
                // args object is shared, a Cancel set by any handler, at this level or an
                // ancestor, reaches the caller.
                if( null != this.Parent )
                {
                    if( ItemAffectedType.This == e.AffectedType ) e.AffectedType = ItemAffectedType.Item;
                    else if( ItemAffectedType.Item == e.AffectedType ) e.AffectedType = ItemAffectedType.Descendant;

                    this.Parent.OnBeforeItemModified( e );
                }
            }
        }

        protected internal virtual void OnDynamicItemsRemoved()
        {
            if( !this.Initializing )
            {
                if( null != this.DynamicItemsRemoved )
                {
                    this.DynamicItemsRemoved( this, EventArgs.Empty );
                }
            }
        }

        /// <summary>
        /// Raises the ItemModified event.
        /// </summary>
        /// <param name="e">Indicates a ItemAffectedEventArgs instance being passed with the event.</param>
        protected internal virtual void OnItemModified( ItemAffectedEventArgs e )
        {
            if( !this.Initializing )
            {
                var handler = this.ItemModified;

                if( null != handler )
                {
                    // Each subscriber is invoked separately. One whose target implements
                    // ISynchronizeInvoke, such as a Windows Forms control, is called on its own
                    // thread through Invoke, which blocks until that handler returns.
                    foreach( ItemModifiedHandler method in handler.GetInvocationList() )
                    {
                        var m = method.Target as System.ComponentModel.ISynchronizeInvoke;

                        if( null != m && m.InvokeRequired )
                        {
                            m.Invoke( method, new object[] { this, e } );
                        }
                        else
                        {
                            method( this, e );
                        }
                    }
                }

                // The same args object travels up the parent chain. Unspecified becomes Item one
                // level up, and Item becomes Descendant. Any other value, including This, is
                // passed on unchanged.
                if( null != this.Parent )
                {
                    if( ItemAffectedType.This == e.AffectedType ) e.AffectedType = ItemAffectedType.Item;
                    else if( ItemAffectedType.Item == e.AffectedType ) e.AffectedType = ItemAffectedType.Descendant;

                    this.Parent.OnItemModified( e );
                }
            }
        }

        /// <summary>
        /// Raises the ItemRemoved event.
        /// </summary>
        /// <param name="e">Indicates a ItemAffectedEventArgs instance being passed with the event.</param>
        protected internal virtual void OnItemRemoved( ItemAffectedEventArgs e )
        {
            if( !this.Initializing )
            {
                if( null != this.ItemRemoved )
                {
                    this.ItemRemoved( this, e );
                }

                if( null != this.Parent )
                {
                    if( ItemAffectedType.This == e.AffectedType ) e.AffectedType = ItemAffectedType.Item;
                    else if( ItemAffectedType.Item == e.AffectedType ) e.AffectedType = ItemAffectedType.Descendant;

                    this.Parent.OnItemRemoved( e );
                }
            }
        }

        #endregion // Class Methods Public
    }
}
