/*
 * Renders a chart on Cartesian axes. Draw computes axis extents and reserves room around the plot
 * for the x-axis and one or two y-axes. It then draws the backgrounds, grid lines, ticks and
 * labels, and finally each series clipped to the plot rectangle. The nested AxisExtents builds the
 * value ranges and tick steps for the x-axis and for the left and right y-axis groups, and on
 * construction pushes each series' y range and step into that series. The measuring and rendering
 * methods share those Extents, so the space reserved for y labels comes from the same tick values
 * that are later drawn.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using JalriVia;
using System.Drawing.Drawing2D;
using System.Globalization;

namespace JalriVia.Canvas
{
	/// <summary>
	/// Summary description for Cartesian.
	/// </summary>
	/// 
	public class Cartesian : BaseCanvas
	{
		public Cartesian()
		{
		}

		public override void Draw(ChartEngine chart, Graphics g, Rectangle clientRect)
		{
			// The axis style fills the whole client area first; the smaller plot background is
			// painted over it later.
			chart.AxisStyle.DrawRect(g, clientRect);

			// Building the extents also sets each series' automatic axis values, so it must happen
			// before any series is drawn; it throws when no series uses the first axis group.
			AxisExtents extents = new AxisExtents(chart, g, clientRect);
			
			// Fixed 10-pixel gap reserved above the plot; it is subtracted from the height
			// together with the x-axis height.
			int xAxisPadding = 10;
			// Despite the name, this is the height reserved below the plot, since the x-axis is
			// rendered with bottom alignment and only the top is offset.
			int topAxisHeight = MeasureXAxis(chart, chart.XAxis, extents.xAxis, g);
			int leftAxisWidth = MeasureYAxis(chart, chart.YAxis, extents.yAxis[0], g);
			int rightAxisWidth = 0;
			// The right-hand axis takes space only when visible, although extents for it are
			// computed either way.
			if(chart.SecondaryYAxis.Visible){
				rightAxisWidth = MeasureYAxis(chart, chart.SecondaryYAxis, extents.yAxis[1], g);
			}
			
			// Example: a 500x300 client area with left width 40, right width 0 and x-axis height
			// 30 becomes a plot rectangle moved 40 right and 10 down, 460 wide and 260 high.
			clientRect.Offset(leftAxisWidth, xAxisPadding);
			clientRect.Width -= (leftAxisWidth + rightAxisWidth);
			clientRect.Height -= (xAxisPadding + topAxisHeight);

			// Draw the chart background
			chart.ChartStyle.DrawRect(g, clientRect);
			
			// Grid lines for both y-axes are drawn before any y ticks or labels, so those appear
			// on top of the lines.
			RenderYAxisLines(chart, chart.YAxis, HorizontalAlign.Left, extents.yAxis[0], g, clientRect);
			if(chart.SecondaryYAxis.Visible){
				RenderYAxisLines(chart, chart.SecondaryYAxis, HorizontalAlign.Right, extents.yAxis[1], g, clientRect);
			}
            RenderYAxis(chart, chart.YAxis, HorizontalAlign.Left, extents.yAxis[0], g, clientRect);
            if(chart.SecondaryYAxis.Visible){
                RenderYAxis(chart, chart.SecondaryYAxis, HorizontalAlign.Right, extents.yAxis[1], g, clientRect);
            }
			// Here the x-axis always sits along the bottom edge of the plot rectangle.
			RenderXAxis(chart, chart.XAxis, VerticalAlign.Bottom, extents.xAxis, g, clientRect);

			// Clipping keeps series and data labels inside the plot. It is set only after the axes
			// so that axis labels outside the plot are not cut off, and it is reset afterwards so
			// later drawing on g is unaffected.
			g.SetClip(clientRect);
			foreach(Series s in chart.Series)
			{
				s.Draw(g, clientRect);
			}
			// Data labels are drawn in a second pass, after every series, so no series painted
			// later can cover another series' labels.
			if(chart.ShowDataLabel){
				foreach(Series s in chart.Series){
					s.DrawLabels(g, clientRect);
				}
			}
			g.ResetClip();
		}

		/// <summary>
		/// Returns the pixel height needed below the plot: axis padding, the tallest x label plus
		/// label padding when labels are shown, the longer of the two tick lengths, and twice the
		/// axis line width. Labels are taken from the first series only. Example: tallest label 12,
		/// ticks 4 and 2, axis width 1 gives AxisPadding + 12 + LabelPadding + 4 + 2.
		/// </summary>
		private static int MeasureXAxis(ChartEngine chart, Axis axis, AxisExtents.Extents e, Graphics g)
		{
			int height = Globals.AxisPadding;
			if(axis.ShowLabels){
				Size maxLabelSize = new Size(0, 0);
				foreach(DataPoint d in chart.Series[0].Data){
					Label tmpLabel = new Label(chart.GetXLabel(axis, d));
					tmpLabel.Angle = axis.RotateLabels ? 90 : 0;
					maxLabelSize.Width = Math.Max(maxLabelSize.Width, tmpLabel.GetWidth(g));
					maxLabelSize.Height = Math.Max(maxLabelSize.Height, tmpLabel.GetHeight(g));
				}
				height += maxLabelSize.Height + Globals.LabelPadding;
			}
            
            height += Math.Max(axis.MajorTickLength, axis.MinorTickLength);
            height += axis.AxisWidth * 2;            
			return height;
		}

		/// <summary>
		/// Returns the pixel width a y-axis needs beside the plot. It measures the label text of
		/// every major tick value from e.Min up to e.Max in the axis font, then adds padding, the
		/// longer tick length and twice the axis line width. Because it walks the same values as
		/// RenderYAxis, the reserved width matches the widest label that is drawn.
		/// </summary>
		private static int MeasureYAxis(ChartEngine chart, Axis axis, AxisExtents.Extents e, Graphics g)
		{
			int width = Globals.AxisPadding;
			if(axis.ShowLabels){
				Size maxLabelSize = new Size(0, 0);
				// Example: Min 0, Max 100 and step 20 measure labels for 0, 20, 40, 60, 80 and
				// 100; the <= keeps the top value.
				for(double tmp = e.Min; tmp <= e.Max; tmp += e.MajorTickStep){
					Label tmpLabel = new Label(chart.GetYLabel(axis, tmp));
					tmpLabel.Font = axis.Font;
					maxLabelSize.Width = Math.Max(maxLabelSize.Width, tmpLabel.GetWidth(g));
					maxLabelSize.Height = Math.Max(maxLabelSize.Height, tmpLabel.GetHeight(g));
				}
				width += maxLabelSize.Width + Globals.LabelPadding;
			}

			width += Math.Max(axis.MajorTickLength, axis.MinorTickLength);
            width += axis.AxisWidth * 2;   
			return width;
		}

		/// <summary>
		/// Draws the x-axis at the chosen edge of the plot: optional minor and major ticks and
		/// vertical grid lines, then labels at category positions taken from the first series, then
		/// the axis line. Labels start one major tick length beyond the baseline, or at it when
		/// major ticks are hidden.
		/// </summary>
		private static void RenderXAxis(ChartEngine chart, Axis axis, VerticalAlign alignment, AxisExtents.Extents e, Graphics g, Rectangle rect)
		{
			int tickLength = (axis.ShowMajorTicks == true) ? axis.MajorTickLength : 0;
			
			int baseline;
			int labelY;
			VerticalAlign labelVerticalAlignment;
			HorizontalAlign labelHorizontalAlignment;
			switch(alignment){
				case VerticalAlign.Bottom:
					baseline = rect.Bottom;
					labelY = baseline + tickLength;
					// Rotated labels use middle vertical and right horizontal alignment at their
					// point; unrotated ones are centred horizontally and top-aligned.
					labelVerticalAlignment = (axis.RotateLabels == true) ? VerticalAlign.Middle : VerticalAlign.Top;
					labelHorizontalAlignment = (axis.RotateLabels == true) ? HorizontalAlign.Right : HorizontalAlign.Center;
					break;
				case VerticalAlign.Middle:
					baseline = rect.Bottom + (rect.Height / 2);
					labelY = baseline + tickLength;
					labelVerticalAlignment = (axis.RotateLabels == true) ? VerticalAlign.Middle : VerticalAlign.Top;
					labelHorizontalAlignment = (axis.RotateLabels == true) ? HorizontalAlign.Right : HorizontalAlign.Center;
					break;
				case VerticalAlign.Top:
					baseline = rect.Top;
					// For a top axis the labels sit above the baseline and are bottom-aligned.
					labelY = baseline - tickLength;
					labelVerticalAlignment = (axis.RotateLabels == true) ? VerticalAlign.Middle : VerticalAlign.Bottom;
					labelHorizontalAlignment = (axis.RotateLabels == true) ? HorizontalAlign.Right : HorizontalAlign.Center;
					break;
				default:
					baseline = rect.Bottom;
					labelY = baseline + tickLength;
					labelVerticalAlignment = (axis.RotateLabels == true) ? VerticalAlign.Middle : VerticalAlign.Top;
					labelHorizontalAlignment = (axis.RotateLabels == true) ? HorizontalAlign.Right : HorizontalAlign.Center;
					break;
			}
				
			// rect.Width is an int but e.Range is a double, so this is floating division. Each
			// value gets a slot of xPerValue pixels, and basePixel centres positions in their
			// slots. Example: width 400 and range 10 give 40 pixels per value, so with Min 0 the
			// value 3 lands at Left + 20 + 120.
			double xPerValue = rect.Width / e.Range;
			int basePixel = rect.Left + (int)(xPerValue / 2.0);

			// Draw minor ticks and/or minor lines
			if(axis.ShowMinorTicks || axis.ShowMinorLines){
				// Minor ticks are skipped when the step is not positive, which also keeps the loop
				// below from stepping by zero, and when the minor step is not finer than the major
				// step.
				if(e.MinorTickStep > 0){
					// Adjust for minor and major step comparison
					if(e.MinorTickStep < e.MajorTickStep){
						using(Pen minorTick = new Pen(axis.MinorTickColor)){
							using(Pen minorLine = new Pen(axis.MinorLineColor)){
								// Minor Ticks
								for(double value = e.Min; value < e.Max; value += e.MinorTickStep){
									int xPos = basePixel + (int)((value - e.Min) * xPerValue);
									// The Lines
									if(axis.ShowMinorLines)
										g.DrawLine(minorLine, xPos, rect.Top, xPos, rect.Bottom - axis.MinorTickLength);
									// The Ticks
									if(axis.ShowMinorTicks)				
										g.DrawLine(minorTick, xPos, baseline - axis.MinorTickLength, xPos, baseline + axis.MinorTickLength);
								}

							}
						}
					}
				}
			}

			// Draw major ticks and/or major lines
			if(axis.ShowMajorTicks || axis.ShowMajorLines || axis.ShowLabels){
				if(e.MajorTickStep > 0){
					using(Pen majorTick = new Pen(axis.MajorTickColor)){
						using(Pen majorLine = new Pen(axis.MajorLineColor)){
							// Uses < e.Max because, with automatic scaling, Max is the largest
							// point count, one past the last category index.
							for(double value = e.Min; value < e.Max; value += e.MajorTickStep){
								int xPos = basePixel + (int)((value - e.Min) * xPerValue);
								if(axis.ShowMajorLines){
									// Grid lines run from the top of the plot down to one major
									// tick length short of its bottom.
									g.DrawLine(majorLine, xPos, rect.Top, xPos, rect.Bottom - axis.MajorTickLength);
								}
								if(axis.ShowMajorTicks){
									// Ticks straddle the baseline, reaching MajorTickLength to
									// each side.
									g.DrawLine(majorTick, xPos, baseline - axis.MajorTickLength, xPos, baseline + axis.MajorTickLength);
								}
							}
						}
					}
				}
			}

			//
			// Rending X Axis Lables
			//
			if(axis.ShowLabels){
				// Make sure nothing gets clipped
                float xAxislabelWidth = chart.Padding;
				foreach(DataPoint d in chart.Series[0].Data){
					Label tmpLabel = new Label(d.Label);
					tmpLabel.Angle = axis.RotateLabels ? 90 : 0;
					xAxislabelWidth = Math.Max(xAxislabelWidth, (float)(tmpLabel.GetWidth(g) + Globals.LabelPadding));
				}
				
				// Move to next pixel stop adding e.MajorTickStep
				for(double value = e.Min; value < e.Max; value += e.MajorTickStep){
					// The value is truncated to a point index, and only values that index an
					// existing point of the first series get a label. Example: Min 0, step 2 and 7
					// points label points 0, 2, 4 and 6.
					int val = (int)value;
					if(val < chart.Series[0].Count){
						int xPos = basePixel + (int)((value - e.Min) * xPerValue);

						DataPoint dp = chart.Series[0].Data[val];
						// Label colour and font come from chart.XAxis rather than from the axis
						// argument.
						Label xLabel = new Label(chart.GetXLabel(axis, dp));
						xLabel.Position = new Point(xPos, labelY);
						xLabel.VerticalAlign = labelVerticalAlignment;
						xLabel.HorizontalAlign = labelHorizontalAlignment;
						xLabel.Color = chart.XAxis.LabelColor;
						xLabel.Angle = axis.RotateLabels ? 90 : 0;
						xLabel.Font = chart.XAxis.Font;
						
						xLabel.Draw(g);
					}
				}
			}

            // Draw the axis line.
            using (Pen axisPen = new Pen(axis.AxisColor, axis.AxisWidth)) {
                // Drawn after the ticks and grid lines, so the axis line is painted over them.
                g.DrawLine(axisPen, rect.Left, baseline, rect.Right, baseline);
            }
		}

		/// <summary>
		/// Draws a y-axis at the left, centre or right of the plot: minor ticks, then major ticks
		/// with value labels, then the axis line. Labels sit one tick length (the longer of major
		/// and minor) outside the baseline and are aligned toward it, so left-axis labels are
		/// right-aligned and right-axis labels left-aligned.
		/// </summary>
		private static void RenderYAxis(ChartEngine chart, Axis axis, HorizontalAlign alignment, AxisExtents.Extents e, Graphics g, Rectangle rect)
		{
			int tickLength = Math.Max(axis.MajorTickLength, axis.MinorTickLength);
			int baseline;
			int labelX;
			HorizontalAlign labelAlign;
			switch(alignment){
				case HorizontalAlign.Left:
					baseline = rect.Left;
					labelX = baseline - tickLength;
					labelAlign = HorizontalAlign.Right;
					break;
				case HorizontalAlign.Center:
					baseline = rect.Left + rect.Width / 2;
					labelX = baseline - tickLength;
					labelAlign = HorizontalAlign.Right;
					break;
				case HorizontalAlign.Right:
					baseline = rect.Right;
					labelX = baseline + tickLength;
					labelAlign = HorizontalAlign.Left;
					break;
				default:
					baseline = rect.Left;
					labelX = baseline - tickLength;
					labelAlign = HorizontalAlign.Right;
					break;
			}
			// Screen y grows downward, so values are measured up from rect.Bottom. Example: height
			// 200, Min 0 and Max 100 give 2 pixels per unit, so the value 25 lands at Bottom - 50.
			double yPerValue = rect.Height / e.Range;

			// Draw minor ticks
			if(axis.ShowMinorTicks && e.MinorTickStep > 0 && e.MinorTickStep < e.MajorTickStep){
				using(Pen tick = new Pen(axis.MinorTickColor)){
					using(Pen line = new Pen(axis.MinorLineColor)){
						for(double value = e.Min; value <= e.Max; value += e.MinorTickStep){
							int yPos = rect.Bottom - (int)((value - e.Min) * yPerValue);
							g.DrawLine(tick, baseline - axis.MinorTickLength, yPos, baseline + axis.MinorTickLength, yPos);
						}
					}
				}
			}

			// Draw major ticks
			if(axis.ShowMajorTicks || axis.ShowLabels){
				if(e.MajorTickStep > 0){
					using(Pen tick = new Pen(axis.MajorTickColor)){
						using(Pen line = new Pen(axis.MajorLineColor)){
							for(double value = e.Min; value <= e.Max; value += e.MajorTickStep){
								int yPos = rect.Bottom - (int)((value - e.Min) * yPerValue);
								// Tick
								if(axis.ShowMajorTicks){
									g.DrawLine(tick, baseline - axis.MajorTickLength, yPos, baseline + axis.MajorTickLength, yPos);
								}
								// Label
								if(axis.ShowLabels){
									// Each label is vertically centred on its tick's y position.
									Label yLabel = new Label(chart.GetYLabel(axis, value));
									yLabel.Position = new Point(labelX, yPos);
									yLabel.VerticalAlign = VerticalAlign.Middle;
									yLabel.HorizontalAlign = labelAlign;
									yLabel.Font = axis.Font;
									yLabel.Color = axis.LabelColor;
									yLabel.Draw(g);
								}
							}
						}
					}
				}
			}

            // Draw the axis line.
            using (Pen axisPen = new Pen(axis.AxisColor, axis.AxisWidth)) {
                g.DrawLine(axisPen, baseline, rect.Top, baseline, rect.Bottom);
            }
		}

		
		/// <summary>
		/// Draws only the horizontal grid lines for a y-axis, spanning the full plot width, at the
		/// same minor and major values RenderYAxis uses for ticks. It is called before RenderYAxis,
		/// so the ticks and labels appear over the lines.
		/// </summary>
		private static void RenderYAxisLines(ChartEngine chart, Axis axis, HorizontalAlign alignment, AxisExtents.Extents e, Graphics g, Rectangle rect)
		{
			int tickLength = Math.Max(axis.MajorTickLength, axis.MinorTickLength);
			int baseline;
			switch(alignment){
				case HorizontalAlign.Left:
					baseline = rect.Left;
					break;
				case HorizontalAlign.Center:
					baseline = rect.Left + rect.Width / 2;
					break;
				case HorizontalAlign.Right:
					baseline = rect.Right;
					break;
				default:
					baseline = rect.Left;
					break;
			}
			double yPerValue = rect.Height / e.Range;

			// Draw minor lines
			if(axis.ShowMinorLines && e.MinorTickStep > 0 && e.MinorTickStep < e.MajorTickStep){
				using(Pen tick = new Pen(axis.MinorTickColor)){
					using(Pen line = new Pen(axis.MinorLineColor)){
						for(double value = e.Min; value <= e.Max; value += e.MinorTickStep){
							int yPos = rect.Bottom - (int)((value - e.Min) * yPerValue);
							g.DrawLine(line, rect.Left, yPos, rect.Right, yPos);
						}
					}
				}
			}

			// Draw major lines
			if(axis.ShowMajorLines && e.MajorTickStep > 0){
				using(Pen tick = new Pen(axis.MajorTickColor)){
					using(Pen line = new Pen(axis.MajorLineColor)){
						for(double value = e.Min; value <= e.Max; value += e.MajorTickStep){
							int yPos = rect.Bottom - (int)((value - e.Min) * yPerValue);
							if(axis.ShowMajorLines){
								// Major lines are drawn after the minor lines, so they cover minor
								// lines at shared values.
								g.DrawLine(line, rect.Left, yPos, rect.Right, yPos);
							}
						}
					}
				}
			}
		}

		// 
		// AxisExtents
		//
		private class AxisExtents
		{
			/// <summary>
			/// Index 0 holds the extents for series in group 0 (left axis) and index 1 those for
			/// every other group (right axis); when no series uses another group, index 1 is a copy
			/// of index 0.
			/// </summary>
			public Extents[] yAxis;
			/// <summary>
			/// Category extents for the x-axis; its Min and Max count points rather than data
			/// values.
			/// </summary>
			public Extents xAxis;
			/// <summary>
			/// Computes all extents, then gives each series the range and major step of its own
			/// axis, so the series drawn afterwards scale to the same values as the axes.
			/// </summary>
			public AxisExtents(ChartEngine chart, Graphics g, Rectangle clientRect)
			{
				xAxis = CreateXAxisExtents(chart, g, clientRect);
				yAxis = CreateYAxisExtents(chart, g, clientRect);

				// At least one series must be in group 0, because the left axis is always drawn;
				// otherwise a localised InvalidOperationException is thrown.
				if(yAxis[0].NumSeries < 1)
					throw new InvalidOperationException(Globals.StringManager.GetString("noDataSeriesUseTheFirstAxisGroup",CultureInfo.CurrentUICulture));

				int range;
				foreach(Series s in chart.Series){
					range = ((int)s.Group == 0) ? 0 : 1;
					s.SetAutoAxisValues(yAxis[range].Min, yAxis[range].Max, yAxis[range].MajorTickStep);
				}
			}

			/// <summary>
			/// Builds x extents over point indices: the automatic Min is 0 and the automatic Max is
			/// the largest point count of any series. With an automatic step it picks a label step
			/// so the widest labels fit side by side, and a finer tick step from the minimum tick
			/// spacing. NumSeries is always 1 here.
			/// </summary>
			private static Extents CreateXAxisExtents(ChartEngine chart, Graphics g, Rectangle clientRect)
			{
				double min = (chart.XAxis.AutoScaleMin) ? 0 : chart.XAxis.Min;
				double max = (chart.XAxis.AutoScaleMax) ? chart.Series.MaxDataPointCount : chart.XAxis.Max;

				if(chart.XAxis.AutoScaleStep){
					Size maxLabelSize = new Size(0,0);
					int count = 0;
					foreach(DataPoint d in chart.Series[0].Data){
						String label = chart.GetXLabel(chart.XAxis, d);
						// Only points with non-empty x label text are measured, but the width is
						// taken from the point's own Label text.
						if(label != null && label.Length > 0){
							Label tmpLabel = new Label(d.Label); // Calculate the width using the point's label text
							tmpLabel.Angle = chart.XAxis.RotateLabels ? 90 : 0;
							tmpLabel.Font = chart.XAxis.Font;
							maxLabelSize.Width = Math.Max(maxLabelSize.Width, tmpLabel.GetWidth(g));
							maxLabelSize.Height = Math.Max(maxLabelSize.Height, tmpLabel.GetHeight(g));
							count++;
						}
					}

					int numBigLabelTicks = 0;
					// Counts how many of the widest labels, each with label padding, fit across
					// the width; when no label was measured, the minimum major tick spacing is
					// used instead. Example: width 400 and a label width plus padding of 50 give
					// 8.
					if(count > 0 && maxLabelSize.Width > 0){
						numBigLabelTicks = (int)Math.Floor(Convert.ToDouble(clientRect.Width) / (maxLabelSize.Width + Globals.LabelPadding)); // Add a label padding for aesthetics
					}else{
						numBigLabelTicks = (int)Math.Floor(Convert.ToDouble(clientRect.Width) / Globals.MinMajorXTickSpacing);
					}
					
					// This is what we must display
					numBigLabelTicks = Math.Min(numBigLabelTicks, chart.Series.MaxDataPointCount);
					// Example continued: with 20 points, 8 labels fitting and range 20,
					// CalculateBestStep tries 1, 2 and then 5; 20 / 5 = 4 is within 8, so labels
					// go every 5 points.
					double bigLabelTickStep = CalculateBestStep(numBigLabelTicks, max - min);

					// This is what we wish to display ideally
					int idealNumTicks = (int)Math.Floor(Convert.ToDouble(clientRect.Width) / Globals.MinMajorXTickSpacing);
					idealNumTicks = Math.Min(idealNumTicks, chart.Series.MaxDataPointCount);
					double majorTickStep = CalculateBestStep(idealNumTicks, max - min);

					// The tick step is held to at most a tenth of the label step. The label step
					// is returned as MajorTickStep and this finer step as MinorTickStep.
					majorTickStep = Math.Min(majorTickStep, bigLabelTickStep/10.0); // Make sure the ideal scale is atleast 10 times smallar than the max label step size
					
					return new Extents(min, max, 1, bigLabelTickStep, majorTickStep);
				}else{
					return new Extents(min, max, 1, chart.XAxis.MajorTickStep, chart.XAxis.MinorTickStep);
				}
			}

			/// <summary>
			/// Builds the left and right y extents. Series are pooled by group (0 left, anything
			/// else right), using the min and max that each series' renderer reports. Fixed axis
			/// Min or Max settings then replace the pooled values, and each step is either chosen
			/// automatically or taken from the axis settings.
			/// </summary>
			private static Extents[] CreateYAxisExtents(ChartEngine chart, Graphics g, Rectangle clientRect)
			{
				Extents[] result = new Extents[Series.MaxGroups];

				double[] totalMin = new double[Series.MaxGroups];
				double[] totalMax = new double[Series.MaxGroups];
				int[] numSeries = new int[Series.MaxGroups];

				int axisGroup;
				double min;
				double max;
				double total;
				foreach(Series s in chart.Series){
					axisGroup = ((int)s.Group == 0) ? 0 : 1;
					s.ChartRenderer.GetMinMaxTotal(out min, out max, out total);
					// The first series in a group seeds the totals; since the arrays start at 0, a
					// plain Min/Max would pull 0 into every range.
					if(numSeries[axisGroup] == 0){
						totalMin[axisGroup] = min;
						totalMax[axisGroup] = max;
					}else{
						totalMin[axisGroup] = Math.Min(totalMin[axisGroup], min);
						totalMax[axisGroup] = Math.Max(totalMax[axisGroup], max);
					}
					numSeries[axisGroup]++;
				}

				// Prepare left axis
				totalMin[0] = chart.YAxis.AutoScaleMin ? totalMin[0] : chart.YAxis.Min;
				totalMax[0] = chart.YAxis.AutoScaleMax ? totalMax[0] : chart.YAxis.Max;

				// Prepare right axis
				totalMin[1] = chart.SecondaryYAxis.AutoScaleMin ? totalMin[1] : chart.SecondaryYAxis.Min;
				totalMax[1] = chart.SecondaryYAxis.AutoScaleMax ? totalMax[1] : chart.SecondaryYAxis.Max;
				
				// Primary axis
				if(chart.YAxis.AutoScaleStep){
					// The tick count is limited by how many rows of label text fit vertically, one
					// font height plus chart padding per row, capped at Globals.MaxYTicks.
					float fontHeight = chart.YAxis.Font.GetHeight(g) + chart.Padding;

					// Got to graph from totalMin[0] to totalMax[0]
					int idealNumTicks = (int)Math.Min((double)(clientRect.Height / fontHeight), Globals.MaxYTicks);
					// A flat range is widened by one because CalculateBestStep takes Math.Log10 of
					// the range, which is negative infinity at zero.
					if(Math.Abs(totalMax[0] - totalMin[0]) <= double.Epsilon){
						totalMax[0] ++;
					}
					
					// Example: data from 3 to 97, height 300 and 15-pixel rows give 20 ticks (if
					// MaxYTicks allows). Range 94 picks step 5, since 94 / 5 = 18 is within 20,
					// and snapping makes the axis run from 0 to 100.
					double idealMajorTickStep = CalculateBestStep(idealNumTicks, totalMax[0] - totalMin[0]);
					
					// Only automatic ends are snapped outward to whole steps; a fixed Min or Max
					// is kept as set.
					if(chart.YAxis.AutoScaleMin)
						totalMin[0] = Math.Floor(totalMin[0] / idealMajorTickStep) * idealMajorTickStep;
					if(chart.YAxis.AutoScaleMax)
						totalMax[0] = Math.Ceiling(totalMax[0] / idealMajorTickStep) * idealMajorTickStep;

					int approxNumMajorTicks = (int)Math.Floor(Math.Abs(totalMax[0] - totalMin[0]) / idealMajorTickStep);

					// Pixels per major step, divided by the minimum minor spacing, bound the minor
					// tick count; clientRect.Height / approxNumMajorTicks is integer division.
					// Example: 300 / 20 gives 15 pixels per major step.
					int idealNumMinorTicks = (int)Math.Floor(Convert.ToDouble(clientRect.Height / approxNumMajorTicks) / Globals.MinMinorYTickSpacing);
					// The minor step must divide the major step evenly, as CalculateBestMinorStep
					// requires.
					double minorTickStep = CalculateBestMinorStep(idealNumMinorTicks, idealMajorTickStep);
					result[0] = new Extents(totalMin[0], totalMax[0], numSeries[0], idealMajorTickStep, minorTickStep);
				}else{
					result[0] = new Extents(totalMin[0], totalMax[0], numSeries[0], chart.YAxis.MajorTickStep, chart.YAxis.MinorTickStep);
				}
					
				// Secondary axis
				if(numSeries[1] > 0){
					if(chart.SecondaryYAxis.AutoScaleStep && Math.Abs(totalMax[1] - totalMin[1]) <= double.Epsilon){
						totalMax[1] ++;
					}
					// Got to graph from totalMin[1] to totalMax[1]
					if(chart.YAxis.AutoScaleStep && chart.SecondaryYAxis.AutoScaleStep){//align major ticks on both axes
						int numSteps = 0;
						double idealMajorTickStep = 0;
						while(true){
							// Each pass asks for a step giving the primary tick count over the
							// current secondary range, snaps the ends outward, and compares the
							// tick counts.
							idealMajorTickStep = CalculateBestStep(result[0].MajorTickCount, totalMax[1] - totalMin[1]);
							double majorMin = Math.Floor(totalMin[1] / idealMajorTickStep) * idealMajorTickStep;
							double majorMax = Math.Ceiling(totalMax[1] / idealMajorTickStep) * idealMajorTickStep;
							
							result[1] = new Extents(majorMin, majorMax, numSeries[1], idealMajorTickStep, chart.YAxis.MinorTickStep);
							if(result[0].MajorTickCount == result[1].MajorTickCount){
								break;//found it
							}

							// The offset is a tenth of the current secondary step, signed by which
							// axis has more ticks. With a negative minimum, both ends move by it,
							// widening the range when the secondary has fewer ticks and narrowing
							// it when it has more; otherwise only the maximum grows, by twice the
							// offset's size.
							double delta = result[0].MajorTickCount - result[1].MajorTickCount;
							int deltaSign = Math.Sign(delta);
							double offset = deltaSign * (result[1].MajorTickStep / 10);//10 is arbitrary, a smaller number makes this converge slower
							if(totalMin[1] < 0){
								totalMin[1] -= offset;
								totalMax[1] += offset;
							}else{
								totalMax[1] += Math.Abs(offset * 2);
							}
							numSteps++;
							// After 100 unmatched passes an InvalidOperationException is thrown
							// instead of looping further.
							if(numSteps > 100){
								throw new InvalidOperationException("Infinite loop detected in range matching loop\n");
							}
						}
						//still need final adjusting of major min/max to include totalMin/totalMax
						totalMin[1] = Math.Floor(totalMin[1] / idealMajorTickStep) * idealMajorTickStep;
						totalMax[1] = Math.Ceiling(totalMax[1] / idealMajorTickStep) * idealMajorTickStep;
						result[1] = new Extents(totalMin[1], totalMax[1], numSeries[1], idealMajorTickStep, idealMajorTickStep / 2);
					}else if(chart.SecondaryYAxis.AutoScaleStep){
						// Only the secondary step is automatic: it is scaled like the primary and
						// sized with the primary axis font, but keeps its own minor step setting.
						float fontHeight = chart.YAxis.Font.GetHeight(g) + chart.Padding;

						// Got to graph from totalMin[1] to totalMax[1]
						int idealNumTicks = (int)Math.Min((double)(clientRect.Height / fontHeight), Globals.MaxYTicks);
						double idealMajorTickStep = CalculateBestStep(idealNumTicks, totalMax[1] - totalMin[1]);
					
						if(chart.SecondaryYAxis.AutoScaleMin)
							totalMin[1] = Math.Floor(totalMin[1] / idealMajorTickStep) * idealMajorTickStep;
						if(chart.SecondaryYAxis.AutoScaleMax)
							totalMax[1] = Math.Ceiling(totalMax[1] / idealMajorTickStep) * idealMajorTickStep;

						result[1] = new Extents(totalMin[1], totalMax[1], numSeries[1], idealMajorTickStep, chart.SecondaryYAxis.MinorTickStep);
					}else{
						result[1] = new Extents(totalMin[1], totalMax[1], numSeries[1], chart.SecondaryYAxis.MajorTickStep, chart.SecondaryYAxis.MinorTickStep);
					}
				}else{
					//Otherwise we just use the same axis, this is extents from the first axis..
					result[1] = (Extents)result[0].Clone();
				}

				return result;
			}

			/// <summary>
			/// Scales the candidates to the power of ten of the range and returns the first
			/// (smallest) one whose count of whole steps in the range is at most maxTicks; if none
			/// qualifies, it returns ten times that power. Example: range 0.8 and maxTicks 5 give
			/// power 0.1; 0.8 / 0.1 = 8 is too many, but 0.8 / 0.2 = 4 fits, so 0.2.
			/// </summary>
			private static double CalculateBestStep(int maxTicks, double Range)
			{
				double[] values = new double[] {0.01, 0.02, 0.05, 0.10, 0.20, 0.50, 1.0, 2.0, 5.0, 10.0};
				int mult10 = (int)Math.Floor(Math.Log10(Math.Abs(Range)));

				double best = values[values.Length - 1] * Math.Pow(10.0, mult10);
				foreach(double v in values){
					double newBest = v * Math.Pow(10.0, mult10);
					int numSeperators = (int)Math.Floor(Math.Abs(Range) / newBest);
					if(numSeperators <= maxTicks){
						best = newBest;
						break;
					}
				}

				return best;
			}

			/// <summary>
			/// Chooses a minor step for a major step passed as Range. It works like
			/// CalculateBestStep, but a candidate must also divide the range exactly, so minor
			/// ticks land on every major tick. Example: major step 20 and maxTicks 5: candidates 1,
			/// 2 and 2.5 give 20, 10 and 8 steps, which is too many; 5 gives 4 and divides 20, so
			/// 5.
			/// </summary>
			private static double CalculateBestMinorStep(int maxTicks, double Range)
			{
				double[] values = new double[] {0.10, 0.20, 0.25, 0.50, 1.00, 2.00, 2.50, 5.00, 10.0};

				int mult10 = (int)Math.Floor(Math.Log10(Math.Abs(Range)));

				double best = values[values.Length - 1] * Math.Pow(10.0, mult10); 
				foreach(double v in values){
					double newBest = v * Math.Pow(10.0, mult10);
					int numSeperators = (int)Math.Floor(Math.Abs(Range) / newBest);
					// Exact floating equality, so steps that divide the range only approximately
					// are rejected.
					if(Range / newBest == (Math.Floor(Range / newBest)) && numSeperators <= maxTicks){
						best = newBest;
						break;
					}
				}
				
				return best;
			}

			/// <summary>
			/// Immutable range and step values for one axis; Clone returns a new instance with the
			/// same five values.
			/// </summary>
			public class Extents : ICloneable
			{
				private double _min;
				private double _max;
				private double _minorTickStep;
				private double _majorTickStep;
				private int _numSeries;
				
				public Extents(double min, double max, int numSeries, double majorTickStep, double minorTickStep)
				{
					_min = min;
					_max = max;
					_numSeries = numSeries;
					_majorTickStep = majorTickStep;
					_minorTickStep = minorTickStep;
				}
				
				public object Clone()
				{
					return new Extents(_min, _max, _numSeries, _majorTickStep, _minorTickStep);
				}
				
				public double Min
				{
					get
					{
						return _min;
					}
				}

				public double Max
				{
					get
					{
						return _max;
					}
				}

				public double MinorTickStep
				{
					get
					{
						return _minorTickStep;
					}
				}
				
				public double MajorTickStep
				{
					get
					{
						return _majorTickStep;
					}
				}

				public double NumSeries
				{
					get
					{
						return _numSeries;
					}
				}

				/// <summary>
				/// Whole major steps between Min and Max, rounded down; used to match tick counts
				/// between the two y-axes. Example: 0 to 100 with step 5 gives 20.
				/// </summary>
				public int MajorTickCount
				{
					get
					{
						return (int)Math.Floor((_max - _min) / _majorTickStep);
					}
				}

				/// <summary>
				/// Used as the divisor for pixels per value in the render methods.
				/// </summary>
				public double Range
				{
					get
					{
						return (Max - Min);
					}
				}
			}
		}
	}
}
