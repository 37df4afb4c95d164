/*
 * Renders every StackedBar series as one set of bars. Only the first series of that type does any
 * work in GetMinMaxTotal, Draw and DrawLabels, so the stack is counted and painted once. For each
 * data point index the values from all stacked series are piled up, positives upward and negatives
 * downward, each with its own running sum. GetMinMaxTotal gives the vertical extent, Draw paints
 * an optional shadow and then the segments, and DrawLabels puts each value at the outer end of its
 * segment. The width is split into one slot per data point index.
 */
using System;
using System.Drawing;

namespace JalriVia.Charts
{
	/// <summary>
	/// A stacked bar graph.
	/// </summary>
	public class StackedBar : IBarBase
	{
		public StackedBar(ChartEngine chart, Series series)
			: base(chart, series)
		{
		}

		public override void GetMinMaxTotal(out double min, out double max, out double total)
		{
			// Non-first series report zeros here; min starting at 0 keeps zero inside the range
			// even when every value is positive.
			min = 0;
			max = 0;
			total = 0;
			if(!IsFirstSeriesOfType(ChartType.StackedBar))
				return;

			SeriesCollection serii = GetSeriesOfThisType();
			int stackedCount = serii.Count;
			min = 0;
			max = double.MinValue;

			for(int j = 0; j<Chart.Series.MaxDataPointCount; j++)
			{
				double posSum = 0;
				double negSum = 0;
				for(int i = 0 ; i < stackedCount; i++)
				{
					if(j < serii[i].Data.Count)
					{
						DataPoint point = serii[i].Data[j];
						// Example with values 3, -2 and 5 at one index: posSum 8, negSum -2, total
						// 6. A series shorter than the longest one simply adds nothing at the
						// missing indices.
						if(point.Value >= 0)
							posSum += point.Value;
						else
							negSum += point.Value;
						total += point.Value;
					}
				}
				min = Math.Min(min, negSum);
				max = Math.Max(max, posSum);
			}
		}

		public override void Draw(Graphics g, Rectangle rect)
		{
			if(!IsFirstSeriesOfType(ChartType.StackedBar))
				return;

			if(Chart.Shadow.Visible)
				RenderShadow(g, rect);

			RenderChart(g, rect);
		}

		private void RenderShadow(Graphics g, Rectangle rect)
		{
			using(Brush brush = new SolidBrush(Chart.Shadow.Color))
			{
				SeriesCollection serii = GetSeriesOfThisType();
				int stackedCount = serii.Count;

				// how much per chart unit?
				float totalUnits = (float)(Series.AxisMaxValue - Series.AxisMinValue);
				// delta in Height per chart unit
				float YUnitRatio = rect.Height / totalUnits;

				// compute delta in X
				// full width is spread unevenly over the cluster counts
				float width = (float)rect.Width / (float)Chart.Series.MaxDataPointCount;
				float barWidth = width * Chart.BarWidth / GetSeriesOfThisTypeCount();
				// Example: rect width 400 and 4 indices give width 100; BarWidth 0.8 and 2 series
				// of this type give barWidth 40, and spacer is 10 plus 40 for each earlier series
				// of this type.
				float spacer = width * (1 - Chart.BarWidth)/2 + (GetSeriesIndexOfThisType() - 1)*barWidth;
				float x = rect.Left + spacer;

				for(int j = 0; j<Chart.Series.MaxDataPointCount; j++)
				{
					double posSum = 0;
					double negSum = 0;
					for(int i = 0 ; i < stackedCount; i++)
					{
						if(j >= serii[i].Data.Count)
							continue;
						DataPoint a = serii[i].Data[j];
						if(a.Value > 0)
							posSum += a.Value;
						else if(a.Value < 0)
							negSum += a.Value;
					}
					// valPosHeight is the full stack height and valNegHeight is the gap from
					// AxisMinValue up to the stack bottom. With AxisMinValue -5, negSum -2, posSum
					// 8 and YUnitRatio 10, that gives 100 and 30 pixels. A positive YOffset raises
					// the shadow.
					int valPosHeight = (int)((posSum - negSum)*YUnitRatio);
					int valNegHeight = (int)((negSum-Series.AxisMinValue)*YUnitRatio);
					Rectangle bar = new Rectangle(
						(int)(x + Chart.Shadow.XOffset), rect.Bottom - (valNegHeight + valPosHeight + Chart.Shadow.YOffset), 
						(int)barWidth, valPosHeight);

					if(bar.Height > 0)
						g.FillRectangle(brush, bar);

					x += width;
				}
			}
		}

		public void RenderChart(Graphics g, Rectangle rect)
		{
			SeriesCollection serii = GetSeriesOfThisType();
			int stackedCount = serii.Count;
			int index = GetSeriesIndexOfThisType() - 1;
			int seriesCount = GetSeriesOfThisTypeCount(); 

			// how much per chart unit?
			float totalUnits = (float)Series.AxisRange;
			// delta in Height per chart unit
			float YUnitRatio = rect.Height / totalUnits;

			// compute delta in X
			// full width is spread unevenly over the cluster counts
			float width = (float)rect.Width / (float)Chart.Series.MaxDataPointCount;
			float barWidth = width * Chart.BarWidth / seriesCount;
			float spacer = width *(1-Chart.BarWidth)/2 + index*barWidth;
			float x = rect.Left + spacer;

			for(int j = 0; j< Chart.Series.MaxDataPointCount; j++)
			{
				double posSum = 0;
				double negSum = 0;
				for(int i = 0 ; i < stackedCount; i++)
				{
					if(j >= serii[i].Data.Count)
						continue;
					DataPoint point = serii[i].Data[j];
					Rectangle bar;

					// A positive segment spans from the current positive top to that top plus its
					// value. With AxisMinValue 0, YUnitRatio 10 and values 3 then 5, the segments
					// cover Bottom-30..Bottom and Bottom-80..Bottom-30.
					if(point.Value > 0)
					{
						bar = Rectangle.FromLTRB(
							(int)x, rect.Bottom - (int)((posSum + point.Value - Series.AxisMinValue) * YUnitRatio), 
							(int)(x+barWidth), rect.Bottom - (int)((posSum - Series.AxisMinValue) * YUnitRatio));
						posSum += point.Value;
					}
					else if(point.Value < 0)
					{
						// A negative segment hangs down from the current negative sum. Zero values
						// draw nothing and leave both sums unchanged.
						bar = Rectangle.FromLTRB(
							(int)x, rect.Bottom - (int)((negSum - Series.AxisMinValue) * YUnitRatio), 
							(int)(x+barWidth), rect.Bottom - (int)((negSum + point.Value - Series.AxisMinValue) * YUnitRatio));
						negSum += point.Value;
					}
					else
						continue;

					 // Segments whose pixel height truncates to zero are skipped. Each segment is
					 // drawn with its own point's style.
					 if(bar.Height > 0)
						point.Style.DrawRect(g, bar);
				}
				// x moves one slot per index even when no series has data there, so the columns
				// stay aligned with their indices.
				x += width;
			}
		}

		public override void DrawLabels(Graphics g, Rectangle rect)
		{
			if(!IsFirstSeriesOfType(ChartType.StackedBar))
				return;

			SeriesCollection serii = GetSeriesOfThisType();
			int stackedCount = serii.Count;
			int index = GetSeriesIndexOfThisType() - 1;
			int seriesCount = GetSeriesOfThisTypeCount(); 

			// how much per chart unit?
			float totalUnits = (float)Series.AxisRange;
			// delta in Height per chart unit
			float YUnitRatio = rect.Height / totalUnits;

			// compute delta in X
			// full width is spread unevenly over the cluster counts
			float width = (float)rect.Width / (float)Chart.Series.MaxDataPointCount;
			float barWidth = width * Chart.BarWidth / seriesCount;
			float spacer = width *(1-Chart.BarWidth)/2 + index*barWidth;
			float x = rect.Left + spacer;

			for(int j = 0; j< Chart.Series.MaxDataPointCount; j++)
			{
				double posSum = 0;
				double negSum = 0;
				for(int i = 0 ; i < stackedCount; i++)
				{
					if(j >= serii[i].Data.Count)
						continue;
					DataPoint point = serii[i].Data[j];
					if(point.Value > 0)
					{
						int y = rect.Bottom - (int)((posSum + point.Value - Series.AxisMinValue) * YUnitRatio);
						Point xy = new Point((int)(x+barWidth/2), y);
						RenderDataLabel(g, point.Value.ToString(Chart.DataLabelFormat), xy, VerticalAlign.Bottom, HorizontalAlign.Center);
						posSum += point.Value;
					}
					else if(point.Value < 0)
					{
						int y = rect.Bottom - (int)((negSum + point.Value - Series.AxisMinValue) * YUnitRatio);
						Point xy = new Point((int)(x+barWidth/2), y);
						RenderDataLabel(g, point.Value.ToString(Chart.DataLabelFormat), xy, VerticalAlign.Top, HorizontalAlign.Center);
						negSum += point.Value;
					}
				}
				x += width;
			}
		}
	}
}
