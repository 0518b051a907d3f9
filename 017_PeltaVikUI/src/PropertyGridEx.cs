/*
 * Extends the WinForms property grid with a right-click menu built on an Infragistics toolbars
 * manager, and uses reflection into the grid's non-public view to read and write the label column
 * ratio and the scroll offset. Turning ShowContextMenu on creates the manager, the fixed Reset and
 * Description tools and a popup tool; turning it off detaches and drops them. Each time the popup
 * opens, the dropdown handler recomputes the Reset caption and enabled state from the selected row
 * and picks the matching entries from CustomTools. It raises BeforeCustomToolDisplayed for each
 * match, then swaps the previous custom entries in the menu for the new ones. Clicks go to reset,
 * to help-pane toggling, or to CustomToolClicked, and the nested CustomToolCollection is a typed
 * growable list with synchronized and read-only wrappers.
 */
#region Using Directives

using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading;
using System.Windows.Forms;

using Infragistics.Win.UltraWinToolbars;
using PeltaVik.UI.UltraToolbarExs;

#endregion

namespace PeltaVik.UI
{
    /// <summary>
    /// Derives from PropertyGrid, so SelectedGridItem, HelpVisible, ResetSelectedProperty and
    /// Refresh used below are the base grid's own members.
    /// </summary>
    public class PropertyGridEx
        : PropertyGrid
    {
        #region Static Fields

        /// <summary>
        /// The three built-in keys share the ten-character prefix nonCustom., which
        /// IsFromCustomTool tests to tell them apart from custom tools. A custom tool whose key
        /// also starts with that prefix would not be removed by RemoveCustomTools, and clicking it
        /// would not raise CustomToolClicked.
        /// </summary>
        private static readonly string descriptionButtonKey = "nonCustom.Description";
        private static readonly string popupToolKey = "nonCustom.Popup";
        private static readonly string resetButtonKey = "nonCustom.Reset";
        #endregion Static Fields

        #region Fields

        /// <summary>
        /// When true, a selected category row shows Reset All, which resets every resettable child
        /// property. When false, Reset stays disabled on a category row and ResetSelectedGridItem
        /// does nothing for it.
        /// </summary>
        private bool allowResetAll;
        /// <summary>
        /// The built-in tools are created in SetupContextMenu and set back to null when the menu is
        /// turned off. The dropdown handler dereferences them without checks, which works because
        /// that handler is wired only to a manager created together with them.
        /// </summary>
        private StateButtonTool descriptionButton;
        private PopupMenuTool popupTool;
        private ButtonTool resetButton;
        /// <summary>
        /// Starts false, so no toolbars manager exists until ShowContextMenu is first set to true.
        /// </summary>
        private bool showContextMenu = false;
        /// <summary>
        /// Owns every menu tool. It is replaced by a fresh instance each time the menu is switched
        /// on.
        /// </summary>
        private UltraToolbarsManagerEx ultraToolbarsManager;
        #endregion Fields

        #region Properties
        /// <summary>
        /// Only stores the flag. The dropdown handler and ResetSelectedGridItem read it on every
        /// use, so a change takes effect at the next menu opening.
        /// </summary>
        public bool AllowResetAll
        {
            get
            {
                return this.allowResetAll;
            }
            set
            {
                if (value != this.allowResetAll)
                {
                    this.allowResetAll = value;
                }
            }
        } // AllowResetAll

        /// <summary>
        /// Hidden keeps the forms designer from writing this reflected value into generated
        /// initialization code.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public double LabelRatio
        {
            get
            {
                // This reaches PropertyGrid's non-public "gridView" field through reflection.
                // The field is looked up on PropertyGrid, whatever the runtime type is.
                Type type = typeof(PropertyGrid);
                // NonPublic is needed because the view field and its labelRatio field are private
                // members of the framework classes.
                BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
                FieldInfo fieldInfo = type.GetField("gridView", flags);
                object gridView;
                if (fieldInfo == null)
                {
                    // Mono's PropertyGrid keeps its view in property_grid_view, which holds the name column's share
                    // of the width (splitter_percent), the inverse of labelRatio.
                    gridView = type.GetField("property_grid_view", flags).GetValue(this);
                    // Example: with splitter_percent at 0.4, the Mono branch returns 1 / 0.4 =
                    // 2.5.
                    return 1 / (double)gridView.GetType().GetField("splitter_percent", flags).GetValue(gridView);
                }
                gridView = fieldInfo.GetValue(this);
                // labelRatio is looked up on the view object's runtime type, because it is
                // declared on the view class and not on PropertyGrid.
                type = gridView.GetType();
                fieldInfo = type.GetField("labelRatio", flags);
                Object value = fieldInfo.GetValue(gridView);
                return (double)value;
            }
            set
            {
                // Follows the same lookup as the getter, so both accessors pick the same branch on
                // a given runtime.
                Type type = typeof(PropertyGrid);
                BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
                FieldInfo fieldInfo = type.GetField("gridView", flags);
                object gridView;
                if (fieldInfo == null)
                {
                    gridView = type.GetField("property_grid_view", flags).GetValue(this);
                    // Stores the reciprocal, so setting 2.5 writes 0.4, and the getter then
                    // returns about 2.5 again.
                    gridView.GetType().GetField("splitter_percent", flags).SetValue(gridView, 1 / value);
                    return;
                }
                gridView = fieldInfo.GetValue(this);
                type = gridView.GetType();
                fieldInfo = type.GetField("labelRatio", flags);
                // On the .NET path the value is written directly into the view's labelRatio field.
                fieldInfo.SetValue(gridView, value);
            }
        } // LabelRatio

        /// <summary>
        /// The setter calls SetupContextMenu only when the value actually changes. Because the
        /// field starts false, the teardown branch can only run after a manager has been built, and
        /// setting true twice does not build a second manager.
        /// </summary>
        public bool ShowContextMenu
        {
            get
            {
                return this.showContextMenu;
            }
            set
            {
                // An unchanged value returns here without touching the menu.
                if (value != this.showContextMenu)
                {
                    this.showContextMenu = value;
                    this.SetupContextMenu();
                }
            }
        } // ShowContextMenu
        #endregion Properties

        #region Events

        /// <summary>
        /// field: NonSerialized targets the compiler-generated delegate field, so subscribers are
        /// not carried along when the grid's state is serialized.
        /// </summary>
        [field: NonSerialized]
        public event BeforeCustomToolDisplayedHandler BeforeCustomToolDisplayed;

        [field: NonSerialized]
        public event CustomToolClickedHandler CustomToolClicked;

        #endregion Events

        #region Event Handlers and Raisers

        // Event handler raisers
        protected virtual void OnBeforeCustomToolDisplayed(CustomToolEventArgs e)
        {
            // Called once per matching custom tool from the dropdown handler, before
            // UpdateContextMenu inserts the tools, so a subscriber can adjust a tool's properties
            // before it is shown.
            if (null != this.BeforeCustomToolDisplayed)
            {
                this.BeforeCustomToolDisplayed(this, e);

            }
        } // OnBeforeCustomToolDisplayed

        protected virtual void OnCustomToolClicked(CustomToolEventArgs e)
        {
            // Called from the click handler with the CustomTool recovered from the clicked tool's
            // Tag, which UpdateContextMenu set when inserting it.
            if (null != this.CustomToolClicked)
            {
                this.CustomToolClicked(this, e);
            }
        } // OnCustomToolClicked

        #endregion Event Handlers and Raisers

        #region Methods

        public void SetScrollOffset(int offset)
        {
            // Reaches the private gridView field, the same way as the .NET branch of LabelRatio,
            // and invokes the view's own SetScrollOffset with the given offset.
            Type type = typeof(PropertyGrid);
            BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            FieldInfo fieldInfo = type.GetField("gridView", flags);
            object gridView = fieldInfo.GetValue(this);
            type = gridView.GetType();
            // GetMethod without binding flags searches only public methods, so the view must
            // expose SetScrollOffset publicly.
            MethodInfo method = type.GetMethod("SetScrollOffset");
            method.Invoke(gridView, new object[] { offset });
        } // SetScrollOffset

        protected CustomToolCollection FindCustomTools(string name, Type type)
        {
            // The result is always a new collection, even when nothing matches, so callers can
            // enumerate it without a null check.
            CustomToolCollection tools = new CustomToolCollection();

            // A null property name returns the empty collection without looking at any registered
            // tool.
            if (null != name)
            {
                foreach (CustomTool customTool in this.CustomTools)
                {
                    // Null entries in CustomTools are skipped rather than matched.
                    if (null == customTool)
                    {
                        continue;
                    }

                    // A tool with neither Name nor Type matches every property. Otherwise it
                    // matches when its Name equals the property name, or when the selected
                    // object's type equals its Type or derives from it. Example: a tool with Type
                    // Control matches a Button's properties, because Button is a subclass of
                    // Control; a tool with Name Text matches any Text property.
                    if ((null == customTool.Name && null == customTool.Type)
                        || (name == customTool.Name || (null != customTool.Type && (type == customTool.Type || (null != type && type.IsSubclassOf(customTool.Type))))))
                    {
                        tools.Add(customTool);
                    }
                }
            }

            return tools;
        } // FindCustomTools

        protected bool IsFromCustomTool(ToolBase tool)
        {
            // Returns true when the key is shorter than ten characters or when its first ten
            // characters differ from the nonCustom. prefix, so every tool not built by
            // SetupContextMenu counts as custom.
            return null != tool && tool.Key.Length < 10 || "nonCustom." != tool.Key.Substring(0, 10);
        } // IsFromCustomTool

        protected void RemoveCustomTools()
        {
            if (null != this.ultraToolbarsManager)
            {
                // Iterates from the end so that removing an entry does not shift the indices of
                // entries not yet visited.
                for (int i = this.ultraToolbarsManager.Tools.Count - 1; i >= 0; i--)
                {
                    ToolBase tool = this.ultraToolbarsManager.Tools[i];

                    // The built-in Reset, Description and popup tools keep their prefixed keys, so
                    // only tools added by UpdateContextMenu are removed.
                    if (this.IsFromCustomTool(tool))
                    {
                        this.ultraToolbarsManager.Tools.Remove(tool);
                    }
                }
            }
        } // RemoveCustomTools

        protected void ResetSelectedGridItem()
        {
            GridItem selectedGridItem = this.SelectedGridItem;

            // A category row is reset child by child; any other selection, including none, goes to
            // the base grid's ResetSelectedProperty.
            if (null != selectedGridItem && GridItemType.Category == selectedGridItem.GridItemType)
            {
                if (this.AllowResetAll)
                {
                    foreach (GridItem gridItem in selectedGridItem.GridItems)
                    {
                        // Children without a property descriptor, or null entries, are skipped
                        // because there is nothing to reset on them.
                        if (null == gridItem?.PropertyDescriptor)
                        {
                            continue;
                        }

                        // Each child's owning object is looked up separately, and CanResetValue is
                        // checked first so properties that cannot be reset are left as they are.
                        object propGridObj = this.GetGridItemInstance(gridItem);
                        if (null != propGridObj && gridItem.PropertyDescriptor.CanResetValue(propGridObj))
                        {
                            gridItem.PropertyDescriptor.ResetValue(propGridObj);
                        }
                    }
                }

            }
            else
            {
                // Delegates to PropertyGrid's own reset of the selected property.
                this.ResetSelectedProperty();
            }
        } // ResetSelectedGridItem

        private object GetGridItemInstance(GridItem gridItem)
        {
            Type gridItemType = gridItem.GetType();

            // Looks for an Instance property on the grid item's runtime type, public or not,
            // because GridItem does not expose the object that owns a property.
            PropertyInfo pi = gridItemType.GetProperty("Instance", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);

            if (null == pi)
            {
                // A grid item type without that property yields null, and callers then skip
                // resetting it and the type matching.
                return null;
            }

            // The null binder, index and culture make this the same as a plain property read.
            return pi.GetValue(gridItem, BindingFlags.GetProperty, null, null, (CultureInfo)null);
        } // GetGridItemInstance

        private void SetupContextMenu()
        {
            if (this.ShowContextMenu)
            {
                // A new manager is built each time the menu is switched on, so no tools from an
                // earlier session carry over.
                this.ultraToolbarsManager = new PeltaVik.UI.UltraToolbarExs.UltraToolbarsManagerEx();
                // Both handlers are attached before any tool exists, so the first opening and
                // click are already routed.
                this.ultraToolbarsManager.BeforeToolDropdown += new BeforeToolDropdownEventHandler(ultraToolbarsManager_BeforeToolDropdown);
                this.ultraToolbarsManager.ToolClick += new ToolClickEventHandler(ultraToolbarsManager_ToolClick);

                this.resetButton = new ButtonTool(PropertyGridEx.resetButtonKey);
                this.resetButton.SharedProps.Caption = "Reset";
                // Tools must be registered in the manager's root Tools collection before the popup
                // can add instances of them by key.
                this.ultraToolbarsManager.Tools.Add(this.resetButton);

                this.descriptionButton = new StateButtonTool(PropertyGridEx.descriptionButtonKey);
                this.descriptionButton.SharedProps.Caption = "Description";
                // Shows the state button's check state as an image in the menu.
                this.descriptionButton.MenuDisplayStyle = StateButtonMenuDisplayStyle.DisplayToolImage;
                this.ultraToolbarsManager.Tools.Add(this.descriptionButton);

                this.popupTool = new PopupMenuTool(PropertyGridEx.popupToolKey);
                this.ultraToolbarsManager.Tools.Add(this.popupTool);

                // AddTool places an instance of the root tool, looked up by key, into the popup.
                this.popupTool.Tools.AddTool(PropertyGridEx.resetButtonKey);
                // IsFirstInGroup draws a separator above Reset and another above Description.
                // Custom tools inserted at index 0 therefore sit above the separator before Reset.
                this.popupTool.Tools[PropertyGridEx.resetButtonKey].InstanceProps.IsFirstInGroup = true;

                this.popupTool.Tools.AddTool(PropertyGridEx.descriptionButtonKey);
                this.popupTool.Tools[PropertyGridEx.descriptionButtonKey].InstanceProps.IsFirstInGroup = true;

                // The popup becomes the grid's context menu by key; the popup tool must already be
                // registered for this lookup.
                this.ultraToolbarsManager.SetContextMenuUltra(this, PropertyGridEx.popupToolKey);
            }
            else
            {
                // The context menu is detached before the manager reference is dropped, so
                // right-clicking no longer opens a menu from the discarded manager.
                this.ultraToolbarsManager.SetContextMenuUltra(this, null);
                this.ultraToolbarsManager = null;
                this.resetButton = null;
                this.descriptionButton = null;
                this.popupTool = null;
            }
        } // SetupContextMenu

        private void ultraToolbarsManager_BeforeToolDropdown(object sender, BeforeToolDropdownEventArgs e)
        {
            // Only the opening of the context popup is handled; other dropdowns are ignored.
            if (PropertyGridEx.popupToolKey == e.Tool.Key)
            {
                CustomToolCollection customTools = null;
                Type propGridObjType = null;
                // The same tool objects are reused across openings, so the caption and enabled
                // state are reset first; otherwise a Reset All caption or an enabled state from an
                // earlier selection would remain.
                this.resetButton.SharedProps.Caption = "Reset";
                this.resetButton.SharedProps.Enabled = false;
                // The check state is taken from HelpVisible on every opening, because the help
                // pane can be toggled outside this menu.
                this.descriptionButton.Checked = this.HelpVisible;
                GridItem selectedGridItem = this.SelectedGridItem;

                if (null != selectedGridItem)
                {
                    // A row with a property descriptor is a property row. Reset is enabled only
                    // when its owning object is found and the descriptor reports the value can be
                    // reset.
                    if (null != selectedGridItem.PropertyDescriptor)
                    {
                        object propGridObj = this.GetGridItemInstance(selectedGridItem);
                        if (null != propGridObj)
                        {
                            this.resetButton.SharedProps.Enabled = selectedGridItem.PropertyDescriptor.CanResetValue(propGridObj);
                            // propGridObjType stays null when no owning object is found, and
                            // FindCustomTools then matches only by name or by tools with neither
                            // Name nor Type.
                            propGridObjType = propGridObj.GetType();
                        }
                        customTools = this.FindCustomTools(selectedGridItem.PropertyDescriptor.Name, propGridObjType);
                    }
                    else if (GridItemType.Category == selectedGridItem.GridItemType && this.AllowResetAll)
                    {
                        // For a category with AllowResetAll, Reset is enabled as soon as one child
                        // can be reset; the break stops the scan at the first such child.
                        this.resetButton.SharedProps.Caption = "Reset All";
                        foreach (GridItem gridItem in selectedGridItem.GridItems)
                        {
                            if (null == gridItem?.PropertyDescriptor)
                            {
                                continue;
                            }

                            object propGridObj = this.GetGridItemInstance(gridItem);
                            if (null != propGridObj && gridItem.PropertyDescriptor.CanResetValue(propGridObj))
                            {
                                this.resetButton.SharedProps.Enabled = true;
                                break;
                            }
                        }
                    }
                }

                // customTools stays null when nothing is selected or the row is a category.
                // UpdateContextMenu is then not called, and the custom entries inserted by the
                // previous opening stay in the menu.
                if (null != customTools)
                {
                    foreach (CustomTool customTool in customTools)
                    {
                        // Subscribers are notified for each match before the tools are inserted,
                        // so changes they make are visible when the menu appears.
                        OnBeforeCustomToolDisplayed(new CustomToolEventArgs(customTool));
                    }
                    this.UpdateContextMenu(customTools);
                }
            }
        } // ultraToolbarsManager_BeforeToolDropdown

        /// <summary>
        /// The registered tools that FindCustomTools filters on each opening; additions take effect
        /// at the next opening.
        /// </summary>
        public CustomToolCollection CustomTools { get; set; } = new CustomToolCollection();

        private void ultraToolbarsManager_ToolClick(object sender, ToolClickEventArgs e)
        {
            // Clicking the popup tool itself needs no action.
            if (PropertyGridEx.popupToolKey == e.Tool.Key)
            {
                // nothing to do.
            }
            else if (PropertyGridEx.resetButtonKey == e.Tool.Key)
            {
                // After a reset, Refresh redraws the grid so the restored values appear.
                this.ResetSelectedGridItem();
                this.Refresh();
            }
            else if (PropertyGridEx.descriptionButtonKey == e.Tool.Key)
            {
                // The help pane is shown or hidden to match the Description button's Checked
                // state.
                this.HelpVisible = this.descriptionButton.Checked;
            }
            else if (this.IsFromCustomTool(e.Tool))
            {
                // The Tag links the menu tool back to its CustomTool. A tool without such a Tag
                // raises no event.
                if (e.Tool.SharedProps.Tag is CustomTool customTool)
                {
                    this.OnCustomToolClicked(new CustomToolEventArgs(customTool));
                }
            }
        } // ultraToolbarsManager_ToolClick

        private void UpdateContextMenu(CustomToolCollection tools)
        {
            // The previous custom entries are removed first, so only the tools matching the
            // current selection appear.
            this.RemoveCustomTools();

            if (null != tools)
            {
                // Tools are sorted by descending Order and each is inserted at index 0, which
                // leaves them in ascending Order in the menu. Example: Orders 1, 3, 2 sort to 3,
                // 2, 1; inserting 3, then 2, then 1 at the top gives 1, 2, 3, followed by Reset
                // and Description.
                tools.Sort(new CustomToolReverseComparer());
                foreach (CustomTool customTool in tools)
                {
                    // A tool whose key is already registered, such as a second CustomTool sharing
                    // a key, is skipped, so each key appears at most once.
                    if (!this.ultraToolbarsManager.Tools.Exists(customTool.Tool.Key))
                    {
                        // The Tag is what the click handler later reads to raise CustomToolClicked
                        // with this CustomTool.
                        customTool.Tool.SharedProps.Tag = customTool;
                        this.ultraToolbarsManager.Tools.Add(customTool.Tool);
                        this.popupTool.Tools.InsertTool(0, customTool.Tool.Key);
                    }
                }
            }
        } // UpdateContextMenu
        #endregion Methods

        #region Nested Types

        /// <summary>
        /// Pairs a toolbar tool with the matching rule used by FindCustomTools: a property Name, an
        /// object Type, both, or neither to match every property. Order sets the position among the
        /// custom entries.
        /// </summary>
        public class CustomTool
            : IComparable
        {
            #region Fields

            private ToolBase tool;
            #endregion Fields

            #region Properties

            /// <summary>
            /// Lower values appear higher in the menu, as traced in UpdateContextMenu.
            /// </summary>
            public int Order
            {
                get;
                set;
            } // Order

            public string Name
            {
                get;
                set;
            } // Name

            public ToolBase Tool
            {
                get
                {
                    return this.tool;
                }
                set
                {
                    // A null tool is rejected here; every constructor assigns Tool, so a
                    // CustomTool cannot be built without one.
                    this.tool = value ?? throw new ArgumentNullException("value", "Tool cannot be null.");
                }
            } // Tool

            public Type Type
            {
                get;
                set;
            } // Type
            #endregion Properties

            #region Constructors

            /// <summary>
            /// Every constructor chains to the four-argument one, with Order defaulting to 0 and
            /// the unused Name or Type left null.
            /// </summary>
            public CustomTool(ToolBase tool, string name)
                : this(tool, name, null, 0)
            {
            } // constructor

            public CustomTool(ToolBase tool, string name, int order)
                : this(tool, name, null, order)
            {
            } // constructor

            public CustomTool(ToolBase tool, Type type)
                : this(tool, null, type, 0)
            {
            } // constructor

            public CustomTool(ToolBase tool, Type type, int order)
                : this(tool, null, type, order)
            {
            } // constructor

            public CustomTool(ToolBase tool, string name, Type type)
                : this(tool, name, type, 0)
            {
            } // constructor

            public CustomTool(ToolBase tool, string name, Type type, int order)
            {
                // Assignment goes through the Tool setter, so a null tool throws during
                // construction.
                this.Order = order;
                this.Name = name;
                this.Tool = tool;
                this.Type = type;
            } // constructor
            #endregion Constructors

            #region Methods

            public int CompareTo(object obj)
            {
                // Returns the difference of the Orders: Order 3 against Order 1 gives 2, meaning
                // this tool sorts after. When obj is null or not a CustomTool, the nullable
                // subtraction yields null and the method returns 0, treating them as equal.
                int? preResult = this.Order - (obj as CustomTool)?.Order;
                int? result = preResult;

                return result ?? 0;
            } // CompareTo
            #endregion Methods
        } // CustomTool

        /// <summary>
        /// A typed, array-backed list of CustomTool. Items occupy slots 0 to m_count minus 1, and
        /// the array grows by doubling.
        /// </summary>
        [Serializable]
        public class CustomToolCollection : ICollection, IList, ICloneable
        {
            #region Constants

            /// <summary>
            /// The array size used for a new default collection, after Clear, and when the capacity
            /// is set to zero or less.
            /// </summary>
            private const int DEFAULT_CAPACITY = 16;
            #endregion Constants

            #region Fields

            /// <summary>
            /// Slots at m_count and beyond are null; RemoveAt clears the slot it vacates to keep
            /// this so.
            /// </summary>
            private CustomTool[] m_array;
            private int m_count;

            /// <summary>
            /// Incremented by every change, and checked by enumerators to detect changes made
            /// during enumeration. It is not serialized, so it restarts at zero after
            /// deserialization.
            /// </summary>
            [NonSerialized]
            private int m_version;
            #endregion Fields

            #region Properties

            // ICollection
            public virtual int Count
            {
                get
                {
                    return this.m_count;
                }
            } // Count

            /// <summary>
            /// Arrays report false here, so the base collection is never marked synchronized.
            /// </summary>
            public virtual bool IsSynchronized
            {
                get { return m_array.IsSynchronized; }
            } // IsSynchronized

            public virtual object SyncRoot
            {
                // The collection itself serves as the lock object for callers that synchronize
                // externally.
                get { return this; }
            } // SyncRoot

            // IList
            public virtual bool IsFixedSize
            {
                get { return false; }
            } // IsFixedSize

            public virtual bool IsReadOnly
            {
                get { return false; }
            } // IsReadOnly

            public virtual int Capacity
            {
                get
                {
                    return this.m_array.Length;
                }
                set
                {
                    // The capacity is never reduced below the item count. Example: with 3 items,
                    // setting 1 is raised to 3.
                    if (value < this.m_count)
                    {
                        value = this.m_count;
                    }

                    // Reallocation happens only when the size actually changes. Only the first
                    // m_count items are copied, so the relative order is kept.
                    if (value != this.m_array.Length)
                    {
                        if (value > 0)
                        {
                            CustomTool[] newArray = new CustomTool[value];
                            Array.Copy(this.m_array, newArray, this.m_count);
                            this.m_array = newArray;
                        }
                        else
                        {
                            // A zero or negative request (reachable only with zero items) gets a
                            // fresh array of DEFAULT_CAPACITY slots instead of an empty one.
                            this.m_array = new CustomTool[CustomToolCollection.DEFAULT_CAPACITY];
                        }
                    }
                }
            } // Capacity

            // Gets or Sets an element
            public virtual CustomTool this[int index]
            {
                get
                {
                    // Only indices 0 to Count minus 1 are valid, even though the array may be
                    // larger.
                    this.ValidateIndex(index);
                    return this.m_array[index];
                }
                set
                {
                    this.ValidateIndex(index);
                    // Replacing an item counts as a change, so enumerators in progress fail on
                    // their next MoveNext.
                    ++this.m_version;
                    this.m_array[index] = value;
                }
            }

            object IList.this[int i]
            {
                get { return this[i]; }
                // The cast throws InvalidCastException when a value of another type is assigned
                // through IList.
                set { this[i] = (CustomTool)value; }
            }
            #endregion Properties

            #region Constructors

            // Constructors
            public CustomToolCollection()
            {
                this.m_array = new CustomTool[CustomToolCollection.DEFAULT_CAPACITY];
            } // constructor

            // Constructor with a capacity
            public CustomToolCollection(int capacity)
            {
                // With capacity 0 the array is empty; the first Add then grows it to
                // DEFAULT_CAPACITY through EnsureCapacity.
                this.m_array = new CustomTool[capacity];
            } // constructor

            // Copy constructor
            public CustomToolCollection(CustomToolCollection c)
            {
                // The array starts at the source's exact size, but AddRange's greater-or-equal
                // test grows it once more. Example: copying 5 items makes a 5-slot array, and
                // EnsureCapacity(5) doubles it to 10 before the copy.
                this.m_array = new CustomTool[c.Count];
                this.AddRange(c);
            } // constructor

            // Constructor to wrap an CustomTool[] array
            public CustomToolCollection(CustomTool[] a)
            {
                // Same sizing as the copy constructor; the array's elements are copied, and the
                // array itself is not kept.
                this.m_array = new CustomTool[a.Length];
                this.AddRange(a);
            } // constructor

            protected CustomToolCollection(Tag t)
            {
                this.m_array = null; // We only want to use this for static empty and readonly collections
            } // constructor
            #endregion Constructors

            #region Methods

            // Collection Wrappers
            public static CustomToolCollection Synchronized(CustomToolCollection list)
            {
                if (null == list)
                {
                    throw new ArgumentNullException("list");
                }

                // The wrapper forwards every overridden member to list under a reader-writer lock,
                // so list is still the real store.
                return new SyncCustomToolCollection(list);
            } // Synchronized

            public static CustomToolCollection ReadOnly(CustomToolCollection list)
            {
                if (null == list)
                {
                    throw new ArgumentNullException("list");
                }

                // The wrapper forwards reads to list, so later changes made through list show
                // through it.
                return new ReadOnlyCustomToolCollection(list);
            } // ReadOnly

            // Clone
            public virtual object Clone()
            {
                // A shallow copy: the new collection holds the same CustomTool references in an
                // array sized exactly to Count, and keeps the same version number.
                CustomToolCollection newColl = new CustomToolCollection(this.Count);
                this.CopyTo(newColl.m_array, 0);
                newColl.m_count = newColl.m_array.Length;
                newColl.m_version = this.m_version;
                return newColl;
            } // Clone

            // Collection Functions
            void ICollection.CopyTo(Array array, int start)
            {
                // Copying through a typed temporary array lets Array.Copy place the items into any
                // compatible destination array.
                CustomTool[] items = new CustomTool[this.Count];
                this.CopyTo(items, 0);
                Array.Copy(items, 0, array, start, items.Length);
            } // CopyTo

            IEnumerator IEnumerable.GetEnumerator()
            {
                // The typed enumerator also implements IEnumerator, so the cast always succeeds
                // for the base class.
                return (IEnumerator)this.GetEnumerator();
            } // GetEnumerator

            // IList Edit Functions
            public virtual void Clear()
            {
                ++this.m_version;
                // Dropping the old array also releases its references to the removed items.
                this.m_array = new CustomTool[CustomToolCollection.DEFAULT_CAPACITY];   // discard array in favor of default size starting array
                this.m_count = 0;
            } // Clear

            int IList.Add(object x)
            {
                // The IList members cast to CustomTool and forward to the typed members, so a
                // wrong item type throws InvalidCastException.
                return this.Add((CustomTool)x);
            } // Add

            bool IList.Contains(object x)
            {
                return this.Contains((CustomTool)x);
            } // Contains

            int IList.IndexOf(object x)
            {
                return this.IndexOf((CustomTool)x);
            } // IndexOf

            void IList.Insert(int pos, object x)
            {
                this.Insert(pos, (CustomTool)x);
            } // Insert

            void IList.Remove(object x)
            {
                this.Remove((CustomTool)x);
            } // Remove

            void IList.RemoveAt(int pos)
            {
                this.RemoveAt(pos);
            } // RemoveAt

            // Array Functions

            // Copy array contents to a CustomTool safe array object array, starting at the beginning
            public virtual void CopyTo(CustomTool[] array)
            {
                this.CopyTo(array, 0);
            } // CopyTo

            // Copy array contents to a CustomTool safe array object array, starting at the array index 'start'
            public virtual void CopyTo(CustomTool[] array, int start)
            {
                // The room left is the destination length minus start. Example: a 5-slot array
                // with start 3 has room for 2, so copying 3 items throws.
                if (this.m_count > array.GetUpperBound(0) + 1 - start)
                {
                    throw new System.ArgumentException("Destination array was not long enough.");
                }

                Array.Copy(this.m_array, 0, array, start, this.m_count);
            } // CopyTo

            // IList Functions
            // Add a CustomTool item to the collection
            public virtual int Add(CustomTool item)
            {
                // The array grows only when full; EnsureCapacity doubles it, for example from 16
                // to 32.
                if (this.m_count == this.m_array.Length)
                {
                    this.EnsureCapacity(this.m_count + 1);
                }

                this.m_array[this.m_count] = item;
                ++this.m_version;

                // Returns the index the item was stored at, then increments the count.
                return this.m_count++;
            } // Add

            // Check if collection contains a specific CustomTool object
            public virtual bool Contains(CustomTool item)
            {
                for (int i = 0; i != this.m_count; ++i)
                {
                    // object.Equals compares by reference unless the item type overrides Equals,
                    // which CustomTool does not; a null item matches a null slot.
                    if (object.Equals(this.m_array[i], item))
                    {
                        return true;
                    }
                }

                return false;
            } // Contains

            // Return the index of a CustomTool object
            public virtual int IndexOf(CustomTool item)
            {
                for (int i = 0; i != this.m_count; ++i)
                {
                    if (object.Equals(this.m_array[i], item))
                    {
                        return i;
                    }
                }

                return -1;
            } // IndexOf

            // Insert a CustomTool object at a given position
            public virtual void Insert(int index, CustomTool item)
            {
                // allowEqualEnd accepts index equal to Count, so Insert can append at the end.
                this.ValidateIndex(index, true); // throws

                if (this.m_count == this.m_array.Length)
                {
                    this.EnsureCapacity(this.m_count + 1);
                }

                if (index < this.m_count)
                {
                    // Items from index onward move up one slot to open a gap.
                    Array.Copy(this.m_array, index, this.m_array, index + 1, this.m_count - index);
                }

                this.m_array[index] = item;
                ++this.m_count;
                ++this.m_version;
            } // Insert

            // Remove a CustomTool object from the collection
            public virtual void Remove(CustomTool item)
            {
                int i = this.IndexOf(item);
                if (i < 0)
                {
                    // Removing an item that is not present throws, instead of returning quietly.
                    throw new System.ArgumentException("Cannot remove the specified item because it was not found in the specified Collection.");
                }

                ++this.m_version;
                this.RemoveAt(i);
            } // Remove

            // Remove a CustomTool object at a given index in the collection
            public virtual void RemoveAt(int index)
            {
                this.ValidateIndex(index); // throws

                // Example: with 4 items, removing index 1 drops the count to 3, moves items 2 and
                // 3 down to slots 1 and 2, then clears slot 3.
                --this.m_count;

                if (index < this.m_count)
                {
                    Array.Copy(this.m_array, index + 1, this.m_array, index, this.m_count - index);
                }

                // Copying one null element over the old last slot clears the reference the array
                // would otherwise keep.
                CustomTool[] temparray = new CustomTool[1];
                Array.Copy(temparray, 0, this.m_array, this.m_count, 1);
                ++this.m_version;
            } // RemoveAt

            // Get enumerator

            public virtual ICustomToolCollectionEnumerator GetEnumerator()
            {
                // Returns the typed enumerator, so foreach over a CustomToolCollection variable
                // yields CustomTool without a cast.
                return new Enumerator(this);
            } // GetEnumerator

            // Range Functions

            // AddRange Collection
            public virtual int AddRange(CustomToolCollection x)
            {
                // Grows the array when the combined count reaches or passes its length, then
                // copies the source items after the existing ones.
                if (this.m_count + x.Count >= this.m_array.Length)
                {
                    this.EnsureCapacity(this.m_count + x.Count);
                }

                x.CopyTo(this.m_array, this.m_count);
                this.m_count += x.Count;
                ++this.m_version;
                return this.m_count;
            } // AddRange

            // AddRange array
            public virtual int AddRange(CustomTool[] x)
            {
                // Same growth rule as the collection overload; a null array throws when its Length
                // is read.
                if (this.m_count + x.Length >= this.m_array.Length)
                {
                    this.EnsureCapacity(this.m_count + x.Length);
                }

                Array.Copy(x, 0, this.m_array, this.m_count, x.Length);
                this.m_count += x.Length;
                ++this.m_version;
                return this.m_count;
            } // AddRange

            // Sorting

            // Trim the array to the size of the collection
            public virtual void TrimToSize()
            {
                // Shrinks the array to the item count. An empty collection whose array is not
                // already empty gets a DEFAULT_CAPACITY array instead of shrinking to zero,
                // because of the Capacity setter.
                this.Capacity = this.m_count;
            } // TrimToSize

            // Sorting wrapper function
            public virtual void Sort()
            {
                // Uses CustomTool.CompareTo, giving ascending Order. Array.Sort is not stable, so
                // tools with equal Order may end up in any relative order.
                if (this.m_count > 1)
                {
                    ++this.m_version;
                    Array.Sort(this.m_array, 0, this.m_count);
                }
            } // Sort

            // Sorting with user specified comparer
            public virtual void Sort(IComparer comparer)
            {
                // With CustomToolReverseComparer this gives descending Order, which
                // UpdateContextMenu relies on.
                if (this.m_count > 1)
                {
                    ++this.m_version;
                    Array.Sort(this.m_array, 0, this.m_count, comparer);
                }
            } // Sort

            /// <summary>
            /// Ensures a valid specified index.
            /// </summary>
            /// <param name="index">The zero-based index to verify.</param>
            /// <param name="allowEqualEnd">True if allow an index that equals the Count of the collection.</param>
            /// <exception cref="ArgumentOutOfRangeException"></exception>
            private void ValidateIndex(int index, bool allowEqualEnd = false)
            {
                // Example: with 3 items, an index of 0 to 2 passes, and 3 passes only when
                // allowEqualEnd is true.
                int upperBound = allowEqualEnd ? this.m_count : this.m_count - 1;
                if (index < 0 || index > upperBound)
                {
                    throw new ArgumentOutOfRangeException("Index was out of range.  Must be non-negative and less than the size of the collection.", index, "Specified argument was out of the range of valid values.");
                }
            } // ValidateIndex

            // Private utility functions

            // Ensures the collection has at least the specified minimum capacity.
            private void EnsureCapacity(int min)
            {
                // Doubles the current length, or starts at DEFAULT_CAPACITY from an empty array,
                // and uses min when it needs more. Example: length 10 and min 25 gives 20, raised
                // to 25.
                int newCapacity = this.m_array.Length == 0 ? CustomToolCollection.DEFAULT_CAPACITY : this.m_array.Length * 2;
                if (newCapacity < min)
                {
                    newCapacity = min;
                }

                this.Capacity = newCapacity;
            } // EnsureCapacity
            #endregion Methods

            #region Nested Types

            /// <summary>
            /// Walks the collection by index and throws on MoveNext once the collection's version
            /// differs from the one captured at creation.
            /// </summary>
            private class Enumerator : IEnumerator, ICustomToolCollectionEnumerator
            {
                #region Fields

                private readonly CustomToolCollection m_collection;
                private int m_index;
                private readonly int m_version;
                #endregion Fields

                #region Properties

                // Current property for the CustomTool
                public CustomTool Current
                {
                    get
                    {
                        // Goes through the validating indexer, so reading Current before the first
                        // MoveNext or after the last one throws ArgumentOutOfRangeException.
                        return this.m_collection[this.m_index];
                    }
                }

                object IEnumerator.Current
                {
                    get { return this.Current; }
                }
                #endregion Properties

                #region Constructors

                // Default constructor

                internal Enumerator(CustomToolCollection tc)
                {
                    this.m_collection = tc;
                    this.m_index = -1;
                    // The version is captured once; any later change to the collection makes
                    // MoveNext throw.
                    this.m_version = tc.m_version;
                } // constructor
                #endregion Constructors

                #region Methods

                // Get next CustomTool item
                public bool MoveNext()
                {
                    if (m_version != this.m_collection.m_version)
                    {
                        throw new System.InvalidOperationException("Collection was modified; enumeration operation may not execute.");
                    }

                    ++this.m_index;
                    // Count is read on every step, so the walk ends at the collection's current
                    // size.
                    return (this.m_index < this.m_collection.Count);
                } // MoveNext

                // Reset the index
                public void Reset()
                {
                    // Only the position is reset; the captured version is kept, so after a change
                    // MoveNext still throws.
                    this.m_index = -1;
                } // Reset
                #endregion Methods
            } // Enumerator

            /// <summary>
            /// Wraps another collection and guards each overridden member with a reader-writer
            /// lock: reads share the lock, and changes take it exclusively.
            /// </summary>
            [Serializable]
            private class SyncCustomToolCollection : CustomToolCollection, IDeserializationCallback
            {
                #region Fields

                /// <summary>
                /// -1 means wait without a time limit when acquiring the lock.
                /// </summary>
                private const int timeout = -1;
                private readonly CustomToolCollection collection;

                /// <summary>
                /// The lock cannot be serialized, so OnDeserialization creates a new one.
                /// </summary>
                [NonSerialized]
                private ReaderWriterLock rwLock;
                #endregion Fields

                #region Properties

                //ICollection
                public override int Count
                {
                    get
                    {
                        // The lock is released in finally, even when the wrapped call throws.
                        this.rwLock.AcquireReaderLock(timeout);
                        try
                        {
                            return this.collection.Count;
                        }
                        finally
                        {
                            this.rwLock.ReleaseReaderLock();
                        }
                    }
                }

                public override bool IsSynchronized
                {
                    get { return true; }
                }

                public override object SyncRoot
                {
                    get
                    {
                        // Returns the wrapped collection's SyncRoot, which is that collection
                        // itself.
                        return this.collection.SyncRoot;
                    }
                }

                public override bool IsFixedSize
                {
                    get
                    {
                        return collection.IsFixedSize;
                    }
                }

                public override bool IsReadOnly
                {
                    get
                    {
                        return collection.IsReadOnly;
                    }
                }

                public override int Capacity
                {
                    get
                    {
                        this.rwLock.AcquireReaderLock(timeout);
                        try
                        {
                            return this.collection.Capacity;
                        }
                        finally
                        {
                            this.rwLock.ReleaseReaderLock();
                        }
                    }
                    set
                    {
                        this.rwLock.AcquireWriterLock(timeout);
                        try
                        {
                            this.collection.Capacity = value;
                        }
                        finally
                        {
                            this.rwLock.ReleaseWriterLock();
                        }
                    }
                }

                public override CustomTool this[int i]
                {
                    get
                    {
                        this.rwLock.AcquireReaderLock(timeout);
                        try
                        {
                            return this.collection[i];
                        }
                        finally
                        {
                            this.rwLock.ReleaseReaderLock();
                        }
                    }
                    set
                    {
                        this.rwLock.AcquireWriterLock(SyncCustomToolCollection.timeout);
                        try
                        {
                            this.collection[i] = value;
                        }
                        finally
                        {
                            this.rwLock.ReleaseWriterLock();
                        }
                    }
                }
                #endregion Properties

                #region Constructors

                /// <summary>
                /// The Tag constructor leaves the base array null; the wrapper keeps its items in
                /// the wrapped list.
                /// </summary>
                internal SyncCustomToolCollection(CustomToolCollection list) : base(Tag.Default)
                {
                    this.rwLock = new ReaderWriterLock();
                    this.collection = list;
                } // constructor
                #endregion Constructors

                #region Methods

                void IDeserializationCallback.OnDeserialization(Object sender)
                {
                    // Restores the non-serialized lock once deserialization completes.
                    this.rwLock = new ReaderWriterLock();
                }

                // Our Modifiers

                //// Array Functions
                public override void CopyTo(CustomTool[] array)
                {
                    this.rwLock.AcquireReaderLock(timeout);
                    try
                    {
                        this.collection.CopyTo(array);
                    }
                    finally
                    {
                        this.rwLock.ReleaseReaderLock();
                    }
                }

                public override void CopyTo(CustomTool[] array, int start)
                {
                    this.rwLock.AcquireReaderLock(timeout);
                    try
                    {
                        this.collection.CopyTo(array, start);
                    }
                    finally
                    {
                        this.rwLock.ReleaseReaderLock();
                    }
                }

                public override int Add(CustomTool x)
                {
                    this.rwLock.AcquireWriterLock(timeout);
                    try
                    {
                        return this.collection.Add(x);
                    }
                    finally
                    {
                        this.rwLock.ReleaseWriterLock();
                    }
                }

                public override void Clear()
                {
                    this.rwLock.AcquireWriterLock(timeout);
                    try
                    {
                        this.collection.Clear();
                    }
                    finally
                    {
                        this.rwLock.ReleaseWriterLock();
                    }
                }

                public override bool Contains(CustomTool x)
                {
                    // The result is stored in a local before returning, with the lock released in
                    // finally.
                    bool bRes = false;
                    this.rwLock.AcquireReaderLock(timeout);
                    try
                    {
                        bRes = this.collection.Contains(x);
                    }
                    finally
                    {
                        this.rwLock.ReleaseReaderLock();
                    }
                    return bRes;
                }

                public override int IndexOf(CustomTool x)
                {
                    this.rwLock.AcquireReaderLock(timeout);
                    try
                    {
                        return this.collection.IndexOf(x);
                    }
                    finally
                    {
                        this.rwLock.ReleaseReaderLock();
                    }
                }

                public override void Insert(int pos, CustomTool x)
                {
                    this.rwLock.AcquireWriterLock(timeout);
                    try
                    {
                        this.collection.Insert(pos, x);
                    }
                    finally
                    {
                        this.rwLock.ReleaseWriterLock();
                    }
                }

                public override void Remove(CustomTool x)
                {
                    this.rwLock.AcquireWriterLock(timeout);
                    try
                    {
                        this.collection.Remove(x);
                    }
                    finally
                    {
                        this.rwLock.ReleaseWriterLock();
                    }
                }

                public override void RemoveAt(int pos)
                {
                    this.rwLock.AcquireWriterLock(timeout);
                    try
                    {
                        this.collection.RemoveAt(pos);
                    }
                    finally
                    {
                        this.rwLock.ReleaseWriterLock();
                    }
                }

                // enumerator
                public override ICustomToolCollectionEnumerator GetEnumerator()
                {
                    // The lock covers only creating the enumerator; the later MoveNext calls run
                    // without it and rely on the version check.
                    this.rwLock.AcquireReaderLock(timeout);
                    try
                    {
                        return this.collection.GetEnumerator();
                    }
                    finally
                    {
                        this.rwLock.ReleaseReaderLock();
                    }
                }

                public override int AddRange(CustomToolCollection x)
                {
                    this.rwLock.AcquireWriterLock(timeout);
                    try
                    {
                        return this.collection.AddRange(x);
                    }
                    finally
                    {
                        this.rwLock.ReleaseWriterLock();
                    }
                }

                public override int AddRange(CustomTool[] x)
                {
                    this.rwLock.AcquireWriterLock(timeout);
                    try
                    {
                        return this.collection.AddRange(x);
                    }
                    finally
                    {
                        this.rwLock.ReleaseWriterLock();
                    }
                }
                #endregion Methods
            } // SyncCustomToolCollection

            /// <summary>
            /// Wraps another collection, forwards every read, and throws NotSupportedException from
            /// every overridden modifier.
            /// </summary>
            private class ReadOnlyCustomToolCollection : CustomToolCollection
            {
                #region Fields
                private readonly CustomToolCollection m_collection;
                #endregion Fields

                #region Properties
                //ICollection
                public override int Count
                {
                    get
                    {
                        return this.m_collection.Count;
                    }
                }

                public override bool IsSynchronized
                {
                    get
                    {
                        return this.m_collection.IsSynchronized;
                    }
                }

                public override object SyncRoot
                {
                    get
                    {
                        return this.m_collection.SyncRoot;
                    }
                }

                public override bool IsFixedSize
                {
                    get
                    {
                        // Reports a fixed size, as the overridden modifiers reject adding and
                        // removing.
                        return true;
                    }
                }

                public override bool IsReadOnly
                {
                    get
                    {
                        return true;
                    }
                }

                public override int Capacity
                {
                    get
                    {
                        return this.m_collection.Capacity;
                    }
                    set
                    {
                        throw new NotSupportedException("This is a Read Only Collection and can not be modified");
                    }
                }

                public override CustomTool this[int i]
                {
                    get
                    {
                        return this.m_collection[i];
                    }
                    set
                    {
                        throw new NotSupportedException("This is a Read Only Collection and can not be modified");
                    }
                }
                #endregion Properties

                #region Constructors

                /// <summary>
                /// Like the synchronized wrapper, it uses the Tag constructor and keeps no array of
                /// its own.
                /// </summary>
                internal ReadOnlyCustomToolCollection(CustomToolCollection list) : base(Tag.Default)
                {
                    this.m_collection = list;
                } // constructor
                #endregion Constructors

                #region Methods

                // Our Modifiers

                //// Array Functions
                public override void CopyTo(CustomTool[] array)
                {
                    this.m_collection.CopyTo(array);
                }

                public override void CopyTo(CustomTool[] array, int start)
                {
                    this.m_collection.CopyTo(array, start);
                }

                public override int Add(CustomTool x)
                {
                    throw new NotSupportedException("This is a Read Only Collection and can not be modified");
                }

                public override void Clear()
                {
                    throw new NotSupportedException("This is a Read Only Collection and can not be modified");
                }

                public override bool Contains(CustomTool x)
                {
                    return this.m_collection.Contains(x);
                }

                public override int IndexOf(CustomTool x)
                {
                    return this.m_collection.IndexOf(x);
                }

                public override void Insert(int pos, CustomTool x)
                {
                    throw new NotSupportedException("This is a Read Only Collection and can not be modified");
                }

                public override void Remove(CustomTool x)
                {
                    throw new NotSupportedException("This is a Read Only Collection and can not be modified");
                }

                public override void RemoveAt(int pos)
                {
                    throw new NotSupportedException("This is a Read Only Collection and can not be modified");
                }

                // enumerator
                public override ICustomToolCollectionEnumerator GetEnumerator()
                {
                    // Hands out the wrapped collection's enumerator, which sees that collection's
                    // changes and version.
                    return this.m_collection.GetEnumerator();
                }

                public override int AddRange(CustomToolCollection x)
                {
                    throw new NotSupportedException("This is a Read Only Collection and can not be modified");
                }

                public override int AddRange(CustomTool[] x)
                {
                    throw new NotSupportedException("This is a Read Only Collection and can not be modified");
                }
                #endregion Methods
            } // ReadOnlyCustomToolCollection

            /// <summary>
            /// The typed enumerator contract returned by GetEnumerator; its Current yields
            /// CustomTool without a cast.
            /// </summary>
            public interface ICustomToolCollectionEnumerator
            {
                #region Properties

                CustomTool Current
                {
                    get;
                }
                #endregion Properties

                #region Methods

                bool MoveNext();

                void Reset();
                #endregion Methods
            } // ICustomToolCollectionEnumerator

            /// <summary>
            /// Only selects the protected constructor used by the wrappers.
            /// </summary>
            protected enum Tag
            {
                Default
            } // Tag
            #endregion Nested Types
        } // CustomToolCollection
        #endregion Nested Types

        /// <summary>
        /// Carries the CustomTool concerned for both BeforeCustomToolDisplayed and
        /// CustomToolClicked.
        /// </summary>
        public class CustomToolEventArgs
            : EventArgs
        {
            #region Properties

            public CustomTool CustomTool
            {
                get;
            } // CustomTool
            #endregion Properties

            #region Constructors

            public CustomToolEventArgs(CustomTool customTool)
            {
                this.CustomTool = customTool;
            } // constructor
            #endregion Constructors
        } // CustomToolEventArgs

        /// <summary>
        /// Sorts CustomTool items by descending Order by negating CompareTo. Example: Orders 1 and
        /// 3 compare as -2, negated to 2, so Order 3 comes first.
        /// </summary>
        protected class CustomToolReverseComparer
            : IComparer
        {
            int IComparer.Compare(object x, object y)
            {
                if (!(x is CustomTool cX))
                {
                    // A first argument that is not a CustomTool compares as equal.
                    return 0;
                }

                return cX.CompareTo(y) * -1;
            } // Compare
        } // CustomToolReverseComparer

        /// <summary>
        /// The signatures of the two events, sharing one argument type.
        /// </summary>
        public delegate void BeforeCustomToolDisplayedHandler(object sender, CustomToolEventArgs e);

        public delegate void CustomToolClickedHandler(object sender, CustomToolEventArgs e);
    } // PropertyGridEx
} // PeltaVik.UI
