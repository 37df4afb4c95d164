/*
 * Builds a five-row table of daily sales for two regions, binds it to a chart control that fills a
 * window, and runs that window as the application's main form.
 */
using System;
using System.Data;
using System.Windows.Forms;
using JalriVia;

namespace ChartForm
{
	/// <summary>
	/// Example host: one window holding a FormChartControl bound to a small DataSet.
	/// </summary>
	static class Program
	{
		/// <summary>
		/// Windows Forms needs the main thread in a single-threaded apartment, so Main keeps this
		/// attribute.
		/// </summary>
		[STAThread]
		static void Main()
		{
			DataSet data = new DataSet();
			DataTable table = data.Tables.Add("Weekly sales");
			table.Columns.Add("Day", typeof(string));
			table.Columns.Add("North", typeof(double));
			table.Columns.Add("South", typeof(double));
			table.Rows.Add("Mon", 12, 8);
			table.Rows.Add("Tue", 15, 11);
			table.Rows.Add("Wed", 9, 14);
			table.Rows.Add("Thu", 18, 10);
			table.Rows.Add("Fri", 21, 16);

			FormChartControl chart = new FormChartControl();
			chart.Dock = DockStyle.Fill;
			chart.DataSource = data;
			// Day gives the label of each point, and each series is tied by name to one numeric
			// column; all of this is set before DataBind reads the data source.
			chart.LabelColumnName = "Day";
			chart.Series[0].Type = ChartType.Bar;
			chart.Series[0].Name = "North";
			chart.Series[0].DataProviderColumnNames.Value = "North";
			chart.Series[1].Type = ChartType.Bar;
			chart.Series[1].Name = "South";
			chart.Series[1].DataProviderColumnNames.Value = "South";
			chart.Legend.Visible = true;
			chart.DataBind();

			Form form = new Form();
			form.Text = "JalriVia";
			form.Width = 600;
			form.Height = 400;
			form.Controls.Add(chart);
			Application.Run(form);
		}
	}
}
