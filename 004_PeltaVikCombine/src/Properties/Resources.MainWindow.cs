using System;
using System.Drawing;

namespace PeltaVik.Combine.Properties
{
	/// <summary>
	/// The images of the main window: blank placeholders, as the image files are missing.
	/// </summary>
	internal static partial class Resources
	{
		/// <summary>
		/// The splash screen's picture (a blank 400x250 placeholder).
		/// </summary>
		internal static Bitmap splash
		{
			get { return new Bitmap(400, 250); }
		}
	}
}
