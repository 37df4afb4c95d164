/*
 * Holds the legend settings and draws a box of colour swatches with labels. Items come from the
 * chart's series: a pie chart gives one item per data point index, and any other chart gives one
 * item per series. Measure chooses the legend rectangle from Position and reports whether the
 * canvas should shrink to make room. Draw then fills that rectangle and lays the items out in
 * columns. A theme XML node can set the position and the style, and assigning CustomRectangle
 * switches to custom placement.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Xml;

namespace JalriVia
{
	/// <summary>
	/// Represents the Chart's legend.
	/// </summary>
	[TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public class Legend
	{
		#region Private decl.

		bool _visible;
		Position _position;
		Style _fill;
		Rectangle _customRect;
		ChartEngine _chart;

		#endregion

		public Legend(ChartEngine chart)
		{
			_chart = chart;
			// The legend's own style is built from the chart's canvas style, so CanvasStyle must
			// already exist when the engine creates the legend.
			_fill = new Style(_chart.CanvasStyle);
			_customRect = Rectangle.Empty;
			Visible = Globals.ShowLegendByDefault;
			Position = Position.Bottom;
		}

		internal void ApplyThemeFromXmlNode(XmlNode node)
		{
			if(node == null)
				return;

			foreach(XmlNode c in node.ChildNodes)
			{
				try
				{
					// Element names are matched case-insensitively and unknown ones are ignored.
					// The position text is also parsed case-insensitively. Any failure is rethrown
					// as an XmlException that names the element and its text.
					switch(c.Name.ToLower())
					{
						case "position":
							Position = (Position)Enum.Parse(typeof(Position), c.InnerText, true);
							break;
						case "style":
							_fill.ApplyThemeFromXmlNode(c);
							break;
					}
				}
				catch(Exception e)
				{
					throw new XmlException("Could not process element '" + c.Name + "' value '" + c.InnerText + "'", e);
				}
			}
		}

		/// <summary>
		/// When solid is set, Draw fills the swatch with the style's LineColor instead of the
		/// style's brush.
		/// </summary>
		struct LabelStylePair
		{
			public string label;
			public Style style;
			public bool solid;
		}

		private LabelStylePair[] GetLegendItems()
		{
			ArrayList list = new ArrayList();
			// The check reads Series[0], so at least one series must exist. For a pie, each index
			// takes its label and style from the first series long enough to have it: if series A
			// has 2 points and B has 3, indices 0 and 1 come from A and index 2 comes from B.
			if(_chart.Series[0].Type == ChartType.Pie)
			{
				LabelStylePair pair = new LabelStylePair();
				for(int i = 0; i < _chart.Series.MaxDataPointCount; i++)
				{
					foreach(Series s in _chart.Series)
					{
						if(i < s.Data.Count)
						{
							DataPoint pie = s.Data[i];
							pair.label = pie.Label;
							pair.style = pie.Style;
							pair.solid = false;
							// LabelStylePair is a struct, so Add boxes a copy and reusing one pair
							// across the loop is harmless.
							list.Add(pair);
							break;
						}
					}
				}
			}
			else
			{
				foreach(Series series in _chart.Series)
				{
					LabelStylePair pair = new LabelStylePair();
					pair.label = series.Name;
					pair.style = series.Style;
					pair.solid = series.ChartRenderer.RenderLegendAsSolidBrush;
					list.Add(pair);
				}
			}

			LabelStylePair[] legendItems = new LabelStylePair[list.Count];
			list.CopyTo(legendItems);
			return legendItems;
		}

		public void Draw(Graphics g, Rectangle legendRect)
		{
			// First, get the graphic items.
			LabelStylePair[] legendItems = GetLegendItems();

			// Compute width of each column
			int columnWidth = 0;
			foreach(LabelStylePair pair in legendItems)
			{
				Label label = new Label(pair.label);
				label.Font = _fill.Font;
				// A column fits the widest label plus the swatch, the gap after it and padding on
				// both sides.
				columnWidth = Math.Max(columnWidth, label.GetWidth(g) + Globals.LegendBoxSize + Globals.LegendBoxPadding + _chart.Padding*2);
			}

			// Determine number of columns and rows needed
			int columns;
			switch(_position)
			{
				case Position.Top:
				case Position.Bottom:
				case Position.Custom:
					// The guards keep at least one column and avoid dividing by zero when there
					// are no items. For example, width 500 and columnWidth 120 give 4 columns.
					// Side positions always use one column.
					columns = Math.Max(1, (legendRect.Width / Math.Max(1, columnWidth)) );
					break;
				default:
					columns = 1;
					break;
			}

			// For Custom, the rectangle is re-fitted so its height follows the item rows while it
			// keeps the given top, left and width.
			if(_position == Position.Custom)
				legendRect = AdjustRectToFit(g, legendRect, legendItems);

			// Draw the background
			_fill.DrawRect(g, legendRect);

			// We assume all items have the same height!
			int x, y = legendRect.Top + _chart.Padding;
			int column = 0, height;
			int halfway;
			foreach(LabelStylePair pair in legendItems)
			{
				// Columns are equal shares of the legend width rather than columnWidth, so the
				// items spread across the whole box.
				x = column * (legendRect.Width / columns);
				Label label = new Label(pair.label);
				label.Font = _fill.Font;
				label.Color = _fill.FontColor;
				height = label.GetHeight(g);
				halfway = y + height/2;
				Rectangle rect = new Rectangle(legendRect.Left + x + _chart.Padding, halfway - Globals.LegendBoxSize/2, Globals.LegendBoxSize, Globals.LegendBoxSize);
				if(pair.solid)
				{
					Color solidColor = pair.style.LineColor;
					using(Brush brush = new SolidBrush(solidColor))
					{
						g.FillRectangle(brush, rect);
					}					
				}
				else
				{
					using(Brush brush = pair.style.CreateBrush(g, rect))
					{
						g.FillRectangle(brush, rect);
					}					
				}
				
				using(Pen pen = new Pen(pair.style.LineColor, 1))
				{
					// The border is one pixel smaller so it stays inside the filled swatch.
					g.DrawRectangle(pen, rect.Left, rect.Top, rect.Width-1, rect.Height-1);
				}

				label.Position = new Point( legendRect.Left + x + Globals.LegendBoxSize + _chart.Padding + Globals.LegendBoxPadding, halfway );
				label.VerticalAlign = VerticalAlign.Middle;
				label.HorizontalAlign = HorizontalAlign.Left;
				label.Draw(g);

				column++;
				// After the last column, drawing wraps to a new row one label height lower.
				if(column >= columns)
				{
					column = 0;
					y += height;
				}
			}			
			
		}

		public Rectangle Measure(Graphics g, Rectangle client, out bool shrinkCanvas)
		{
			// Corner and custom legends sit over the canvas, so they leave it full size. The other
			// positions take space from it.
			switch(_position)
			{
				case Position.TopLeft:
				case Position.TopRight:
				case Position.BottomLeft:
				case Position.BottomRight:
				case Position.Custom:
					shrinkCanvas = false;
					break;
				default:
					shrinkCanvas = true;
					break;
			}

			if(_position == Position.Custom)
				return _customRect;

			LabelStylePair[] items = GetLegendItems();
			return AdjustRectToFit(g, client, items);
		}

		private Rectangle AdjustRectToFit(Graphics g, Rectangle client, LabelStylePair[] legendItems)
		{
			// Compute width of each column
			int columnWidth = 0;
			// This padded sum of label heights is used only by the corner cases. Top and bottom
			// legends use rows times the font height.
			int height = _chart.Padding * 2;
			foreach(LabelStylePair pair in legendItems)
			{
				Label label = new Label(pair.label);
				label.Font = _fill.Font;
				columnWidth = Math.Max(columnWidth, label.GetWidth(g) + Globals.LegendBoxSize + Globals.LegendBoxPadding + _chart.Padding * 2);
				height += label.GetHeight(g);
			}

			switch(_position)
			{
				case Position.Left:
					return Rectangle.FromLTRB(
						client.Left, client.Top, 
						client.Left + columnWidth, client.Bottom);
				case Position.Right:
					return Rectangle.FromLTRB(
						client.Right - columnWidth, client.Top,
						client.Right, client.Bottom);
				case Position.TopLeft:
					{
						Rectangle topLeft = Rectangle.FromLTRB(
							client.Left, client.Top,
							client.Left + columnWidth, client.Top + height);
						// Corner rectangles are moved inward by the padding on both axes.
						topLeft.Offset(_chart.Padding, _chart.Padding);
						return topLeft;
					}
				case Position.TopRight:
					{
						Rectangle topRight = Rectangle.FromLTRB(
							client.Right - columnWidth, client.Top,
							client.Right, client.Top + height);
						topRight.Offset(-_chart.Padding, _chart.Padding);
						return topRight;
					}
				case Position.BottomLeft:
					{
						Rectangle bottomLeft = Rectangle.FromLTRB(
							client.Left, client.Bottom - height,
							client.Left + columnWidth, client.Bottom);
						bottomLeft.Offset(_chart.Padding, -_chart.Padding);
						return bottomLeft;
					}
				case Position.BottomRight:
					{
						Rectangle bottomRight = Rectangle.FromLTRB(
							client.Right - columnWidth, client.Bottom - height,
							client.Right, client.Bottom);
						bottomRight.Offset(-_chart.Padding, -_chart.Padding);
						return bottomRight;
					}
				case Position.Custom:
				case Position.Top:
				default:
				{
						int columns = Math.Max(1, (client.Width / Math.Max(1, columnWidth)) );
						// The row count rounds up: 5 items in 2 columns need 3 rows. Bottom and
						// any other value fall through here and are anchored at the client bottom.
						int legendHeight = ( (legendItems.Length + columns - 1) / columns) * _fill.Font.Height
							+ _chart.Padding * 2; // top & bottom
						if(_position == Position.Top || _position == Position.Custom)
							return Rectangle.FromLTRB(
								client.Left, client.Top,
								client.Right, client.Top + legendHeight);
						else
							return Rectangle.FromLTRB(
								client.Left, client.Bottom - legendHeight,
								client.Right, client.Bottom);
				}
			}
		}

		#region Properties

		/// <summary>The visibility of the legend.</summary>
		public bool Visible
		{
			get { return _visible; }
			set { _visible = value; }
		}

		/// <summary>The rendering style of the legend.</summary>
		public Style Style
		{
			get { return _fill; }
		}

		/// <summary>The position of the legend.</summary>
		public Position Position
		{
			get { return _position; }
			set { _position = value; }
		}

		/// <summary>
		/// The area to use for legend placement, if Position == Custom
		/// </summary>
		public Rectangle CustomRectangle
		{
			get { return _customRect; }
			set
			{
				// Setting this rectangle also switches Position to Custom, and Measure then
				// returns the rectangle as it is.
				_customRect = value;
				Position = Position.Custom;
			}
		}

		#endregion
	}
}
