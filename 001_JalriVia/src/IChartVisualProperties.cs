using System.Drawing;
using System.IO;

namespace JalriVia
{
	/// <summary>
	/// This interface contains the visual properties of the Chart.  It allows their methods and
	/// properties to be exposed recursively on chart children.
	/// </summary>
	public interface IChartVisualProperties
	{
		string LabelColumnName { get; set; }
		Style CanvasStyle { get; }
		Style AxisStyle { get; }
		Style ChartStyle { get; }
		Style DataLabelStyle { get; }			// style for data labels

		Axis XAxis { get; }
		Axis YAxis { get; }
		Axis SecondaryYAxis { get; }

		Legend Legend { get; }					// properties for the legend
		Header Header { get; }					// properties for header text
		/// <summary>
		/// An empty rectangle means the canvas gets the space left after padding, header and
		/// legend.
		/// </summary>
		Rectangle CustomRectangle { get; set; }	// for a custom location, and size, of canvas

		int Padding { get; set; }				// the padding between the chart area and the canvas
		float BarWidth { get; set; }			// Set between 0 and 1

		VerticalAlign DataLabelAlignment { get; set; }	// for placing labels in - for column/bar charts
		string DataLabelFormat { get; set; }	// for the data labels

		bool DataPointsUseSeriesColors { get; set; }	// Whether the data label colors should reflect the series - or be gradients etc.
		Shadow Shadow { get; }
		/// <summary>
		/// Custom cannot be assigned directly. SetCustomColorPalette sets it and replaces the
		/// series styles.
		/// </summary>
		ColorPalette ColorPalette { get; set; }
		void SetCustomColorPalette(Color[] colors);	// the color sequence to be used for chart series when ColorPalette.Custom
		void SetCustomColorPalette(Color[] lineColors, Color[] fillColors);


		Theme Theme  { get; set; }				// applies theme XML file

		/// <summary>
		/// Elements are applied onto the existing styles. A bad element throws XmlException and
		/// leaves earlier ones applied.
		/// </summary>
		void ApplyCustomTheme(string xml);
		void ApplyCustomTheme(Stream xmlStream);
	}
}
