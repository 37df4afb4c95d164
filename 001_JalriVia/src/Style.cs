/*
 * Holds cascading drawing settings for fills, outlines, images and fonts. Each property has a
 * backing value and a flag that a setter or copy turns on. A getter returns the local value when
 * its flag is set or there is no parent, and otherwise asks the parent, so a chain of styles
 * resolves each setting from the nearest style that set it. An XML theme resets every flag and
 * then sets only the elements it contains. The drawing helpers build pens and brushes from the
 * resolved values.
 */
using System;
using System.Globalization;
using System.Xml;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

namespace JalriVia
{
	[TypeConverter (typeof (ExpandableObjectConverter))]
	public class Style
	{
		/// <summary>
		/// Fallback for every property whose flag is off. With null, the local defaults from Reset
		/// are used instead.
		/// </summary>
		private Style _parent;

		/// <summary>
		/// A flag is true once its property was assigned through the setter or copied. False means
		/// the value is inherited from the parent.
		/// </summary>
		private bool _hasFillColor;
		private bool _hasFillColorAlt;
		private bool _hasType;
		private bool _hasHatchStyle;
		private bool _hasLineColor;
		private bool _hasLineWidth;
		private bool _hasLineDashStyle;
		private bool _hasLineStartCap;
		private bool _hasLineEndCap;
		private bool _hasImage;
		private bool _hasImageWrapMode;
		private bool _hasFont;
		private bool _hasFontColour;

		/// <summary>
		/// Backing values, read only when the matching flag is set or no parent exists.
		/// </summary>
		private Color _fillColor;
		private Color _fillColorAlt;
		private FillType _type;
		private HatchStyle _hatchStyle;
		private Color _lineColor;
		private float _lineWidth;
		private DashStyle _lineDashStyle;
		private LineCap _lineStartCap;
		private LineCap _lineEndCap;
		private Image _image;
		private WrapMode _imageWrapMode;
		private Font _font;
		private Color _fontColour;

		internal Style ()
		{
			Reset ();
		}

		internal Style(Style parent) : this()
		{
			Reset();
			_parent = parent;
		}

		/// <summary>
		/// Assigning through the properties sets the flags, so these colours override the parent
		/// while everything else still inherits.
		/// </summary>
		internal Style(Style parent, Color lineColor, Color fillColor) : this ()
		{
			_parent = parent;
			Reset ();
			LineColor = lineColor;
			FillColor = fillColor;
		}

		internal Style (Style parent, Color lineColor, float lineWidth, Color fillColor, Color fillColorAlt) : this()
		{
			_parent = parent;
			Reset ();
			LineColor = lineColor;
			LineWidth = lineWidth;
			FillColor = fillColor;
			FillColorAlternate = fillColorAlt;
		}

		/// <summary>
		/// Turns every flag off so all properties inherit again, and restores the local defaults.
		/// The parent link is kept.
		/// </summary>
		void Reset ()
		{
			_hasFillColor = false;
			_hasFillColorAlt = false;
			_hasType = false;
			_hasHatchStyle = false;
			_hasLineColor = false;
			_hasLineWidth = false;
			_hasLineDashStyle = false;
			_hasLineStartCap = false;
			_hasLineEndCap = false;
			_hasImage = false;
			_hasImageWrapMode = false;
			_hasFont = false;
			_hasFontColour = false;

			_fillColor = Color.White;
			_fillColorAlt = Color.Gray;
			_type = FillType.Solid;
			_hatchStyle = HatchStyle.Cross;
			_lineColor = Color.Black;
			_lineWidth = 1;
			_lineDashStyle = DashStyle.Solid;
			_lineStartCap = LineCap.Flat;
			_lineEndCap = LineCap.Flat;
			_image = null;
			_imageWrapMode = WrapMode.Tile;
			_font = null;
			_fontColour = Color.Black;
		}

		/// <summary>
		/// Copies only the values other set explicitly; its unset values inherit from the new
		/// parent rather than from other's parent. The Image setter also sets Type, so a copied
		/// image leaves Type as Image even when other's explicit Type differed.
		/// </summary>
		internal Style (Style parent, Style other) : this ()
		{
			_parent = parent;

			if (other._hasFillColor) FillColor = other._fillColor;
			if (other._hasFillColorAlt) FillColorAlternate = other._fillColorAlt;
			if (other._hasType) Type = other._type;
			if (other._hasHatchStyle) HatchStyle = other._hatchStyle;
			if (other._hasLineColor) LineColor = other._lineColor;
			if (other._hasLineWidth) LineWidth = other._lineWidth;
			if (other._hasLineDashStyle) LineDashStyle = other._lineDashStyle;
			if (other._hasLineStartCap) LineStartCap = other._lineStartCap;
			if (other._hasLineEndCap) LineEndCap = other._lineEndCap;
			if (other._hasImage) Image = other._image;
			if (other._hasImageWrapMode) ImageWrapMode = other._imageWrapMode;
			if (other._hasFont) Font = other._font;
			if (other._hasFontColour) FontColor = other._fontColour;
		}

		/// <summary>
		/// The theme replaces the whole style: after the reset, a null node leaves every property
		/// inherited. Element names are matched ignoring case, and unknown elements are skipped.
		/// </summary>
		internal void ApplyThemeFromXmlNode (XmlNode node)
		{
			Reset ();

			if (node == null)
			{
				return;
			}

			// The font parts are collected first and combined after the loop, because the elements
			// can come in any order. FontSize defaults to "10" and FontStyle to "Regular" when
			// absent.
			string fontSize = "10";
			string fontStyle = "Regular";
			string font = string.Empty;

			foreach (XmlNode styleNode in node.ChildNodes)
			{
				try
				{
					switch (styleNode.Name.ToLower())
					{
						case "fillcolor":
							// Text such as "#FF0000" (a hash plus six characters) is read as an
							// HTML colour. Any other text is looked up as a named colour.
							if (styleNode.InnerText.StartsWith("#") && styleNode.InnerText.Trim().Length == 7) FillColor = ColorTranslator.FromHtml (styleNode.InnerText);
							else FillColor = Color.FromName (styleNode.InnerText);
							break;
						case "fillcoloralternate":
							if (styleNode.InnerText.StartsWith("#") && styleNode.InnerText.Trim().Length == 7) FillColorAlternate = ColorTranslator.FromHtml (styleNode.InnerText);
							else FillColorAlternate = Color.FromName (styleNode.InnerText);
							break;
						case "type":
							// Enum names are parsed ignoring case, so "hatch" and "Hatch" both
							// work.
							Type = (FillType)Enum.Parse (typeof (FillType), styleNode.InnerText, true);
							break;
						case "hatchstyle":
							HatchStyle = (HatchStyle)Enum.Parse (typeof (HatchStyle), styleNode.InnerText, true);
							break;
						case "linecolor":
							if (styleNode.InnerText.StartsWith("#") && styleNode.InnerText.Trim().Length == 7) LineColor = ColorTranslator.FromHtml (styleNode.InnerText);
							else LineColor = Color.FromName (styleNode.InnerText);
							break;
						case "linewidth":
							// Invariant culture makes "1.5" parse the same under any locale.
							LineWidth = Convert.ToSingle (styleNode.InnerText, CultureInfo.InvariantCulture);
							break;
						case "linedashstyle":
							LineDashStyle = (DashStyle)Enum.Parse (typeof (DashStyle), styleNode.InnerText, true);
							break;
						case "linestartcap":
							LineStartCap = (LineCap)Enum.Parse (typeof (LineCap), styleNode.InnerText, true);
							break;
						case "lineendcap":
							LineEndCap = (LineCap)Enum.Parse (typeof (LineCap), styleNode.InnerText, true);
							break;
						case "font":
							font = styleNode.InnerText;
							break;
						case "fontsize":
							fontSize = styleNode.InnerText;
							break;
						case "fontstyle":
							fontStyle = styleNode.InnerText;
							break;
						case "fontcolor":
							if (styleNode.InnerText.StartsWith("#") && styleNode.InnerText.Trim().Length == 7) FontColor = ColorTranslator.FromHtml (styleNode.InnerText);
							else FontColor = Color.FromName (styleNode.InnerText);
							break;
					}
				}
				catch (Exception ex)
				{
					// Any parse failure is rethrown with the element name and raw text, keeping
					// the original error as the inner exception.
					throw new XmlException ("Could not process element '" + styleNode.Name + "' value '" + styleNode.InnerText + "'", ex);
				}
			}

			FontStyle fStyle = FontStyle.Regular;
			// This 8 never survives: the conversion below either overwrites it or throws.
			float fSize = 8;

			try
			{
				fStyle = (FontStyle)Enum.Parse (typeof (FontStyle), fontStyle, true);
			}
			catch (Exception ex)
			{
				throw new XmlException ("Could not process element 'FontStyle' value '" + fontStyle + "'", ex);
			}
			try
			{
				fSize = Convert.ToSingle (fontSize, CultureInfo.InvariantCulture);
			}
			catch (Exception ex)
			{
				throw new XmlException ("Could not process element 'FontSize' value '" + fontSize + "'", ex);
			}
			// An empty or absent Font element leaves Font inherited, and FontSize and FontStyle
			// then have no effect. The three generic names map to the GDI+ generic families, and
			// any other text is used as a family name.
			switch (font.ToLower())
			{
				case "":
					break;
				case "genericmonospace":
					Font = new Font (FontFamily.GenericMonospace, fSize, fStyle);
					break;
				case "genericsansserif":
					Font = new Font (FontFamily.GenericSansSerif, fSize, fStyle);
					break;
				case "genericserif":
					Font = new Font (FontFamily.GenericSerif, fSize, fStyle);
					break;
				default:
					Font = new Font (font, fSize, fStyle);
					break;
			}
		}

		/// <summary>
		/// ORs the hashes of the backing fields, so inherited values, font and font colour do not
		/// contribute.
		/// </summary>
		public override int GetHashCode ()
		{
			int hash = 0;
			hash |= _lineColor.GetHashCode ();
			hash |= _lineWidth.GetHashCode ();
			hash |= _fillColor.GetHashCode ();
			hash |= _fillColorAlt.GetHashCode ();
			hash |= _lineStartCap.GetHashCode ();
			hash |= _lineEndCap.GetHashCode ();
			hash |= _lineDashStyle.GetHashCode ();
			hash |= _hatchStyle.GetHashCode ();
			if (_image != null) hash |= _image.GetHashCode ();
			hash |= _type.GetHashCode ();
			return hash;
		}

		internal Style Parent
		{
			get
			{
				return this._parent;
			}
			set
			{
				this._parent = value;
			}
		}

		/// <summary>
		/// The fill is drawn first so that the border is painted over its edge.
		/// </summary>
		internal void DrawRect (Graphics g, Rectangle rect)
		{
			DrawBackground (g, rect);
			DrawBorder (g, rect);
		}

		internal void DrawBackground (Graphics g, Rectangle rect)
		{
			// FillType.None skips the fill entirely, so the area behind stays visible.
			if (Type == FillType.None) return;

			using (Brush brush = CreateBrush (g, rect))
			{
				g.FillRectangle (brush, rect);
			}
		}

		internal void DrawBorder (Graphics g, Rectangle rect)
		{
			using (Pen pen = CreatePen (g))
			{
				// GDI+ outlines cover width plus one pixel, so shrinking by one keeps the border
				// inside rect.
				g.DrawRectangle (pen, rect.Left, rect.Top, rect.Width - 1, rect.Height - 1);
			}
		}


		internal Pen CreatePen (Graphics graphics)
		{
			return CreatePen(graphics, LineColor);
		}

		/// <summary>
		/// The returned pen uses the resolved width, caps and dash style. The caller owns it and
		/// must dispose it.
		/// </summary>
		internal Pen CreatePen (Graphics graphics, Color col)
		{
			Pen pen = new Pen (col, LineWidth);
			pen.StartCap = LineStartCap;
			pen.EndCap = LineEndCap;
			pen.DashStyle = LineDashStyle;
			
			return pen;
		}

		/// <summary>
		/// Returns a new brush that the caller must dispose. The gradient variants size the
		/// gradient to rect, so their colours are positioned relative to that rectangle.
		/// </summary>
		internal Brush CreateBrush (Graphics g, Rectangle rect)
		{
			Color fillColor = FillColor;
			Color fillColorAlt = FillColorAlternate;

			switch (Type)
			{
				case FillType.None:
					return new SolidBrush (Color.FromArgb (0, 0, 0, 0));
				case FillType.Hatch:
					return new HatchBrush (HatchStyle, fillColor, fillColorAlt);
				case FillType.Image:
					return new TextureBrush (Image, ImageWrapMode);
				case FillType.GradientHorizontal:
					return new LinearGradientBrush(rect, fillColor, fillColorAlt, LinearGradientMode.Horizontal);
				case FillType.GradientVertical:
					return new LinearGradientBrush(rect, fillColor, fillColorAlt, LinearGradientMode.Vertical);
				case FillType.GradientForwardDiagonal:
					return new LinearGradientBrush(rect, fillColor, fillColorAlt, LinearGradientMode.ForwardDiagonal);
				case FillType.GradientBackwardDiagonal:
					return new LinearGradientBrush(rect, fillColor, fillColorAlt, LinearGradientMode.BackwardDiagonal);
				case FillType.InnerFillVertical:
					// An angle of 0 runs the gradient left to right. The bell shape at focus 0.5
					// puts fillColor in the middle column, fading to fillColorAlt at both side
					// edges.
					LinearGradientBrush linBrushInnerFill = new LinearGradientBrush(rect, fillColorAlt, fillColor, 0f, false);
					linBrushInnerFill.SetSigmaBellShape(0.5f, 1f);
					return linBrushInnerFill;
				case FillType.InnerFillHorizontal:
					// Same bell shape at 90 degrees: fillColor runs along the middle row and fades
					// to fillColorAlt at the top and bottom edges.
					LinearGradientBrush linBrushInnerFillHorizontal = new LinearGradientBrush(rect, fillColorAlt, fillColor, 90f, false);
					linBrushInnerFillHorizontal.SetSigmaBellShape(0.5f, 1f);
					return linBrushInnerFillHorizontal;
				case FillType.InnerFill:
					Rectangle rectInnerFill = rect;
					// Inflating by a quarter on each side makes the ellipse reach past the
					// corners: a 100 by 40 rect becomes a 150 by 60 ellipse, and its corner at
					// (50, 20) from the centre scores 0.44 + 0.44 < 1, so it lies inside.
					rectInnerFill.Inflate(rect.Width / 4,rect.Height / 4);
					GraphicsPath pathInnerFill = new GraphicsPath();
					pathInnerFill.AddEllipse(rectInnerFill);
					PathGradientBrush pathGradBrushInnerFill = new PathGradientBrush(pathInnerFill);
					pathInnerFill.Dispose();
					pathGradBrushInnerFill.CenterColor = fillColor;
					pathGradBrushInnerFill.SurroundColors = new Color[] {fillColorAlt};
					return pathGradBrushInnerFill;
				default:
					// Solid and any unlisted value use a plain fillColor brush.
					return new SolidBrush (fillColor);
			}
		}

		[NotifyParentProperty (true)]
		[Category ("Appearance")]
		[DefaultValue (null)]
		public Image Image
		{
			get 
			{
				if (!_hasImage && _parent != null) return _parent.Image;
				return _image;
			}
			set 
			{ 
				// Assigning an image also sets Type explicitly to Image, so this style switches to
				// a texture fill even if its parent uses another type.
				_image = value;
				_hasImage = true;
				Type = FillType.Image;
			}
		}

		[DefaultValue(null), Category("Appearance"), NotifyParentProperty(true)]
		public Uri ImageUri
		{
			set
			{
				// A write-only convenience. File URIs load from the local path, and other URIs are
				// downloaded. The download is copied into a new Bitmap so that the stream and the
				// temporary image can be disposed.
				if (value.IsFile) Image = new Bitmap (value.AbsolutePath);
				else
				{
					using (System.Net.WebClient webClient = new System.Net.WebClient())
					using (System.IO.Stream stream = webClient.OpenRead (value.AbsoluteUri))
					using (Image downloaded = Image.FromStream (stream))
						Image = new Bitmap (downloaded);
				}
			}
		}

		[DefaultValue (typeof (WrapMode), "Tile"), NotifyParentProperty (true), Category ("Appearance")]
		public WrapMode ImageWrapMode
		{
			get
			{
				if (!_hasImageWrapMode && _parent != null) return _parent.ImageWrapMode;
				return _imageWrapMode;
			}
			set
			{
				_imageWrapMode = value;
				_hasImageWrapMode = true;
			}
		}

		[DefaultValue(typeof(Color), "White"), Category("Appearance"), NotifyParentProperty (true)]
		public Color FillColor
		{
			get
			{
				if (!_hasFillColor && _parent != null) return _parent.FillColor;
				return _fillColor;
			}
			set
			{
				_hasFillColor = true;
				_fillColor = value;
			}
		}

		[DefaultValue(typeof(Color), "Gray"), Category("Appearance"), NotifyParentProperty (true)]
		public Color FillColorAlternate
		{
			get
			{
				if (!_hasFillColorAlt && _parent != null) return _parent.FillColorAlternate;
				return _fillColorAlt;
			}
			set
			{
				_fillColorAlt = value;
				_hasFillColorAlt = true;
			}
		}

		[DefaultValue (typeof (HatchStyle), "Cross"), NotifyParentProperty (true), Category ("Appearance")]
		public HatchStyle HatchStyle
		{
			get
			{
				if (!_hasHatchStyle && _parent != null) return _parent.HatchStyle;
				return _hatchStyle;
			}
			set
			{
				_hatchStyle = value;
				_hasHatchStyle = true;
			}
		}

		[DefaultValue (1.0f), NotifyParentProperty (true), Category ("Appearance")]
		public float LineWidth
		{
			get 
			{
				if (!_hasLineWidth && _parent != null) return _parent.LineWidth;
				return _lineWidth;
			}
			set
			{
				_lineWidth = value; 
				_hasLineWidth = true;
			}
		}

		[DefaultValue (typeof (FillType), "Solid")]
		[Category ("Appearance")]
		[NotifyParentProperty (true)]
		public FillType Type
		{
			get
			{
				if (!_hasType && _parent != null) return _parent.Type;
				return _type;
			}
			set
			{
				_type = value;
				_hasType = true;
			}
		}

		[NotifyParentProperty (true)]
		[DefaultValue (typeof (Color), "Black")]
		[Category ("Appearance")]
		public Color LineColor
		{
			get
			{
				if (!_hasLineColor && _parent != null) return _parent.LineColor;
				return _lineColor;
			}
			set
			{
				_lineColor = value;
				_hasLineColor = true;
			}
		}

		[DefaultValue (typeof (DashStyle), "Solid"), NotifyParentProperty (true), Category ("Appearance")]
		public DashStyle LineDashStyle
		{
			get
			{
				if (!_hasLineDashStyle && _parent != null) return _parent.LineDashStyle;
				return _lineDashStyle;
			}
			set 
			{
				_lineDashStyle = value;
				_hasLineDashStyle = true;
			}
		}

		[DefaultValue (typeof (LineCap), "Flat"), NotifyParentProperty (true), Category ("Appearance")]
		public LineCap LineStartCap
		{
			get
			{
				if (!_hasLineStartCap && _parent != null) return _parent.LineStartCap;
				return _lineStartCap;
			}
			set
			{
				_lineStartCap = value;
				_hasLineStartCap = true;
			}
		}

		[DefaultValue (typeof (LineCap), "Flat"), NotifyParentProperty (true), Category ("Appearance")]
		public LineCap LineEndCap
		{
			get
			{
				if (!_hasLineEndCap && _parent != null) return _parent.LineEndCap;
				return _lineEndCap;
			}
			set 
			{
				_lineEndCap = value;
				_hasLineEndCap = true;
			}
		}

		[DefaultValue (typeof (Font), ""), NotifyParentProperty (true), Category ("Appearance")]
		public Font Font
		{
			get 
			{
				if (!_hasFont && _parent != null) return _parent.Font;
				// When nothing is set up the chain, a default font is created once and cached in
				// _font without setting the flag, so a later parent still takes precedence.
				if (_font == null) _font = new Font (FontFamily.GenericSerif, 10);
				return _font; 
			}
			set
			{
				_font = value;
				_hasFont = true;
			}
		}

		[DefaultValue (typeof (Color), ""), NotifyParentProperty (true), Category ("Appearance")]
		public Color FontColor
		{
			get
			{
				if (!_hasFontColour && _parent != null) return _parent.FontColor;
				return _fontColour;
			}
			set
			{
				_fontColour = value;
				_hasFontColour = true;
			}
		}

		/// <summary>
		/// Selects the brush kind in CreateBrush. Solid has no case of its own and falls through to
		/// the plain colour brush.
		/// </summary>
		public enum FillType 
		{
			None,
			Solid,
			Image,
			Hatch,
			GradientHorizontal,
			GradientVertical,
			GradientForwardDiagonal,
			GradientBackwardDiagonal,
			InnerFillVertical,
			InnerFillHorizontal,
			InnerFill,
		}
	}
}
