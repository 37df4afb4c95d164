/*
 * Checks the Windows Forms chart control on a real, shown form by copying its screen area into a
 * bitmap and counting the red of the default bar fill with ChartEngineTests.Count. It also checks
 * what the control holds when a design surface creates it. Screenshot pumps pending window
 * messages before copying, and WaitForPaint repeats it until the colour appears or the tries run
 * out.
 */
using System;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using JalriVia;
using Xunit;

namespace JalriVia.Tests
{
	public class FormChartControlTests
	{
		static Bitmap Screenshot(Control control)
		{
			// Lets pending paint messages run before the screen is read.
			Application.DoEvents();
			Bitmap bitmap = new Bitmap(control.Width, control.Height);
			using (Graphics g = Graphics.FromImage(bitmap))
			{
				// CopyFromScreen reads whatever is on screen at the control's position, so the
				// window must be shown and uncovered.
				g.CopyFromScreen(control.PointToScreen(Point.Empty), Point.Empty, control.Size);
			}
			return bitmap;
		}

		static Bitmap WaitForPaint(Control control, Color colour)
		{
			for (int i = 0; ; i++)
			{
				Bitmap bitmap = Screenshot(control);
				// Gives up on the fifty-first try, after about five seconds of sleeps, and returns
				// that bitmap anyway so the caller's assert fails instead of looping forever.
				if (i == 50 || ChartEngineTests.Count(bitmap, colour) > 0)
				{
					return bitmap;
				}
				bitmap.Dispose();
				System.Threading.Thread.Sleep(100);
			}
		}

		[Fact]
		public void ShownWindowPaintsTheChartAndRepaintsOnResize()
		{
			FormChartControl chart = new FormChartControl();
			chart.Dock = DockStyle.Fill;
			chart.Series[0].Type = ChartType.Bar;
			chart.Series[0].Data.Add(new DataPoint(4, "a"));
			chart.Series[0].Data.Add(new DataPoint(8, "b"));
			using (Form form = new Form())
			{
				form.ClientSize = new Size(300, 200);
				form.Controls.Add(chart);
				form.Show();
				Color red = Color.FromArgb(255, 0, 0);
				int small;
				using (Bitmap bitmap = WaitForPaint(chart, red))
				{
					small = ChartEngineTests.Count(bitmap, red);
					Assert.True(small > 1000);
				}
				form.ClientSize = new Size(500, 400);
				using (Bitmap bitmap = Screenshot(chart))
				{
					Assert.Equal(new Size(500, 400), bitmap.Size);
					// The client area grows from 300×200 to 500×400, about 3.3 times the pixels;
					// with Dock Fill the red must more than double.
					Assert.True(ChartEngineTests.Count(bitmap, red) > 2 * small);
				}
			}
		}

		[Fact]
		public void DesignerGivesADroppedControlFiveSampleBars()
		{
			using (DesignSurface surface = new DesignSurface())
			{
				// Loading a Form as the root gives the host a designer that can create the chart
				// as a component.
				surface.BeginLoad(typeof(Form));
				IDesignerHost host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
				FormChartControl chart = (FormChartControl)host.CreateComponent(typeof(FormChartControl));
				Assert.IsType<JalriVia.Design.FormChartControlDesigner>(host.GetDesigner(chart));
				Assert.Equal(ChartType.Bar, chart.Series[0].Type);
				Assert.Equal(5, chart.Series[0].Data.Count);
				Assert.Equal(new string[] { "Mon", "Tue", "Wed", "Thur", "Fri" },
					Array.ConvertAll(new int[] { 0, 1, 2, 3, 4 }, i => chart.Series[0].Data[i].Label));
			}
		}
	}
}
