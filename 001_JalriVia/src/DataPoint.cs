using System.Drawing;

namespace JalriVia
{
	/// <summary>
	/// Represents a single data point, has properties such Top, Bottom, Value, Value2 to enable
	/// dat binding. In addition when Top or Bottom are set, error bars will be drawn at teh appropriate
	/// positions
	/// </summary>
	public class DataPoint
	{
		#region Private data
		private string _label;
		private double _val1;
		private double _val2;
		private double _top;
		private double _bottom;
		private bool _isNull = false;
		private Style _style;
		#endregion Private data
		#region Class Constructors
		/// <summary>
		/// The parameterless constructor is the only one that leaves the point null; every other
		/// constructor clears the flag after setting its values.
		/// </summary>
		public DataPoint()
		{
			_isNull = true;
		}
		public DataPoint(double val)
		{
			Value = val;
			_isNull = false;
		}
		public DataPoint(double val1, double val2)	
		{
			Value = val1;
			this.Value2 = val2;
			_isNull = false;
		}

		public DataPoint(double val, string label)
		{
			Value = val;
			this.Label = label;
			_isNull = false;
		}

		public DataPoint(double val1,double val2, string label)
		{
			Value = val1;
			this.Value2 = val2;
			this.Label = label;
			_isNull = false;
		}

		/// <summary>
		/// Constructs a datapoint for one sample 
		/// </summary>
		/// <param name="val">The sample value</param>
		/// <param name="label">The label displayed on the x axis</param>
		/// <param name="fillColor">Fill color</param>
		public DataPoint(double val, string label, Color fillColor)
		{
			// Setting FillColor goes through the lazy Style getter, so this point gets its own
			// style, which Bind keeps instead of replacing.
			Value = val;
			this.Label = label;
			this.FillColor = fillColor;
			_isNull = false;
		}

		public DataPoint(double val1,double val2, string label, Color fillColor)
		{
			Value = val1;
			this.Value2 = val2;
			this.Label = label;
			this.FillColor = fillColor;
			_isNull = false;
		}

		public DataPoint(double val, string label, Color fillColor, Color fillColorAlternative, Color lineColor)
		{
			Value = val;
			this.Label = label;
			this.FillColor = fillColor;
			this.FillColorAlternate = fillColorAlternative;
			this.LineColor = lineColor;
			_isNull = false;
		}

		public DataPoint(double val1, double val2, string label, Color fillColor, Color fillColorAlternative, Color lineColor)
		{
			Value = val1;
			Value2 = val2;
			this.Label = label;
			this.FillColor = fillColor;
			this.FillColorAlternate = fillColorAlternative;
			this.LineColor = lineColor;
			_isNull = false;
		}
		#endregion Class Constructors

		/// <summary>
		/// Binds this DataPoint to a series.  This is automatically called when the point is 
		/// added to a generic series collection.
		/// </summary>
		/// <param name="series">The series this point is being added to.</param>
		internal void Bind(Series series)
		{
			// A point with no style, or one sharing the series' Style instance, gets a style built
			// from the series style. This keeps per-point colour changes off the series. A style
			// the point already owns, for example one created by a colour setter, is kept.
			if(_style == null || _style == series.Style)
			{
				_style = new Style(series.Style);
			}
		}
		#region Public Properties
		internal bool HasStyle
		{
			// Checks the field directly, because reading Style would create a style and always
			// report true.
			get {return !(_style == null);}
		}
		
		/// <summary>
		/// Gets or sets the points name that is displye on the x-axis
		/// </summary>
		public string Label
		{
			get 
			{
				return _label;
			}
			set 
			{
				_label = value;
			}
		}

		/// <summary>
		/// Gets or sets the sample value
		/// </summary>
		public double Value
		{
			get 
			{
				return _val1;
			}
			set 
			{
				_val1 = value;
			}
		}
		/// <summary>
		/// Gets or sets an additional value (this is typically used by charts wisth double 
		/// dimensions: i.e. BubbleCharts, PieCharts,)
		/// </summary>
		public double Value2
		{
			get 
			{
				return _val2;
			}
			set 
			{
				_val2 = value;
			}
		}

		/// <summary>
		/// Gets or sets the top value of a errorbar
		/// </summary>
		public double Top
		{
			get 
			{
				return _top;
			}
			set 
			{
				_top = value;
			}
		}

		/// <summary>
		/// Gets or sets the bottom value of an errorbar
		/// </summary>
		public double Bottom
		{
			get 
			{
				return _bottom;
			}
			set 
			{
				_bottom = value;
			}
		}
		
		/// <summary>
		/// Manages the style for this data point; a new style is created on first access
		/// </summary>
		internal Style Style
		{
			get
			{
				// Reading any colour property also creates this style, so HasStyle is true after
				// the first FillColor, FillColorAlternate or LineColor access.
				if(_style == null)
					_style = new Style();	
				return _style;
			}
			set
			{
				_style = value;
			}
		}

		/// <summary>
		/// Gets or sets the alternate fill color for the fill type provied (if the fill type supports this property)
		/// </summary>
		public Color FillColorAlternate
		{
			get
			{
				return Style.FillColorAlternate;
			}

			set
			{
				Style.FillColorAlternate = value;
			}
		}

		/// <summary>
		/// Gets or sets the fill color for the fill type provied (if the fill type supports this property)
		/// </summary>
		public Color FillColor
		{
			get
			{
				return Style.FillColor;
			} 

			set
			{
				Style.FillColor = value;
			}
		}

		/// <summary>
		/// Gets or sets the line color for the fill type provied (if the fill type supports this property)
		/// </summary>
		public Color LineColor
		{
			get
			{
				return Style.LineColor;
			} 

			set
			{
				Style.LineColor = value;
			}
		}

		/// <summary>
		/// Gets or sets whether this point holds no value; it is true for a point 
		/// constructed without a value
		/// </summary>
		public bool IsNull
		{
			get {return _isNull;}
			set {_isNull = value;}
		}
		#endregion Public Properties
	}
}
