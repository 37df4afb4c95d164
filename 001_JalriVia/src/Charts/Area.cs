namespace JalriVia.Charts
{
	using System;
	using System.Drawing;
	using System.Drawing.Drawing2D;

	public class Area: CartesianChart
	{
		public Area(ChartEngine chart, Series series) : base(chart,series)
		{

		}

		public override void GetMinMaxTotal(out double min, out double max, out double total) 
		{
			base.GetMinMaxTotal(out min, out max, out total);
			// Widen the range to include zero so the filled area always has a zero baseline inside
			// the axis.
			min = Math.Min(0,min);
			max = Math.Max(0,max);
		}
		
		public override void  Draw(Graphics g, Rectangle rect)
		{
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
			
			// Place the first point in the middle of its step rather than on the left edge.
			int firstX = (int)(pixelsPerStep/2) + rect.Left;
			int firstY  = rect.Bottom;
			// init the the starting point
			PointF lastPoint = new PointF(firstX,firstY-(int)(-cutOffset * pixelsPerValue));
			int stepIndex = 0;
			
			GraphicsPath path = new GraphicsPath();
			foreach (DataPoint value in this.Series.Data)
			{
				// With a height of 200, an AxisRange of 100 and an AxisMinValue of -20, a value of
				// 30 lands 100 pixels above the bottom.
				int y= firstY - (int)( (value.Value-cutOffset)* pixelsPerValue );
				int x = firstX  + (int) ( (stepIndex-skew) * pixelsPerStep);
				PointF dataPoint=new PointF(x,y);
				path.AddLine(lastPoint,dataPoint);
				stepIndex++;
				lastPoint = dataPoint;
			}
			// Drop back to the baseline so FillPath closes the shape along the zero line.
			PointF lastPointOnAxis = new PointF(lastPoint.X,firstY-(int)(-cutOffset * pixelsPerValue));
			path.AddLine(lastPoint,lastPointOnAxis);

			using (Brush b = this.Series.Style.CreateBrush(g,rect))
			{
				g.FillPath(b,path);			
				using (Pen linePen = this.Series.Style.CreatePen(g)) 
				{
					g.DrawPath(linePen,path);
				}
			}
			path.Dispose();
		}

		public override void  DrawLabels(Graphics g, Rectangle rect)
		{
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
		
			int stepIndex = 0;
			foreach (DataPoint value in this.Series.Data)
			{
				int y= firstY - (int)( (value.Value-cutOffset)* pixelsPerValue );
				int x = firstX  + (int) ( (stepIndex-skew) * pixelsPerStep);

				// Non-negative values put their label above the point and negative ones below it,
				// so the label stays outside the filled band.
				if (value.Value>=0)
				{
					RenderDataLabel(g,value.Value.ToString(Chart.DataLabelFormat),new Point(x,y),VerticalAlign.Bottom,HorizontalAlign.Center);
				}
				else
				{
					RenderDataLabel(g,value.Value.ToString(Chart.DataLabelFormat),new Point(x,y),VerticalAlign.Top,HorizontalAlign.Center);
				}
				stepIndex++;
			}
		}

	}
}
