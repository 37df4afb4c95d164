using System;
using System.Web.UI;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;

namespace JalriVia.Design
{
	public class FormChartControlDesigner : ControlDesigner
	{

		public override void Initialize(IComponent c)
		{
			base.Initialize (c);

			// Only FormChartControl is supported, and any other component throws.
			FormChartControl chart = c as FormChartControl;
			if (chart == null)
			{
				throw new ArgumentException();
			}

			// this creates new data values -- useful when the control is dropped on the form
			
			// random generator
			Random r = new Random();
			
			//	xaxis values
			string[] values = new string[]{"Mon","Tue","Wed","Thur","Fri"};

			//	background
			chart.ChartStyle.FillColor = System.Drawing.Color.White;
			chart.ChartStyle.FillColorAlternate = System.Drawing.Color.Blue;
			chart.ChartStyle.Type = Style.FillType.GradientBackwardDiagonal;

			//	layout
			chart.Series[0].Type = ChartType.Bar;
			chart.Series[0].Style.Type = Style.FillType.GradientVertical;
			
			// sample data
			for (int i=0;i<5;i++)
			{
				// Five random values in [0, 100), each labelled with the matching weekday. The
				// loop count must not exceed the values array. A new Random on every Initialize
				// gives each dropped control different sample data.
				chart.Series[0].Data.Add(new DataPoint(r.NextDouble()*100,values[i]));	
			}	
		}
	}
}
