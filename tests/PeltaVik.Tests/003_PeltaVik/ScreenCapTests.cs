using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using PeltaVik.Imaging;
using Xunit;

namespace PeltaVik.Tests.Core
{
	/// <summary>
	/// ScreenCap saves a picture of a shown window, of the window's size.
	/// </summary>
	[Collection("Windows Forms")]
	public class ScreenCapTests
	{
		[Fact]
		public void CaptureWindowAsFileSavesAPictureOfTheWindow()
		{
			// With Manual start position, Location is used as given.
			using (var form = new Form { StartPosition = FormStartPosition.Manual, Location = new Point(10, 10), Size = new Size(200, 150) })
			{
				form.Show();
				// Lets the form process its pending messages before the capture.
				Application.DoEvents();
				string path = ScreenCap.CaptureWindowAsFile(form.Handle, "ScreenCapTest", ImageFormat.Png, SizeF.Empty, 255, 8);
				try
				{
					// The file name is the given prefix followed by a space.
					Assert.StartsWith("ScreenCapTest ", Path.GetFileName(path));
					Assert.EndsWith(".png", path);
					using (var image = Image.FromFile(path))
					{
						Assert.Equal(ImageFormat.Png.Guid, image.RawFormat.Guid);
						// SizeF.Empty is passed, and the picture keeps the window's size.
						Assert.Equal(form.Size, image.Size);
					}
				}
				finally
				{
					File.Delete(path);
				}
			}
		}
	}
}
