namespace JalriVia
{
	/// <summary>
	/// DataSource is stored as given. Its type is checked only when DataBind runs.
	/// </summary>
	public interface IDataProviderTarget
	{
		/// <summary>
		/// The data source that contains the plot data
		/// </summary>
		object DataSource { get; set; }

		/// <summary>
		/// Make the chart bind to its data source
		/// </summary>
		void DataBind();
	}
}
