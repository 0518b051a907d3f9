// Stands in for Infragistics.Win.AppearanceBase: the colours, alignments, image, font and alpha
// settings that a control or one of its parts is drawn with. The controls of this stub read them
// (Apply*/Resolve* helpers below) and listen to Changed to draw again.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win
{
	public abstract partial class AppearanceBase : Infragistics.Shared.KeyedSubObjectBase
	{
		Color backColor2 = Color.Empty;
		BackHatchStyle backHatchStyle;
		Color backColor = Color.Empty, foreColor = Color.Empty, borderColor = Color.Empty;
		object image;
		HAlign textHAlign, imageHAlign;
		VAlign textVAlign, imageVAlign;
		TextTrimming textTrimming;
		Alpha foregroundAlpha, themedElementAlpha, borderAlpha, backColorAlpha;
		short alphaLevel;
		FontData fontData;

		/// <summary>Raised whenever one of the settings changes.</summary>
		public event EventHandler Changed;

		void OnChanged()
		{
			Changed?.Invoke(this, EventArgs.Empty);
		}

		void Set<T>(ref T field, T value)
		{
			if (!Equals(field, value))
			{
				field = value;
				OnChanged();
			}
		}

		public Color BackColor { get => backColor; set => Set(ref backColor, value); }
		/// <summary>The second colour of a hatched or graded background.</summary>
		public Color BackColor2 { get => backColor2; set => Set(ref backColor2, value); }

		/// <summary>The hatch of the background (drawn in BackColor2 over BackColor).</summary>
		public BackHatchStyle BackHatchStyle { get => backHatchStyle; set => Set(ref backHatchStyle, value); }

		public Color ForeColor { get => foreColor; set => Set(ref foreColor, value); }
		public Color BorderColor { get => borderColor; set => Set(ref borderColor, value); }

		/// <summary>An Image, or an index or key into the owning control's ImageList.</summary>
		public object Image { get => image; set => Set(ref image, value); }

		public HAlign TextHAlign { get => textHAlign; set => Set(ref textHAlign, value); }
		public VAlign TextVAlign { get => textVAlign; set => Set(ref textVAlign, value); }
		public HAlign ImageHAlign { get => imageHAlign; set => Set(ref imageHAlign, value); }
		public VAlign ImageVAlign { get => imageVAlign; set => Set(ref imageVAlign, value); }

		public string TextHAlignAsString
		{
			get => TextHAlign.ToString();
			set => TextHAlign = (HAlign)Enum.Parse(typeof(HAlign), value, true);
		}

		public string TextVAlignAsString
		{
			get => TextVAlign.ToString();
			set => TextVAlign = (VAlign)Enum.Parse(typeof(VAlign), value, true);
		}

		public TextTrimming TextTrimming { get => textTrimming; set => Set(ref textTrimming, value); }
		public Alpha ForegroundAlpha { get => foregroundAlpha; set => Set(ref foregroundAlpha, value); }
		public Alpha ThemedElementAlpha { get => themedElementAlpha; set => Set(ref themedElementAlpha, value); }
		public Alpha BorderAlpha { get => borderAlpha; set => Set(ref borderAlpha, value); }
		public Alpha BackColorAlpha { get => backColorAlpha; set => Set(ref backColorAlpha, value); }

		/// <summary>0 (invisible) to 255 (opaque), used where an alpha is UseAlphaLevel.</summary>
		public short AlphaLevel { get => alphaLevel; set => Set(ref alphaLevel, value); }

		public FontData FontData
		{
			get
			{
				if (fontData == null)
				{
					fontData = new FontData();
					fontData.Changed += (s, e) => OnChanged();
				}
				return fontData;
			}
		}

		/// <summary>Puts every setting back to its default.</summary>
		public virtual void Reset()
		{
			backColor = foreColor = borderColor = backColor2 = Color.Empty;
			backHatchStyle = BackHatchStyle.Default;
			image = null;
			textHAlign = imageHAlign = HAlign.Default;
			textVAlign = imageVAlign = VAlign.Default;
			textTrimming = TextTrimming.Default;
			foregroundAlpha = themedElementAlpha = borderAlpha = backColorAlpha = Alpha.Default;
			alphaLevel = 0;
			fontData?.Reset();
			OnChanged();
		}

		/// <summary>A new appearance holding the same settings.</summary>
		public virtual object Clone()
		{
			Appearance copy = new Appearance(Key);
			copy.CopyFrom(this);
			return copy;
		}

		/// <summary>Takes over the settings of <paramref name="source"/>.</summary>
		internal void CopyFrom(AppearanceBase source)
		{
			backColor = source.backColor;
			foreColor = source.foreColor;
			borderColor = source.borderColor;
			backColor2 = source.backColor2;
			backHatchStyle = source.backHatchStyle;
			image = source.image;
			textHAlign = source.textHAlign;
			textVAlign = source.textVAlign;
			imageHAlign = source.imageHAlign;
			imageVAlign = source.imageVAlign;
			textTrimming = source.textTrimming;
			foregroundAlpha = source.foregroundAlpha;
			themedElementAlpha = source.themedElementAlpha;
			borderAlpha = source.borderAlpha;
			backColorAlpha = source.backColorAlpha;
			alphaLevel = source.alphaLevel;
			if (source.fontData != null)
				FontData.CopyFrom(source.fontData);
			OnChanged();
		}

		/// <summary>The image this appearance names, taken from <paramref name="imageList"/> when it is an index or key.</summary>
		internal Image ResolveImage(ImageList imageList)
		{
			switch (image)
			{
				case Image img:
					return img;
				case int index when imageList != null && index >= 0 && index < imageList.Images.Count:
					return imageList.Images[index];
				case string key when imageList != null && imageList.Images.ContainsKey(key):
					return imageList.Images[key];
				default:
					return null;
			}
		}

		/// <summary>The alignment of the text as a ContentAlignment (<paramref name="fallback"/> for Default parts).</summary>
		internal ContentAlignment ResolveTextAlign(ContentAlignment fallback)
		{
			return Align(textHAlign, textVAlign, fallback);
		}

		internal ContentAlignment ResolveImageAlign(ContentAlignment fallback)
		{
			return Align(imageHAlign, imageVAlign, fallback);
		}

		internal static ContentAlignment Align(HAlign h, VAlign v, ContentAlignment fallback)
		{
			int f = (int)fallback;
			// ContentAlignment: rows of Left/Center/Right, shifted 4 bits per row (Top, Middle, Bottom).
			int row = (f & 0x7) != 0 ? 0 : (f & 0x70) != 0 ? 1 : 2;
			int col = (f & 0x111) != 0 ? 0 : (f & 0x222) != 0 ? 1 : 2;
			if (h != HAlign.Default)
				col = h == HAlign.Center ? 1 : 2;
			if (v != VAlign.Default)
				row = v == VAlign.Middle ? 1 : 2;
			return (ContentAlignment)((1 << col) << (4 * row));
		}

		/// <summary>The font built from <paramref name="baseFont"/> and FontData (the base font itself when nothing is set).</summary>
		internal Font ResolveFont(Font baseFont)
		{
			return fontData == null ? baseFont : fontData.ApplyTo(baseFont);
		}

		/// <summary>Sets a control's colours, font and (for labels and buttons) image and alignment from this appearance.</summary>
		internal void ApplyTo(Control control)
		{
			if (!backColor.IsEmpty || backColorAlpha == Alpha.Transparent)
				control.BackColor = backColorAlpha == Alpha.Transparent ? Color.Transparent : backColor;
			if (!foreColor.IsEmpty)
				control.ForeColor = foreColor;
			if (fontData != null && fontData.HasSettings)
				control.Font = fontData.ApplyTo(control.Font);
			switch (control)
			{
				case Label label:
					label.TextAlign = ResolveTextAlign(label.TextAlign);
					label.ImageAlign = ResolveImageAlign(label.ImageAlign);
					label.AutoEllipsis = textTrimming >= TextTrimming.EllipsisCharacter;
					if (image != null)
						label.Image = ResolveImage(label.ImageList);
					break;
				case ButtonBase button:
					button.TextAlign = ResolveTextAlign(button.TextAlign);
					button.ImageAlign = ResolveImageAlign(button.ImageAlign);
					if (image != null)
						button.Image = ResolveImage(button.ImageList);
					break;
				case TextBox textBox:
					if (textHAlign != HAlign.Default)
						textBox.TextAlign = textHAlign == HAlign.Center ? HorizontalAlignment.Center : HorizontalAlignment.Right;
					break;
			}
		}
	}
}
