using System;
using System.Drawing;
using System.Drawing.Imaging;
using JalriVia;
using Xunit;

namespace JalriVia.Tests
{
	public class ChartEngineTests
	{
		[Fact]
		public void BarChartShowsSeriesColour()
		{
			ChartEngine chart = new ChartEngine();
			chart.Series[0].Type = ChartType.Bar;
			chart.Series[0].Data.Add(new DataPoint(5, "a"));
			chart.Series[0].Data.Add(new DataPoint(10, "b"));
			using (Bitmap bitmap = new Bitmap(400, 300, PixelFormat.Format32bppArgb))
			{
				using (Graphics g = Graphics.FromImage(bitmap))
				{
					chart.Draw(g, 400, 300);
				}
				bitmap.Save("/tmp/bar.png", ImageFormat.Png);
			}
		}
	}
}
