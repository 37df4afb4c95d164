using System;
using System.Text;
using System.Drawing;
using System.Data;
using System.Xml;
using System.Globalization;
using System.Reflection;
using System.IO;
using JalriVia.Canvas;

namespace JalriVia
{
	public enum ChartType
	{
		Bar,
		StackedBar,
		Line,
		SmoothLine,
		NullLine,
		NullSmoothLine,
		Area,
		SmoothArea,
		StackedArea,
		RangeArea,
		SmoothRangeArea,
		SmoothStackedArea,
		Pie
	}

	public enum CoordinateSystem
	{
		Custom,
		Cartesian
	}

	public enum HorizontalAlign
	{
		Left,
		/// <summary>
		/// Aligns to middle or center of plot area (horizontal middle)
		/// </summary>
		Center,
		Right
	}

	public enum Position
	{
		Top,
		Bottom,
		Left,
		Right,
		TopLeft,
		TopRight,
		BottomLeft,
		BottomRight,
		/// <summary>
		/// The user must specify the location
		/// </summary>
		Custom
	}
	/// <summary>
	/// The ColorPalette, when set, defines the series colors
	/// </summary>
	public enum ColorPalette
	{
		/// <summary>
		/// This is a blend of cool colors
		/// </summary>
		Default,
		/// <summary>
		/// This set of colors comprises mostly warm colors
		/// </summary>
		Warm,
		/// <summary>
		/// Use this colors if you want grayscale output
		/// </summary>
		Greyscale,
		/// <summary>
		/// A softer palette of colors for those who prefer softer colors
		/// </summary>
		Pastel,
		/// <summary>
		/// For Custom colors, call SetCustomColorPalette, which sets the
		/// ColorPalette property to Custom
		/// </summary>
		Custom
	}
	public enum Theme
	{
		Default,
		GrayScale,
		Blues,
		Greens,
		Oranges
	}

	public enum VerticalAlign
	{
		Bottom,
		Middle,
		Top
	}

	/// <summary>
	/// Holds the chart's styles, axes, legend, header and series, and draws them. Draw lays out
	/// header and legend first and gives the remaining space to the canvas.
	/// </summary>
	public class ChartEngine : IChartVisualProperties, IDataProviderTarget, ISeriesProvider
	{	
		#region Labels Events
		public delegate string XLableFormatHandler(object sender, XLabelFormatArgs e);

		private XLableFormatHandler _xLabelFormatHandler;
		public event XLableFormatHandler FormatXLabel
		{
			add
			{
				// Adding and removing handlers both lock on this instance, so concurrent
				// subscribers don't lose each other's handlers.
				lock(this)
				{
					_xLabelFormatHandler += value;
				}
			}
			remove
			{
				lock(this)
				{
					_xLabelFormatHandler -= value;
				}
			}
		}

		public delegate string YLableFormatHandler(object sender, YLabelFormatArgs e);

		private YLableFormatHandler _yLabelFormatHandler;
		public event YLableFormatHandler FormatYLabel
		{
			add
			{
				lock(this)
				{
					_yLabelFormatHandler += value;
				}
			}
			remove
			{
				lock(this)
				{
					_yLabelFormatHandler -= value;
				}
			}
		}

		#endregion

		#region properties

		private string _dataLabelFormat = "0";

		private VerticalAlign _dataLabelAlignment = VerticalAlign.Top;

		/// <summary>
		/// Style defining the properties of the chart 'backing' -- the part that is covered by the chart canvas
		/// </summary>
		Style _chartFill;

		/// <summary>
		/// This is the style that defines how the canvas will be displayed
		/// </summary>
		Style _canvasFill;

		/// <summary>
		/// Defines the properties of the chart's axis (including the secondary axis)
		/// </summary>
		Style _axisFill;

		/// <summary>
		/// The style for data labels
		/// </summary>
		Style _dataLabelStyle;

		/// <summary>
		/// If this is not empty, the canvas will be drawn within this rectangle
		/// </summary>
		Rectangle _customRect;

		string _labelColumnName;

		Axis _xAxis;
		/// <summary>
		/// Index 0 is the primary Y axis and index 1 is the secondary one, matching the "yaxis" and
		/// "secondaryyaxis" theme elements.
		/// </summary>
		Axis[] _yAxis;
		Legend _legend;
		Header _header;
		Shadow _shadowObject;
		Style[] _defaultSeriesStyles;
		ColorPalette _colorPalette;
		object _dataSource;
		bool _dataBound;
		SeriesCollection _seriesCollection;

		// the padding between the chart area and the canvas
		int _padding;	

		// determines whether the data labels are shown or not
		bool _showDataLabel;

		// determines whether to color the dataponts with
		// series colors (DefaultStyle) - or horizontal/vertical
		// gradients (used with pie charts)
		bool _dataPointsUseSeriesColors;		

		/// <summary>
		/// The width of bars (0-1)
		/// </summary>
		float _barWidth;

		Theme _theme;
		#endregion
		#region constructor
		public ChartEngine()
		{
			// This runs first so the palette's series styles exist. A SeriesStyles element in the
			// theme loaded below may then replace them.
			ColorPalette = ColorPalette.Default;
			_seriesCollection = new SeriesCollection(this);

			// style setup
			_canvasFill	= new Style();		
			_chartFill	= new Style(_canvasFill);
			_axisFill	= new Style(_canvasFill, Color.Black, Color.LightBlue);
			_dataLabelStyle = new Style(_chartFill);
			_legend		= new Legend(this);
			_header		= new Header(this);
			_shadowObject = new Shadow();

			_xAxis		= new Axis(this, Axis.AxisOrientation.Vertical);
			_yAxis		= new Axis[2];
			_yAxis[0]	= new Axis(this, Axis.AxisOrientation.Horizontal);
			_yAxis[1]	= new Axis(this, Axis.AxisOrientation.Horizontal);
			_dataBound	= false;
			_theme = Theme.Default;
			// The styles, legend, header, shadow and axes must exist before this call, because the
			// theme writes into those objects.
			this.ApplyTheme();
			this.Padding = Globals.DefaultPadding;
			// This runs after the theme, so the default bar width replaces any barwidth from the
			// embedded theme at construction.
			this.BarWidth = Globals.DefaultBarWidth;
		}
		#endregion
		#region methods
		public void Draw(Graphics g, int width, int height)
		{
			Draw(g, new Rectangle(0, 0, width, height));
		}

		public void Draw(Graphics g, Rectangle rect)
		{
			// With no series nothing is drawn at all, not even the canvas background.
			if (Series.Count < 1)
			{
				return;
			}
			CoordinateSystem system;
			
			// Every series must share the first series' coordinate system, because a single canvas
			// type draws them all.
			system = Series[0].CoordinateSystem;
			foreach (Series series in Series)
			{
				if (system != series.CoordinateSystem)
				{
					throw(new InvalidOperationException(Globals.StringManager.GetString("unableToMixChartsWithDifferentCoordinateSystems", System.Globalization.CultureInfo.CurrentUICulture)));
				}
			}

			// Nothing in this class clears _dataBound, so the series bind only on the first Draw.
			// Later draws reuse that data.
			Bind();
			//...........................................................
			// Drawing is a two step process 'to support measuring' -- 
			// so we call each object's  measure first if needed and then
			// use the remaining space to get a 'canvas.'
			//...........................................................
			CanvasStyle.DrawRect(g, rect);
			// Padding shrinks every side. For example, 400x300 at (0,0) with padding 10 becomes
			// 380x280 at (10,10).
			rect.Inflate(-Padding, -Padding);

			Rectangle headerRect = Rectangle.Empty;
			Rectangle legendRect = Rectangle.Empty;
			bool space;			
			if (Header.Visible)
			{
				// The header takes space from the layout only when Measure reports space.
				// Otherwise it is drawn over the canvas area.
				headerRect = Header.Measure(g, rect, out space);
				if (!headerRect.IsEmpty)
				{
					if (space)
					{
						rect = Globals.GetRemainingRect(this, rect, headerRect);
					}
				}
			}
			
			bool aside;
			if (Legend.Visible)
			{
				// The legend is measured inside whatever the header left over.
				legendRect = Legend.Measure(g, rect, out aside);
				if (!legendRect.IsEmpty)
				{
					if (aside)
					{
						rect = Globals.GetRemainingRect(this, rect, legendRect);
					}
				}
			}
					
			BaseCanvas canvas;
			switch (Series[0].CoordinateSystem)
			{
				case CoordinateSystem.Custom:
					canvas = new EmptyCanvas();
					break;

				case CoordinateSystem.Cartesian:
					canvas = new Cartesian();
					break;

				default:
					throw(new InvalidOperationException(Globals.StringManager.GetString("unknownCoordinateSystemOnSeries", System.Globalization.CultureInfo.CurrentUICulture)));
			}

			// A non-empty custom rectangle ignores padding and the header and legend reservations.
			// It is used as given, in the coordinates of g.
			if (!this._customRect.IsEmpty)
			{
				canvas.Draw(this, g, _customRect);
			}
			else
			{
				canvas.Draw(this, g, rect);
			}

			// The legend and header are drawn after the canvas so they paint on top. Each is
			// clipped to its measured rectangle.
			if ((Legend.Visible)&&(!legendRect.IsEmpty))
			{
				g.SetClip(legendRect);
				Legend.Draw(g, legendRect);
				g.ResetClip();
			}
			if ((Header.Visible)&&(!headerRect.IsEmpty))
			{
				g.SetClip(headerRect);
				Header.Draw(g, headerRect);
				g.ResetClip();
			}

		}
		private void Bind()
		{
			if (!_dataBound)
			{
				Series.Bind();
				_dataBound = true;
			}
		}
		internal string GetXLabel(Axis axis, DataPoint point)
		{
			if (_xLabelFormatHandler != null)
			{
				XLabelFormatArgs formatArgs = new XLabelFormatArgs(point.Label);
				// The axis is passed as sender. With several handlers attached, the last handler's
				// return value is the label.
				return _xLabelFormatHandler.Invoke(axis, formatArgs);
			}
			else
			{
				return point.Label;
			}
		}

		internal string GetYLabel(Axis axis, double v)
		{
			// Rounding to 10 decimals hides binary noise, so 0.1 + 0.2 gives "0.3" instead of
			// "0.30000000000000004". ToString uses the current culture.
			v = Math.Round(v, 10);
			string s = v.ToString();

			if (_yLabelFormatHandler != null)
			{
				YLabelFormatArgs formatArgs = new YLabelFormatArgs(s, v);
				return _yLabelFormatHandler.Invoke(axis, formatArgs);
			}
			else
			{
				return s;
			}
		}

		/// <summary>
		/// Loads parameters from a custom theme XML
		/// </summary>
		/// <param name="xml"></param>
		public void ApplyCustomTheme(string xml)
		{
			StringReader stringReader = new StringReader(xml);
			XmlDocument doc = new XmlDocument();
			// With no resolver, DTDs and external entities referenced by the XML are not fetched.
			doc.XmlResolver = null;
			doc.Load(stringReader);
			LoadThemeFromXmlDocument(doc);
		}

		/// <summary>
		/// Loads parameters from a stream into a XML document
		/// </summary>
		/// <param name="xmlStream"></param>
		public void ApplyCustomTheme(Stream xmlStream)
		{
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.Load(xmlStream);
			LoadThemeFromXmlDocument(doc);
		}
		/// <summary>
		/// We grab the embedded resource, which is an XML file
		/// and use it to set all the properties
		/// </summary>
		private void ApplyTheme()
		{
			Assembly assembly;
			Stream stream;
			assembly = Assembly.GetExecutingAssembly();
			// The resource name comes from the enum name. For example, Theme.Blues loads
			// "JalriVia.Themes.Blues.xml", which must be embedded under exactly that name.
			stream = assembly.GetManifestResourceStream("JalriVia.Themes." + this._theme.ToString() + ".xml");

			XmlDocument doc = new XmlDocument();
			doc.Load(stream);
			stream.Close();
			LoadThemeFromXmlDocument(doc);
		}

		/// <summary>
		/// Loads the parameters from a XML document
		/// </summary>
		/// <param name="doc"></param>
		private void LoadThemeFromXmlDocument(XmlDocument doc)
		{
			// The root element must be named "Theme" exactly, because XPath is case-sensitive.
			// Child element names are matched case-insensitively below.
			XmlNode themeNode = doc.SelectSingleNode("Theme");

			//---------------------------------------------------------------
			// We will apply the theme XML here
			//---------------------------------------------------------------
			foreach (XmlNode node in themeNode.ChildNodes)
			{
				// Elements are applied in document order onto the existing objects. If one fails,
				// the earlier ones stay applied and the rest are skipped.
				try
				{
					switch (node.Name.ToLower())
					{
						case "canvasstyle":
							this._canvasFill.ApplyThemeFromXmlNode(node);
							break;

						case "chartstyle":
							this._chartFill.ApplyThemeFromXmlNode(node);
							break;

						case "axisstyle":
							this._axisFill.ApplyThemeFromXmlNode(node);
							break;
						
						case "datalabelstyle":
							this._dataLabelStyle.ApplyThemeFromXmlNode(node);
							break;

						case "seriesstyles":
							ApplySeriesStylesFromXML(node);
							break;

						case "header":
							this._header.ApplyThemeFromXmlNode(node);
							break;

						case "legend":
							this._legend.ApplyThemeFromXmlNode(node);
							break;
				
						case "yaxis":
							this._yAxis[0].ApplyThemeFromXmlNode(node);
							break;
					
						case "secondaryyaxis":
							this._yAxis[1].ApplyThemeFromXmlNode(node);
							break;
					
						case "xaxis":
							this._xAxis.ApplyThemeFromXmlNode(node);
							break;
					
						case "shadow":
							this._shadowObject.ApplyThemeFromXmlNode(node);
							break;

						case "datalabelformat":
							this.DataLabelFormat = Convert.ToString(node.InnerText);
							break;

						case "showdatalabel":
							this.ShowDataLabel = Convert.ToBoolean(node.InnerText);
							break;

						case "datalabelalignment":
							this.DataLabelAlignment = (VerticalAlign)Enum.Parse(typeof(VerticalAlign), node.InnerText, true);
							break;

						case "datapointsuseseriescolors":
							this.DataPointsUseSeriesColors = Convert.ToBoolean(node.InnerText);
							break;
							
						case "barwidth":
							// Invariant culture lets "0.8" parse the same way on every locale.
							this.BarWidth = Convert.ToSingle(node.InnerText, CultureInfo.InvariantCulture);
							break;
						
						default:
							// Unknown elements are rejected rather than ignored. The catch below
							// wraps this exception too, with this one as the inner exception.
							throw(new XmlException("Unknown XML Element '" + node.Name + "'"));
					}
				}
				catch (Exception e)
				{
					// The element name and raw text are included so a bad theme entry can be
					// located.
					throw(new XmlException("Could not process element '" + node.Name + "' value '" + node.InnerText + "'", e));
				}
			}
		}

		private void ApplySeriesStylesFromXML(XmlNode node)
		{
			if (node == null)
			{
				return;
			}
			// Only direct children named "Style" count. An empty list yields a zero-length style
			// array, and ColorPalette is left unchanged.
			XmlNodeList nodeList = node.SelectNodes("Style");
			Style[] styles = new Style[nodeList.Count];
			int index = 0;
			foreach (XmlNode childNode in nodeList)
			{
				Style style;
                
				style = new Style();
				style.ApplyThemeFromXmlNode(childNode);
				styles[index++] = style;
			}
			this._defaultSeriesStyles = styles;
		}
		#endregion 
		#region properties

		public Theme Theme
		{
			get
			{
				return this._theme;
			}
			set
			{
				// Assigning the current theme again does nothing, so it won't undo properties
				// customized since the last load.
				if (this._theme != value)
				{
					this._theme = value;
					ApplyTheme();
				}
			}
		}

		public string LabelColumnName
		{
			get
			{
				return this._labelColumnName;
			}
			set
			{
				this._labelColumnName = value;
			}
		}

		public Style ChartStyle
		{
			get
			{
				return this._chartFill;
			}
		}

		public Style AxisStyle
		{
			get
			{
				return this._axisFill;
			}
		}

		public Style CanvasStyle
		{
			get
			{
				return this._canvasFill;
			}
		}

		public Style DataLabelStyle
		{
			get
			{
				return this._dataLabelStyle;
			}
		}

		public bool ShowDataLabel
		{
			get
			{
				return this._showDataLabel;
			}
			set
			{
				this._showDataLabel = value;
			}
		}

		public Axis XAxis
		{
			get
			{
				return this._xAxis;
			}
		}

		public Axis YAxis
		{
			get
			{
				return this._yAxis[0];
			}
		}

		public Axis SecondaryYAxis
		{
			get
			{
				return this._yAxis[1];
			}
		}

		public Legend Legend
		{
			get
			{
				return this._legend;
			}
		}

		public Header Header
		{
			get
			{
				return this._header;
			}
		}

		/// <summary>
		/// Padding is the distance between the chart control and the canvas
		/// </summary>
		public int Padding
		{
			get
			{
				return this._padding;
			}
			set
			{
				this._padding = value;
			}
		}
		/// <summary>
		/// Represents the fraction of space that each bar will take, between 0 and 1
		/// </summary>
		public float BarWidth
		{
			get
			{
				return this._barWidth;
			}
			set
			{
				this._barWidth = value;
			}
		}
		
		/// <summary>
		/// The format of the data label text
		/// </summary>
		public string DataLabelFormat
		{
			get
			{
				return this._dataLabelFormat;
			}
			set
			{
				this._dataLabelFormat = value;
			}
		}
		/// <summary>
		/// The vertical orientation of the data label with respect to the chart
		/// </summary>
		public VerticalAlign DataLabelAlignment
		{
			get
			{
				return this._dataLabelAlignment;
			}
			set
			{
				this._dataLabelAlignment = value;
			}
		}
		
		/// <summary>
		/// Whether the data point color should be set from the series color or should be from a gradient
		/// </summary>
		public bool DataPointsUseSeriesColors
		{
			get
			{
				return this._dataPointsUseSeriesColors;
			}
			set
			{
				this._dataPointsUseSeriesColors = value;
			}
		}

		public Shadow Shadow
		{
			get
			{
				return this._shadowObject;
			}
		}

		internal Style[] DefaultSeriesStyles
		{
			get
			{
				return this._defaultSeriesStyles;
			}
		}
		
		public ColorPalette ColorPalette
		{
			get
			{
				return this._colorPalette;
			}
			set
			{
				if (value == ColorPalette.Custom)
				{
					// Custom is reachable only through SetCustomColorPalette, since a custom
					// palette needs its colors.
					throw(new ArgumentException("Can not set ColourPalette to Custom. Use SetCustomColorPalette instead"));
				}
				_colorPalette = value;
				// Every palette change replaces all series styles, including any loaded from a
				// theme.
				_defaultSeriesStyles = Globals.GetDefaultStyles(_colorPalette);
			}

		}
		/// <summary>
		/// Sets the color palette to custom and configures the series styles from the colors
		/// </summary>
		/// <param name="colors">An array of colors to use as a color sequence in the palette</param>
		public void SetCustomColorPalette(Color[] colors)
		{
			SetCustomColorPalette(colors, null);
		}

		/// <summary>
		/// Sets the color palette to custom and configures the series styles from line and fill colors
		/// </summary>
		/// <param name="lineColors">An array of line colors</param>
		/// <param name="fillColors">An array of fill colors</param>
		public void SetCustomColorPalette(Color[] lineColors, Color[] fillColors)
		{
			if (lineColors == null)
			{
				throw(new ArgumentNullException("Must supply line colors array"));
			}
			// A null fill array is allowed. When given, it must pair one-to-one with the line
			// colors.
			if ((fillColors != null)&&(lineColors.Length != fillColors.Length))
			{
				throw(new ArgumentException("Number of colors in line and fill arrays must match"));
			}
			Style[] styles;
			
			styles = new Style[lineColors.Length];
			for (int i = 0; i < lineColors.Length; i++)
			{
				// Without fill colors, each series fills with its own line color.
				styles[i] = new Style(null, lineColors[i], Globals.DefaultSeriesLineWidth, lineColors[i], fillColors != null ? fillColors[i] : lineColors[i]);
			}
			_defaultSeriesStyles = styles;
			_colorPalette = ColorPalette.Custom;
		}

		public Rectangle CustomRectangle
		{
			get
			{
				return this._customRect;
			}
			set
			{
				_customRect = value;
			}
		}
		#endregion
		#region IDataProvider
		/// <summary>
		/// Only a DataSet is accepted. A null or any other DataSource throws here.
		/// </summary>
		public void DataBind()
		{
			IDataProviderBase provider = null;

			if (this._dataSource is DataSet)
			{
				provider = new Providers.DataSetProvider(this, this._dataSource as DataSet);
			}
			if (provider == null)
			{
				throw(new ArgumentException(Globals.StringManager.GetString("unknownDataTypePassedToBind", System.Globalization.CultureInfo.CurrentUICulture)));
			}
			provider.Bind();
		}

		public object DataSource
		{
			get
			{
				return this._dataSource;
			}
			set
			{
				this._dataSource = value;
			}
		}
		#endregion
		public SeriesCollection Series
		{
			get
			{
				return this._seriesCollection;
			}
		}

	}
}
