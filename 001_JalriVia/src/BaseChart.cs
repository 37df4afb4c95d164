/*
 * Base for series renderers. Each instance pairs one Series with its owning ChartEngine, and
 * subclasses supply the coordinate system and the drawing of shapes and labels. The helpers scan
 * the chart's series list to find siblings of the same ChartType, which lets one renderer act for
 * a whole group, as stacked charts do. RenderDataLabel shifts a label's anchor and sets its
 * vertical alignment by the chart's DataLabelAlignment before drawing it.
 */
namespace JalriVia 
{
    using System;
	using System.Drawing;
    using System.Globalization;
	
	public abstract class BaseChart 
	{
        private ChartEngine _chart;
        private Series _series;
        public abstract CoordinateSystem CoordinateSystem { get; }
        public abstract void Draw(System.Drawing.Graphics g, Rectangle client);
        public abstract void DrawLabels(System.Drawing.Graphics g, Rectangle client);

        protected BaseChart(ChartEngine chart, Series series)
		{
            _chart = chart;
            _series = series;
        }

        public virtual bool RenderLegendAsSolidBrush
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Rejects null data points. An override replaces this check unless it calls the base.
        /// </summary>
        public virtual void Validate(DataPoint value)
        {
            if (value.IsNull)
            {
                throw new System.ArgumentNullException("value", "Null datapoints not supported on this type of chart");
            }
        }

        /// <summary>
        /// The default range comes straight from the bound series, so Series.Bind must have run
        /// first, or the getters throw InvalidOperationException.
        /// </summary>
        public virtual void GetMinMaxTotal(out double min, out double max, out double total)
        {
            min = _series.MinValue;
            max = _series.MaxValue;
            total = _series.Total;
        }

        protected ChartEngine Chart
        {
            get
            {
                return _chart;
            }
        }

        protected Series Series
        {
            get
            {
                return _series;
            }
        }

        /// <summary>
        /// Counts this series too, so the result is at least 1 when this series is in the chart.
        /// </summary>
        public virtual int GetSeriesOfThisTypeCount()
        {
            int count = 0;
            foreach (Series s in _chart.Series)
            {
                if (s.Type == _series.Type)
                {
                    count++;
                }
            }
            return count;
        }

        /// <summary>
        /// Builds a new collection holding the same-type series under keys 0, 1, 2 and so on, in
        /// the chart's enumeration order. It is not bound here, so its MaxDataPointCount throws and
        /// callers must ask the chart's collection instead.
        /// </summary>
        public virtual SeriesCollection GetSeriesOfThisType()
        {
            int count = GetSeriesOfThisTypeCount();
            if (count == 0)
            {
                return null;
            }
            SeriesCollection sc = new SeriesCollection(Chart);
            int index = 0;
            foreach (Series s in _chart.Series)
            {
                if (s.Type == _series.Type)
                {
                    sc.Add(index++, s);
                }
            }
            return sc;
        }

        /// <summary>
        /// True only when the first series of the given type, in the chart's order, is this one.
        /// False if the chart has no series of that type.
        /// </summary>
        public virtual bool IsFirstSeriesOfType(ChartType type)
        {
            foreach (Series s in _chart.Series)
            {
                if (s.Type == type)
                {
                    return s == _series;
                }
            }
            return false;
        }

        /// <summary>
        /// Gives this series' 1-based position among series of the same type. Example: with chart
        /// types Line, Bar, Line, for the third series the first Line raises index to 2, Bar is
        /// skipped, and it returns 2. Throws if this series is not in the chart.
        /// </summary>
        public virtual int GetSeriesIndexOfThisType()
        {
            int index = 1;
            foreach (Series s in _chart.Series)
            {
                if (s == _series)
                {
                    return index;
                }
                if (s.Type == _series.Type)
                {
                    index++;
                }
            }
            throw new InvalidOperationException(Globals.StringManager.GetString("invalidProgramState", CultureInfo.CurrentUICulture));
        }

        protected void RenderDataLabel(Graphics g, String label, 
            Point pt, VerticalAlign v, HorizontalAlign h)
        {
			// For Top, a Bottom-aligned label moves up by DataLabelSpacing (GDI+ Y grows downward)
			// and a Top-aligned one moves down. Middle forces Middle alignment with no offset.
			// Bottom swaps Bottom and Top and moves the anchor the opposite way.
			VerticalAlign alignment = Chart.DataLabelAlignment;
			switch (alignment)
			{
				case VerticalAlign.Top:
					switch (v)
					{
						case VerticalAlign.Bottom:
							pt.Y -= Globals.DataLabelSpacing;
							break;
						case VerticalAlign.Top:
							pt.Y += Globals.DataLabelSpacing;
							break;
					}
					break;
				case VerticalAlign.Middle:
					v = VerticalAlign.Middle;
					break;
				case VerticalAlign.Bottom:
					switch (v)
					{
						case VerticalAlign.Bottom:
							v = VerticalAlign.Top;
							pt.Y += Globals.DataLabelSpacing;
							break;
						case VerticalAlign.Top:
							v = VerticalAlign.Bottom;
							pt.Y -= Globals.DataLabelSpacing;
							break;
					}
					break;
			}

			// Every label uses the chart's shared label style; only the text, position and
			// alignment change per call.
			Label l = new Label(Chart.DataLabelStyle, label);
			l.Position = pt;
			l.VerticalAlign = v;
            l.HorizontalAlign = h;
            l.Draw(g);
		}
	}
}
