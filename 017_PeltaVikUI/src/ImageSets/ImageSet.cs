using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Serialization;
using Infragistics.Win;

namespace PeltaVik.UI.ImageSets
{
	/// <summary>
	/// A named set of node images: the images (resources of the control's assembly, a blank
	/// placeholder where one is missing) and the items that say which image a node shows.
	/// </summary>
	[Serializable]
	public class ImageSet
	{
		private static readonly Size ImageSize = new Size(16, 16);

		private string name = String.Empty;
		private List<string> images = new List<string>();
		private List<ImageSetItem> items = new List<ImageSetItem>();
		[NonSerialized]
		private ImageList imageList;

		[XmlAttribute]
		public string Name
		{
			get { return this.name; }
			set { this.name = value ?? String.Empty; }
		}

		/// <summary>
		/// The resource names of the images, in ImageList order.
		/// </summary>
		[XmlArrayItem("Image")]
		public List<string> Images
		{
			get { return this.images; }
			set { this.images = value ?? new List<string>(); }
		}

		[XmlArrayItem("Item")]
		public List<ImageSetItem> Items
		{
			get { return this.items; }
			set { this.items = value ?? new List<ImageSetItem>(); }
		}

		[XmlIgnore]
		public ImageList ImageList
		{
			get { return this.imageList; }
		}

		internal void LoadImages(Assembly assembly)
		{
			if (this.imageList != null)
				return;
			ImageList list = new ImageList();
			list.ColorDepth = ColorDepth.Depth32Bit;
			list.ImageSize = ImageSize;
			foreach (string resourceName in this.images)
			{
				Image image = null;
				using (Stream stream = ImageGroup.OpenResource(resourceName, assembly))
				{
					if (stream != null)
						image = new Bitmap(Image.FromStream(stream));
				}
				// Missing images are blank placeholders.
				list.Images.Add(image ?? new Bitmap(ImageSize.Width, ImageSize.Height));
			}
			this.imageList = list;
		}

		/// <summary>
		/// Returns the appearance (normal, active, expanded, labeledit, selected) of the item that
		/// fits the node, or null when no item fits or the item has no such appearance.
		/// </summary>
		public Infragistics.Win.Appearance GetAppearance(string itemName, Type type, string state, string appearanceName)
		{
			ImageSetItem item = FindItem(itemName, type, state);
			if (item == null)
				return null;
			ImageSetAppearance found = item.Appearances.Find(a => String.Equals(a.Name, appearanceName, StringComparison.OrdinalIgnoreCase));
			if (found == null || found.ImageIndex < 0)
				return null;
			Infragistics.Win.Appearance appearance = new Infragistics.Win.Appearance();
			appearance.Image = found.ImageIndex;
			return appearance;
		}

		public List<ImageStateItem> GetLeftImageStateItems(string itemName, Type type, string state)
		{
			return FindItem(itemName, type, state)?.LeftImages;
		}

		public List<ImageStateItem> GetRightImageStateItems(string itemName, Type type, string state)
		{
			return FindItem(itemName, type, state)?.RightImages;
		}

		/// <summary>
		/// An item named itemName when one is given; else the item of the nearest type in type's
		/// base chain. An item of the exact state wins over one that fits every state.
		/// </summary>
		private ImageSetItem FindItem(string itemName, Type type, string state)
		{
			if (!String.IsNullOrEmpty(itemName))
				return Best(this.items.FindAll(i => i.Name == itemName), state);
			for (Type t = type; t != null; t = t.BaseType)
			{
				ImageSetItem item = Best(this.items.FindAll(i => i.Name.Length == 0 && i.FitsType(t)), state);
				if (item != null)
					return item;
			}
			return null;
		}

		private static ImageSetItem Best(List<ImageSetItem> candidates, string state)
		{
			return candidates.Find(i => i.State.Length != 0 && i.FitsState(state))
				?? candidates.Find(i => i.State.Length == 0);
		}
	}
}
