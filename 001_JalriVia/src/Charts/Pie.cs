/*
 * Draws one series as a pie. Each point's Value sets its slice's sweep as a share of the series
 * total, and Value2, which Validate keeps between 0 and 1, pushes the slice outward along its
 * mid-angle by that fraction of the radius. Draw shrinks the diameter so the most-exploded slice
 * still fits, paints shadows first when enabled, and then paints the slices. DrawLabels repeats
 * the same diameter and angle steps, so its labels follow the slices.
 */
namespace JalriVia.Charts
{
	using System;
	using System.Data;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Globalization;

	public class Pie: BaseChart
	{
		public Pie(ChartEngine chart, Series series) : base(chart,series)
		{
		}

		#region Public Overrides
		public override CoordinateSystem CoordinateSystem
		{
			get 
			{
				return CoordinateSystem.Custom;
			}
		}

		public override void Validate(DataPoint value)
		{
			if (value.Value2 <0 || value.Value2 > 1)
			{
				throw new ArgumentException(Globals.StringManager.GetString("pieChartExplosionOutOfRance", CultureInfo.CurrentUICulture));
			}
		}

		public override void Draw(Graphics g, Rectangle client)
		{	
			// determine radius
			int padding = Chart.Padding;
			if (Chart.Shadow.Visible)
			{
				// offsetting the shadow, will look better when...
				padding += Math.Max(Chart.Shadow.XOffset,Chart.Shadow.YOffset);
			}
			int diameter = Math.Min(client.Width,client.Height)-padding;

			double maxExplosion = GetMaxExplosion();
			// Leaves room for the largest explosion: a 200-pixel diameter with a maximum Value2 of
			// 0.5 becomes 133, and that slice then moves 66 pixels from center, so its far edge
			// stays about 199 pixels from the opposite side.
			diameter = (int) (diameter / (1.0+maxExplosion));

			int xpos = client.Left + (client.Width-diameter)/2;
			int ypos = client.Top  + (client.Height-diameter)/2;

			if (Chart.Shadow.Visible)
			{
				this.DrawShadows(g,client,xpos,ypos,diameter,diameter);
			}
			
			this.DrawPie(g,client,xpos,ypos,diameter,diameter);
		}

		private void DrawShadows(Graphics g, Rectangle client, int xpos, int ypos, int width, int height)
		{
			using (Brush b = new SolidBrush(Chart.Shadow.Color))
			{
				float startAngle = 0;	
				foreach (DataPoint value in this.Series.Data)
				{
					// A slice's sweep is its share of 360 degrees; a Value of 25 in a total of 100
					// sweeps 90 degrees, and startAngle accumulates these sweeps from 0.
					float sweepAngle = (float) ((value.Value/this.Series.Total)*360);
					double explosion = value.Value2*width/2;
					double midAngle = (startAngle + sweepAngle/2)*Math.PI/180;
					// The shadow offset is added on top of the explosion offset, so each shadow
					// trails its own exploded slice.
					int xoffset = xpos + Chart.Shadow.XOffset+(int)(Math.Cos(midAngle)*explosion);
					int yoffset = ypos + Chart.Shadow.YOffset+(int)(Math.Sin(midAngle)*explosion);

					g.FillPie(b,xoffset,yoffset,width,height,startAngle,sweepAngle);
					
					startAngle +=sweepAngle;

				}

			}
		}

		private void DrawPie(Graphics g, Rectangle client, int xpos, int ypos, int width, int height)
		{
			float startAngle = 0;
			foreach (DataPoint value in this.Series.Data)
			{
				float sweepAngle = (float) ((value.Value/this.Series.Total)*360);
				
				double explosion = value.Value2*width/2;
				double midAngle = (startAngle + sweepAngle/2)*Math.PI/180;

				int dx = xpos + (int)(Math.Cos(midAngle)*explosion);
				int dy = ypos + (int)(Math.Sin(midAngle)*explosion);
				
				using (Brush b = value.Style.CreateBrush(g,client))
				{
					// The slice is filled before its outline is drawn, so the outline stays
					// visible on top.
					g.FillPie(b,dx,dy,width,height,startAngle,sweepAngle);
				}

				using (Pen p = value.Style.CreatePen(g))
				{
					g.DrawPie(p,dx,dy,width,height,startAngle,sweepAngle);
				}

				startAngle +=sweepAngle;
			}
			
		}

		public override void DrawLabels(Graphics g, Rectangle client)
		{
			// determine radius
			int padding = Chart.Padding;
			if (Chart.Shadow.Visible)
			{
				// offsetting the shadow, will look better when...
				padding += Math.Max(Chart.Shadow.XOffset,Chart.Shadow.YOffset);
			}
			int diameter = Math.Min(client.Width,client.Height)-padding;
			diameter = (int) (diameter / (1.0+GetMaxExplosion()));
			
			int xpos = client.Left + (client.Width-diameter)/2;
			int ypos = client.Top  + (client.Height-diameter)/2;

			float startAngle = 0;
			
			foreach (DataPoint value in this.Series.Data)
			{
				float sweepAngle = (float) ((value.Value/this.Series.Total)*360);
				
				double explosion = value.Value2*diameter/2;
				double midAngle = (startAngle + sweepAngle/2)*Math.PI/180;
				
				// Labels sit diameter/3 from the center (two thirds of the radius, with integer
				// division), plus the slice's explosion along the same mid-angle.
				int xmid = xpos + diameter/2+(int)(Math.Cos(midAngle)*(explosion+diameter/3));
				int ymid = ypos + diameter/2+(int)(Math.Sin(midAngle)*(explosion+diameter/3));
				using(Pen p = value.Style.CreatePen(g))
				{ 
					RenderDataLabel(g,value.Value.ToString(Chart.DataLabelFormat),new Point(
						xmid,ymid),
						VerticalAlign.Middle,HorizontalAlign.Center);
				}
				startAngle +=sweepAngle;
			}
		}

		private double GetMaxExplosion()
		{
			// Starting at 0 means an empty series yields 0, which leaves the diameter unscaled.
			double result = 0;
			foreach (DataPoint value in this.Series.Data)
			{
				result = Math.Max(result,value.Value2);
			}
			return result;
		}
		#endregion
	}
}
