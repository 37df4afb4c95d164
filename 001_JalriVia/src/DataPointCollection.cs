namespace JalriVia
{
	using System;
	using System.Collections;

	/// <summary>
	/// A strongly typed Collection for DataPoint objects
	/// </summary>
	public class DataPointCollection : System.Collections.CollectionBase
	{
		/// <summary>
		/// This is the owning series. Every path that stores a point asks its ChartRenderer to
		/// validate it first, so each chart type can refuse points it cannot draw.
		/// </summary>
		private Series _series;

		/// <summary>
		/// Constructor
		/// </summary>
		internal DataPointCollection(Series s)
		{
			_series = s;
		}

		/// <summary>
		/// Gets or sets a DataPoint at the specified index in the list
		/// </summary>
		/// <param name="index">The index in the list</param>
		/// <returns>The DataPoint at the specified position in the list.</returns>
		public DataPoint this[int index]
		{
			get
			{
				// The explicit bounds check lets the exception carry the localized
				// "indexOutOfRange" message.
				if (index < 0 || index >= Count)
				{
					throw new ArgumentOutOfRangeException("index", Globals.StringManager.GetString("indexOutOfRange", System.Globalization.CultureInfo.CurrentUICulture));
				}
				return ((DataPoint)(this.List[index]));
			}
			set
			{
				if (index < 0 || index >= Count)
				{
					throw new ArgumentOutOfRangeException("index", Globals.StringManager.GetString("indexOutOfRange", System.Globalization.CultureInfo.CurrentUICulture));
				}
				// Validation runs before the slot is replaced, so the renderer sees the new point
				// before it is stored.
				_series.ChartRenderer.Validate(value);
				this.List[index] = value;
			}
		}
		
		/// <summary>
		/// Adds a DataPoint to the end of the collection.
		/// </summary>
		/// <param name="value">The DataPoint to be added to the end of the collection.</param>
		/// <returns>The position into which the new element was inserted.</returns>
		public int Add(DataPoint value)
		{
			// A null passed to Add becomes a default DataPoint, so Add never stores null.
			if (value == null)
			{
				value = new DataPoint();
			}
			_series.ChartRenderer.Validate(value);
 			return this.List.Add(value);
		}

		/// <summary>
		/// Determines whether a DataPoint is in the collection.
		/// </summary>
		/// <param name="value">The DataPoint to locate in the collection.</param>
		/// <returns>True if value is found in the collection; otherwise, False</returns>
		public bool Contains(DataPoint value)
		{
			// If value is not of type DataPoint, this will return false.
			return List.Contains(value);
		}

		/// <summary>
		/// Inserts a DataPoint into the Collection at the specified index
		/// </summary>
		/// <param name="index">Zero-based index where value should be inserted.</param>
		/// <param name="value">The DataPoint to insert.</param>
		public void Insert(int index, DataPoint value)
		{
			_series.ChartRenderer.Validate(value);
			// The index is checked by List.Insert only after Validate has already run.
			List.Insert(index, value);
		}
		
		/// <summary>
		/// Removes a DataPoint from the Collection
		/// </summary>
		/// <param name="value"> The DataPoint to remove from the Collection</param>
		public void Remove(DataPoint value)
		{
			// Remove method throws if item is not found.
			List.Remove(value);
		}

		/// <summary>
		/// Returns the index of a DataPoint in the Collection. If not found, returns -1
		/// </summary>
		/// <param name="value">The DataPoint to locate in the Collection.</param>
		/// <returns>The index of value if found in the list otherwise -1.</returns>
		public int IndexOf(DataPoint value)
		{
			// Returns -1 if item is not found
			return List.IndexOf(value);
		}

		/// <summary>
		/// Copies the entire collection to a compatible one-dimensional 
		/// System.Array, starting at the specified index of the target array.
		/// </summary>
		/// <param name="array">The destintation array.</param>
		/// <param name="index">The starting index.</param>
		public void CopyTo(DataPoint[] array, int index)
		{
			// The target array must have room for Count points from index onward.
			List.CopyTo(array, index);
		}


	} // end of DataPointCollection class
}
