/*
 * Draws each run of points as a smoothed curve, first in the shadow colour when the chart shadow
 * is visible and then in the series line style. Shadows go first so the series line paints over
 * them.
 */
using System;
using System.Collections;
using System.Drawing;

namespace JalriVia.Charts
{
	/// <summary>
	/// A line graph. Points are implicitly joined via a smoothing algorithm.
	/// Null values are respected (not in any way implicitly set to zero).
	/// </summary>
	public class NullSmoothLine : NullLine
	{
		public NullSmoothLine(ChartEngine chart, Series series)
			: base(chart, series)
		{
		}

		internal override void DrawPoints(Graphics g, ArrayList lines, ArrayList shadowlines)
		{
			if(Chart.Shadow.Visible)
			{
				foreach(ArrayList shadowline in shadowlines)
				{
					PointF[] points = new PointF[shadowline.Count];
					shadowline.CopyTo(points);
					using(Pen pen = Series.Style.CreatePen(g, Chart.Shadow.Color))
					using(Brush brush = new SolidBrush(Chart.Shadow.Color))
					{
						// DrawCurve needs at least two points, so a run holding one point is drawn
						// as a filled dot one line width across, centred on it; e.g. width 4 at
						// (10,20) fills a 4x4 ellipse starting at (8,18).
						if(points.Length > 1)
							g.DrawCurve(pen, points);
						else
						{
							float d = Series.Style.LineWidth;
							g.FillEllipse(brush, points[0].X - d/2, points[0].Y - d/2, d, d);
						}
					}
				}
			}

			foreach(ArrayList line in lines)
			{
				PointF[] points = new PointF[line.Count];
				line.CopyTo(points);
				using(Pen pen = Series.Style.CreatePen(g))
				using(Brush brush = new SolidBrush(Series.Style.LineColor))
				{
					if(points.Length > 1)
					g.DrawCurve(pen, points);
					else
					{
						float d = Series.Style.LineWidth;
						g.FillEllipse(brush, points[0].X - d/2, points[0].Y - d/2, d, d);
					}
				}
			}
			
		}

	}
}
