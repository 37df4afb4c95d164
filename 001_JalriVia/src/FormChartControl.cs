using System;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Drawing.Text;
using System.IO;
using System.Windows.Forms.Design;
using System.ComponentModel.Design;
using System.ComponentModel;
using JalriVia.Design;

namespace JalriVia
{
	/// <summary>
	/// WinForms host for a ChartEngine. Every chart property and method here forwards straight to
	/// the engine.
	/// </summary>
	[Designer(typeof(FormChartControlDesigner))]
	public class FormChartControl : System.Windows.Forms.UserControl, IChartVisualProperties, IDataProviderTarget, ISeriesProvider
	{
		ChartEngine _engine;

		public FormChartControl() : base()
		{
			InitializeComponent();
			// Created after InitializeComponent. The wrapper members all dereference _engine, so
			// none of them may be used before this line.
			_engine = new ChartEngine();
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad (e);
		}
		
		private void InitializeComponent()
		{
			this.Name = "Chart";
		}

		protected override void OnResize(EventArgs e)
		{
			// Invalidate plus Update repaints the whole chart at the new size straight away,
			// before the Resize event is raised.
			this.Invalidate();
			this.Update();
			base.OnResize (e);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			// base.OnPaint raises the Paint event first, so the chart is drawn over anything drawn
			// by Paint handlers.
			base.OnPaint (e);
			// The chart fills the entire client rectangle on every paint.
			_engine.Draw(e.Graphics, ClientRectangle);
		}

		public string LabelColumnName
		{
			get { return _engine.LabelColumnName; }
			// Forwarded unchanged, with no validation at this level.
			set { _engine.LabelColumnName = value; }
		}

		#region Wrapper for engine

		/// <summary>
		/// Rendering style for the main chart canvas area
		/// </summary>
		public Style CanvasStyle { get { return _engine.CanvasStyle; } }
		/// <summary>
		/// Rendering style for all axes
		/// </summary>
		public Style AxisStyle { get { return _engine.AxisStyle; } }
		/// <summary>
		/// Rendering style for the chart
		/// </summary>
		public Style ChartStyle { get { return _engine.ChartStyle; } }
		/// <summary>
		/// Rendering style for all data labels (the text rendered next to data points)
		/// </summary>
		public Style DataLabelStyle { get { return _engine.DataLabelStyle; } }
		/// <summary>
		/// Access to the XAxis rendering.
		/// </summary>
		public Axis XAxis { get { return _engine.XAxis; } }
		/// <summary>
		/// Access to the YAxis rendering.
		/// </summary>
		public Axis YAxis { get { return _engine.YAxis; } }
		/// <summary>
		/// Access to the SecondaryYAxis rendering.
		/// </summary>
		public Axis SecondaryYAxis { get { return _engine.SecondaryYAxis; } }
		/// <summary>Access to the legend rendering.</summary>
		public Legend Legend { get { return _engine.Legend; } }
		/// <summary>Access to the header (title) rendering.</summary>
		public Header Header { get { return _engine.Header; } }
		/// <summary>
		/// The custom area to use for chart rendering.
		/// </summary>
		public Rectangle CustomRectangle	
		{
			get { return _engine.CustomRectangle; }
			set { _engine.CustomRectangle = value; }
		}
		/// <summary>
		/// The number of pixels to leave as padding (margin) around most edges of the chart canvas.
		/// </summary>
		public int Padding
		{
			get { return _engine.Padding; }
			set { _engine.Padding = value; }
		}
		/// <summary>
		/// A ratio in the range 0.0f-1.0f to which the bar should fill.
		/// </summary>
		public float BarWidth
		{
			get { return _engine.BarWidth; }
			set { _engine.BarWidth = value; }
		}
		/// <summary>
		/// The format string to apply for data labels.
		/// </summary>
		public string DataLabelFormat
		{
			get { return _engine.DataLabelFormat; }
			set { _engine.DataLabelFormat = value; }
		}
		/// <summary>
		/// Whether data labels are shown.
		/// </summary>
		public bool ShowDataLabel
		{
			get { return _engine.ShowDataLabel; }
			set { _engine.ShowDataLabel = value; }
		}
		public VerticalAlign DataLabelAlignment
		{
			get { return _engine.DataLabelAlignment; }
			set { _engine.DataLabelAlignment = value; }
		}
		public bool DataPointsUseSeriesColors
		{
			get { return _engine.DataPointsUseSeriesColors; }
			set { _engine.DataPointsUseSeriesColors = value; }
		}
		/// <summary>
		/// The rendering Shadow.
		/// </summary>
		public Shadow Shadow
		{
			// Read-only. Change the shadow through the returned object; line charts read its
			// Visible and Color when drawing.
			get { return _engine.Shadow; }
		}
		public ColorPalette ColorPalette
		{
			get { return _engine.ColorPalette; }
			set { _engine.ColorPalette = value; }
		}
		/// <summary>
		/// Theme that governs rendering style.
		/// </summary>
		public Theme Theme
		{
			get { return _engine.Theme; }
			// This only forwards the value. The control is not invalidated here, so the new theme
			// appears on the next paint.
			set { _engine.Theme = value; }
		}
		/// <summary>
		/// Applies a custom theme to the chart rendering.
		/// </summary>
		/// <param name="xml">An XML string with the theme configuration.</param>
		public void ApplyCustomTheme(string xml)
		{
			_engine.ApplyCustomTheme(xml);
		}

		/// <summary>
		/// Applies a custom theme to the chart rendering.
		/// </summary>
		/// <param name="xmlStream">A stream with the XML configuration.</param>
		public void ApplyCustomTheme(Stream xmlStream)
		{
			_engine.ApplyCustomTheme(xmlStream);
		}

		/// <summary>
		/// Sets a custom color palette.
		/// </summary>
		/// <param name="colors">The collection of colors to use.</param>
		public void SetCustomColorPalette(Color[] colors)
		{
			_engine.SetCustomColorPalette(colors);
		}

		/// <summary>
		/// Takes separate palettes for line colours and fill colours.
		/// </summary>
		public void SetCustomColorPalette(Color[] lineColors, Color[] fillColors)
		{
			_engine.SetCustomColorPalette(lineColors, fillColors);
		}

		/// <summary>
		/// Binds the chart to the specified DataSource.
		/// </summary>
		public void DataBind()
		{
			_engine.DataBind();
		}

		/// <summary>
		/// The data source to which this chart is bound.
		/// </summary>
		public object DataSource
		{
			get { return _engine.DataSource; }
			// Setting this neither binds nor repaints; DataBind must be called afterwards.
			set { _engine.DataSource = value; }
		}

		public SeriesCollection Series
		{
			get { return _engine.Series; }
		}

		#endregion


	}
}
