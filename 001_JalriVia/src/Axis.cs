namespace JalriVia
{
	using System;
	using System.Drawing;
	using System.Globalization;

	/// <summary>
	/// Encapsulates all of the attributes for a particular axis.  
	/// </summary>
	[System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public class Axis
	{
		#region class vars
		private Color _majorTickColor;
		private Color _minorTickColor;
		private Color _majorLineColor;
		private Color _minorLineColor;
		private Color _axisColor;
		private Color _labelColor;
		/// <summary>
		/// Set only by the matching setter and never cleared. While false, the getter returns the
		/// chart's CanvasStyle.FontColor instead of the stored color.
		/// </summary>
		private bool _hasLabelColor = false;
		private bool _hasAxisColor = false;
		private bool _hasMajorTickColor = false;
		private int _axisWidth;
		private int _majorTickLength;
		private int _minorTickLength;

		private bool _visible;
		private bool _showMajorTicks;
		private bool _showMinorTicks;
		private bool _showMajorLines;
		private bool _showMinorLines;
		private bool _showLabels;

		private AxisOrientation _axisOrientation;
		private Font _font = null;
		private TickMarkType _tickMarkType;

		private bool _autoScaleMin;
		private bool _autoScaleMax;
		private bool _autoScaleStep;

		private bool _rotateLabels;

		/// <summary>
		/// Owning chart. The color and font getters read its CanvasStyle whenever no value of their
		/// own has been set.
		/// </summary>
		private ChartEngine _chart;
		#endregion

		#region Private class data

		/// <summary>
		/// Setting Min or Max through the properties turns the matching auto-scale flag off. The
		/// fields start at 0, so Range is 0 until both are given.
		/// </summary>
		private double _min;
		private double _max;
		private double _minorTickStep;
		private double _majorTickStep;

		#endregion

		#region Class Constructors
		/// <summary>
		/// Constructs an axis
		/// </summary>
		/// <param name="ownerChart"></param>
		/// <param name="orientation"></param>
		public Axis(ChartEngine ownerChart, AxisOrientation orientation)
		{
			this._chart = ownerChart;
			
			this._axisOrientation = orientation;
			
			this.MajorTickLength = 10;
			this.MinorTickLength = 5;
			// MajorTickColor, AxisColor and LabelColor are left unset so they keep following the
			// canvas font color.
			this.MinorTickColor = Color.Gray;
			this.MajorLineColor = Color.Gray;
			this.MinorLineColor = Color.LightGray;

			this.Visible = true;
			this.ShowMajorTicks = true;
			this.ShowMajorLines = true;
			this.ShowLabels = true;

			// The steps are written to the fields directly. Going through MajorTickStep and
			// MinorTickStep would switch AutoScaleStep off and force ShowMajorLines and
			// ShowMinorTicks on.
			this._majorTickStep = 1.0;
			this._minorTickStep = 0.1;
			this.AxisWidth = 2;
			this.TickMark = TickMarkType.Cross;

			this.AutoScaleMin = true;
			this.AutoScaleMax = true;
			this._autoScaleStep =true;
			this._rotateLabels = false;

			// Only horizontal axes start with minor ticks shown. Minor lines start off for both
			// orientations.
			switch (orientation)
			{
				case AxisOrientation.Vertical:
				{
					this.ShowMinorTicks = false;
					this.ShowMinorLines = false;
					break;
				}
				case AxisOrientation.Horizontal:
				{
					this.ShowMinorTicks = true;
					this.ShowMinorLines = false;
					break;
				}
			}
		}
		#endregion
		
		#region Properties

		public enum AxisOrientation 
		{
			/// <summary>
			/// The orientation of an axis is vertical .
			/// </summary>
			Vertical,
			/// <summary>
			/// The orientation of an axis is horizontal .
			/// </summary>
			Horizontal
		}

		public enum TickMarkType 
		{
			/// <summary>
			/// Ticks are represented by lines 
			/// </summary>
			Line,
			/// <summary>
			/// Ticks are represented by crosses (i.e. '+')
			/// </summary>
			Cross
		}
		
		/// <summary>
		/// Applies the settings defined within an Xml theme node to the properties on this class
		/// </summary>
		/// <param name="node"></param>
		internal void ApplyThemeFromXmlNode (System.Xml.XmlNode node)
		{
			// A null node leaves every setting unchanged, including the font.
			if (node == null)
			{
				return;			
			}
			// The font parts are gathered across all children and applied once after the loop, so
			// FontSize and FontStyle may come before or after Font. If Font is absent, the
			// override is cleared and the canvas font is used.
			string fontSize = "10";		//	default
			string fontStyle = "Regular";
			string font = string.Empty;

			foreach(System.Xml.XmlNode childNode in node.ChildNodes)
			{
				try
				{
					// Element names match case-insensitively, and unknown elements are ignored.
					switch (childNode.Name.ToLower())
					{
						case "font" : 
							font = childNode.InnerText;
							break;
						case "fontsize" : 
							fontSize = childNode.InnerText;
							break;
						case "fontstyle" : 
							fontStyle = childNode.InnerText;
							break;
						case "majortickcolor" : 
							// Text starting with '#' that is seven characters long after trimming,
							// as in #RRGGBB, is read as an HTML color. Anything else is taken as a
							// color name.
							if (childNode.InnerText.StartsWith("#") && childNode.InnerText.Trim().Length == 7)
								this.MajorTickColor = ColorTranslator.FromHtml(childNode.InnerText);
							else
								this.MajorTickColor = Color.FromName(childNode.InnerText);
							break;
						case "minortickcolor" : 
							if (childNode.InnerText.StartsWith("#") && childNode.InnerText.Trim().Length == 7)
								this.MinorTickColor = ColorTranslator.FromHtml(childNode.InnerText);
							else
								this.MinorTickColor = Color.FromName(childNode.InnerText);
							break;
						case "majorlinecolor" : 
							if (childNode.InnerText.StartsWith("#") && childNode.InnerText.Trim().Length == 7)
								this.MajorLineColor = ColorTranslator.FromHtml(childNode.InnerText);
							else
								this.MajorLineColor = Color.FromName(childNode.InnerText);
							break;
						case "minorlinecolor" : 
							if (childNode.InnerText.StartsWith("#") && childNode.InnerText.Trim().Length == 7)
								this.MinorLineColor = ColorTranslator.FromHtml(childNode.InnerText);
							else
								this.MinorLineColor = Color.FromName(childNode.InnerText);
							break;
						case "axiscolor" : 
							if (childNode.InnerText.StartsWith("#") && childNode.InnerText.Trim().Length == 7)
								this.AxisColor = ColorTranslator.FromHtml(childNode.InnerText);
							else
								this.AxisColor = Color.FromName(childNode.InnerText);
							break;
						case "labelcolor" : 
							if (childNode.InnerText.StartsWith("#") && childNode.InnerText.Trim().Length == 7)
								this.LabelColor = ColorTranslator.FromHtml(childNode.InnerText);
							else
								this.LabelColor = Color.FromName(childNode.InnerText);
							break;
						case "axiswidth" : 
							// Integers and booleans are converted with the current culture. The
							// step values below use the invariant culture.
							this.AxisWidth = Convert.ToInt32(childNode.InnerText);
							break;
						case "majorticklength" : 
							this.MajorTickLength = Convert.ToInt32(childNode.InnerText);
							break;
						case "minorticklength" : 
							this.MinorTickLength = Convert.ToInt32(childNode.InnerText);
							break;
						case "showmajorticks" : 
							this.ShowMajorTicks = Convert.ToBoolean(childNode.InnerText);
							break;
						case "showminorticks" : 
							this.ShowMinorTicks = Convert.ToBoolean(childNode.InnerText);
							break;
						case "showmajorlines" : 
							this.ShowMajorLines = Convert.ToBoolean(childNode.InnerText);
							break;
						case "showminorlines" : 
							this.ShowMinorLines = Convert.ToBoolean(childNode.InnerText);
							break;
						case "showlabels" : 
							this.ShowLabels = Convert.ToBoolean(childNode.InnerText);
							break;
						case "rotatelabels" : 
							this.RotateLabels = Convert.ToBoolean(childNode.InnerText);
							break;
						case "tickmarktype" : 
							// Enum names match case-insensitively.
							this.TickMark = (TickMarkType) Enum.Parse(typeof(TickMarkType), childNode.InnerText, true);
							break;
						case "minortickstep" : 
							// Setting a step through its property switches AutoScaleStep off and
							// turns ShowMinorTicks (minor) or ShowMajorLines (major) back on. This
							// can override an earlier element in the same theme.
							this.MinorTickStep = Convert.ToDouble(childNode.InnerText, CultureInfo.InvariantCulture);
							break;
						case "majortickstep" : 
							this.MajorTickStep = Convert.ToDouble(childNode.InnerText, CultureInfo.InvariantCulture);
							break;
					}
				}
				catch(System.Exception inner)
				{
					// One bad element aborts the rest of the theme. Elements already processed
					// stay applied.
					throw new System.Xml.XmlException("Could not process element '" + childNode.Name + "' value '" + childNode.InnerText + "'",inner);
				}
			}

			FontStyle fs = FontStyle.Regular;
			// Always overwritten below. When FontSize is absent, the size comes from the default
			// string "10" above, not from this 8.
			float size = 8;
			
			try
			{
				fs = (FontStyle) Enum.Parse(typeof(FontStyle),fontStyle,true);
			}
			catch(System.Exception inner)
			{
				throw new System.Xml.XmlException("Could not process element 'FontStyle' value '" + fontStyle + "'",inner);
			}
		
			try
			{
				// Invariant culture, so a size such as 10.5 must use a period.
				size = Convert.ToSingle(fontSize, CultureInfo.InvariantCulture);
			}
			catch(System.Exception inner)
			{
				throw new System.Xml.XmlException("Could not process element 'FontSize' value '" + fontSize + "'",inner);
			}

			//	finally set the font
			switch (font.ToLower())
			{
				// An empty or missing Font element clears the override, so the Font getter returns
				// the canvas font.
				case "" :
					this.Font = null;
					break;
				// The three generic names map to the GDI+ generic families. Any other text is
				// passed to the Font constructor as a family name.
				case "genericmonospace"	:
					this.Font = new Font(FontFamily.GenericMonospace,size,fs);
					break;
				case "genericsansserif" :
					this.Font = new Font(FontFamily.GenericSansSerif,size,fs);
					break;
				case "genericserif" :
					this.Font = new Font(FontFamily.GenericSerif,size,fs);
					break;
				default :
					this.Font = new Font(font,size,fs);
					break;
			}

		}

		/// <summary>
		/// Gets or sets the color of the axis ticks
		/// </summary>
		public Color MajorTickColor
		{
			get 
			{
				return (this._hasMajorTickColor)?_majorTickColor:_chart.CanvasStyle.FontColor;
			}
			
			set 
			{
				_majorTickColor = value;
				this._hasMajorTickColor = true;
			}
		}

		/// <summary>
		/// Gets or sets the color of the minor ticks
		/// </summary>
		public Color MinorTickColor
		{
			get 
			{
				return _minorTickColor;
			}
			
			set 
			{
				_minorTickColor = value;
			}
		}
	

		/// <summary>
		/// Gets or sets the color of the major lines
		/// </summary>
		public Color MajorLineColor
		{
			get 
			{
				return _majorLineColor;
			}
			
			set 
			{
				_majorLineColor = value;
			}
		}
		
		/// <summary>
		/// Gets or sets the color of the minor lines
		/// </summary>
		public Color MinorLineColor
		{
			get 
			{
				return _minorLineColor;
			}
			
			set 
			{
				_minorLineColor = value;
			}
		}

		/// <summary>
		/// Gets or sets the color of the axis
		/// </summary>
		public Color AxisColor
		{
			get 
			{
				return (this._hasAxisColor)?_axisColor:_chart.CanvasStyle.FontColor;
			}
			
			set 
			{
				_axisColor = value;
				this._hasAxisColor = true;
			}
		}

		/// <summary>
		/// Gets or sets the width of the axis lines
		/// </summary>
		public int AxisWidth
		{
			get 
			{
				return _axisWidth;
			}
			
			set 
			{
				_axisWidth = value;
			}
		}
		
		/// <summary>
		/// Gets or sets the length of a major tick line.  The length is measured in pixels
		/// </summary>
		public int MajorTickLength
		{
			get 
			{
				return _majorTickLength;
			}
			
			set 
			{
				_majorTickLength = value;
			}
		}

		/// <summary>
		/// Gets or sets the length of a minor tick line.  The length is measured in pixels
		/// </summary>
		public int MinorTickLength
		{
			get 
			{
				return _minorTickLength;
			}
			 
			set 
			{
				_minorTickLength = value;
			}
		}

		/// <summary>
		/// Gets or sets the axis font
		/// </summary>
		public Font Font
		{
			get 
			{
				if (_font == null)
				{
					// With no override, the axis follows whatever font the canvas style has at the
					// time of the call.
					return _chart.CanvasStyle.Font;
				}
				return _font;
			}
			
			set 
			{
				_font = value;
			}
		}

		/// <summary>
		/// Gets the axis orientation
		/// </summary>
		public AxisOrientation Orientation
		{
			get 
			{
				return this._axisOrientation;
			}
		}

		/// <summary>
		/// Gets or sets if the axis is visisble
		/// </summary>
		public bool Visible
		{
			get 
			{
				return this._visible;
			}
			
			set 
			{
				_visible = value;
			}
		}
		/// <summary>
		/// Gets or sets if the axis displays were the major tick marks are located
		/// </summary>
		public bool ShowMajorTicks
		{
			get 
			{
				return this._showMajorTicks;
			}
			
			set 
			{
				_showMajorTicks = value;
			}
		}

		/// <summary>
		/// Gets or sets if the axis displays were the minor tick marks are located
		/// </summary>
		public bool ShowMinorTicks
		{
			get 
			{
				return this._showMinorTicks;
			}
			
			set 
			{
				_showMinorTicks = value;
			}
		}

		/// <summary>
		/// Gets or sets if the axis draws lines for major ticks
		/// </summary>
		public bool ShowMajorLines
		{
			get 
			{
				return this._showMajorLines;
			}
			
			set 
			{
				_showMajorLines = value;
			}
		}

		/// <summary>
		/// Gets or sets if the axis draws lines for minor ticks
		/// </summary>
		public bool ShowMinorLines
		{
			get 
			{
				return this._showMinorLines;
			}
			
			set 
			{
				_showMinorLines = value;
			}
		}

		/// <summary>
		/// Gets or sets if the axis displays the labels
		/// </summary>
		public bool ShowLabels
		{
			get 
			{
				return this._showLabels;
			}
			
			set 
			{
				_showLabels = value;
			}
		}

		/// <summary>
		/// Gets or sets if the axis labels should be rotated
		/// </summary>
		public bool RotateLabels
		{
			get 
			{
				return this._rotateLabels;
			}
			
			set 
			{
				_rotateLabels = value;
			}
		}

		/// <summary>
		/// Gets or sets the tick mark display method
		/// </summary>
		public TickMarkType TickMark
		{
			get
			{
				return this._tickMarkType;
			}
			
			set 
			{
				_tickMarkType = value;
			}
		}

		/// <summary>
		/// Gets or sets the color of the labels
		/// </summary>
		public Color LabelColor
		{
			get 
			{
				return (this._hasLabelColor)?_labelColor:_chart.CanvasStyle.FontColor;
			}
			
			set 
			{
				_labelColor = value;
				this._hasLabelColor = true;
			}
		}

		/// <summary>
		/// Gets or sets if the min and max value should be handled automatically
		/// </summary>
		public bool AutoScaleRange
		{
			// True only when both bounds are automatic. Setting it sets both.
			set
			{
				this.AutoScaleMin = value;
				this.AutoScaleMax = value;
			}

			get
			{
				return (this._autoScaleMin & this._autoScaleMax );
			}

		}

		/// <summary>
		/// Gets or sets if the min value should be handled automatically
		/// </summary>
		public bool AutoScaleMin
		{
			get 
			{
				return this._autoScaleMin;
			}
			
			set 
			{
				_autoScaleMin = value;
			}
		}

		/// <summary>
		/// Gets or sets if the axis max value should be handled automatically
		/// </summary>
		public bool AutoScaleMax
		{
			get 
			{
				return this._autoScaleMax;
			}
			
			set 
			{
				_autoScaleMax = value;
			}
		}

		/// <summary>
		/// Gets or sets if the axis step value should be handled automatically
		/// </summary>
		public bool AutoScaleStep
		{
			get 
			{
				return this._autoScaleStep;
			}
			
			set 
			{
				_autoScaleStep = value;
			}
		}

		/// <summary>
		/// Gets or sets the range's minimum value
		/// </summary>
		public double Min
		{
			get 
			{
				return this._min;
			}
			
			set 
			{
				// Assigning a bound switches its auto-scale off. The layout uses the stored value
				// only while the flag stays false, so setting AutoScaleMin back to true restores
				// automatic scaling.
				this.AutoScaleMin = false;
				this._min = value;
			}
		}

		/// <summary>
		/// Gets or sets the range's maximum value
		/// </summary>
		public double Max
		{
			get 
			{
				return this._max;
			}
			
			set 
			{
				this.AutoScaleMax = false;
				this._max = value;
			}
		}

		/// <summary>
		/// Gets the range value
		/// </summary>
		public double Range
		{
			get
			{
				return this._max-this._min;
			}
		}

		/// <summary>
		/// Gets or sets the minor tick step
		/// </summary>
		public double MinorTickStep
		{
			get 
			{
				return this._minorTickStep;
			}
			
			set 
			{
				this._minorTickStep = value;
				this.AutoScaleStep = false;
				this.ShowMinorTicks = true;
			}
		}

		/// <summary>
		/// Gets or sets the distance between major ticks
		/// </summary>
		public double MajorTickStep
		{
			get 
			{
				return this._majorTickStep;
			}
			
			set 
			{
				this._majorTickStep = value;
				this.AutoScaleStep = false;
				this.ShowMajorLines = true;
			}
		}

		/// <summary>
		/// Gets the total number of majors ticks that should be displaye
		/// </summary>
		public int MajorTickCount
		{
			get 
			{
				// Rounds up. For example, a range of 23 with a step of 5 gives 5.
				return (int) Math.Ceiling(Range / MajorTickStep);
			}
		}

		#endregion
	}
}
