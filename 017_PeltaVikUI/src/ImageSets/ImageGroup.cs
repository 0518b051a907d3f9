using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;

namespace PeltaVik.UI.ImageSets
{
	/// <summary>
	/// The image sets of the trees, read from an XML resource (by default ultraTreeExImageGroup.xml):
	/// &lt;ImageGroup&gt;&lt;ImageSet Name="..."&gt;&lt;Images&gt;&lt;Image&gt;resource&lt;/Image&gt;...&lt;/Images&gt;
	/// &lt;Items&gt;&lt;Item Name="" Type="" State=""&gt;...&lt;/Item&gt;&lt;/Items&gt;&lt;/ImageSet&gt;&lt;/ImageGroup&gt;
	/// </summary>
	[Serializable, XmlRoot("ImageGroup")]
	public class ImageGroup
	{
		private List<ImageSet> imageSets = new List<ImageSet>();

		[XmlElement("ImageSet")]
		public List<ImageSet> ImageSets
		{
			get { return this.imageSets; }
			set { this.imageSets = value ?? new List<ImageSet>(); }
		}

		/// <summary>
		/// Returns the set named name (case-insensitive) with its images loaded for the given
		/// control type (whose assembly holds the image resources), or null if there is none.
		/// </summary>
		public ImageSet GetImageSet(string name, Type type)
		{
			if (String.IsNullOrEmpty(name))
				return null;
			ImageSet imageSet = this.imageSets.Find(s => String.Equals(s.Name, name, StringComparison.OrdinalIgnoreCase));
			if (imageSet != null)
				imageSet.LoadImages(type.Assembly);
			return imageSet;
		}

		/// <summary>
		/// Reads the group from the XML resource of that name in assembly. Returns null when the
		/// assembly holds no such resource.
		/// </summary>
		public static ImageGroup LoadFromResource(string resourceName, Assembly assembly)
		{
			using (Stream stream = OpenResource(resourceName, assembly))
			{
				if (stream == null)
					return null;
				return (ImageGroup) new XmlSerializer(typeof(ImageGroup)).Deserialize(stream);
			}
		}

		/// <summary>
		/// Finds a manifest resource by its full name, by the assembly's name and the name, or by
		/// the name's ending.
		/// </summary>
		internal static Stream OpenResource(string resourceName, Assembly assembly)
		{
			Stream stream = assembly.GetManifestResourceStream(resourceName)
				?? assembly.GetManifestResourceStream(assembly.GetName().Name + "." + resourceName);
			if (stream == null)
			{
				foreach (string name in assembly.GetManifestResourceNames())
				{
					if (name.EndsWith("." + resourceName, StringComparison.OrdinalIgnoreCase))
						return assembly.GetManifestResourceStream(name);
				}
			}
			return stream;
		}
	}
}
