using System.Drawing;
using System.Drawing.Drawing2D;

namespace JalriVia.Charts
{
	public class SmoothStackedArea : StackedArea
	{
		public SmoothStackedArea(ChartEngine chart, Series series)
			: base(chart, series)
		{

		}

		/// <summary>
		/// Builds the region of the series from the forward and the reverse points.
		/// Uses AddCurve to smooth out the plotting region.
		/// </summary>
		/// <param name="pointsGoing">A PointF array of all the data in the forward direction</param>
		/// <param name="pointsReturn">A PointF array of all the data in the reverse direction</param>
		internal override GraphicsPath MakePath(PointF[] pointsGoing, PointF[] pointsReturn)
		{
			// GraphicsPath.AddCurve needs at least two points, so a single point falls back to the
			// base outline.
			if (pointsGoing.Length == 1)
				return base.MakePath(pointsGoing, pointsReturn);

			GraphicsPath path = new GraphicsPath();
			path.AddCurve(pointsGoing);//going
			// Straight joins link the two curves: forward end to return start, then return end
			// back to the first point.
			path.AddLine(pointsGoing[pointsGoing.Length - 1], pointsReturn[0]);
			path.AddCurve(pointsReturn);//return
			path.AddLine(pointsReturn[pointsReturn.Length - 1], pointsGoing[0]);

			return path;
		}
	}
}
