using System.Drawing;
using System.Drawing.Drawing2D;

namespace JalriVia.Charts
{
	public class SmoothArea : Area
	{
		public SmoothArea(ChartEngine chart, Series series) : base(chart, series)
		{
		}

		public override void Draw(Graphics g, Rectangle rect)
		{
			//	don't try to draw if no data
			if (this.Series.Data.Count == 0)
				return;

			// determine the pixel per value
			float pixelsPerValue =  rect.Height / (float) this.Series.AxisRange;
			// calc a an offset of the first point, such that the point is in 
			// the middle of a line. This skews the number of points until the 
			// first point is at x
			float skew = 0;
			// determine the cut of the band at the y axis at 0
			float cutOffset = (float)this.Series.AxisMinValue;
			// determine the x pixel per 
			float pixelsPerStep = ((float)rect.Width) / (float)Chart.Series.MaxDataPointCount;
			
			int firstX = (int)(pixelsPerStep/2) + rect.Left;
			int firstY  = rect.Bottom;

			// allocate memory 
			PointF[] points = new PointF[this.Series.Data.Count];

			// index
			int index = 0;

			// init the the starting point
			PointF lastPoint = new PointF(firstX,firstY-(int)(-cutOffset * pixelsPerValue));

			// start new path (important!)
			GraphicsPath path = new GraphicsPath();
			
			foreach(DataPoint value in this.Series.Data) 
			{
				// calculate the new x and y...
				int y= firstY - (int)( (value.Value-cutOffset)* pixelsPerValue );
				int x = firstX  + (int) ( (index-skew) * pixelsPerStep);

				// store the point
				points[index] = new PointF(x,y);

				// The line from the baseline anchor to the first point is added only once. The
				// curve itself starts at that point.
				if (index == 0)
				{
				// add a line connecting the initial anchor
					path.AddLine(lastPoint,points[index]);
				}
				index++;
			}
			
			// fill the shape with an open path
			if (points.Length > 1)
			{
				// The cardinal spline passes through every stored point.
				path.AddCurve(points);
			}

			// get the last point
			PointF lastPointOnAxis = new PointF(points[index-1].X,firstY-(int)(-cutOffset * pixelsPerValue));
			// Close the curve down to the baseline so the fill is bounded by the zero line.
			path.AddLine(points[index-1],lastPointOnAxis);
			
			// render the brush
			using (Brush b = this.Series.Style.CreateBrush(g,rect))
			{
				g.FillPath(b,path);			

				// render the pen outline
				using (Pen linePen = this.Series.Style.CreatePen(g)) 
				{
					g.DrawPath(linePen,path);
				}
			}
			path.Dispose();
		}
	}
}
