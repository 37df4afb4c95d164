/*
 * Draws a line series as a smooth curve through its points. Line.Draw still computes the pixel
 * positions and then calls DrawPoints, which is overridden here to draw a curve in place of
 * straight segments. The shadow is painted first, so the series curve lies over it.
 */
namespace JalriVia.Charts
{
	using System.Drawing;

	/// <summary>
	/// Smooths Line Charts
	/// </summary>
	public class SmoothLine : Line
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="chart">The chart the render will be used for.</param>
		/// <param name="series">The series that will be rendered.</param>
		public SmoothLine(ChartEngine chart, Series series) : base(chart, series)
		{
		}

		/// <summary>
		/// Line.Draw returns early on empty data, so points holds at least one element;
		/// shadowpoints is null unless the shadow is visible.
		/// </summary>
		internal override void DrawPoints(Graphics g, PointF [] points, PointF [] shadowpoints)
		{
			if (Chart.Shadow.Visible)
			{
				// A curve needs at least two points, so a lone value is drawn as a dot whose
				// diameter is the line width, centered on the point.
				if (points.Length == 1)
				{
					using(Brush brush = new SolidBrush(Chart.Shadow.Color))
					{
						float diameter = Series.Style.LineWidth;
						g.FillEllipse(brush, shadowpoints[0].X - diameter/2, shadowpoints[0].Y- diameter/2, diameter, diameter);
					}
				}
				else
				{
					using(Pen pen = Series.Style.CreatePen(g, Chart.Shadow.Color))
					{
						g.DrawCurve(pen, shadowpoints);
					}
				}
			}

			if (points.Length == 1)
			{
				using(Brush brush = new SolidBrush(Series.Style.LineColor))
				{
					float diameter = Series.Style.LineWidth;
					g.FillEllipse(brush, points[0].X - diameter/2, points[0].Y- diameter/2, diameter, diameter);
				}
			}
			else
			{
				using(Pen pen = Series.Style.CreatePen(g))
				{
					g.DrawCurve(pen, points);
				}
			}
		}
	}
}
