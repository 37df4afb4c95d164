namespace JalriVia.Charts
{
	using System;
	using System.Collections;
	using System.Drawing;

	/// <summary>
	/// Null Line Charts
	/// </summary>
	public class NullLine : CartesianChart
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="chart">The chart the render will be used for.</param>
		/// <param name="series">The series that will be rendered.</param>
		public NullLine(ChartEngine chart, Series series) : base(chart, series)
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
		/// Validates that a new data point can be added to the series
		/// (no validation needed on null line series)
		/// </summary>
		/// <param name="value">The data point to be validated.</param>
		public override void Validate(DataPoint value)
		{
		}
		
		/// <summary>
		/// Draws the series
		/// </summary>
		/// <param name="g">Graphics object (rendering surface)</param>
		/// <param name="rect">Display rectangle to render the series within</param>
		public override void Draw(Graphics g, Rectangle rect)
		{
			if (Series.Data.Count==0)
			{
				return;
			}
			//calc height and width factors
			float yunit = ((float)rect.Height / (float)Series.AxisRange);
			float xoffset = 0;
			float yoffset = (float)Series.AxisMinValue;
			float xunit = (float)rect.Width /(float)Chart.Series.MaxDataPointCount;
			// Each null point splits the series into separate runs, and lines holds one ArrayList
			// of PointF per run.
			ArrayList shadowLines = new ArrayList();
			ArrayList lines = new ArrayList();
			ArrayList shadowPoints = null;
			ArrayList points = null;

            int currentWidth = (int)(xunit/2) + rect.Left;
            int calcBase = rect.Bottom;
			int c=0;
			foreach(DataPoint point in Series.Data)
			{
				// Null points still advance c below, so a gap keeps its slot on the x axis.
				if (!point.IsNull)
				{
					//calc x position based on what is currently being displayed
					int x = currentWidth + (int)(((double)c - (double)xoffset) * xunit);
					int y = calcBase - (int)((point.Value - yoffset) * yunit);
					// A run list is only created at the first non-null point after a gap. This
					// means repeated nulls never leave an empty run, and DrawPoints relies on that
					// when it reads points[0].
					if (points == null)
					{
						points = new ArrayList();
						lines.Add(points);
					}
					points.Add(new PointF(x, y));
					if (Chart.Shadow.Visible)
					{
						if (shadowPoints == null)
						{
							shadowPoints = new ArrayList();
							shadowLines.Add(shadowPoints);
						}
						shadowPoints.Add(new PointF(x + Chart.Shadow.XOffset, y - Chart.Shadow.YOffset));
					}

				}
				else
				{
					//null line
					points = null;
					// Resetting both lists makes the next non-null point start a new run, which
					// keeps shadow runs paired with line runs.
					shadowPoints = null;
				}
				
				c++;
			}
			// If every point is null, both lists are empty and nothing is drawn.
			DrawPoints(g, lines, shadowLines);
		}

		/// <summary>
		/// Shadow runs are drawn before the line runs so the lines paint over them. A run of one
		/// point is drawn as a dot because DrawLines needs at least two points.
		/// </summary>
		internal virtual void DrawPoints(Graphics g, ArrayList lines, ArrayList shadowlines)
		{
			if (Chart.Shadow.Visible)
			{
				foreach(ArrayList al in shadowlines)
				{
					PointF[] points = new PointF[al.Count];
					al.CopyTo(points);
					using(Pen pen = Series.Style.CreatePen(g, Chart.Shadow.Color))
					{
						using(Brush brush = new SolidBrush(Chart.Shadow.Color))
						{
							if (points.Length > 1)
							{
								g.DrawLines(pen, points);
							}
							else
							{
								float diameter = Series.Style.LineWidth;
								g.FillEllipse(brush, points[0].X - diameter/2, points[0].Y- diameter/2, diameter, diameter);
							}
						}
					}
				}
			}

			foreach(ArrayList al in lines)
			{
				PointF[] points = new PointF[al.Count];
				al.CopyTo(points);
				using(Pen pen = Series.Style.CreatePen(g))
				{
					using(Brush brush = new SolidBrush(Series.Style.LineColor))
					{
						if (points.Length > 1)
						{
							g.DrawLines(pen, points);
						}
						else
						{
							float diameter = Series.Style.LineWidth;
							g.FillEllipse(brush, points[0].X - diameter/2, points[0].Y- diameter/2, diameter, diameter);
						}
					}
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
			float xunit = (float)rect.Width /(float)Chart.Series.MaxDataPointCount;

            int currentWidth = (int)(xunit/2) + rect.Left;
            int calcBase = rect.Bottom;
			int c=0;
			foreach(DataPoint point in Series.Data)
			{
				// The label is skipped for a null point, but c still advances so labels line up
				// with Draw.
				if (!point.IsNull)
				{
					int x = currentWidth + (int)(((double)c - (double)xoffset) * xunit);
					int y = calcBase - (int)((point.Value - yoffset) * yunit);
					RenderDataLabel(g, point.Value.ToString(Chart.DataLabelFormat), new Point(x,y), VerticalAlign.Bottom, HorizontalAlign.Center);
				}
				c++;
			}
		}
		
	} // end of NullLine class
}
