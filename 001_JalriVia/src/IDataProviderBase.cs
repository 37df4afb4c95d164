namespace JalriVia
{
	/// <summary>
	/// The chart picks one implementation in DataBind from the runtime type of DataSource.
	/// </summary>
	public interface IDataProviderBase
	{
		/// <summary>
		/// Loads data into the chart from the data source object
		/// </summary>
		void Bind();
	}
}
