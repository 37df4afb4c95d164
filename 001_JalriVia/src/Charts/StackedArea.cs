/*
 * Renders every StackedArea series of a chart as one stacked area plot. The first series of this
 * type does the work for all of them. It sums values index by index across its siblings to get the
 * axis range, and draws each series as a closed band between the running total before and after
 * it. Positive and negative series stack apart from zero, and Validate fixes each series' sign
 * from its first nonzero value. Draw and DrawLabels read that sign through each sibling's
 * ChartRenderer.
 */
namespace JalriVia.Charts {
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Globalization;
	
    public class StackedArea : CartesianChart 
	{
		/// <summary>
		/// The sign of a series stays Unknown until a nonzero value is validated.
		/// </summary>
		protected enum SeriesAboveOrBelow { Unknown, Above, Below };
		/// <summary>
		/// Set only by Validate and read through each sibling's ChartRenderer, so validation
		/// decides which stack a series joins.
		/// </summary>
		protected SeriesAboveOrBelow _aboveOrBelow;

		public StackedArea(ChartEngine chart, Series series) : base(chart, series) {}

        /// <summary>
        /// Zeros are allowed in any series and leave an Unknown series Unknown. Example: values 0,
        /// 4, -2 first leave it Unknown, then set Above, then throw ArgumentException on -2.
        /// </summary>
        public override void Validate(DataPoint value)
        {
            switch (_aboveOrBelow)
            {
                case SeriesAboveOrBelow.Unknown:
                    if (value.Value > 0) 
                    {
                        _aboveOrBelow = SeriesAboveOrBelow.Above;
                    }
                    else if (value.Value < 0)
                    {
                        _aboveOrBelow = SeriesAboveOrBelow.Below;
                    }
                    break;
                case SeriesAboveOrBelow.Above:
                    if (value.Value < 0)
                    {
                        throw new ArgumentException(Globals.StringManager.GetString("negetiveNumberGivenToPositiveSeries", CultureInfo.CurrentUICulture));
                    }
                    break;
                case SeriesAboveOrBelow.Below:
                    if (value.Value > 0)
                    {
                        throw new ArgumentException(Globals.StringManager.GetString("positiveNumberGivenToNegetiveSeries", CultureInfo.CurrentUICulture));
                    }
                    break;
            }
        }

        /// <summary>
        /// Only the first series of this type reports a range; the others return zeros, so the
        /// group is counted once. At each index, positive values and negative values are summed
        /// apart, and min and max are the extremes of those sums. Example: series [2, -1] and [3,
        /// -4] give 5 and 0 at index 0 and 0 and -5 at index 1, so min is -5, max is 5 and total is
        /// 0.
        /// </summary>
        public override void GetMinMaxTotal(out double min, out double max, out double total)
        {
            min = 0;
            max = 0;
            total = 0;
            if (!IsFirstSeriesOfType(Series.Type))
            {
                // we are not the first series of our kind
                return;
            }

            // sc is not bound, so the point count comes from the chart's own collection.
            SeriesCollection sc = GetSeriesOfThisType();
            int nSeries = sc.Count;
            bool firstTime = true;
            for (int i = 0; i <  Chart.Series.MaxDataPointCount; i++)
            {
                double minSum = 0;
                double maxSum = 0;
                for (int j = 0; j < nSeries; j++)
                {
                    // A series shorter than the longest adds nothing at the indices it lacks.
                    if (i < sc[j].Data.Count)
                    {
                        DataPoint point = sc[j].Data[i];
                        if (point.Value >= 0)
                        {
                            maxSum += point.Value;
                        }
                        else
                        {
                            minSum += point.Value;
                        }
                        total += point.Value;
                    }
                }
                // Each sum starts at 0, so once one index has run, min never rises above 0 and max
                // never falls below 0. With no points, all three stay 0.
                if (firstTime)
                {
                    firstTime = false;
                    min = minSum;
                    max = maxSum;
                }
                else
                {
                    min = Math.Min(min, minSum);
                    max = Math.Max(max, maxSum);
                }
            }
        }

        public override void Draw(Graphics g, Rectangle rect) 
        {
            // Only the first series of this type draws, and it draws the whole group.
            if (!IsFirstSeriesOfType(Series.Type))
            {
                // we are not the first series of our kind
                return;
            }

            if (Series.Data.Count == 0)
            {
                // nothing to do
                return;
            }

            // All siblings are mapped through this series' axis minimum and range. myScale is
            // pixels per unit, myStep is the width of one data slot, and x positions sit in slot
            // centres. Example: height 100, AxisMinValue -5 and AxisRange 10 give myScale 10; a
            // value of 3 on a running sum of 0 has its outer edge at Bottom-80 and its inner edge
            // at Bottom-50.
            float myScale = rect.Height / (float) Series.AxisRange;
            float origin = 0;
            float myMin = (float) Series.AxisMinValue;
            float myStep = ((float) rect.Width) / (float) Chart.Series.MaxDataPointCount;

            SeriesCollection sc = GetSeriesOfThisType();
            GraphicsPath[] gpArray = new GraphicsPath[sc.Count];
            // These hold running totals per index: y1Values for series above zero, y2Values for
            // those below, so negative bands grow downward apart from positive ones. They are
            // sized by the longest series, so every sibling's indices fit.
            float[] y1Values = new float[Chart.Series.MaxDataPointCount];
            float[] y2Values = new float[Chart.Series.MaxDataPointCount];
            int myXStart = (int) (myStep/2) + rect.Left;
            int myYBaseLine = rect.Bottom;
            int j = 0;
            foreach (Series s in sc)
            {
                PointF[] points1 = new PointF[s.Data.Count];
                PointF[] points2 = new PointF[s.Data.Count];

                SeriesAboveOrBelow aoB = SeriesAboveOrBelow.Unknown;
                StackedArea sa = s.ChartRenderer as StackedArea;
                if (sa == null)
                {
                    throw new InvalidOperationException(Globals.StringManager.GetString("invalidProgramState", CultureInfo.CurrentUICulture));
                }

                // An Unknown series, whose values were all zero, stacks with the positive ones.
                if (sa._aboveOrBelow == SeriesAboveOrBelow.Below)
                {
                    aoB = SeriesAboveOrBelow.Below;
                }
                else
                {
                    aoB = SeriesAboveOrBelow.Above;
                }
                float [] ptY = aoB == SeriesAboveOrBelow.Below ? y2Values : y1Values;
                int i = 0;
                foreach (DataPoint p in s.Data)
                {
                    // points1 runs left to right along the outer edge (sum + value). points2 is
                    // filled back to front with the inner edge (sum), so the two together trace
                    // the band's outline in one direction.
                    float sum = ptY[i];
                    int x = myXStart + (int) ((i - origin) * myStep);
                    int y1val = myYBaseLine - (int) ((sum + p.Value - myMin) * myScale);
                    int y2val = myYBaseLine - (int) ((sum - myMin) * myScale);
                    points1[i] = new PointF(x, y1val);
                    points2[s.Data.Count - (i+1)] = new PointF(x, y2val);
                    i++;
                }
                // MakePath needs at least one point, so an empty sibling gets an empty path.
                gpArray[j] = s.Data.Count == 0 ? new GraphicsPath() : MakePath(points1, points2);
                i = 0;

                // Running totals move on only after the band is built, since its inner edge must
                // use the totals of the series beneath it.
                foreach (DataPoint p in s.Data)
                {
                    ptY[i++] += (float) p.Value;
                }
                j++;
            }
            // Painted in reverse order, so earlier series land on top of later ones. Each path is
            // disposed once it has been drawn.
            for (int i = sc.Count - 1; i >= 0; i--)
            {
                Series s = sc[i];
                Brush b = s.Style.CreateBrush(g, rect);
                try
                {
                    g.FillPath(b, gpArray[i]);
                }
                finally
                {
                    b?.Dispose();
                }
                Pen p = s.Style.CreatePen(g);
                try
                {
                    g.DrawPath(p, gpArray[i]);
                }
                finally
                {
                    p?.Dispose();
                    gpArray[i].Dispose();
                }
            }
        }

        /// <summary>
        /// Joins the outer edge, a segment to the reversed inner edge, the inner edge, and a
        /// closing segment back to the start. Both arrays must be non-empty, since their first and
        /// last elements are indexed.
        /// </summary>
        internal virtual GraphicsPath MakePath(PointF[] pointsGoing, PointF[] pointsReturn)
        {
		    GraphicsPath path = new GraphicsPath();
            path.AddLines(pointsGoing);
            path.AddLine(pointsGoing[pointsGoing.Length - 1], pointsReturn[0]);
            path.AddLines(pointsReturn);
            path.AddLine(pointsReturn[pointsReturn.Length - 1], pointsGoing[0]);
            return path;
        }

        /// <summary>
        /// Repeats Draw's stacking walk to find each point's outer edge, then puts that point's
        /// label there.
        /// </summary>
        public override void DrawLabels(Graphics g, Rectangle rect) 
        {
            float myScale = rect.Height / (float) Series.AxisRange;
            float origin = 0;
            float myMin = (float) Series.AxisMinValue;
            float myStep = ((float) rect.Width) / (float) Chart.Series.MaxDataPointCount;

            SeriesCollection sc = GetSeriesOfThisType();
            float [] y1Values = new float[Chart.Series.MaxDataPointCount];
            float [] y2Values = new float[Chart.Series.MaxDataPointCount];
            int myXStart = (int) (myStep/2) + rect.Left;
            int myYBaseLine = rect.Bottom;
            int j = 0;
            foreach (Series s in sc)
            {
                StackedArea sa = s.ChartRenderer as StackedArea;
                if (sa == null)
                {
                    throw new InvalidOperationException(Globals.StringManager.GetString("invalidProgramState", CultureInfo.CurrentUICulture));
                }
                float [] ptY = sa._aboveOrBelow == SeriesAboveOrBelow.Below ? y2Values : y1Values;
                int i = 0;
                foreach (DataPoint p in s.Data)
                {
                    float sum = ptY[i];
                    int x = myXStart + (int) ((i - origin) * myStep);
                    int y = myYBaseLine - (int) ((sum + p.Value - myMin) * myScale);
                    // Values of zero or more ask for Bottom alignment and negative ones ask for
                    // Top; RenderDataLabel then adjusts for the chart's label alignment. Text is
                    // formatted with the chart's DataLabelFormat.
                    if (p.Value >= 0)
                    {
						RenderDataLabel(g, p.Value.ToString(Chart.DataLabelFormat), 
							new Point(x, y), VerticalAlign.Bottom, HorizontalAlign.Center);
                    }
                    else
                    {
						RenderDataLabel(g, p.Value.ToString(Chart.DataLabelFormat), 
							new Point(x, y), VerticalAlign.Top, HorizontalAlign.Center);
                    }
                    i++;
                }
                i = 0;
                // Totals move on after labelling, as in Draw, so the next series stacks on this
                // one.
                foreach (DataPoint p in s.Data)
                {
                    ptY[i++] += (float) p.Value;
                }
                j++;
            }
        }
	}
}
