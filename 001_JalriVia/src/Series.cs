/*
 * Holds one series' data points, style, provider column names and axis values, and hands drawing
 * to a renderer chosen by its ChartType. Setting Type builds that renderer by reflection from a
 * class in JalriVia.Charts named after the enum value. Bind walks the points, binds each one, and
 * caches the total and the min and max of Value and Value2, taking the axis range from Value. The
 * statistic getters and point accessors throw until Bind has run.
 */
namespace JalriVia {
    using System;
    using System.Drawing;
    using System.Reflection;
    using System.Security.Permissions;
    using System.Globalization;

    public class Series 
	{
		public const int MaxGroups = 2;
		public const int MaxValuesInDataPoint = 2;
        public enum AxisGroup { FirstGroup = 0, SecondGroup = 1 }

        private ChartEngine _chart;
        private ChartType _type;
		private Style _style;                         // Detail of how to draw this series
        private DataProviderColumnNames _providerNames;
		private string _seriesName;

		// Bound values. The max/min values are arrays,
		// index [0] holds the range of Value,
        // index [1] holds the range of Value2.
		private bool _dataValid;
		private double _axisMinimum, _axisMaximum, _axisStep;
        private double [] _minimum = new Double[MaxValuesInDataPoint];
        private double [] _maximum = new Double[MaxValuesInDataPoint];
		private double _total;
		private DataPointCollection _dataCollection;
        /// <summary>
        /// Replaced whenever Type is set; CoordinateSystem, Draw and DrawLabels all go through it.
        /// </summary>
        private BaseChart _chartRenderer;
        private AxisGroup _axisGroup;
        private int _seriesIndex;

        /// <summary>
        /// The style combines the chart's canvas style with a default series style picked by index
        /// modulo the number of defaults, so styles repeat: with 4 defaults, series 5 uses default
        /// 1. The name uses the index as given, for example "Series 0".
        /// </summary>
        public Series(ChartEngine ownerChart, int index) 
        {
            _dataCollection = new DataPointCollection(this);
            _providerNames = new DataProviderColumnNames();
            _style = new Style(ownerChart.CanvasStyle, ownerChart.DefaultSeriesStyles[index % ownerChart.DefaultSeriesStyles.Length]);
            _seriesName = "Series " + (index).ToString(CultureInfo.CurrentCulture);
            _seriesIndex = index;
            _chart = ownerChart;
            _axisGroup = AxisGroup.FirstGroup;
            _axisMinimum = 0;
            _axisMaximum = 0;
            _axisStep = 0;
            _total = 0;
            _dataValid = false;
            // Type is set last because its setter builds the renderer with _chart, which must
            // already be assigned.
            Type = ChartType.Line;
        }

        //////////////////////////////////////////////////////////////////
        //
        // PUBLIC INTERFACE
        //
        //////////////////////////////////////////////////////////////////

        public void SetAutoAxisValues(double min, double max, double step)
        {
            // The next Bind replaces the min and max set here and keeps only the step.
            _axisMinimum = min;
            _axisMaximum = max;
            _axisStep = step;
        }

        /// <summary>
        /// Example: values 3, -1 and 5 give a total of 7, MinValue -1, MaxValue 5 and an AxisRange
        /// of 6. With no points, the minimum stays Double.MaxValue and the maximum Double.MinValue,
        /// and the axis takes those extremes.
        /// </summary>
        public void Bind()
        {
            _total = 0.0;
            _minimum[0] = Double.MaxValue;
            _maximum[0] = Double.MinValue;
            _minimum[1] = Double.MaxValue;
            _maximum[1] = Double.MinValue;
            int index = 0;
            foreach (DataPoint d in Data)
            {
                // When the chart asks for it, each point gets a fresh style that cycles through
                // the default series styles by point index, replacing any style it had.
                if (_chart.DataPointsUseSeriesColors)
                {
                    d.Style = new Style(_chart.CanvasStyle, _chart.DefaultSeriesStyles[index % _chart.DefaultSeriesStyles.Length]);
                }
                // Each point is bound before its values are read, so the totals reflect whatever
                // its Bind sets.
                d.Bind(this);
                _total += d.Value;
                _minimum[0] = Math.Min(_minimum[0], d.Value);
                _maximum[0] = Math.Max(_maximum[0], d.Value);
                _minimum[1] = Math.Min(_minimum[1], d.Value2);
                _maximum[1] = Math.Max(_maximum[1], d.Value2);
                index++;
            }

            // The axis range comes from Value only; Value2's range stays in slot 1.
            _axisMinimum = _minimum[0];
            _axisMaximum = _maximum[0];
           _dataValid = true;
        }

        public void Draw(Graphics g, Rectangle rect)
        {
            _chartRenderer.Draw(g, rect);
        }

        public void DrawLabels(Graphics g, Rectangle rect)
		{
            _chartRenderer.DrawLabels(g, rect);
		}

        //////////////////////////////////////////////////////////////////
        //
        // PROPERTIES
        //
        //////////////////////////////////////////////////////////////////
		
        public string Name 
        {
            get 
            {
                return _seriesName;
            }
            set 
            {
                _seriesName = value;
            }
        }
		
        public int Count 
        {
            get 
            {
                // Throws before Bind, unlike Data.Count, which can be read at any time.
                if (_dataValid == false)
                {
                    throw new InvalidOperationException(Globals.StringManager.GetString("seriesDatasetHasNotBeenBoungOrIsNotValid", CultureInfo.CurrentUICulture));
                }
                return Data.Count;
            }
        }
		
        public DataPoint this[int index] 
        {
            get 
            {
                if (_dataValid == false)
                {
                    throw new InvalidOperationException(Globals.StringManager.GetString("seriesDatasetHasNotBeenBoungOrIsNotValid", CultureInfo.CurrentUICulture));
                }
                // The index is checked against Count, so this also throws until Bind has run.
                if (index < 0 || index >= Count)
                {
                    throw new ArgumentOutOfRangeException("index", Globals.StringManager.GetString("indexOutOfRange", CultureInfo.CurrentUICulture));
                }
                return Data[index];
            }
        }
		
        public Style Style 
        {
            get 
            {
                return _style;
            }
            set 
            {
                _style = value;
            }
        }

        public ChartType Type
        {
            get 
            {
                return _type;
            }
            set
            {
                // The renderer is built first, so a failed creation throws and leaves the old type
                // and renderer in place.
                _chartRenderer = CreateChart(value);
                _type = value;
            }
        }

        /// <summary>
        /// Looks up JalriVia.Charts plus the enum name in this assembly (ChartType.Line gives
        /// JalriVia.Charts.Line) and calls its public (ChartEngine, Series) constructor. Every
        /// failure, including the checks below, is caught and rethrown as one
        /// InvalidOperationException with the original as the inner exception.
        /// </summary>
        private BaseChart CreateChart(ChartType type)
        {
            Assembly assembly = Assembly.GetExecutingAssembly();
            String className = "JalriVia.Charts." + Enum.Format(typeof(ChartType), type, "G");
            try
            {
                // GetType returns null for an unknown name; the call on it that follows then
                // throws, and the catch wraps that.
                Type ct = assembly.GetType(className);
                Type[] argTypes = {typeof(ChartEngine), typeof(Series)};
                ConstructorInfo ci = ct.GetConstructor(BindingFlags.Public | BindingFlags.Instance, 
                    null, 
                    CallingConventions.HasThis, 
                    argTypes, 
                    null);
                if (ci == null)
                {
                    throw new InvalidOperationException(Globals.StringManager.GetString("createChart_CanNotFindType", CultureInfo.CurrentUICulture));
                }
                object o = null;
                Object[] args = { _chart, this };
                o = ci.Invoke(args);
                if (o == null)
                {
                    throw new InvalidOperationException(Globals.StringManager.GetString("createChart_CanNotInvokeConstructor", CultureInfo.CurrentUICulture));
                }
                BaseChart chart = o as BaseChart;
                if (chart == null)
                {
                    throw new InvalidOperationException(Globals.StringManager.GetString("createChart_GivenTypeIsNotChartType", CultureInfo.CurrentUICulture));
                }
                return chart;
            }
            catch (Exception e)
            {
                throw new InvalidOperationException(Globals.StringManager.GetString("createChart_exceptionCreatingChart", CultureInfo.CurrentUICulture), e);
            }
        }

        public CoordinateSystem CoordinateSystem
        {
            get
            {
                return _chartRenderer.CoordinateSystem;
            }
        }

        public DataProviderColumnNames DataProviderColumnNames
        {
            get
            {
                return _providerNames;
            }
        }
        
        public DataPointCollection Data
        {
            get
            {
                return _dataCollection;
            }
        }

        public AxisGroup Group
        {
            get
            {
                return _axisGroup;
            }
            set
            {
                _axisGroup = value;                
            }            
        }

        public int SeriesIndex
        {
            get
            {
                return _seriesIndex;
            }
        }

        /// <summary>
        /// The sum of Value across all points at the last Bind.
        /// </summary>
        public double Total
        {
            get 
            {
                if (_dataValid == false)
                {
                    throw new InvalidOperationException(Globals.StringManager.GetString("seriesDatasetHasNotBeenBoungOrIsNotValid", CultureInfo.CurrentUICulture));
                }
                return _total;
            }
        }

        public double MinValue 
        {
            get 
            {
                if (_dataValid == false)
                {
                    throw new InvalidOperationException(Globals.StringManager.GetString("seriesDatasetHasNotBeenBoungOrIsNotValid", CultureInfo.CurrentUICulture));
                }
                return _minimum[0];
            }
        }

        public double MaxValue 
        {
            get 
            {
                if (_dataValid == false)
                {
                    throw new InvalidOperationException(Globals.StringManager.GetString("seriesDatasetHasNotBeenBoungOrIsNotValid", CultureInfo.CurrentUICulture));
                }
                return _maximum[0];
            }
        }

        public double MinValue2 
        {
            get 
            {
                if (_dataValid == false)
                {
                    throw new InvalidOperationException(Globals.StringManager.GetString("seriesDatasetHasNotBeenBoungOrIsNotValid", CultureInfo.CurrentUICulture));
                }
                return _minimum[1];
            }
        }

        public double MaxValue2 
        {
            get 
            {
                if (_dataValid == false)
                {
                    throw new InvalidOperationException(Globals.StringManager.GetString("seriesDatasetHasNotBeenBoungOrIsNotValid", CultureInfo.CurrentUICulture));
                }
                return _maximum[1];
            }
        }

        public double AxisMinValue
        {
            get 
            {
                return _axisMinimum;
            }
            set 
            {
                _axisMinimum = value;
            }
        }

        public double AxisMaxValue
        {
            get 
            {
                return _axisMaximum;
            }
            set 
            {
                _axisMaximum = value;
            }
        }

        /// <summary>
        /// Renderers divide the plot height by this value to get pixels per unit.
        /// </summary>
        public double AxisRange
        {
            get 
            {
                return (AxisMaxValue - AxisMinValue);
            }
        }

        public double AxisStep
        {
            get 
            {
                return _axisStep;
            }
            set 
            {
                _axisStep = value;
            }
        }

        /// <summary>
        /// Lets a renderer reach a sibling series' renderer, as stacked charts do.
        /// </summary>
        internal BaseChart ChartRenderer 
        {
            get 
            {
                return _chartRenderer;
            }
        }
    }
}
