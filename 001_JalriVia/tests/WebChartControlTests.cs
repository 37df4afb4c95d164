/*
 * Renders the web control with no ASP.NET request through a plain HtmlTextWriter, finds the img
 * src it writes and opens that file: a 400×400 PNG in the temp folder with red bar pixels. It then
 * checks designer serialization of ImagePresentationMode.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;
using System.Web.UI;
using JalriVia;
using Xunit;

namespace JalriVia.Tests
{
	public class WebChartControlTests
	{
		[Fact]
		public void RenderedOutsideAWebContextWritesThePngIntoTheTempFolder()
		{
			WebChartControl chart = new WebChartControl();
			chart.Series[0].Type = ChartType.Bar;
			chart.Series[0].Data.Add(new DataPoint(4, "a"));
			StringWriter html = new StringWriter();
			chart.RenderControl(new HtmlTextWriter(html));

			// Captures the src of an img tag ending in .Png, matched in that exact case.
			Match src = Regex.Match(html.ToString(), "<img[^>]* src=\"([^\"]+\\.Png)\"");
			Assert.True(src.Success, html.ToString());
			string path = src.Groups[1].Value;
			// The image's directory, given a trailing slash, must equal the temp folder once both
			// are full paths.
			Assert.Equal(Path.GetFullPath(Path.GetTempPath()), Path.GetFullPath(Path.GetDirectoryName(path) + "/"));
			using (Bitmap bitmap = new Bitmap(path))
			{
				Assert.Equal(new Size(400, 400), bitmap.Size);
				Assert.True(ChartEngineTests.Count(bitmap, Color.FromArgb(255, 0, 0)) > 1000);
			}
			File.Delete(path);

			// the designer keeps the cache mode it is given
			PropertyDescriptor mode = TypeDescriptor.GetProperties(chart)["ImagePresentationMode"];
			// The default mode is not serialized; FromCache is.
			Assert.False(mode.ShouldSerializeValue(chart));
			chart.ImagePresentationMode = WebChartControl.PresentationMode.FromCache;
			Assert.True(mode.ShouldSerializeValue(chart));
		}
	}
}
