/*
 * Checks the chart engine by drawing it into a 400×300 ARGB bitmap through Render, then counting
 * pixels of one exact colour in the whole image or in a region with Count. Most tests start from
 * TwoSeries, whose two-colour custom palette lets each series' pixels be told apart. Bars, pies,
 * headers, legends, shadows and labels are then placed by where those colours land. Other tests
 * read back styles set by themes and palettes, values filled by DataSet binding and axis ticks
 * seen through the label events. Exception messages are compared with the engine's resource
 * strings, which Message fetches.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Resources;
using System.Text;
using System.Xml;
using JalriVia;
using Xunit;

// libgdiplus does not draw text from several threads at once
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace JalriVia.Tests
{
	public class ChartEngineTests
	{
		/// <summary>
		/// Count matches these by exact ARGB value, so anti-aliased edge pixels blended with the
		/// background are not counted; only solid fill adds to the thresholds the tests use.
		/// </summary>
		static readonly Color First = Color.FromArgb(200, 0, 0);
		static readonly Color Second = Color.FromArgb(0, 0, 200);

		/// <summary>
		/// Reads the text for a key from the jalriVia.resources set in the engine's assembly, so
		/// the message checks follow the resource file; ResourceManager.GetString gives null for a
		/// key the set does not hold.
		/// </summary>
		internal static string Message(string key)
		{
			return new ResourceManager("jalriVia.resources", typeof(ChartEngine).Assembly).GetString(key);
		}

		internal static Bitmap Render(ChartEngine chart)
		{
			// Every region rectangle in these tests assumes this 400×300 size, and Draw is given
			// the same width and height.
			Bitmap bitmap = new Bitmap(400, 300, PixelFormat.Format32bppArgb);
			// The Graphics is released once Draw returns; the caller owns the returned bitmap and
			// disposes it.
			using (Graphics g = Graphics.FromImage(bitmap))
			{
				chart.Draw(g, 400, 300);
			}
			return bitmap;
		}

		/// <summary>Counts the pixels of one colour inside an area of the bitmap.</summary>
		internal static int Count(Bitmap bitmap, Color colour, Rectangle area)
		{
			// Scans columns Left to Right-1 and rows Top to Bottom-1, comparing ToArgb so alpha
			// must match too; Rectangle(0, 0, 200, 100) covers x 0–199 and y 0–99. GetPixel throws
			// if the area reaches outside the bitmap.
			int count = 0;
			for (int x = area.Left; x < area.Right; x++)
			{
				for (int y = area.Top; y < area.Bottom; y++)
				{
					if (bitmap.GetPixel(x, y).ToArgb() == colour.ToArgb())
					{
						count++;
					}
				}
			}
			return count;
		}

		internal static int Count(Bitmap bitmap, Color colour)
		{
			// Whole-bitmap form, used where a colour may appear anywhere.
			return Count(bitmap, colour, new Rectangle(0, 0, bitmap.Width, bitmap.Height));
		}

		/// <summary>A chart with two series of six points in the given colours.</summary>
		static ChartEngine TwoSeries(ChartType type)
		{
			ChartEngine chart = new ChartEngine();
			// Series 0 is drawn in First and series 1 in Second, which every colour count below
			// relies on.
			chart.SetCustomColorPalette(new Color[] { First, Second });
			// Series 0 holds one negative value, -2 at index 2, so most chart types also draw
			// below zero.
			double[][] values = { new double[] { 3, 7, -2, 5, 9, 4 }, new double[] { 5, 2, 6, 8, 3, 6 } };
			// A stacked series refuses a point whose sign differs from its first one
			// (RulesThrowWithTheirResourceMessages shows the exception), so for stacked areas, and
			// for pie, the -2 becomes 2.
			if (type == ChartType.StackedArea || type == ChartType.SmoothStackedArea || type == ChartType.Pie)
			{
				values[0][2] = 2;
			}
			for (int s = 0; s < 2; s++)
			{
				// A new ChartEngine already holds at least two series; none is added here.
				chart.Series[s].Type = type;
				for (int i = 0; i < 6; i++)
				{
					// Labels run L0 to L5.
					DataPoint point = new DataPoint(values[s][i], "L" + i);
					if (type == ChartType.RangeArea || type == ChartType.SmoothRangeArea)
					{
						// Range types take a second value, here always 3 above the first, e.g. 3
						// and 6 for the first point of series 0.
						point.Value2 = values[s][i] + 3;
					}
					chart.Series[s].Data.Add(point);
				}
			}
			return chart;
		}

		[Fact]
		public void BarChartShowsSeriesColourWhereTheBarsStand()
		{
			ChartEngine chart = new ChartEngine();
			chart.Series[0].Type = ChartType.Bar;
			chart.Series[0].Data.Add(new DataPoint(5, "a"));
			chart.Series[0].Data.Add(new DataPoint(10, "b"));
			using (Bitmap bitmap = Render(chart))
			{
				// Pure red is the first colour of the default palette, as
				// ColourPalettesColourTheSeries checks.
				Color red = Color.FromArgb(255, 0, 0);
				Assert.True(Count(bitmap, red, new Rectangle(0, 0, 200, 300)) > 1000);
				// Bar a (5) is half as tall as bar b (10), so the left half has no red in its top
				// 100 rows while the right half's bar reaches into them.
				Assert.Equal(0, Count(bitmap, red, new Rectangle(0, 0, 200, 100)));
				Assert.True(Count(bitmap, red, new Rectangle(200, 0, 200, 100)) > 0);
			}
		}

		[Fact]
		public void EveryChartTypeShowsBothSeriesColours()
		{
			// Every value of the ChartType enum gets the same two-series data; a type that drops a
			// series, or draws 50 or fewer pixels of it, fails with its name in the message.
			foreach (ChartType type in Enum.GetValues(typeof(ChartType)))
			{
				using (Bitmap bitmap = Render(TwoSeries(type)))
				{
					Assert.True(Count(bitmap, First) > 50, type + " lacks the first series");
					Assert.True(Count(bitmap, Second) > 50, type + " lacks the second series");
				}
			}

			// a smooth area of one point
			ChartEngine single = new ChartEngine();
			single.Series[0].Type = ChartType.SmoothArea;
			single.Series[0].Data.Add(new DataPoint(4, "a"));
			// Rendering is the whole check here: it must not throw.
			Render(single).Dispose();

			// a later stacked series longer than the first, with its labels
			ChartEngine stacked = TwoSeries(ChartType.StackedArea);
			stacked.Series[1].Data.Add(new DataPoint(5, "L6"));
			stacked.ShowDataLabel = true;
			using (Bitmap bitmap = Render(stacked))
			{
				Assert.True(Count(bitmap, Second) > 50);
			}

			// a later stacked series with no points yet
			foreach (ChartType type in new ChartType[] { ChartType.StackedArea, ChartType.SmoothStackedArea })
			{
				ChartEngine empty = TwoSeries(type);
				// Only First is asserted, since series 1 has nothing left to draw.
				empty.Series[1].Data.Clear();
				using (Bitmap bitmap = Render(empty))
				{
					Assert.True(Count(bitmap, First) > 50, type.ToString());
				}
			}
		}

		[Fact]
		public void PieDrawsOnePiePerSeriesOnTheEmptyCanvas()
		{
			using (Bitmap bitmap = Render(TwoSeries(ChartType.Pie)))
			{
				// no axis area (light blue) and the pies side by side, the squarest cells in a wide chart
				Assert.Equal(0, Count(bitmap, Color.LightBlue));
				// The left pie (First) is sampled in the lower-left 200×120 block and the right
				// pie (Second) in the upper-right one; each needs over 500 pixels there.
				Assert.True(Count(bitmap, First, new Rectangle(0, 180, 200, 120)) > 500);
				Assert.True(Count(bitmap, Second, new Rectangle(200, 0, 200, 120)) > 500);
			}
		}

		[Fact]
		public void SecondGroupSeriesGetsTheSecondaryAxisScale()
		{
			ChartEngine chart = TwoSeries(ChartType.Line);
			for (int i = 0; i < 6; i++)
			{
				// Series 1 becomes 500, 200, 600, 800, 300, 600, then the next line sets its
				// second point to 234, so it runs 234 to 800, about a hundred times series 0's
				// range of -2 to 9.
				chart.Series[1].Data[i].Value *= 100;
			}
			chart.Series[1].Data[1].Value = 234;
			chart.Series[1].Group = Series.AxisGroup.SecondGroup;
			Dictionary<Axis, double> max = new Dictionary<Axis, double>();
			// The sender is the axis whose label is being formatted; the handler keeps the largest
			// tick value seen per axis and returns the label unchanged.
			chart.FormatYLabel += delegate(object sender, YLabelFormatArgs e)
			{
				Axis axis = (Axis)sender;
				max[axis] = max.ContainsKey(axis) ? Math.Max(max[axis], e.Value) : e.Value;
				return e.Label;
			};
			Render(chart).Dispose();
			// Primary ticks must top out between 9 and 20 and secondary ones between 800 and 2000,
			// which fails if both series share one scale.
			Assert.InRange(max[chart.YAxis], 9, 20);
			Assert.InRange(max[chart.SecondaryYAxis], 800, 2000);

			// the secondary axis draws its grid lines in its own settings
			chart.YAxis.ShowMajorLines = false;
			// Primary grid lines are off above, so the magenta pixels, over 500 needed, can only
			// come from the secondary axis.
			chart.SecondaryYAxis.MajorLineColor = Color.Magenta;
			using (Bitmap bitmap = Render(chart))
			{
				Assert.True(Count(bitmap, Color.Magenta) > 500);
			}

			// a fixed primary axis leaves the secondary one to round its own range to its steps
			chart.YAxis.Min = -10;
			chart.YAxis.MajorTickStep = 10;
			SortedSet<double> secondary = new SortedSet<double>();
			// Added beside the first handler; both run for each label, and this one collects the
			// secondary axis's tick values in ascending order.
			chart.FormatYLabel += delegate(object sender, YLabelFormatArgs e)
			{
				if (sender == chart.SecondaryYAxis) secondary.Add(e.Value);
				return e.Label;
			};
			Render(chart).Dispose();
			double[] ticks = new List<double>(secondary).ToArray();
			// The lowest secondary tick must lie below the smallest value 234 and be a whole
			// multiple of the step: with a step of 100 a first tick of 200 gives remainder 0. At
			// least two ticks are needed to read the step.
			Assert.True(ticks[0] < 234);
			Assert.Equal(0, Math.IEEERemainder(ticks[0], ticks[1] - ticks[0]), 6);
		}

		[Fact]
		public void HeaderAndLegendStandWhereTheirPositionSaysAndShadowAndDataLabelsAppear()
		{
			// Bands of the 400×300 canvas: the top and bottom 80 rows, the left and right 120
			// columns.
			Rectangle top = new Rectangle(0, 0, 400, 80), bottom = new Rectangle(0, 220, 400, 80);
			Rectangle left = new Rectangle(0, 0, 120, 300), right = new Rectangle(280, 0, 120, 300);
			Position[] positions = { Position.Top, Position.Bottom, Position.Left, Position.Right };
			Rectangle[] areas = { top, bottom, left, right };
			// Header at position i and legend at the next one cycle Top/Bottom, Bottom/Left,
			// Left/Right, Right/Top, so every position is tried by both and the two never share a
			// side.
			for (int i = 0; i < positions.Length; i++)
			{
				ChartEngine chart = TwoSeries(ChartType.Bar);
				chart.Header.Text = "Sales";
				chart.Header.Style.FillColor = Color.Gold;
				chart.Header.Position = positions[i];
				chart.Legend.Visible = true;
				chart.Legend.Style.FillColor = Color.Cyan;
				chart.Legend.Position = positions[(i + 1) % positions.Length];
				using (Bitmap bitmap = Render(chart))
				{
					int gold = Count(bitmap, Color.Gold);
					// Over 500 gold pixels, with the count inside the band equal to the
					// whole-image count, so none spill outside it.
					Assert.True(gold > 500 && Count(bitmap, Color.Gold, areas[i]) == gold, "header " + positions[i]);
					int cyan = Count(bitmap, Color.Cyan);
					Assert.True(cyan > 500 && Count(bitmap, Color.Cyan, areas[(i + 1) % positions.Length]) == cyan, "legend " + positions[(i + 1) % positions.Length]);
				}
			}

			ChartEngine corner = TwoSeries(ChartType.Bar);
			corner.Legend.Visible = true;
			corner.Legend.Style.FillColor = Color.Cyan;
			corner.Legend.Position = Position.TopRight;
			using (Bitmap bitmap = Render(corner))
			{
				// Every cyan pixel of a TopRight legend lies in the upper-right quadrant.
				Assert.Equal(Count(bitmap, Color.Cyan), Count(bitmap, Color.Cyan, new Rectangle(200, 0, 200, 150)));
			}

			ChartEngine shadowed = TwoSeries(ChartType.Bar);
			shadowed.Shadow.Color = Color.Magenta;
			using (Bitmap bitmap = Render(shadowed))
			{
				// A shadow colour alone draws nothing; Visible has to be switched on.
				Assert.Equal(0, Count(bitmap, Color.Magenta));
			}
			shadowed.Shadow.Visible = true;
			using (Bitmap bitmap = Render(shadowed))
			{
				Assert.True(Count(bitmap, Color.Magenta) > 100);
			}
			// a stack beside a bar casts its shadow behind itself, not across the whole cluster
			shadowed.Series[1].Type = ChartType.StackedBar;
			using (Bitmap bitmap = Render(shadowed))
			{
				// just left of the stack stands the first bar, lower; above its own shadow no shadow shows
				int stackLeft = FirstColumnOf(bitmap, Second), barTop = 0;
				while (bitmap.GetPixel(stackLeft - 2, barTop).ToArgb() != First.ToArgb()) barTop++;
				// barTop is the first row, scanning down column stackLeft-2, that shows First; the
				// three columns left of the stack must have no magenta from row 0 down to
				// barTop-6, a 5-row margin above that bar.
				Assert.Equal(0, Count(bitmap, Color.Magenta, new Rectangle(stackLeft - 3, 0, 3, barTop - 5)));
			}

			// a pie with no slices has an empty legend
			ChartEngine noSlices = new ChartEngine();
			noSlices.Series[0].Type = ChartType.Pie;
			noSlices.Legend.Visible = true;
			// With no points and a visible legend the pie only has to render without throwing.
			Render(noSlices).Dispose();

			int[] labelArea = new int[2];
			string[] formats = { "0", "0.0000" };
			for (int i = 0; i < 2; i++)
			{
				ChartEngine labelled = TwoSeries(ChartType.Bar);
				labelled.DataLabelStyle.FillColor = Color.Orange;
				labelled.ShowDataLabel = true;
				// Format "0" prints 9 where "0.0000" prints 9.0000, so the second run's orange
				// label boxes must cover more pixels than the first.
				labelled.DataLabelFormat = formats[i];
				labelled.DataLabelAlignment = VerticalAlign.Middle;
				using (Bitmap bitmap = Render(labelled))
				{
					labelArea[i] = Count(bitmap, Color.Orange);
				}
			}
			Assert.True(labelArea[0] > 100);
			Assert.True(labelArea[1] > labelArea[0]);

			// a label made with a style is boxed around its position and counts its rotation in its width
			ChartEngine styled = TwoSeries(ChartType.Bar);
			styled.DataLabelStyle.FillColor = Color.Orange;
			Label label = new Label(styled.DataLabelStyle, "Wednesday");
			// Position (100, 50) is the bitmap's centre; at least 21 orange pixels must appear in
			// both the upper-left and the lower-right quadrant.
			label.Position = new PointF(100, 50);
			using (Bitmap bitmap = new Bitmap(200, 100))
			using (Graphics g = Graphics.FromImage(bitmap))
			{
				label.Draw(g);
				Assert.True(Count(bitmap, Color.Orange, new Rectangle(0, 0, 100, 50)) > 20);
				Assert.True(Count(bitmap, Color.Orange, new Rectangle(100, 50, 100, 50)) > 20);
				int width = label.GetWidth(g), height = label.GetHeight(g);
				label.Angle = 45;
				// At 45° the width is (width + height) × cos 45° ≈ 0.707 × (width + height), e.g.
				// 60 by 14 pixels gives about 52, with ±2 allowed.
				Assert.InRange(label.GetWidth(g), (width + height) * 0.707 - 2, (width + height) * 0.707 + 2);
			}
			label.Dispose();
			styled.ShowDataLabel = true;
			// The chart then draws its own data labels with the style the disposed label was built
			// from; the render must not throw.
			Render(styled).Dispose();
		}

		[Fact]
		public void ThemesChangeTheLook()
		{
			HashSet<int> axisAreas = new HashSet<int>();
			foreach (Theme theme in Enum.GetValues(typeof(Theme)))
			{
				ChartEngine chart = new ChartEngine();
				chart.Theme = theme;
				chart.Series[0].Type = ChartType.Bar;
				chart.Series[0].Data.Add(new DataPoint(4, "a"));
				using (Bitmap bitmap = Render(chart))
				{
					// Pixel (12, 150), near the left edge half-way down, is read as the axis
					// area's fill for each theme.
					axisAreas.Add(bitmap.GetPixel(12, 150).ToArgb());
				}
			}
			// Five distinct colours are required, one of them the default LightBlue.
			Assert.Equal(5, axisAreas.Count);
			Assert.Contains(Color.LightBlue.ToArgb(), axisAreas);

			ChartEngine blues = new ChartEngine { Theme = Theme.Blues };
			// Going back to Default after Blues must give LightBlue again, so a theme sets its
			// styles outright rather than layering on the previous theme.
			blues.Theme = Theme.Default;
			Assert.Equal(Color.LightBlue.ToArgb(), blues.AxisStyle.FillColor.ToArgb());

			string xml = "<Theme><CanvasStyle><FillColor>#123456</FillColor><Font>GenericSerif</Font></CanvasStyle></Theme>";
			ChartEngine custom = new ChartEngine();
			custom.ApplyCustomTheme(xml);
			Assert.Equal(Color.FromArgb(0x12, 0x34, 0x56).ToArgb(), custom.CanvasStyle.FillColor.ToArgb());
			// The Stream overload reads the same XML as UTF-8 bytes, and this later theme replaces
			// the fill: #654321 gives FromArgb(0x65, 0x43, 0x21) at the canvas corner (5, 5).
			custom.ApplyCustomTheme(new MemoryStream(Encoding.UTF8.GetBytes(xml.Replace("123456", "654321"))));
			custom.Series[0].Data.Add(new DataPoint(4, "a"));
			using (Bitmap bitmap = Render(custom))
			{
				Assert.Equal(Color.FromArgb(0x65, 0x43, 0x21).ToArgb(), bitmap.GetPixel(5, 5).ToArgb());
			}

			// what a theme leaves out comes from the canvas; what its series styles give, the series keep
			ChartEngine plain = new ChartEngine();
			plain.ApplyCustomTheme("<Theme><CanvasStyle><Font>GenericMonospace</Font></CanvasStyle><YAxis><AxisColor>Red</AxisColor></YAxis>"
				+ "<Header><Style><FillColor>Red</FillColor></Style></Header>"
				+ "<SeriesStyles><Style><Font>GenericSerif</Font><FontColor>Blue</FontColor></Style></SeriesStyles></Theme>");
			Assert.Equal(FontFamily.GenericMonospace, plain.YAxis.Font.FontFamily);
			Assert.Equal(FontFamily.GenericMonospace, plain.Header.Style.Font.FontFamily);
			Assert.Equal(FontFamily.GenericSerif, plain.Series[0].Style.Font.FontFamily);
			Assert.Equal(Color.Blue, plain.Series[0].Style.FontColor);
			// The theme sets no FillColorAlternate, so the canvas keeps a value the designer does
			// not serialize.
			Assert.False(System.ComponentModel.TypeDescriptor.GetProperties(plain.CanvasStyle)["FillColorAlternate"].ShouldSerializeValue(plain.CanvasStyle));

			// a theme's numbers read the same in every culture
			System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
			// de-DE writes one and a half as 1,5; the culture is switched on the current thread
			// only and the values below are written with a dot.
			System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
			try
			{
				ChartEngine german = new ChartEngine();
				german.ApplyCustomTheme("<Theme><CanvasStyle><LineWidth>1.5</LineWidth><Font>GenericSerif</Font><FontSize>8.5</FontSize></CanvasStyle>"
					+ "<YAxis><MajorTickStep>0.5</MajorTickStep></YAxis><BarWidth>0.5</BarWidth></Theme>");
				Assert.Equal(1.5f, german.CanvasStyle.LineWidth);
				Assert.Equal(8.5f, german.CanvasStyle.Font.Size);
				Assert.Equal(0.5, german.YAxis.MajorTickStep);
				Assert.Equal(0.5f, german.BarWidth);
			}
			finally
			{
				// Restores the thread's culture even when an assert fails, so later tests run in
				// the original culture.
				System.Threading.Thread.CurrentThread.CurrentCulture = culture;
			}

			// An element the theme reader does not know raises an XmlException whose inner
			// exception names it.
			XmlException unknown = Assert.Throws<XmlException>(() => custom.ApplyCustomTheme("<Theme><Wallpaper>x</Wallpaper></Theme>"));
			Assert.Contains("Wallpaper", unknown.InnerException.Message);
		}

		[Fact]
		public void ColourPalettesColourTheSeries()
		{
			// Expected first-series fill for each palette, paired by index with palettes.
			Color[] firstColour = { Color.FromArgb(255, 0, 0), Color.FromArgb(247, 217, 175), Color.FromArgb(255, 255, 255), Color.FromArgb(255, 204, 102) };
			JalriVia.ColorPalette[] palettes = { JalriVia.ColorPalette.Default, JalriVia.ColorPalette.Warm, JalriVia.ColorPalette.Greyscale, JalriVia.ColorPalette.Pastel };
			for (int i = 0; i < palettes.Length; i++)
			{
				ChartEngine chart = new ChartEngine();
				chart.ColorPalette = palettes[i];
				Assert.Equal(firstColour[i].ToArgb(), chart.Series[0].Style.FillColor.ToArgb());
			}

			ChartEngine twoArrays = new ChartEngine();
			// Two one-colour arrays, Purple and Teal, switch the palette to Custom, as the next
			// assert checks.
			twoArrays.SetCustomColorPalette(new Color[] { Color.Purple }, new Color[] { Color.Teal });
			Assert.Equal(JalriVia.ColorPalette.Custom, twoArrays.ColorPalette);
			twoArrays.Series[0].Type = ChartType.Bar;
			twoArrays.Series[0].Style.Type = Style.FillType.Hatch;
			twoArrays.Series[0].Data.Add(new DataPoint(4, "a"));
			using (Bitmap bitmap = Render(twoArrays))
			{
				// a hatched bar shows the line colour and the fill colour
				Assert.True(Count(bitmap, Color.Purple) > 1000);
				Assert.True(Count(bitmap, Color.Teal) > 1000);
			}
			// Arrays of different lengths, one colour against none, are refused.
			Assert.Throws<ArgumentException>(() => twoArrays.SetCustomColorPalette(new Color[] { Color.Red }, new Color[0]));
			// Custom can only come from SetCustomColorPalette; assigning it directly throws.
			Assert.Throws<ArgumentException>(() => twoArrays.ColorPalette = JalriVia.ColorPalette.Custom);

			ChartEngine pie = TwoSeries(ChartType.Pie);
			pie.SetCustomColorPalette(new Color[] { First, Second, Color.Lime });
			// Lime is the third palette colour, so finding it in each half means each six-slice
			// pie goes past the first two colours.
			pie.DataPointsUseSeriesColors = true;
			using (Bitmap bitmap = Render(pie))
			{
				// each pie is cut in the palette's colours, one colour a slice
				Assert.True(Count(bitmap, Color.Lime, new Rectangle(0, 0, 200, 300)) > 100);
				Assert.True(Count(bitmap, Color.Lime, new Rectangle(200, 0, 200, 300)) > 100);
			}

			// a point's own colour leaves its series alone
			ChartEngine recoloured = TwoSeries(ChartType.Bar);
			// The chart is rendered once before the point is recoloured; after the second render
			// only that point shows Lime, while the series style and point 1 still hold First.
			Render(recoloured).Dispose();
			recoloured.Series[0].Data[0].FillColor = Color.Lime;
			using (Bitmap bitmap = Render(recoloured))
			{
				Assert.True(Count(bitmap, Color.Lime) > 100);
			}
			Assert.Equal(First.ToArgb(), recoloured.Series[0].Style.FillColor.ToArgb());
			Assert.Equal(First.ToArgb(), recoloured.Series[0].Data[1].FillColor.ToArgb());
		}

		static DataSet Sales()
		{
			// Three days of two sales columns plus an optional colour and spread; Tuesday's South
			// and the later rows' colour and spread are DBNull, the cases the binding tests probe.
			DataSet data = new DataSet();
			// DataBind copies this table name into the header text.
			DataTable table = data.Tables.Add("Weekly sales");
			table.Columns.Add("Day", typeof(string));
			table.Columns.Add("North", typeof(double));
			table.Columns.Add("South", typeof(double));
			table.Columns.Add("Colour", typeof(Color));
			table.Columns.Add("Spread", typeof(double));
			table.Rows.Add("Mon", 3, 5, Color.Lime, 1);
			table.Rows.Add("Tue", 7, DBNull.Value, DBNull.Value, DBNull.Value);
			table.Rows.Add("Wed", -2, 6, DBNull.Value, DBNull.Value);
			return data;
		}

		[Fact]
		public void DataSetBindsHeaderPointsAndNulls()
		{
			ChartEngine chart = new ChartEngine();
			chart.DataSource = Sales();
			chart.LabelColumnName = "Day";
			chart.Series[0].Type = ChartType.Bar;
			// Column roles per series: the value column, and optionally a fill colour and a second
			// value.
			chart.Series[0].DataProviderColumnNames.Value = "North";
			chart.Series[0].DataProviderColumnNames.FillColor = "Colour";
			chart.Series[0].DataProviderColumnNames.Value2 = "Spread";
			// NullLine accepts null values, so Tuesday's missing South becomes a null point that
			// keeps its label instead of failing the bind.
			chart.Series[1].Type = ChartType.NullLine;
			chart.Series[1].DataProviderColumnNames.Value = "South";
			chart.DataBind();

			Assert.Equal("Weekly sales", chart.Header.Text);
			Assert.Equal(3, chart.Series[0].Data.Count);
			Assert.Equal("Wed", chart.Series[0].Data[2].Label);
			Assert.Equal(-2, chart.Series[0].Data[2].Value);
			Assert.True(chart.Series[1].Data[1].IsNull);
			Assert.Equal("Tue", chart.Series[1].Data[1].Label);
			Assert.False(chart.Series[1].Data[2].IsNull);
			// optional columns: a row's colour is its own, a null falls back to the series
			Assert.Equal(Color.Lime.ToArgb(), chart.Series[0].Data[0].FillColor.ToArgb());
			Assert.Equal(chart.Series[0].Style.FillColor.ToArgb(), chart.Series[0].Data[2].FillColor.ToArgb());
			Assert.NotEqual(Color.Lime.ToArgb(), chart.Series[0].Style.FillColor.ToArgb());
			// A DBNull Spread leaves Value2 at 0.
			Assert.Equal(0, chart.Series[0].Data[2].Value2);
			Render(chart).Dispose();
		}

		[Fact]
		public void DataBindingErrorsCarryTheResourceMessages()
		{
			ChartEngine noLabel = new ChartEngine { DataSource = Sales() };
			noLabel.Series[0].DataProviderColumnNames.Value = "North";
			// Without LabelColumnName the bind fails; the message only starts with the resource
			// text because ArgumentNullException appends the parameter name after it.
			ArgumentNullException label = Assert.Throws<ArgumentNullException>(() => noLabel.DataBind());
			Assert.Equal("LabelColumnName", label.ParamName);
			Assert.StartsWith(Message("propertyNotSetBeforeCallingBind"), label.Message);

			ChartEngine noValue = new ChartEngine { DataSource = Sales(), LabelColumnName = "Day" };
			noValue.Series[0].Type = ChartType.Bar;
			// A bar series with no value column reports ValueColumnName as the missing parameter.
			ArgumentNullException value = Assert.Throws<ArgumentNullException>(() => noValue.DataBind());
			Assert.Equal("ValueColumnName", value.ParamName);

			ChartEngine table = new ChartEngine { DataSource = Sales().Tables[0], LabelColumnName = "Day" };
			// A bare DataTable is refused as DataSource; a DataSet is what binds.
			Assert.Equal(Message("unknownDataTypePassedToBind"), Assert.Throws<ArgumentException>(() => table.DataBind()).Message);

			ChartEngine bar = new ChartEngine { DataSource = Sales(), LabelColumnName = "Day" };
			bar.Series[0].Type = ChartType.Bar;
			bar.Series[0].DataProviderColumnNames.Value = "South";
			// South holds a null, which a bar series rejects, whereas the NullLine in
			// DataSetBindsHeaderPointsAndNulls accepts it.
			Assert.Throws<ArgumentNullException>(() => bar.DataBind());
		}

		[Fact]
		public void LabelEventsAndAxisSettingsChangeTheAxes()
		{
			List<string> xLabels = new List<string>();
			ChartEngine chart = TwoSeries(ChartType.Bar);
			// Records each original X label and returns a prefixed one; the assert below shows the
			// last label, L5, passes through the event.
			chart.FormatXLabel += delegate(object sender, XLabelFormatArgs e)
			{
				xLabels.Add(e.Label);
				return "Day " + e.Label;
			};
			// Leftmost column of first-series colour in an undecorated chart, the baseline for how
			// far wider Y labels push the bars.
			int plain = FirstColumnOf(Render(TwoSeries(ChartType.Bar)), First);
			// Labels such as "$ 9.000" are wider than the plain ones, so the plot must start over
			// 10 pixels further right.
			chart.FormatYLabel += delegate(object sender, YLabelFormatArgs e) { return "$ " + e.Value.ToString("0.000"); };
			Assert.True(FirstColumnOf(Render(chart), First) > plain + 10, "the wider Y labels push the bars right");
			Assert.Contains("L5", xLabels);

			// the top label and the Y axis's own font are measured as drawn
			double top = double.MinValue;
			ChartEngine widest = TwoSeries(ChartType.Bar);
			widest.FormatYLabel += delegate(object sender, YLabelFormatArgs e) { top = Math.Max(top, e.Value); return e.Label; };
			Render(widest).Dispose();
			// A multicast delegate returns the last handler's result, so only the top tick's label
			// becomes the ten-digit string; the first handler still runs and its result is
			// discarded.
			widest.FormatYLabel += delegate(object sender, YLabelFormatArgs e) { return e.Value == top ? "1000000000" : e.Label; };
			Assert.True(FirstColumnOf(Render(widest), First) > plain + 20);
			ChartEngine bigFont = TwoSeries(ChartType.Bar);
			// A 20-point axis font widens the Y labels, pushing the plot right.
			bigFont.YAxis.Font = new Font(FontFamily.GenericSansSerif, 20);
			Assert.True(FirstColumnOf(Render(bigFont), First) > plain + 10);

			ChartEngine hidden = TwoSeries(ChartType.Bar);
			hidden.SecondaryYAxis.Visible = false;
			// With the secondary axis hidden, the second series' rightmost column moves over 10
			// pixels right, so the hidden axis gives up its space.
			Assert.True(LastColumnOf(Render(hidden), Second) > LastColumnOf(Render(TwoSeries(ChartType.Bar)), Second) + 10);

			ChartEngine scaled = TwoSeries(ChartType.Bar);
			scaled.YAxis.Min = -10;
			scaled.YAxis.Max = 40;
			scaled.YAxis.MajorTickStep = 10;
			SortedSet<double> ticks = new SortedSet<double>();
			scaled.FormatYLabel += delegate(object sender, YLabelFormatArgs e) { ticks.Add(e.Value); return e.Label; };
			Render(scaled).Dispose();
			// Fixed Min, Max and step give exactly these six ticks, no more and no rounding.
			Assert.Equal(new double[] { -10, 0, 10, 20, 30, 40 }, ticks);

			ChartEngine rotated = TwoSeries(ChartType.Bar);
			rotated.FormatXLabel += delegate(object sender, XLabelFormatArgs e) { return "Weekday " + e.Label; };
			// Lowest white row before rotation; rotated labels need more height, so the chart
			// area's bottom must move up by over 10 pixels.
			int flat = BottomRowOf(Render(rotated), Color.White);
			rotated.XAxis.RotateLabels = true;
			Assert.True(BottomRowOf(Render(rotated), Color.White) < flat - 10, "rotated labels need a taller X axis");
		}

		static int FirstColumnOf(Bitmap bitmap, Color colour)
		{
			// Scans columns left to right and returns the first holding the colour, or -1 if none
			// does.
			for (int x = 0; x < bitmap.Width; x++)
				if (Count(bitmap, colour, new Rectangle(x, 0, 1, bitmap.Height)) > 0) return x;
			return -1;
		}

		static int LastColumnOf(Bitmap bitmap, Color colour)
		{
			// Same scan from the right edge, giving the rightmost column holding the colour.
			for (int x = bitmap.Width - 1; x >= 0; x--)
				if (Count(bitmap, colour, new Rectangle(x, 0, 1, bitmap.Height)) > 0) return x;
			return -1;
		}

		/// <summary>The lowest row of the chart area (white) in the middle column.</summary>
		static int BottomRowOf(Bitmap bitmap, Color colour)
		{
			// Starts 20 rows above the bottom and climbs; -1 if that column never shows the
			// colour.
			for (int y = bitmap.Height - 20; y >= 0; y--)
				if (bitmap.GetPixel(bitmap.Width / 2 + 3, y).ToArgb() == colour.ToArgb()) return y;
			return -1;
		}

		[Fact]
		public void RulesThrowWithTheirResourceMessages()
		{
			ChartEngine mixed = TwoSeries(ChartType.Bar);
			mixed.Series[1].Type = ChartType.Pie;
			// A bar and a pie in one chart fail when drawn, not when the type is set.
			Assert.Equal(Message("unableToMixChartsWithDifferentCoordinateSystems"), Assert.Throws<InvalidOperationException>(() => Render(mixed)).Message);

			ChartEngine stacked = new ChartEngine();
			stacked.Series[0].Type = ChartType.StackedArea;
			stacked.Series[0].Data.Add(new DataPoint(3));
			// The first point fixes a stacked series' sign: after 3 a -1 is refused, and in series
			// 1, after -3 a 1 is refused.
			Assert.Equal(Message("negetiveNumberGivenToPositiveSeries"), Assert.Throws<ArgumentException>(() => stacked.Series[0].Data.Add(new DataPoint(-1))).Message);
			stacked.Series[1].Type = ChartType.SmoothStackedArea;
			stacked.Series[1].Data.Add(new DataPoint(-3));
			Assert.Equal(Message("positiveNumberGivenToNegetiveSeries"), Assert.Throws<ArgumentException>(() => stacked.Series[1].Data.Add(new DataPoint(1))).Message);

			ChartEngine pie = new ChartEngine();
			pie.Series[0].Type = ChartType.Pie;
			pie.Series[0].Data.Add(new DataPoint(3, 1.0));
			// The second argument is read as the explosion; 1.0 is accepted while 1.5 and -0.1 are
			// refused.
			Assert.Equal(Message("pieChartExplosionOutOfRance"), Assert.Throws<ArgumentException>(() => pie.Series[0].Data.Add(new DataPoint(3, 1.5))).Message);
			Assert.Throws<ArgumentException>(() => pie.Series[0].Data.Add(new DataPoint(3, -0.1)));

			ChartEngine line = new ChartEngine();
			// A point with no value is refused by the default type but accepted by a
			// NullSmoothLine series.
			Assert.Throws<ArgumentNullException>(() => line.Series[0].Data.Add(new DataPoint()));
			line.Series[0].Type = ChartType.NullSmoothLine;
			line.Series[0].Data.Add(new DataPoint());

			ChartEngine unbound = new ChartEngine();
			unbound.Series[0].Data.Add(new DataPoint(2));
			// Before Series.Bind, computed values such as MaxValue and MaxDataPointCount throw.
			Assert.Equal(Message("seriesDatasetHasNotBeenBoungOrIsNotValid"), Assert.Throws<InvalidOperationException>(() => unbound.Series[0].MaxValue).Message);
			Assert.Throws<InvalidOperationException>(() => unbound.Series.MaxDataPointCount);
			unbound.Series.Bind();
			// After binding, index 1 of a one-point series is out of range; only the message's
			// first line, trimmed, is compared with the resource text, since the exception can add
			// parameter details after it.
			Assert.Equal(Message("indexOutOfRange"), Assert.Throws<ArgumentOutOfRangeException>(() => unbound.Series[0][1]).Message.Split('\n')[0].Trim());

			Series[] copy = new Series[2];
			mixed.Series.CopyTo(copy, 0);
			// CopyTo places the same Series instances in the array, not copies.
			Assert.Same(mixed.Series[1], copy[1]);
		}
	}
}
