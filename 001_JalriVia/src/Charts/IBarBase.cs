namespace JalriVia.Charts
{
	using System;
	using System.Data;
	using System.Globalization;

	public abstract class IBarBase: CartesianChart
	{
		public IBarBase(ChartEngine chart, Series series): base(chart,series)
		{
		}

		/// <summary>
		/// Returns the number of chart of a certain type
		/// Note, that stacked bars are one chart, since they are on top of 
		/// each other
		/// </summary>
		/// <returns></returns>
		public override int GetSeriesOfThisTypeCount()
		{
			// Every Bar series counts as its own slot, while all StackedBar series together count
			// as a single slot.
			int result = 0;
			bool firstBar = true;
			foreach (Series series in Chart.Series)
			{   // for these distinct values
				if (series.Type == ChartType.Bar)
				{	// just count
					result++;
				}
				else
				{
					if (series.Type == ChartType.StackedBar)
					{	// only count the first time, this class is evaluated
						if (firstBar)
						{
							firstBar = false;
							result++;
						}
					}
				}	
			}
			return result;
		}

		/// <summary>
		/// Returns the series indes of a certain type
		/// Autmotically taking into accout that stacked bars are drawn on top of 
		/// each other and count as one bar
		/// </summary>
		/// <returns></returns>
		public override int GetSeriesIndexOfThisType()
		{
			// The index is 1-based and counts the slots used by series listed before this one.
			int result = 1;
			bool firstBar = true;
			foreach (Series series in Chart.Series)
			{
				// Checked before counting, so this series never adds to its own index.
				if (series == this.Series)
				{
					//	stack the previously counted similar series next to each other
					return result;
				}
			
				if (series.Type == ChartType.Bar)
				{	// just count
					result++;
				}
				else
				{
					if (series.Type == ChartType.StackedBar)
					{	// only count the first time, this class is evaluated
						if (firstBar)
						{
							firstBar = false;
							result++;
						}
					}
				}	
			}
			// Reached only when this series is not in Chart.Series.
			throw new InvalidOperationException(Globals.StringManager.GetString("invalidProgramState", CultureInfo.CurrentUICulture));
		}
	}
}
