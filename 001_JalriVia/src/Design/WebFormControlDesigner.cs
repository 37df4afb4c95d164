namespace JalriVia.Design
{
	using System;
	using System.Web.UI.Design;

	/// <summary>
	/// Custom designer for the WebChartControl
	/// </summary>
	public class WebFormControlDesigner : ControlDesigner
	{
		/// <summary>
		/// Sample data is only added on the first call; without this flag each redraw would append
		/// five more bars.
		/// </summary>
		private bool _getDesignTimeHtmlCalled;

		/// <summary>
		/// Constructor
		/// </summary>
		public WebFormControlDesigner()
		{
		}

		/// <summary>
		/// Overriden to generate custom html for design-time display
		/// </summary>
		public override string GetDesignTimeHtml()
		{
			if (!_getDesignTimeHtmlCalled)
			{
				_getDesignTimeHtmlCalled = true;

				WebChartControl control = this.Component as WebChartControl;
				if (control != null)
				{
					// Random values from 0 to 100 with weekday labels give a bar preview at design
					// time. Series[0] must already exist.
					Random r = new Random();
					string[] labels = {"Mon", "Tue", "Wed", "Thur", "Fri"};

					control.Series[0].Type = ChartType.Bar;
					control.Series[0].Style.Type = Style.FillType.GradientVertical;
					for(int c=0; c < 5; c++)
					{
						control.Series[0].Data.Add(new DataPoint(r.NextDouble() * 100, labels[c]));
					}
				}
			}
			return base.GetDesignTimeHtml ();
		}
	}
}
