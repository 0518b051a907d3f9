using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Globalization;
using System.Reflection;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using Infragistics.Win;

namespace PeltaVik.UI.UltraTreeExs
{
	/// <summary>
	/// Class used to extend the UltraTreeNodeEx and UltraTreeEx objects to add additional functionality.
	/// </summary>
	[XmlSerializerAssembly("PeltaVik.UI.XmlSerializers")]
	[TypeConverter(typeof(OverrideExTypeConverter))]
    [Serializable]
    public class OverrideEx : ISerializable
	{
		#region OverrideExTypeConverter
		/// <summary>
		/// Provides conversion for the OverrideEx object
		/// </summary>
		public sealed class OverrideExTypeConverter
			: ExpandableObjectConverter
		{
			/// <summary>
			/// Returns true if destinationType is InstanceDescriptor
			/// </summary>
			/// <param name="context"></param>
			/// <param name="destinationType"></param>
			/// <returns></returns>
			public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
			{
				// InstanceDescriptor support lets designer code generation emit a parameterless
				// constructor call for this object.
				return destinationType == typeof(InstanceDescriptor)
					|| base.CanConvertTo(context, destinationType);
			}

			/// <summary>
			/// Converts the value to an Instance Description if destinationType is InstanceDescriptor. 
			/// Otherwise, calls the base class implementation.
			/// </summary>
			/// <param name="context"></param>
			/// <param name="culture"></param>
			/// <param name="value"></param>
			/// <param name="destinationType"></param>
			/// <returns></returns>
			public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
			{
				if (null == destinationType)
				{
					throw new ArgumentNullException("destinationType");
				}

				if (destinationType == typeof(InstanceDescriptor)
					&& value is OverrideEx)
				{
					Type[] types = new Type[]{};
					// Uses the runtime type so a subclass is recreated as itself. Without a public
					// parameterless constructor, the base conversion is used.
					ConstructorInfo constructorInfo = value.GetType().GetConstructor(types);
					if (constructorInfo != null)
					{
						object[] argValues = new object[]{};
						return new InstanceDescriptor(constructorInfo, argValues);
					}
				}

				return base.ConvertTo(context, culture, value, destinationType);
			}
		}
		#endregion OverrideExTypeConverter

		#region Variables
		private NodeDoubleClickActionEx nodeDoubleClickActionEx = NodeDoubleClickActionEx.Default;
		private DefaultableBoolean refreshNodesOnRefresh = DefaultableBoolean.Default;
		/// <summary>
		/// Both owners stay null after the parameterless or serialization constructor. The Resolved
		/// properties then return their fallback values.
		/// </summary>
		private UltraTreeEx ultraTreeEx = null;
		private UltraTreeNodeEx ultraTreeNodeEx = null;
		#endregion //Variables

		#region Constructors
		/// <summary>
		/// Constructs the object
		/// </summary>
		public OverrideEx() { }

		/// <summary>
		/// Constructs the object
		/// </summary>
		/// <param name="ultraTreeEx"></param>
		public OverrideEx(UltraTreeEx ultraTreeEx)
		{
			this.SetUltraTreeEx(ultraTreeEx);
		}

		/// <summary>
		/// Constructs the object
		/// </summary>
		/// <param name="ultraTreeNodeEx"></param>
		public OverrideEx(UltraTreeNodeEx ultraTreeNodeEx)
		{
			this.SetUltraTreeNodeEx(ultraTreeNodeEx);
		}

		/// <summary>
		/// Constructs the object
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		protected OverrideEx(SerializationInfo info, StreamingContext context)
		{
			//load the values out of storage
			this.nodeDoubleClickActionEx = (NodeDoubleClickActionEx) info.GetValue("NodeDoubleClickActionEx", typeof(NodeDoubleClickActionEx));
		}
		#endregion //Constructors

		#region Methods
		/// <summary>
		/// Method called by the framework to serialize the object
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			//save our values
			info.AddValue("NodeDoubleClickActionEx", this.nodeDoubleClickActionEx);
		}

		/// <summary>
		/// Overridden. Returns a string.
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			// An empty string stops the property grid from showing the type name beside the
			// expandable entry.
			return "";
		}
		#endregion //Methods

		#region Properties

		#region NodeDoubleClickActionEx

		/// <summary>
		/// Gets/Sets the action to take when a node is double clicked.
		/// </summary>
		[DefaultValue(NodeDoubleClickActionEx.Default)]
		[Category("Behavior")]
		public NodeDoubleClickActionEx NodeDoubleClickActionEx
		{
			get
			{
				return this.nodeDoubleClickActionEx;
			}
			set
			{
				this.nodeDoubleClickActionEx = value;
			}
		}

		/// <summary>
		/// Gets if the NodeDoubleClickActionEx property should be serialized.
		/// </summary>
		/// <returns></returns>
		public bool ShouldSerializeNodeDoubleClickActionEx()
		{
			// The designer finds ShouldSerialize and Reset methods by name, so they must match the
			// property name exactly.
			return (this.NodeDoubleClickActionEx != NodeDoubleClickActionEx.Default);
		}

		/// <summary>
		/// Resets the NodeDoubleClickActionEx to its default value
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetNodeDoubleClickActionEx()
		{
			this.NodeDoubleClickActionEx = NodeDoubleClickActionEx.Default;
		}


		/// <summary>
		/// Gets the resolved NodeDoubleClickActionEx. If the NodeDoubleClickActionEx is set to Default, the value of the 
		/// 'parent' UltraTreeEx is returned.
		/// </summary>
		[Browsable(false), XmlIgnore]
		public NodeDoubleClickActionEx NodeDoubleClickActionExResolved
		{
			get
			{
				// this is an UltraTreeEx
				if (this.ultraTreeEx is UltraTreeEx)
				{
					return this.nodeDoubleClickActionEx;
				}

				// this is an UltraTreeNodeEx
				if (this.ultraTreeNodeEx is UltraTreeNodeEx)
				{
					if (this.nodeDoubleClickActionEx == NodeDoubleClickActionEx.Default
						&& this.ultraTreeNodeEx.Control != null)
					{
						Type t = this.ultraTreeNodeEx.Control.GetType();
						// Falls back only when the node sits in an UltraTreeEx or subclass. In any
						// other tree, Default stays Default.
						if (t == typeof(UltraTreeEx) || t.IsSubclassOf(typeof(UltraTreeEx)))
						{
							UltraTreeEx ultraTreeEx = (UltraTreeEx) this.ultraTreeNodeEx.Control;
							// Takes the tree's stored value, not a resolved one, so node Default
							// with tree Default yields Default.
							return ultraTreeEx.OverrideEx.NodeDoubleClickActionEx;
						}
					}
					return this.nodeDoubleClickActionEx;
				}

				// fall back
				return NodeDoubleClickActionEx.Default;
			}
		}

		#endregion //NodeDoubleClickActionEx

		#region RefreshNodesOnRefresh

		/// <summary>
		/// Gets/Sets if all node will be refreshed when UltraTreeEx.RefreshNodes() is called. Useful when overriding NodeDisplayText.
		/// </summary>
		[DefaultValue(DefaultableBoolean.Default)]
		[Category("Behavior")]
		public DefaultableBoolean RefreshNodesOnRefresh
		{
			get
			{
				return refreshNodesOnRefresh;
			}
			set
			{
                refreshNodesOnRefresh = value;
			}
		}

		/// <summary>
		/// Gets if the RefreshNodesOnRefresh property should be serialized.
		/// </summary>
		/// <returns></returns>
		public bool ShouldSerializeRefreshNodesOnRefresh()
		{
			return refreshNodesOnRefresh != DefaultableBoolean.Default;
		}

		/// <summary>
		/// Resets the RefreshNodesOnRefresh to its default value
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetRefreshNodesOnRefresh()
		{
			refreshNodesOnRefresh = DefaultableBoolean.Default;
		}


		/// <summary>
		/// Gets the resolved RefreshNodesOnRefresh. If the RefreshNodesOnRefresh is set to Default, the value of the 
		/// 'parent' UltraTreeEx is returned. If both are set to Default, 'true' will be used
		/// </summary>
		[Browsable(false), XmlIgnore]
		public bool RefreshNodesOnRefreshResolved
		{
			get
			{
				// this is an UltraTreeEx
				if (ultraTreeEx is UltraTreeEx)
				{
					// At tree level, Default counts as true. Only an explicit False disables
					// refreshing.
					return (DefaultableBoolean.False != this.RefreshNodesOnRefresh);
				}

				// this is an UltraTreeNodeEx
				if (ultraTreeNodeEx is UltraTreeNodeEx)
				{
					if (this.RefreshNodesOnRefresh == DefaultableBoolean.Default
						&& ultraTreeNodeEx.Control != null)
					{
						Type t = ultraTreeNodeEx.Control.GetType();
						if (t == typeof(UltraTreeEx) || t.IsSubclassOf(typeof(UltraTreeEx)))
						{
							UltraTreeEx ultraTreeEx = (UltraTreeEx)ultraTreeNodeEx.Control;
							// Uses the tree's resolved value. E.g. node Default with tree Default
							// gives true, node Default with tree False gives false, and node True
							// with tree False gives true.
							return ultraTreeEx.OverrideEx.RefreshNodesOnRefreshResolved;
						}
					}
					return (DefaultableBoolean.False != this.RefreshNodesOnRefresh);
				}

				// fall back
				return true;
			}
		}

		#endregion //RefreshNodesOnRefresh

		#endregion //Properties

		#region Internal Methods

		/// <summary>
		/// Sets the UltraTreeEx property. Assumes that it is not connected to an UltraTreeNodeEx
		/// </summary>
		/// <param name="ultraTreeEx"></param>
		internal void SetUltraTreeEx(UltraTreeEx ultraTreeEx)
		{
			// Setting one owner clears the other, so the Resolved checks only ever see one of
			// them.
			this.ultraTreeEx = ultraTreeEx;
			this.ultraTreeNodeEx = null;
		}

		/// <summary>
		/// Sets the UltraTreeNodeEx property. Assumes that is is not connected to an UltraTreeEx
		/// </summary>
		/// <param name="ultraTreeNodeEx"></param>
		internal void SetUltraTreeNodeEx(UltraTreeNodeEx ultraTreeNodeEx)
		{
			this.ultraTreeEx = null;
			this.ultraTreeNodeEx = ultraTreeNodeEx;
		}

		#endregion //Internal Methods
	}
}
