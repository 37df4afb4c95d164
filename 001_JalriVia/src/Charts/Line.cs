namespace JalriVia.Charts
{
	using System.Drawing;

	/// <summary>
	/// Line Charts
	/// </summary>
	public class Line : CartesianChart
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="chart">The chart the render will be used for.</param>
		/// <param name="series">The series that will be rendered.</param>
		public Line(ChartEngine chart, Series series) : base(chart, series)
		{
		}

		/// <summary>
		/// Gets whether or not this chart renders the legend as solid brush (true).
		/// </summary>
		public override bool RenderLegendAsSolidBrush
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Draws the series
		/// </summary>
		/// <param name="g">Graphics object (rendering surface)</param>
		/// <param name="rect">Display rectangle to render the series within</param>
		public override void Draw(Graphics g, Rectangle rect)
		{
			// DrawPoints has no branch for zero points, so an empty series must stop here.
			if (Series.Data.Count==0)
			{
				return;
			}

			//calc height and width factors
			float yunit = ((float)rect.Height / (float)Series.AxisRange);
			float xoffset = 0;
			float yoffset = (float)Series.AxisMinValue;
			// Width is split into one slot per point of the longest series, so every series shares
			// the same x spacing. For example, a width of 400 with 8 points gives a slot of 50.
			float xunit = (float)rect.Width /(float)Chart.Series.MaxDataPointCount;
			PointF[] points = new PointF[Series.Data.Count];
			PointF[] shadowpoints = null;
			if (Chart.Shadow.Visible)
			{
				shadowpoints = new PointF[Series.Data.Count];
			}

            // Half a slot moves each point to the centre of its slot, so with a slot of 50 the
            // first point is at Left + 25 and the second at Left + 75.
            int currentWidth = (int)(xunit/2) + rect.Left;
            int calcBase = rect.Bottom;
			int c=0;
			foreach(DataPoint point in Series.Data)
			{
                //calc x position based on what is currently being displayed
				int x = currentWidth + (int)(((double)c - (double)xoffset) * xunit);
				// Y grows downward, so the value is measured up from the bottom, and AxisMinValue
				// lands on rect.Bottom. For example, with a height of 200, a range of 100 and a
				// minimum of 0, the value 25 gives Bottom - 50.
				int y = calcBase - (int)((point.Value - yoffset) * yunit);
				points[c] = new PointF(x, y);
				if (Chart.Shadow.Visible)
				{
					// The shadow is shifted right by XOffset and up by YOffset.
					shadowpoints[c] = new PointF(x + Chart.Shadow.XOffset, y - Chart.Shadow.YOffset);
				}
				c++;
			}
			DrawPoints(g, points, shadowpoints);
		}

		/// <summary>
		/// The shadow is drawn first so the series line paints over it. A single point becomes a
		/// dot of diameter LineWidth because DrawLines needs two points. shadowpoints is only
		/// filled when Shadow.Visible is true.
		/// </summary>
		internal virtual void DrawPoints(Graphics g, PointF [] points, PointF[] shadowpoints)
		{
			if (Chart.Shadow.Visible)
			{
				if (points.Length == 1)
				{
					using(Brush brush = new SolidBrush(Chart.Shadow.Color))
					{
						float diameter = Series.Style.LineWidth;
						g.FillEllipse(brush, shadowpoints[0].X - diameter/2, shadowpoints[0].Y - diameter/2, diameter, diameter);
					}
				}
				else
				{
					using(Pen pen = Series.Style.CreatePen(g, Chart.Shadow.Color))
					{
						g.DrawLines(pen, shadowpoints);
					}
				}
			}

			if (points.Length == 1)
			{
				using(Brush brush = new SolidBrush(Series.Style.LineColor))
				{
					float diameter = Series.Style.LineWidth;
					g.FillEllipse(brush, points[0].X - diameter/2, points[0].Y - diameter/2, diameter, diameter);
				}
			}
			else
			{
				using(Pen pen = Series.Style.CreatePen(g))
				{
					g.DrawLines(pen, points);
				}
			}
		}
		/// <summary>
		/// Renders the series labels
		/// </summary>
		/// <param name="g">Graphics object (rendering surface)</param>
		/// <param name="rect">Display rectangle to render the series within</param>
		public override void DrawLabels(Graphics g, Rectangle rect)
		{
			//calc height and width factors
			float yunit = ((float)rect.Height / (float)Series.AxisRange);
			float xoffset = 0;
			float yoffset = (float)Series.AxisMinValue;
			// Positions use the same formula as Draw so each label sits on its point. An empty
			// series just skips the loop.
			float xunit = (float)rect.Width /(float)Chart.Series.MaxDataPointCount;

            int currentWidth = (int)(xunit/2) + rect.Left;
            int calcBase = rect.Bottom;
            int c=0;
			foreach(DataPoint point in Series.Data)
			{
				int x = currentWidth + (int)(((double)c - (double)xoffset) * xunit);
				int y = calcBase - (int)((point.Value - yoffset) * yunit);
				RenderDataLabel(g, point.Value.ToString(Chart.DataLabelFormat), new Point(x,y), VerticalAlign.Bottom, HorizontalAlign.Center);
				c++;
			}
		}
		
	} // end of Line class
}
