/*
 * Walks a series' data points by position, reading them through the series indexer. Count and the
 * indexer both check that the series is bound, so MoveNext and Current throw
 * InvalidOperationException until Series.Bind has run. Reset and a new enumerator both start
 * before the first point.
 */
namespace JalriVia 
{
    using System;
    using System.Collections;
    using System.Globalization;

    public class SeriesDataPointEnumerator : IEnumerator 
    {
        private Series _series;		// The attached "Series" object
        private int _index;         // Current location among the "Series" DataPoints

        internal SeriesDataPointEnumerator(Series series) 
        {
            _series = series;
            _index = -1;
        }

        /// <summary>
        /// Stops after index Count-1; for an empty bound series, the first call returns false.
        /// </summary>
        public bool MoveNext()
        {
            if (_index < (_series.Count - 1))
            {
                _index++;
                return true;
            }
            return false;
        }

        object IEnumerator.Current 
        {
            get 
            {
                if (_index < 0 || _index >= _series.Count) 
                {
                    throw new InvalidOperationException(Globals.StringManager.GetString("enumeratorOutOfRange", CultureInfo.CurrentUICulture));
                }
                return (_series[_index]);
            }
        }

        public DataPoint Current
        {
            get 
            {
                // Reading Current before MoveNext or after the end throws.
                if (_index < 0 || _index >= _series.Count) 
                {
                    throw new InvalidOperationException(Globals.StringManager.GetString("enumeratorOutOfRange", CultureInfo.CurrentUICulture));
                }
                return (_series[_index]);
            }
        }


        public void Reset() 
        {
            _index = -1;
        }
    }
}
