using System;
using System.ComponentModel;
using System.Configuration;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Globalization;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Security.Cryptography;
using System.Xml;

using JalriVia.Design;


namespace JalriVia
{
	/// <summary>
	/// Web Server Control of JalriVia
	/// </summary>
	[
		DefaultProperty("Header.Text"),
		PersistChildren(true),
		ParseChildren(false),
		ToolboxData("<{0}:WebChartControl BorderStyle=\"Outset\" BorderWidth=\"3px\" runat=\"server\"></{0}:WebChartControl>"),
		Designer(typeof(WebFormControlDesigner))
	]
	public class WebChartControl : System.Web.UI.WebControls.Image, IChartVisualProperties, IDataProviderTarget, ISeriesProvider
	{
		private ChartEngine _engine;
		/// <summary>
		/// Each instance copies the static defaults at construction, so changing
		/// DefaultOutputFormat or DefaultImagePresentationMode later affects only charts created
		/// afterwards.
		/// </summary>
		private ImageFormat _imageFormat = _defaultImageFormat;
		private PresentationMode _presentationMode = _defaultPresentationMode;

		/// <summary>
		/// Starting at the current time makes the first OnLoad in the app domain run a cleanup; the
		/// field is static, so one schedule is shared by every instance and request.
		/// </summary>
		private static DateTime _nextCleanupTime = DateTime.Now;

		/// <summary>
		/// Chart Output Image Start present mode
		/// </summary>
		public enum PresentationMode
		{
			FromCache,
			StoreToDisk
		}

		/// <summary>
		/// Reads the image cache expiration period from the application settings.
		/// </summary>
		static WebChartControl()
		{
			// A missing or empty setting keeps the 120-second default; a value that will not parse
			// stops the type from initialising at all.
			string setting = ConfigurationSettings.AppSettings["ImageCacheExpirationPeriod"];
			if (setting != null && setting.Length > 0)
			{
				try
				{
					Expiration = int.Parse(setting, CultureInfo.InvariantCulture);
				}
				catch (Exception e)
				{
					throw new ApplicationException("Invalid ImageCacheExpirationPeriod in config.", e);
				}
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="WebChartControl"/> class. 
		/// Default Constructor.
		/// Dimensions are set to 400x400 pixels.
		/// </summary>
		public WebChartControl()
		{
			_engine = new ChartEngine();
			this.Width = 400;
			this.Height = 400;
		}

		#region Events

		/// <summary>
		/// Serves a chart image from the cache when it is requested
		/// </summary>
		/// <param name="e">Server Event Arguments</param>
		protected override void OnInit( EventArgs e )
		{
			//Check for a request of a cached chart image
			if (System.Web.HttpContext.Current != null)
			{
				string id = this.Page.Request.QueryString["renderImg"];
				if (id!=null)
				{
					System.Web.Caching.Cache cache = System.Web.HttpContext.Current.Cache;
					byte[] img = (byte[]) cache[id];
					if (img!=null)
					{
						// Each cached image is removed on its first request, so a second request
						// for the same id falls through and renders the page normally.
						cache.Remove(id);
						//write the image to the client							
						this.Page.Response.BinaryWrite(img);
						base.Page.Response.ContentType = "image/" + _imageFormat.ToString();
						// Ending the response here stops the rest of the page lifecycle, so only
						// the image bytes are sent for this request.
						this.Page.Response.End();
					}
				}
			}
			else
			{
				//If we not in http context, we are probably at design time, change to file mode to avoid exception
				_presentationMode = PresentationMode.StoreToDisk;
			}
			
			base.OnInit (e);
		}

		/// <summary>
		/// Loads the chart image to the cache on the web server.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnLoad( EventArgs e )
		{
			// Cleanup runs on every load whatever the presentation mode, since disk images from
			// earlier requests may still be waiting.
			DeleteStoreToDiskImages();
			if (_presentationMode == PresentationMode.FromCache)
				Generate_FromCache();
			base.OnLoad (e);
		}

		/// <summary>
		/// Writes the chart image to disk before the attributes are rendered
		/// when the StoreToDisk presentation mode is used
		/// </summary>
		/// <param name="writer"></param>
		protected override void AddAttributesToRender( HtmlTextWriter writer )
		{
			//Do the rendering of the chart image here when not using from cache mode
			if (_presentationMode == PresentationMode.StoreToDisk)
				Generate_StoreToDisk();
			
			base.AddAttributesToRender (writer);
		}

		#endregion

		#region Chart Generators
		private void Generate_FromCache()
		{
			string id = Guid.NewGuid().ToString();
			// The image URL is the page's own file name plus "?renderImg=<guid>", so the browser's
			// image request comes back to this same page and OnInit answers it from the cache.
			string renderPath = this.Page.Request.FilePath.Substring(this.Page.Request.FilePath.LastIndexOf("/")+1);
			renderPath = renderPath + "?renderImg=" + id;

			base.ImageUrl = renderPath;
			using (MemoryStream ms = new MemoryStream())
			{
				using (Bitmap bitmap = new Bitmap((int)Width.Value, (int)Height.Value, PixelFormat.Format32bppArgb))
				{
					using (Graphics g = Graphics.FromImage(bitmap))
					{
						_engine.Draw( g , (int)Width.Value , (int)Height.Value);
						bitmap.Save(ms, _imageFormat);
					}
					
					//store to the cache
					System.Web.Caching.Cache cache = System.Web.HttpContext.Current.Cache;
					// The entry expires an absolute Expiration seconds after the page ran, with no
					// sliding renewal; if the image is requested later than that, the lookup in
					// OnInit finds nothing.
					cache.Insert( id , ms.ToArray() , null , DateTime.Now.AddSeconds(Expiration) , System.Web.Caching.Cache.NoSlidingExpiration );
				}
			}
		}

		private void Generate_StoreToDisk()
		{
			//create the new chart in the output Directory
			string name = Guid.NewGuid().ToString();
			string extension = "." + _imageFormat.ToString();
			string fileName = name + extension;
			string physicalPath = GetPhysicalPath();
			//hack from casini web server - change to forward slash
			string basePath;
			if (HttpContext.Current == null)
			{
				basePath = physicalPath;
			}
			else
			{
				 basePath  = Path.Combine(HttpContext.Current.Request.ApplicationPath , OutputDirectory);
			}
			
			physicalPath = Path.Combine(physicalPath , fileName);
			basePath = Path.Combine(basePath, fileName);
			
			// Path.Combine joins with a backslash, so the URL is normalised to forward slashes;
			// for an ApplicationPath of "/app" and the default directory,
			// "/app\ChartImages\<guid>.Png" becomes "/app/ChartImages/<guid>.Png".
			basePath = basePath.Replace(@"\", @"/");
			
			base.ImageUrl = basePath;

			try
			{

				using(Bitmap bitmap = new Bitmap((int)this.Width.Value, (int)this.Height.Value, PixelFormat.Format32bppArgb))
				{
					using (Graphics g = Graphics.FromImage(bitmap))
					{
						_engine.Draw( g, (int)this.Width.Value, (int)this.Height.Value );
						try
						{
							bitmap.Save(physicalPath, _imageFormat);
						}
						catch (Exception e)
						{
							// A failed save is replaced by an error image at the same path, so the
							// page still gets an image at the URL it was given.
							SaveErrorBitmap(physicalPath, "An exception occurred when rendering chart\n" + e.ToString());
						}


					}
				}
			}
			catch (Exception e)
			{
				if (this.Context != null && this.Context.Trace != null)
				{
					this.Context.Trace.Write("Exception", e.ToString());
					this.Context.Trace.Write("PhysicalPath", physicalPath);
					this.Context.Trace.Write("VirtualPath", basePath);
				}
				// Failures outside the save, such as creating the bitmap, are traced with both
				// paths and then rethrown to the page.
				throw;
			}
		}

		public void SaveErrorBitmap(string fileName, string errorMessage)
		{
			using(Bitmap bitmap = new Bitmap((int)this.Width.Value, (int)this.Height.Value, PixelFormat.Format32bppArgb))
			{
				using (Graphics g = Graphics.FromImage(bitmap))
				{
					// The error panel is inset 10 pixels on every side; a 400x400 chart gives a
					// 380x380 panel at (10,10).
					Rectangle panel = new Rectangle(10,10, (int)this.Width.Value - 20, (int)this.Height.Value - 20);
					g.FillRectangle(Brushes.White, panel);
					StringFormat sf = new StringFormat();
					sf.Trimming = StringTrimming.Word;

					Font font = new Font("Arial",10);
					g.DrawString( errorMessage, font , Brushes.Red, panel , sf);
					font.Dispose();
					sf.Dispose();
					bitmap.Save(fileName, _imageFormat);
				}
			}
		}

		/// <summary>
		/// This deletes stored chart images while
		/// the chart engine is set to StoreToDisk and
		/// the expiration is older than the expiration time
		/// </summary>
		private static void DeleteStoreToDiskImages()
		{
			//Do not check if the cleanup timeout has paned
			if (DateTime.Now < _nextCleanupTime)
				return;

			// Cleanup runs at most once per Expiration seconds; with the default 120, a scan at
			// time T skips every load until T+120.
			_nextCleanupTime = DateTime.Now.AddSeconds(_expiration);
			
			try
			{
				// Outside a web context GetPhysicalPath returns the system temp folder, so this
				// scan then runs over that folder.
				DirectoryInfo dir = new DirectoryInfo( GetPhysicalPath() );
				FileInfo[] files = dir.GetFiles();
				// Files created more than Expiration seconds ago are deleted; with 120, a scan at
				// T deletes files created before T-120.
				DateTime eol = DateTime.Now.AddSeconds( -_expiration );
				string ext;
				foreach(FileInfo file in files)
				{
					ext = file.Extension.ToUpper(CultureInfo.InvariantCulture);
					//make sure its one of the chart image output guid files
					if (ext == ".BMP" || ext == ".EMF" || ext == ".EXIF" || ext == ".GIF" || ext == ".GUID" || ext == ".ICON" || ext == ".JPEG" || ext == ".WMF" || ext == ".PNG" || ext == ".TIFF" || ext == ".MEMORYBMP")
					{
						try
						{
							//if it's old, nuke it!!!
							if ( file.CreationTime < eol )
								file.Delete();
						}
						catch( IOException ) {} // Just in case file is in use
						catch( System.Security.SecurityException ) {}
						catch( UnauthorizedAccessException ) {}
					}
				}
			}
			catch(ArgumentNullException) {}
			catch(System.Security.SecurityException) {}
			catch(ArgumentException) {}
			catch(PathTooLongException) {}
		}
		#endregion

		private static string GetPhysicalPath()
		{
			//generate the name and physical/virtual path
			//as well as the full path to the image files
			string physicalPath;

			if (HttpContext.Current == null)
			{
				//we're not in a web context, just use the temp folder on the disk
				//the purpose for this is the 'Design' mode in asp.net.
				return System.IO.Path.GetTempPath();
			}
			else
			{
				// The output folder sits under the application root and is created on first use.
				physicalPath = HttpContext.Current.Server.MapPath(HttpContext.Current.Request.ApplicationPath);
				physicalPath = System.IO.Path.Combine(physicalPath , OutputDirectory);
			}
			
			try
			{
				DirectoryInfo dir = new DirectoryInfo( physicalPath );
				if (!dir.Exists)
					dir.Create();
				return physicalPath;
			}
			catch(Exception)
			{
				throw;
			}
		}

		#region *** IChartVisualProperties ***
		/// <summary>
		/// This property has been disabled for the WebChartControl
		/// Use <see cref="JalriVia.WebChartControl.OutputFormat"/> instead
		/// </summary>
		[Browsable(false)]
		public override string ImageUrl
		{
			get
			{
				return base.ImageUrl;
			}
			set
			{
				// The URL is always computed by the generators, which write through base.ImageUrl;
				// setting it from outside throws.
				throw new NotSupportedException();
			}
		}

		/// <summary>
		/// Gets or sets the length of time (seconds) that the chart image will be stored in the memory cache.
		/// </summary>
		[Category("Global Behavior"),
		DefaultValue(EXPIRATION_DEFAULT),
		Description("The duration of time (seconds) before the chart image.")
		]
		public static int Expiration
		{
			get { return _expiration; }
			set { _expiration = value; }
		}

		private const int EXPIRATION_DEFAULT = 120;

		private static int _expiration = EXPIRATION_DEFAULT;

		
		/// <summary>
		/// Output Mimetype of the Chart
		/// </summary>
		[Category("Global Behavior"),
		Description("The Image format of the chart"),
		DefaultValue(typeof(System.Drawing.Imaging.ImageFormat), "Png")]
		public static System.Drawing.Imaging.ImageFormat DefaultOutputFormat
		{
			get { return _defaultImageFormat; }
			set { _defaultImageFormat = value; }
		}
		private static ImageFormat _defaultImageFormat = ImageFormat.Png;

		/// <summary>
		/// Gets or sets the Image Presentation Mode for All charts of this type
		/// </summary>
		[Category("Global Behavior"),
		Description("The Default Image presentation mode of the chart"),
		DefaultValue(typeof(PresentationMode), "StoreToDisk")]
		public static PresentationMode DefaultImagePresentationMode
		{
			get{ return _defaultPresentationMode; }
			set{ _defaultPresentationMode = value; }
		}
		private static PresentationMode _defaultPresentationMode = PresentationMode.StoreToDisk;

		/// <summary>
		/// Gets or sets the Image Output Location
		/// </summary>
		[Category("Global Behavior"),
		Description("The Default Output directory for temporary images while in StoreToDisk presentation mode"),
		DefaultValue(typeof(PresentationMode), "FromCache")]
		public static string OutputDirectory
		{
			get { return _outputDirectory; }
			set { _outputDirectory = value; }
		}
		private static string _outputDirectory = "ChartImages";

				/// <summary>
		/// Output Mimetype of the Chart
		/// </summary>
		[Category("Behavior"),
		Description("The Image format of the chart"),
		DefaultValue(typeof(System.Drawing.Imaging.ImageFormat), "Png")]
		public System.Drawing.Imaging.ImageFormat OutputFormat
		{
			get { return _imageFormat; }
			set { _imageFormat = value; }
		}

		/// <summary>
		/// Gets or sets the Image Presentation Mode for this charts visual properties
		/// as well as the chart engine
		/// </summary>
		[Category("Behavior"),
		Description("The Image presentation mode of the chart"),
		DefaultValue(typeof(PresentationMode), "StoreToDisk")]
		public PresentationMode ImagePresentationMode
		{
			get{ return _presentationMode; }
			set{ _presentationMode = value; }
		}
		#endregion

		#region *** IChartVisualProperties ***
		public string LabelColumnName
		{
			get { return _engine.LabelColumnName; }
			set { _engine.LabelColumnName = value; }
		}

		public Style CanvasStyle { get{ return _engine.CanvasStyle; } }
		public Style AxisStyle { get { return _engine.AxisStyle; } }
		public Style ChartStyle { get { return _engine.ChartStyle; } }
		public Style DataLabelStyle { get { return _engine.DataLabelStyle; } }

		public Axis XAxis { get { return _engine.XAxis; } }
		public Axis YAxis { get { return _engine.YAxis; } }
		public Axis SecondaryYAxis { get { return _engine.SecondaryYAxis; } }
		public Legend Legend { get { return _engine.Legend; } }
		public Header Header { get { return _engine.Header; } }

		public Rectangle CustomRectangle 
		{ 
			set { _engine.CustomRectangle = value; } 
			get { return _engine.CustomRectangle; }
		}

		public int Padding
		{
			get { return _engine.Padding; }
			set { _engine.Padding = value; }
		}

		public float BarWidth
		{
			get { return _engine.BarWidth; }
			set { _engine.BarWidth = value; }
		}

		/// <summary>
		/// Controls how to Data Values are formatted for Display in the Chart when using DataLabels
		/// </summary>
		public string DataLabelFormat
		{
			get { return _engine.DataLabelFormat; }
			set { _engine.DataLabelFormat = value; }
		}

		/// <summary>
		/// Controls if each data column datapoint will have a label attached for its value
		/// Use <see cref="DataLabelStyle"/> to change the Data Labels Appearance
		/// </summary>
		public bool ShowDataLabel
		{
			get { return _engine.ShowDataLabel; }
			set { _engine.ShowDataLabel = value; }
		}

		/// <summary>
		/// Controls how/where the data label should be place, above/center/below the datapoint
		/// </summary>
		public VerticalAlign DataLabelAlignment
		{
			get { return _engine.DataLabelAlignment; }
			set { _engine.DataLabelAlignment = value; }
		}

		/// <summary>
		/// While in Bar/Column charts, this turns on the datapoint coloring to use the colors
		/// found in the legend/series colors rather than the datapoint colors found in the colorpalette
		/// </summary>
		public bool DataPointsUseSeriesColors
		{
			get { return _engine.DataPointsUseSeriesColors; }
			set { _engine.DataPointsUseSeriesColors = value; }
		}

		public Shadow Shadow { get { return _engine.Shadow; } }

		public ColorPalette ColorPalette
		{
			set { _engine.ColorPalette = value; }
			get { return _engine.ColorPalette; }
		}
		public Theme Theme
		{
			get { return _engine.Theme; }
			set { _engine.Theme = value; }
		}

		public void ApplyCustomTheme(string xml) { _engine.ApplyCustomTheme(xml); }
		public void ApplyCustomTheme(System.IO.Stream xmlStream) { _engine.ApplyCustomTheme(xmlStream); }
		public void SetCustomColorPalette(Color[] colors) { _engine.SetCustomColorPalette(colors); }
		public void SetCustomColorPalette(Color[] lineColors, Color[] fillColors) { _engine.SetCustomColorPalette(lineColors, fillColors); }

		#endregion

		#region *** IDataProviderTarget ***
		/// <summary>
		/// Generates the chart page for loading into the output cache
		/// Basically this calls data bind and then redraws.
		/// </summary>
		public override void DataBind()
		{
			// Handlers of DataBinding run before the engine binds, so a DataSource set there is
			// the one the engine sees.
			OnDataBinding (EventArgs.Empty);
			_engine.DataBind();
		}
		#endregion

		#region *** ISeriesProvider ***
		/// <summary>
		/// Gets the series that exist for this chart
		/// </summary>		
		public SeriesCollection Series { get { return _engine.Series; } }
		public object DataSource
		{
			get
			{
				return _engine.DataSource;
			}
			set
			{
				_engine.DataSource = value;
			}
		}
		#endregion
	}

	/// <summary>
	/// A container for the text definition on an <see cref="JalriVia.WebChartControl"/> element.
	/// </summary>
	[TypeConverter( typeof( ExpandableObjectConverter ) )]
	public class Header
	{
		private bool _visible;
		private Position _position;
		private string _text;
		private Style _fill;
		private Rectangle _customRect;

		private ChartEngine _chart;


		/// <summary>
		/// Initializes a new instance of the <see cref="Header"/> class.
		/// </summary>
		public Header(ChartEngine chart)
		{
			_chart = chart;
			// The style is built from the engine's canvas style when the header is created, so the
			// engine must not be null.
			_fill = new Style( _chart.CanvasStyle );
			_customRect = Rectangle.Empty;
			this.Visible = true;
			this.Position = Position.Top;
		}

		internal void ApplyThemeFromXmlNode(XmlNode node)
		{
			if (node == null)
				return;
			
			foreach (XmlNode child in node.ChildNodes)
			{
				try
				{
					// Element names are matched case-insensitively and unknown elements are
					// ignored; enum values are parsed ignoring case.
					switch (child.Name.ToLower())
					{
						case "position": Position = (Position)Enum.Parse( typeof(Position), child.InnerText , true);					break;
						case "style": Style.ApplyThemeFromXmlNode(child);																break;
					}
				}
				catch (Exception ex) 
				{
					// Any failure is rethrown as an XmlException naming the element and its value,
					// with the cause kept as the inner exception.
					throw new XmlException(
						"Could not process element '" + child.Name + "' value '" + child.InnerText + "'", ex);
				}
			}
		}

		public Rectangle Measure(Graphics g, Rectangle client, out bool shrinkCanvas)
		{
			// Empty or null text takes no space and leaves the canvas at full size.
			if (Text == null || Text.Length == 0)
			{
				shrinkCanvas = false;
				return Rectangle.Empty;
			}

			//custom positioning does not change the canvas size
			switch (_position)
			{
				case Position.TopLeft:
				case Position.TopRight:
				case Position.BottomLeft:
				case Position.BottomRight:
				case Position.Custom:
					shrinkCanvas = false;
					break;
				default:
					shrinkCanvas = true;
					break;
			}
			Label label = new Label(Text);
			label.Font = Style.Font;
			label.Color = Style.FontColor;
			label.HorizontalAlign = HorizontalAlign.Center;
			label.VerticalAlign = VerticalAlign.Top;
			switch (_position)
			{
				case Position.Top:
					// The header band is the label height plus padding; with client.Top 0, a
					// 16-pixel label and padding 5 it spans 0 to 21.
					return Rectangle.FromLTRB(client.Left,
						client.Top,
						client.Right,
						client.Top + label.GetHeight( g ) + _chart.Padding);
				case Position.Bottom:
					label.VerticalAlign = VerticalAlign.Bottom;
					return Rectangle.FromLTRB(client.Left,
						client.Bottom - (label.GetHeight( g ) + _chart.Padding),
						client.Right,
						client.Bottom);
				case Position.Left:
					label.Angle = 270;
					return Rectangle.FromLTRB(client.Left,
						client.Top,
						client.Left + label.GetWidth( g ) + _chart.Padding,
						client.Bottom);
				case Position.Right:
					label.Angle = 90;
					return Rectangle.FromLTRB(client.Right - (label.GetWidth( g ) + _chart.Padding),
						client.Top,
						client.Right,
						client.Bottom);
				case Position.TopLeft:
				{
					Rectangle rect = Rectangle.FromLTRB(client.Left,
						client.Top,
						client.Left + (label.GetWidth( g ) + _chart.Padding),
						client.Top + (label.GetHeight( g ) + _chart.Padding));
					// Corner rectangles are moved inward by the padding on both axes, away from
					// the client edges they touch.
					rect.Offset(_chart.Padding, _chart.Padding);
					return rect;
				}
				case Position.TopRight:
				{
					Rectangle rect = Rectangle.FromLTRB(client.Right - (label.GetWidth( g ) + _chart.Padding),
						client.Top,
						client.Right,
						client.Top + (label.GetHeight( g ) + _chart.Padding));
					rect.Offset(-_chart.Padding, _chart.Padding);
					return rect;
				}
				case Position.BottomLeft:
				{
					Rectangle rect = Rectangle.FromLTRB(client.Left,
						client.Bottom - (label.GetHeight( g ) + _chart.Padding),
						client.Left + (label.GetWidth( g ) + _chart.Padding),
						client.Bottom);
					rect.Offset(_chart.Padding, -_chart.Padding);
					return rect;
				}
				case Position.BottomRight:
				{
					Rectangle rect = Rectangle.FromLTRB(client.Right - (label.GetWidth( g ) + _chart.Padding),
						client.Bottom - (label.GetHeight( g ) + _chart.Padding),
						client.Right,
						client.Bottom);
					rect.Offset(-_chart.Padding, -_chart.Padding);
					return rect;
				}
				case Position.Custom:
					// Custom returns the stored rectangle as is, without measuring the text.
					return _customRect;
			}
			
			return Rectangle.Empty;
		}

		public void Draw(Graphics g, Rectangle rectCanvas)
		{
			if (Text == null || Text.Length == 0)
				return;

			Label label = new Label(Text);
			label.Font = Style.Font;
			label.Color = Style.FontColor;
			label.HorizontalAlign = HorizontalAlign.Center;
			label.VerticalAlign = VerticalAlign.Top;

			// Only Left and Right rotate the text; corner and custom headers draw it horizontally.
			switch (_position)
			{
				case Position.Left:
					label.Angle = 270;
					break;
				case Position.Right:
					label.Angle = 90;
					break;
			}
			//Fill in the area that the header is taking up
			Style.DrawRect( g, rectCanvas );

			label.Draw( g, rectCanvas );
		}

		/// <summary>
		/// Gets or sets the visible state of header.
		/// </summary>
		public bool Visible
		{
			get { return _visible; }
			set { _visible = value; }
		}

		public Style Style { get { return _fill; } }

		/// <summary>
		/// Gets or sets the screen position of the header.
		/// </summary>
		public Position Position
		{
			get { return _position; }
			set { _position = value; }
		}

		/// <summary>
		/// This is for custom header positioing and is only used
		/// when the position is set to <see cref="JalriVia.Position.Custom">Position Custom.</see>
		/// </summary>
		public Rectangle CustomRectangle
		{
			get { return _customRect; }
			set 
			{ 
				_customRect = value;
				// Assigning a rectangle switches the position to Custom; setting Position
				// afterwards overrides it again.
				this.Position = Position.Custom;
			}
		}

		/// <summary>
		/// Gets or sets the text to be displayed on the header.
		/// </summary>
		public string Text
		{
			get { return _text; }
			set { _text = value; }
		}
	}

	/// <summary>
	/// Event Arguments for customizing x-axis label formatting
	/// </summary>
	public class XLabelFormatArgs
	{
		private string _label;

		internal XLabelFormatArgs(string label)
		{
			_label = label;
		}

		/// <summary>
		/// The formatted string to be displayed for the axis value
		/// </summary>
		public string Label
		{
			get { return _label; }
			set { _label = value; }
		}
	}

	/// <summary>
	/// Event Arguments for customizing y-axis label formatting
	/// </summary>
	public class YLabelFormatArgs
	{
		private double _value;
		private string _label;

		internal YLabelFormatArgs(string svalue, double value)
		{
			_label = svalue;
			_value = value;
		}

		/// <summary>
		/// The formatted string to be displayed for the axis value
		/// </summary>
		public string Label
		{
			get { return _label; }
			set { _label = value; }
		}

		/// <summary>
		/// The raw value of the Y axis
		/// </summary>
		public double Value
		{
			// Only Label can be changed by a handler; the raw value is read-only.
			get { return _value; }
		}
	}

}
