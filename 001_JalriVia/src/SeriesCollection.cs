/*
 * Keyed collection of a chart's series, stored in a ListDictionary under integer keys. Reading an
 * absent key creates the series on demand when the collection has a chart, so the indexer also
 * adds; Add inserts a ready-made series. Bind binds every series and records the longest data
 * count, which renderers use to size their slots.
 */
namespace JalriVia 
{
    using System;
    using System.Collections;
    using System.Collections.Specialized;
    using System.Globalization;

    public sealed class SeriesCollection : ICollection
    {
        private ChartEngine chart;

        internal ListDictionary collection;
        private bool dataValid;
        private int maxNumDataPoints;

        /// <summary>
        /// Without a chart, only series inserted through Add can be read.
        /// </summary>
        public SeriesCollection()
        {
            chart = null;
            collection = new ListDictionary();
            maxNumDataPoints = 0;
            dataValid = false;
        }

        public SeriesCollection(ChartEngine chart)
        {
            this.chart = chart;
            collection = new ListDictionary();
            maxNumDataPoints = 0;
            dataValid = false;
        }

        public Series this[int series]
        {
            get
            {
                if (!collection.Contains(series))
                {
                    if (chart == null)
                    {
                        throw new InvalidOperationException(Globals.StringManager.GetString("seriesCollectionWithNoChartCanOnlyAcceptPremadeSeries", CultureInfo.CurrentUICulture));
                    }
                    // A new series gets the key as its index, which drives its default style and
                    // its name.
                    collection.Add(series, new Series(chart, series));
                }
                return (Series) collection[series];
            }
        }

        /// <summary>
        /// ListDictionary rejects a duplicate key with an ArgumentException.
        /// </summary>
        internal void Add(int index, Series s)
        {
            collection.Add(index, s);
        }

        /// <summary>
        /// Example: series with 3 and 5 points give a MaxDataPointCount of 5.
        /// </summary>
        public void Bind()
        {
            maxNumDataPoints = 0;
            foreach (Series s in this)
            {
                s.Bind();
                maxNumDataPoints = Math.Max(maxNumDataPoints, s.Data.Count);
            }
            dataValid = true;
        }

        public int MaxDataPointCount
        {
            get
            {
                if (dataValid == false)
                {
                    throw new InvalidOperationException(Globals.StringManager.GetString("seriesDatasetHasNotBeenBoungOrIsNotValid", CultureInfo.CurrentUICulture));
                }
                return maxNumDataPoints;
            }
        }

        #region ICollection Members

        /// <summary>
        /// Enumerates a snapshot of the values in the order they were added, so series created
        /// through the indexer during a loop do not disturb it.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            ArrayList al = new ArrayList(collection.Values);
            return new SeriesEnumerator(al.GetEnumerator());
        }

        public void CopyTo(Array array, int arrayIndex)
        {
            collection.Values.CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// Routes through the Array overload via the ICollection cast.
        /// </summary>
        public void CopyTo(Series[] array, int arrayIndex)
        {
            ((ICollection) this).CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get
            {
                return collection.Count;
            }
        }

        public bool IsSynchronized
        {
            get
            {
                return collection.IsSynchronized;
            }
        }

        public object SyncRoot
        {
            get
            {
                return collection.SyncRoot;
            }
        }
        #endregion
    }
}
