using System;
using System.Resources;
using System.Drawing;
using System.Reflection;

namespace JalriVia
{
	/// <summary>
	/// A global constants class.
	/// </summary>
	internal class Globals
	{
		/// <summary>
		/// Constant for default padding for charts.
		/// </summary>
		public const int DefaultPadding = 10;

		/// <summary>
		/// Constant for default bar width of bar charts.
		/// </summary>
		public const float DefaultBarWidth = 0.8f;

		/// <summary>
		/// Constant for default padding for labels.
		/// </summary>
		public const int LabelPadding = 4;

		/// <summary>
		/// Constant for default padding for axis.
		/// </summary>
		public const int AxisPadding = 4;

		/// <summary>
		/// Constant for x axis major tick spacing
		/// Major ticks are labelled
		/// </summary>
		public const int MinMajorXTickSpacing = 6;

		/// <summary>
		/// Constant for y axis minor tick spacing
		/// </summary>
		public const int MinMinorYTickSpacing = 6;

		/// <summary>
		/// Constant for maximum number of y axis ticks
		/// </summary>
		public const int MaxYTicks = 11;

		/// <summary>
		/// Constant for size of the legend box.
		/// </summary>
		public const int LegendBoxSize = 10;

		/// <summary>
		/// Constant for the padding of the legend box.
		/// </summary>
		public const int LegendBoxPadding = 2;

		/// <summary>
		/// Constant for the speratation distance between the data label and the end of a bar chart.
		/// </summary>
		public const int DataLabelSpacing = 3;

		/// <summary>
		/// Constant for the padding of the data label if placed in the bar.
		/// </summary>
		public const int DataLabelPadding = 1;

		/// <summary>
		/// Constant for whether or not to show the legend by default.
		/// </summary>
		public const bool ShowLegendByDefault = false;

		/// <summary>
		/// Constant for the default line width of a series.
		/// </summary>
		public const float DefaultSeriesLineWidth = 2;

		/// <summary>
		/// Constant for the default shadow color
		/// </summary>
		public static readonly Color DefaultShadowColor = Color.DarkGray;

		/// <summary>
		/// Constant for the default shadow offset in pixels
		/// </summary>
		public const int DefaultShadowOffset = 4;

		/// <summary>
		/// Constant for whether to show the shadow by default.
		/// </summary>
		public const bool ShowShadowByDefault = false;

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <remarks>Constructor marked private to prevent external instantiation.</remarks>
		private Globals()
		{
		}

		/// <summary>
		/// String manager object.
		/// </summary>
		private static ResourceManager stringManager = new ResourceManager("jalriVia.resources", Assembly.GetExecutingAssembly());
	    
		/// <summary>
		/// A static method which returns String Resource Manager.
		/// </summary>
		public static ResourceManager StringManager
		{
			get
			{
				return stringManager;
			}
		}

		/// <summary>
		/// Indexed as [palette, slot, byte]. The palette index is the ColorPalette value cast to
		/// int, so only values 0 to 3 are in range; others throw IndexOutOfRangeException. Every
		/// palette has 12 slots of six bytes: bytes 0-2 are one RGB colour and bytes 3-5 a second.
		/// A new palette must add a block of the same shape because the array is rectangular.
		/// </summary>
		private static byte[,,] _rawColorValues = 
		{		{{255,   0,   0,	128,   0,   0},
			 {48,  176,   48,	0,    128,   0},
			 {0,     0,  255,	0,    0,   128},
			 {255, 255,   0,	160,  160,   0},
			 {255,   0,  255,	128,    0, 128},
			 {0,   255,  255,		0,  160, 160},
			 {255, 140,   0,	233,  150, 122},
			 {102, 255, 102,	72,   163,  54},
			 {184, 134,  11,	139,    0,   0},
			 {0,   191, 255,	51,  102, 255},
			 {220, 220, 220,	169, 169, 169},
			 {153,  50, 204,	144,  32, 153}},

			   {{247,217,175,		 227,191,140},
				{247,232,175,		 227,208,140},
				{247,245,175,		 227,224,140},
				{241,181, 95,		 227,156, 53},
				{241,209, 95,		 199,161, 25},
				{241,236, 95,		 227,222, 53},
				{248,162, 35,		 227,124,  0},
				{234,188, 21,		 227,172,  0},
				{234,243, 49,		 213,207,  0},
				{154, 97, 14,		 126, 58,  0},
				{154,124, 14,		 140,104,  0},
				{154,151, 14,		 140,136,  0}},

			   {{255,255,255, 204,204,204},
				{238,238,238, 187,187,187},
				{221,221,221, 170,170,170},
				{204,204,204, 153,153,153},
				{187,187,187, 136,136,136},
				{170,170,170, 119,119,119},
				{153,153,153, 102,102,102},
				{136,136,136,  68, 68, 68},
				{119,119,119,  51, 51, 51},
				{102,102,102,  51, 51, 51},
				{ 68, 68, 68,  34, 34, 34},
				{ 34, 34, 34,   0,  0,  0}},

               {{255,204,102,  227,176,74},
                {255,228,196,  227,200,168},
                {230,217,188,  208,187,147},
                {230,235,215,  216,221,201},
                {194,221,152,  180,207,138},
                {153,204,204,  139,190,176},
                {051,153,153,  037,125,125},
                {102,153,204,  074,125,176},
                {204,153,204,  176,125,176},
                {204,102,204,  176, 74,176},
                {153,051,204,  125, 23,176},
                {000,153,255,  000,111,213}}};
		        




		/// <summary>
		/// A static method which returns default series styles
		/// </summary>
		public static Style[] GetDefaultStyles(ColorPalette pal)
		{
			// One style per slot, so every palette yields 12 styles.
			Style[] ret = new Style[_rawColorValues.GetLength(1)];

			for(int c = 0; c < _rawColorValues.GetLength(1); c++)
			{
				// The colour from bytes 0-2 is passed in two argument positions, and the colour
				// from bytes 3-5 in the last.
				ret[c] = new Style(null,
					Color.FromArgb(_rawColorValues[(int)pal,c,0], _rawColorValues[(int)pal,c,1], _rawColorValues[(int)pal,c,2]),
					DefaultSeriesLineWidth,
					Color.FromArgb(_rawColorValues[(int)pal,c,0], _rawColorValues[(int)pal,c,1], _rawColorValues[(int)pal,c,2]),
					Color.FromArgb(_rawColorValues[(int)pal,c,3], _rawColorValues[(int)pal,c,4], _rawColorValues[(int)pal,c,5]));
			}

			return ret;
		}

		/// <summary>
		/// A static method which returns the quadrant (up, right, down, left) of chart that contains the most free space (whitespace)
		/// </summary>
		public static Rectangle GetRemainingRect(ChartEngine chart, Rectangle client, Rectangle sub)
		{
			// Free space on each side of sub, in the order top, bottom, left, right.
			int[] deltas = new int[4];

			deltas[0] = sub.Top - client.Top;
			deltas[1] = client.Bottom - sub.Bottom;
			deltas[2] = sub.Left - client.Left;
			deltas[3] = client.Right - sub.Right;

			int maxIndex = 0;
			for(int c=1; c < deltas.Length; c++)
			{
				// Strict comparison sends ties to the earlier side, so top wins over an equal
				// bottom, left or right.
				if(deltas[c] > deltas[maxIndex])
				{
					maxIndex = c;
				}
			}

			// The returned strip leaves chart.Padding between itself and sub. For example, with
			// client 0-100 by 0-100 and sub spanning 10-60 across and 5-95 down, the deltas are 5,
			// 5, 10, 40. Right wins, giving a strip from 60 + Padding to 100.
			switch(maxIndex)
			{
				case 0:
					return Rectangle.FromLTRB(client.Left, client.Top, client.Right, sub.Top - chart.Padding);
				case 1:
					return Rectangle.FromLTRB(client.Left, sub.Bottom + chart.Padding, client.Right, client.Bottom);
				case 2:
					return Rectangle.FromLTRB(client.Left, client.Top, sub.Left - chart.Padding, client.Bottom);
				case 3:
					return Rectangle.FromLTRB(sub.Right + chart.Padding, client.Top, client.Right, client.Bottom);
			}

			// Not reached, since maxIndex is always 0 to 3; it gives every path a return value.
			return client;
		}


	} // end of Globals class


} // end of namespace JalriVia
