using System;
using System.Xml.Serialization;

namespace PeltaVik.UI.ImageSets
{
	/// <summary>
	/// An image of an image set item: the index of the image in its set's ImageList.
	/// </summary>
	[Serializable]
	public class ImageStateItem
	{
		private int index;

		[XmlAttribute]
		public int Index
		{
			get { return this.index; }
			set { this.index = value; }
		}
	}
}
