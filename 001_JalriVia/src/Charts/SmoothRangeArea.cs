namespace JalriVia.Charts
{
	using System;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	
	/// <summary>
	/// Smooths the Range Area Chart
	/// </summary>
	public class SmoothRangeArea : RangeArea
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="chart">The chart the render will be used for.</param>
		/// <param name="series">The series that will be rendered.</param>
		public SmoothRangeArea(ChartEngine chart, Series series) : base(chart, series)
		{

		}

		/// <summary>
		/// This builds a closed outline: a curve along pointsGoing, a straight join to
		/// pointsReturn, a curve back, and a join to the start. The joins only meet end to end if
		/// pointsReturn runs back from the last x. A single going point uses the base path.
		/// </summary>
		internal override GraphicsPath MakePath(PointF [] pointsGoing, PointF [] pointsReturn)
		{
			if (pointsGoing.Length == 1)
			{
				return base.MakePath(pointsGoing, pointsReturn);
			}
            GraphicsPath ret = new GraphicsPath();
			ret.AddCurve(pointsGoing);
			ret.AddLine(pointsGoing[pointsGoing.Length -1], pointsReturn[0]);
			ret.AddCurve(pointsReturn);
			ret.AddLine(pointsReturn[pointsReturn.Length -1], pointsGoing[0]);
			return ret;
		}


	}
}
