using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace PeltaVik.UI.ImageSets
{
	/// <summary>
	/// The images of one kind of node in one state: picked by item name, or else by the type of
	/// the node's object (its full or short name, or a base type's). An empty State fits every
	/// state.
	/// </summary>
	[Serializable]
	public class ImageSetItem
	{
		private string name = String.Empty;
		private string typeName = String.Empty;
		private string state = String.Empty;
		private List<ImageSetAppearance> appearances = new List<ImageSetAppearance>();
		private List<ImageStateItem> leftImages = new List<ImageStateItem>();
		private List<ImageStateItem> rightImages = new List<ImageStateItem>();

		[XmlAttribute]
		public string Name
		{
			get { return this.name; }
			set { this.name = value ?? String.Empty; }
		}

		[XmlAttribute("Type")]
		public string TypeName
		{
			get { return this.typeName; }
			set { this.typeName = value ?? String.Empty; }
		}

		[XmlAttribute]
		public string State
		{
			get { return this.state; }
			set { this.state = value ?? String.Empty; }
		}

		/// <summary>
		/// The node's image in each of its appearances (normal, active, expanded, labeledit, selected).
		/// </summary>
		[XmlElement("Appearance")]
		public List<ImageSetAppearance> Appearances
		{
			get { return this.appearances; }
			set { this.appearances = value ?? new List<ImageSetAppearance>(); }
		}

		[XmlArrayItem("Image")]
		public List<ImageStateItem> LeftImages
		{
			get { return this.leftImages; }
			set { this.leftImages = value ?? new List<ImageStateItem>(); }
		}

		[XmlArrayItem("Image")]
		public List<ImageStateItem> RightImages
		{
			get { return this.rightImages; }
			set { this.rightImages = value ?? new List<ImageStateItem>(); }
		}

		internal bool FitsState(string nodeState)
		{
			return this.state.Length == 0 || String.Equals(this.state, nodeState, StringComparison.OrdinalIgnoreCase);
		}

		internal bool FitsType(Type type)
		{
			return this.typeName == type.FullName || this.typeName == type.Name;
		}
	}

	/// <summary>
	/// The image an item shows in one appearance.
	/// </summary>
	[Serializable]
	public class ImageSetAppearance
	{
		private string name = String.Empty;
		private int imageIndex = -1;

		[XmlAttribute]
		public string Name
		{
			get { return this.name; }
			set { this.name = value ?? String.Empty; }
		}

		[XmlAttribute("Image")]
		public int ImageIndex
		{
			get { return this.imageIndex; }
			set { this.imageIndex = value; }
		}
	}
}
