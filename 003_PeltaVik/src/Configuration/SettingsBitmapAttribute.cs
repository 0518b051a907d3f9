/*
 * Class attribute carrying an image, taken from a file or from an embedded resource located by a
 * type, to show beside a settings class. Images read from resources have their bottom-left colour
 * made transparent. Equality compares the stored Image reference.
 */
using System;
using System.Drawing;
using System.IO;

namespace PeltaVik.Configuration {
	[AttributeUsage( AttributeTargets.Class )]
	public class SettingsBitmapAttribute : Attribute {
		private readonly Image image;

		public Image Image {
			get { return image; }
		}

		public SettingsBitmapAttribute( string imageFile )
			: this( Image.FromFile( imageFile ) ) {
		}

		public SettingsBitmapAttribute( Type t )
			: this( GetImageFromResource( t, null ) ) {
		}

		public SettingsBitmapAttribute( Type t, string name )
			: this( GetImageFromResource( t, name ) ) {
		}

		private SettingsBitmapAttribute( Image image ) {
			this.image = image;
		}

		public static Image GetImageFromResource( Type t, string imageName ) {
			Image img = null;
			try {
				bool tryOtherTypesIfStreamIsNull = false;
				// With no name given, the name is the type's short name plus .png, falling back to
				// .bmp; an explicit name gets no fallback. SourceControlSettings, for example,
				// tries SourceControlSettings.png, then SourceControlSettings.bmp.
				if ( imageName == null ) {
					imageName = t.FullName;
					int index = imageName.LastIndexOf( '.' );
					if ( -1 != index ) {
						imageName = imageName.Substring( index + 1 );
					}
					imageName += ".png";
					tryOtherTypesIfStreamIsNull = true;
				}
				Stream s = t.Module.Assembly.GetManifestResourceStream( t, imageName );
				if ( ( s == null ) && tryOtherTypesIfStreamIsNull ) {
					imageName = t.FullName;
					int index = imageName.LastIndexOf( '.' );
					if ( -1 != index ) {
						imageName = imageName.Substring( index + 1 );
					}
					imageName += ".bmp";
					s = t.Module.Assembly.GetManifestResourceStream( t, imageName );
				}

				if ( s != null ) {
					img = new Bitmap( s );
					MakeBackgroundAlphaZero( ( Bitmap ) img );
				}
			} catch ( Exception ) {
			}
			// Any failure, including a missing resource, yields null rather than an exception.
			return img;
		}

		private static void MakeBackgroundAlphaZero( Bitmap img ) {
			// The bottom-left colour is read before MakeTransparent, and that pixel is then
			// rewritten with its original RGB and alpha zero.
			Color bottomLeftColor = img.GetPixel( 0, img.Height - 1 );
			img.MakeTransparent();
			Color bottomLeftColorWithZeroAlpha = Color.FromArgb( 0, bottomLeftColor );
			img.SetPixel( 0, img.Height - 1, bottomLeftColorWithZeroAlpha );
		}

		public override bool Equals( object value ) {
			if ( value == this ) {
				return true;
			}
			SettingsBitmapAttribute other = value as SettingsBitmapAttribute;
			return ( other != null ) && ( other.image == image );
		}

		public override int GetHashCode() {
			return base.GetHashCode();
		}
	} // class
} // namespace
