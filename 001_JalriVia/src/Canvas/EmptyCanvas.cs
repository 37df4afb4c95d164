namespace JalriVia.Canvas
{
	using System.Drawing;
	using JalriVia.Charts;

	/// <summary>
	/// Canvas without axes: draws the background and lays out every series in its own cell 
	/// of a grid whose cells are as close to square as possible.
	/// </summary>
	public class EmptyCanvas:BaseCanvas
	{

		#region Public Interface
		public override void Draw(ChartEngine chart, Graphics g, Rectangle rect)
		{
			// First draw the background
			chart.ChartStyle.DrawRect(g,rect);
			
			// Pick the column count whose cells come closest to square, testing every count from
			// one column up to one column per series. For example, 4 series in a 400x400 rectangle
			// gives 2x2 cells of 200x200 and a delta of 0.
			int column = chart.Series.Count;
			int row = 1;
			double minDist = double.MaxValue;
			for (int i=1;i<=chart.Series.Count;i++)
			{
				int rows = (int) System.Math.Ceiling((double) chart.Series.Count/i);
				double delta = (double) rect.Width/i / ((double) rect.Height/rows);
				delta = System.Math.Abs(1-delta);
				if (delta < minDist)
				{
					column = i;
					row = rows;
					minDist = delta;
				}
			}
			// Integer division, so leftover pixels on the right and bottom stay background.
			int width = rect.Width/column;
			int height = rect.Height/row;
			int cnt = 0;
			int ypos = rect.Top;
			for (int rowIndex = 0;rowIndex < row;rowIndex++)
			{
				int xpos = rect.Left;
				for (int columnIndex=0;columnIndex < column; columnIndex++)
				{
					// The last row may hold fewer series than columns, and those cells are left
					// empty.
					if (cnt < chart.Series.Count)
					{
						Rectangle symbolRect = new Rectangle(xpos,ypos,width,height);
						chart.Series[cnt].Draw(g,symbolRect);

						if (chart.ShowDataLabel)
						{
							chart.Series[cnt].DrawLabels(g,symbolRect);
						}
					}
					xpos +=width;
					cnt++;
				}
				ypos +=height;
			}
		}
		#endregion
	}
}
