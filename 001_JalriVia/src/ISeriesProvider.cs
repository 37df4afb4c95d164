/*
 * Exposes a chart's series collection; ChartEngine implements it.
 */
namespace JalriVia
{
	public interface ISeriesProvider
	{
		/// <summary>
		/// ChartEngine returns the one collection built in its constructor.
		/// </summary>
		SeriesCollection Series { get; }
	}
}
