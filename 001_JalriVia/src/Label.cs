namespace JalriVia
{
	using System;
	using System.Drawing;
	using System.Drawing.Drawing2D;

	/// <summary>
	/// Label to allow for rotating and positioning of text
	/// </summary>
	public class Label : IDisposable
	{
		//private fields
		private Font _font;
		private Color _color;
		private HorizontalAlign _horizontalAlign;
		private VerticalAlign _verticalAlign;
		private float _angle;
		private StringFormat _stringFormat;
		private string _label;
		private PointF _position = new Point(0,0);
		private Style _style;

		/// <summary>
		/// Constructor.
		/// </summary>
		public Label():this(null)
		{
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="label">The text to be drawn.</param>
		public Label(string label):this(label, HorizontalAlign.Center, VerticalAlign.Middle)
		{
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="style">A style for the label (if null will use defaults).</param>
		/// <param name="label">The text to be drawn.</param>
		public Label(Style style, string label):this(style, label, HorizontalAlign.Center, VerticalAlign.Middle)
		{
		}
	
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="label">The text to be drawn.</param>
		/// <param name="horizontalAlign">Horizontal alignment of the outside edge of the label relative to it's position.</param>
		/// <param name="verticalAlign">Vertical alignment of the outside edge of the label realtive to it's position.</param>
		public Label(string label, HorizontalAlign horizontalAlign, VerticalAlign verticalAlign):this(null, label, horizontalAlign, verticalAlign)
		{
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="style">A style for the label (if null will use defaults).</param>
		/// <param name="label">The text to be drawn.</param>
		/// <param name="horizontalAlign">Horizontal alignment of the outside edge of the label relative to it's position.</param>
		/// <param name="verticalAlign">Vertical alignment of the outside edge of the label realtive to it's position.</param>
		public Label(Style style, string label, HorizontalAlign horizontalAlign, VerticalAlign verticalAlign)
		{
			// The Font setter clones the style's font. The default font is created here, so
			// Dispose only ever releases a font this label owns.
			_style = style;
			_label = label;
			if (_style != null)
			{
				Font = style.Font;
				_color = style.FontColor;
			}
			else
			{
				_font = new Font(FontFamily.GenericSansSerif , 8 , FontStyle.Regular);
				_color = Color.Black;
			}
			// This must come before the alignment setters, because they write into _stringFormat.
			_stringFormat = new StringFormat();
			HorizontalAlign = horizontalAlign;
			VerticalAlign = verticalAlign;
		}

		/// <summary>
		/// Draws the label at the specified position with the specified rotation
		/// </summary>
		/// <param name="g">Graphics object (rendering surface)</param>
		public void Draw(Graphics g)
		{
			Matrix original = g.Transform;
			
			// The translation is applied first and the rotation is prepended, so the text turns
			// about the anchor point. The transform is restored at the end so that later drawing
			// on g is unaffected.
			g.TranslateTransform(_position.X, _position.Y);
			g.RotateTransform(_angle, MatrixOrder.Prepend);
			if (_style != null)
			{
				SizeF size = g.MeasureString(_label, _font);

				// This is the background box, one pixel larger than the measured text on every
				// side. It is shifted to match the alignment that DrawString applies at (0,0). For
				// example, centred text 40 wide gives a box from x = -21, 42 wide.
				Rectangle rect = new Rectangle(-1, -1, (int)size.Width + 2, (int)size.Height + 2);
				//deal with x axis
				switch (_stringFormat.Alignment)
				{
					case StringAlignment.Center:
						rect.Offset(-(int)size.Width/2, 0);
						break;
					case StringAlignment.Far:
						rect.Offset(-(int)size.Width, 0);
						break;
				}
				//deal with y axis
				switch (_stringFormat.LineAlignment)
				{
					case StringAlignment.Center:
						rect.Offset(0, -(int)size.Height/2);
						break;
					case StringAlignment.Far:
						rect.Offset(0, -(int)size.Height);
						break;
				}
				_style.DrawRect(g, rect);
			}
			Brush brush = new SolidBrush(_color);
			try
			{
				g.DrawString(_label, _font, brush, 0, 0, _stringFormat);
			}
			finally
			{
				brush.Dispose();
			}

			g.Transform = original;
		}

		/// <summary>
		/// Draws the label at ithin the desir3d rectangle.
		/// </summary>
		/// <param name="g">Graphics object (rendering surface)</param>
		/// <param name="rect">Area to draw label with and related settings on this label ignored.</param>
		public void Draw(Graphics g, Rectangle rect)
		{
			Matrix original = g.Transform;
			
			Rectangle newRect;

			// The angle is in degrees; a zero angle skips rotation and uses rect unchanged.
			if (Math.Abs(_angle) > double.Epsilon)
			{
				// first we calculate the rotated size of the rect, we do the geometry in 
				// a first quandrant coordinant system for a rectangle with a center of
				// rotation at the origin, it is done so that the left and right half widths
				// and the top and bottom half widths are equal (and our result rectangle 
				// is centered on the desired rect)
				
				int halfWidth = rect.Width / 2;
				int halfHeight = rect.Height / 2;
				int halfPointX = rect.Left + halfWidth;
				int halfPointY = rect.Top + halfHeight;
				float angle = (float)(-_angle * Math.PI / 180);

				// These are the half extents after rotating by the angle. For example, with a
				// 100x20 rect at 90 degrees, halfWidth is 50 and halfHeight is 10, giving maxX =
				// 10 and maxY = 50. That makes a 20x100 box on the same centre, which fills rect
				// once it is rotated back.
				int maxX = Math.Abs((int)(halfWidth * Math.Cos(angle) - halfHeight * Math.Sin(angle)));
				int maxY = Math.Abs((int)(halfWidth * Math.Sin(angle) + halfHeight * Math.Cos(angle)));

				newRect = new Rectangle(halfPointX, halfPointY, 2 * maxX, 2 * maxY);
				newRect.Offset(-maxX, -maxY);

				Matrix m = g.Transform;
				// The rotation is about the centre of rect in the current coordinate space, so
				// newRect and rect share a midpoint after the turn.
				m.RotateAt(_angle, new PointF(halfPointX, halfPointY), MatrixOrder.Prepend);
                g.Transform = m;
			}
			else
			{
				newRect = rect;
			}

			// This overload always centres the text in the rectangle and leaves the label's own
			// alignment and _stringFormat untouched.
			StringFormat format = new StringFormat();
			format.LineAlignment = StringAlignment.Center;
			format.Alignment = StringAlignment.Center;
			if (_style != null)
			{
				_style.DrawRect(g, newRect);
			}
			using(Brush brush = new SolidBrush(_color))
			{
				g.DrawString(_label, _font, brush, newRect, format);
			}
			format.Dispose();

			g.Transform = original;
		}

		/// <summary>
		/// overcomes a few bugs with the autosize (autosize shows a calc height
		/// and calc width, whether or not the actually string needs it. Style
		/// parameters are ignored. To be called after Draw()
		/// </summary>
		/// <param name="g">Graphics object (rendering surface)</param>
		/// <returns>The necessary width of this label given its rotation</returns>
		public int GetWidth(Graphics g)
		{
			SizeF size = g.MeasureString(this._label, _font);
			float angle = (float)(_angle * Math.PI / 180);
			// This is the measured box projected onto the x axis after rotation. For example, text
			// 60x12 gives 60 at 0 degrees and 12 at 90 degrees.
			float width = Math.Abs((float)(size.Width * Math.Cos(angle) + size.Height * Math.Sin(angle)));
			return (int)width;
		}

		/// <summary>
		/// overcomes a few bugs with the autosize (autosize shows a calc height
		/// and calc width, whether or not the actually string needs it. Style
		/// parameters are ignored. To be called after Draw()
		/// </summary>
		/// <param name="g">Graphics object (rendering surface)</param>
		/// <returns>The necessary height of this label given its rotation</returns>
		public int GetHeight(Graphics g)
		{
			SizeF size = g.MeasureString(this._label, _font);
			float angle = (float)(_angle * Math.PI / 180);
			// This is the same projection onto the y axis: 12 at 0 degrees and 60 at 90 degrees
			// for 60x12 text.
			float height = Math.Abs((float)(size.Width * Math.Sin(angle) + size.Height * Math.Cos(angle)));
			return (int)height;
		}

		/// <summary>
		/// Disposes all resources used by this label
		/// </summary>
		public void Dispose()
		{
			_font.Dispose();
			_stringFormat.Dispose();
		}

		/// <summary>
		/// Gets or sets the color of the text.
		/// </summary>
		public Color Color
		{
			get
			{
				return _color;
			}
			set
			{
				_color = value;
			}
		}
        
		/// <summary>
		/// Gets or sets the font of the text.
		/// </summary>
		public Font Font
		{
			get
			{
				return _font;
			}
			set
			{
				// Cloning gives the label its own font, so Dispose never releases the caller's
				// font. A null value throws here.
				_font = (Font)value.Clone();
			}
		}

		/// <summary>
		/// Gets or sets the vertical alignment of the outside edge of the label relative to it's position.
		/// </summary>
		public VerticalAlign VerticalAlign
		{
			get
			{
				return _verticalAlign;
			}
			set
			{
				_verticalAlign = value;
				// Values outside the three cases leave the previous line alignment in place; the
				// same applies to HorizontalAlign.
				switch(_verticalAlign)
				{
					case JalriVia.VerticalAlign.Bottom:
						_stringFormat.LineAlignment = StringAlignment.Far;
						break;
					case JalriVia.VerticalAlign.Middle:
						_stringFormat.LineAlignment = StringAlignment.Center;
						break;
					case JalriVia.VerticalAlign.Top:
						_stringFormat.LineAlignment = StringAlignment.Near;
						break;
				}
			}
		}

		/// <summary>
		/// Gets or sets the horizontal alignment of the outside edge of the label relative to it's position.
		/// </summary>
		public HorizontalAlign HorizontalAlign
		{
			get
			{
				return _horizontalAlign;
			}
			set
			{
				_horizontalAlign = value;
				switch(_horizontalAlign)
				{
					case JalriVia.HorizontalAlign.Left:
						_stringFormat.Alignment = StringAlignment.Near;
						break;
					case JalriVia.HorizontalAlign.Center:
						_stringFormat.Alignment = StringAlignment.Center;
						break;
					case JalriVia.HorizontalAlign.Right:
						_stringFormat.Alignment = StringAlignment.Far;
						break;
				}
			}
		}

		/// <summary>
		/// The anchor point of the label ignoring rotation.
		/// </summary>
		public PointF Position
		{
			get
			{
				return _position;
			}
			set
			{
				_position = value;
			}
		}

		/// <summary>
		/// The angle to rotate about the anchor point
		/// </summary>
		public float Angle
		{
			get
			{
				return _angle;
			}
			set
			{
				_angle = value;
			}
		}
	}
}
