namespace JalriVia.Charts
{
	using System;
	using System.Drawing;
	using System.Drawing.Drawing2D;

	/// <summary>
	/// Range Area Charts
	/// </summary>
	public class RangeArea : CartesianChart
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="chart">The chart the render will be used for.</param>
		/// <param name="series">The series that will be rendered.</param>
		public RangeArea(ChartEngine chart, Series series) : base(chart, series)
		{
		}

		/// <summary>
		/// Gets the minimum and maximum series values and the series total
		/// </summary>
		/// <param name="min">The minimum series value.</param>
		/// <param name="max">The maximum series value.</param>
		/// <param name="total">The total of the series values.</param>
		public override void GetMinMaxTotal(out double min, out double max, out double total)
		{
			// The band spans both Value and Value2, so the axis range must cover both.
			min = Math.Min(this.Series.MinValue, this.Series.MinValue2);
			max = Math.Max(this.Series.MaxValue, this.Series.MaxValue2);
			total = this.Series.Total;
		}

		/// <summary>
		/// Renders the series labels
		/// </summary>
		/// <param name="g">Graphics object (rendering surface)</param>
		/// <param name="rect">Display rectangle to render the series within</param>
		public override void DrawLabels(Graphics g, Rectangle rect)
		{
		}

		/// <summary>
		/// Draws the series
		/// </summary>
		/// <param name="g">Graphics object (rendering surface)</param>
		/// <param name="rect">Display rectangle to render the series within</param>
		public override void Draw(Graphics g, Rectangle rect)
		{
			// MakePath indexes the last point, so an empty series would throw there.
			if (Series.Data.Count==0)
			{
				return;
			}
			//calc height and width factors
			float yunit = ((float)rect.Height / (float)Series.AxisRange);
			float xoffset = 0;
			float yoffset = (float)Series.AxisMinValue;
			float xunit = (float)rect.Width /(float)Chart.Series.MaxDataPointCount;

            // Points sit in the middle of each slot, half a slot in from the left.
            int currentWidth = (int)(xunit/2) + rect.Left;
            int calcBase = rect.Bottom;
			PointF[] pointsGoing = new PointF[Series.Data.Count];
			PointF[] pointsReturn = new PointF[Series.Data.Count];

			int c=0;
			foreach(DataPoint point in Series.Data)
			{
				//calc x position based on what is currently being displayed
				int x = currentWidth + (int)(((double)c - (double)xoffset) * xunit);
				int y = calcBase - (int)((point.Value - yoffset) * yunit);
				int y2 = calcBase - (int)((point.Value2 - yoffset) * yunit);
				pointsGoing[c] = new PointF(x, y);
				// The Value2 edge is stored in reverse. The path runs right along Value and back
				// left along Value2, closing into one polygon.
				pointsReturn[Series.Data.Count - (c + 1)] = new PointF(x, y2);
				c++;
			}
			
			GraphicsPath path = MakePath(pointsGoing, pointsReturn);

			//render region
			Brush regionBrush = Series.Style.CreateBrush(g, rect);
			try
			{
				g.FillPath(regionBrush, path);
			}
			finally
			{
				if(regionBrush != null)
					regionBrush.Dispose();
			}
			//emphasize the outline
			Pen pen = Series.Style.CreatePen(g);
			try
			{
				g.DrawPath(pen, path);
			}
			finally
			{
				if(pen != null)
					pen.Dispose();
				// The path is disposed here because both the fill and the outline use it.
				path.Dispose();
			}
		}

		/// <summary>
		/// Both arrays must be non-empty and ordered so that pointsReturn runs back toward the
		/// start of pointsGoing.
		/// </summary>
		internal virtual GraphicsPath MakePath(PointF [] pointsGoing, PointF [] pointsReturn)
		{
			GraphicsPath ret = new GraphicsPath();
			ret.AddLines(pointsGoing);
			ret.AddLine(pointsGoing[pointsGoing.Length -1], pointsReturn[0]);
			ret.AddLines(pointsReturn);
			ret.AddLine(pointsReturn[pointsReturn.Length -1], pointsGoing[0]);
			return ret;
		}
	}
}
