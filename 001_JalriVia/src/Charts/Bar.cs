/*
 * Draws one series as vertical bars and value labels. Each data point gets an equal-width column,
 * which is shared side by side with the other series of this bar type. Draw and DrawLabels repeat
 * the same layout arithmetic, so the labels line up with the bars. GetMinMaxTotal widens the axis
 * to include zero, so every bar grows from a zero line.
 */
using System;
using System.Drawing;

namespace JalriVia.Charts
{
	public class Bar : IBarBase
	{
		public Bar (ChartEngine chart, Series series) : base (chart, series)
		{
		}

		public override void GetMinMaxTotal (out double min, out double max, out double total)
		{
			base.GetMinMaxTotal (out min, out max, out total);

			// Clamping min to at most 0 and max to at least 0 keeps zero on the axis: values from
			// 5 to 20 give min 0 and max 20.
			min = Math.Min(0, min);
			max = Math.Max(0, max);
		}

		public override void Draw(Graphics g,Rectangle rect)
		{
			int index = GetSeriesIndexOfThisType()-1;
			int totalSeriesTypes = GetSeriesOfThisTypeCount ();

			float vertScale = (float)rect.Height/(float)this.Series.AxisRange;
			float barGaps = (float)rect.Width/(float)Chart.Series.MaxDataPointCount;
			// Example: a width of 400 with 4 points gives barGaps 100. BarWidth 0.8 shared by 2
			// series gives bars 40 wide, starting 10 into the column for slot 0 and 50 for slot 1.
			float barIndivWidth = (float)(barGaps*this.Chart.BarWidth)/(float) totalSeriesTypes;
			float barStartOffset = (float)(barGaps*((1.0f-this.Chart.BarWidth)/2.0f))+(index*barIndivWidth);

			Brush brush = null;
			if (this.Chart.Shadow.Visible)
				brush = new SolidBrush(Chart.Shadow.Color);
			try
			{
				// Pixel row of the value zero: with AxisMinValue -10, AxisRange 50 and height 200,
				// the scale is 4 and zero sits 40 pixels above the bottom.
				int zeroHeight = rect.Bottom - (int )(-this.Series.AxisMinValue*vertScale);
				Rectangle barRect = new Rectangle(0,0,(int)barIndivWidth,0);
				float offset = rect.Left+barStartOffset;

				foreach (DataPoint dp in this.Series.Data)
				{
					barRect.X = (int)(offset);
					// Width is taken from the truncated edges rather than the float width, so
					// neighbouring bars stay aligned as fractional offsets build up.
					barRect.Width = (int)(offset+ barIndivWidth) - (int)(offset);

					if (dp.Value > 0)
					{
						barRect.Y = rect.Bottom - (int )((dp.Value - this.Series.AxisMinValue)*vertScale);
						barRect.Height = zeroHeight - barRect.Y;
					}
					else if (dp.Value < 0)
					{
						barRect.Y = zeroHeight;
						barRect.Height = (int)(-dp.Value*vertScale);
					}
					else
						barRect.Height = 0;

					// A zero value leaves height 0, so neither the shadow nor the bar is drawn.
					if (barRect.Height > 0)
					{
						if (this.Chart.Shadow.Visible)
							g.FillRectangle(brush, barRect.X + Chart.Shadow.XOffset, barRect.Y - Chart.Shadow.YOffset, barRect.Width, barRect.Height);

						dp.Style.DrawRect(g, barRect);
					}

					offset += barGaps;
				}

			}
			finally
			{
				if (this.Chart.Shadow.Visible)
					brush.Dispose();
			}
		}

		public override void DrawLabels(Graphics g,Rectangle rect)
		{
			int index = GetSeriesIndexOfThisType()-1;
			int totalSeriesTypes = GetSeriesOfThisTypeCount ();

			float vertScale = (float)rect.Height/(float)this.Series.AxisRange;
			float barGaps = (float)rect.Width/(float)Chart.Series.MaxDataPointCount;
			float barIndivWidth = (float)(barGaps*this.Chart.BarWidth)/(float) totalSeriesTypes;
			float barStartOffset = (float)(barGaps*((1.0f-this.Chart.BarWidth)/2.0f))+(index*barIndivWidth);

			System.Drawing.Point pt;

			int zeroHeight = rect.Bottom - (int )(-this.Series.AxisMinValue*vertScale);
			float offset = rect.Left+barStartOffset;

			foreach (DataPoint dp in this.Series.Data)
			{
				// Zero still gets a label, on the zero line. Positive labels sit above the bar top
				// and negative labels below the bar end.
				if (dp.Value >= 0)
				{
					int ypos = rect.Bottom - (int )((dp.Value - this.Series.AxisMinValue)*vertScale);
					pt = new System.Drawing.Point ((int)(offset + barIndivWidth / 2), ypos);
					RenderDataLabel (g, dp.Value.ToString(Chart.DataLabelFormat), pt, VerticalAlign.Bottom, HorizontalAlign.Center);
				}
				else if (dp.Value < 0)
				{
					int ypos = (int)(zeroHeight - dp.Value*vertScale);
					pt = new System.Drawing.Point ((int)(offset + barIndivWidth / 2), ypos);
					RenderDataLabel (g, dp.Value.ToString(Chart.DataLabelFormat), pt, VerticalAlign.Top, HorizontalAlign.Center);
				}
				offset += barGaps;
			}
		}
	}
}
