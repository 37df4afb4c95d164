/*
 * Wraps another enumerator and casts each item to Series, giving a typed Current while the
 * non-generic Current passes items through. SeriesCollection hands it an enumerator over a
 * snapshot of its values.
 */
namespace JalriVia {
    using System.Collections;

    public class SeriesEnumerator : IEnumerator
    {
        private IEnumerator _myCollectionEnumerator;
        private SeriesEnumerator()    {}    

        public SeriesEnumerator(IEnumerator collectionEnumerator)
        {
            _myCollectionEnumerator = collectionEnumerator;

        }    
    
        #region IEnumerator Members
        object IEnumerator.Current
        {
            get
            {
                return _myCollectionEnumerator.Current;
            }
        }

        public Series Current
        {
            get
            {
                // The cast throws InvalidCastException if the inner enumerator yields anything
                // that is not a Series.
                return ((Series) _myCollectionEnumerator.Current);
            }
        }
        
        public bool MoveNext()
        {
            return _myCollectionEnumerator.MoveNext();
        }

        public void Reset()
        {
            _myCollectionEnumerator.Reset();
        }
        #endregion
    }
}
