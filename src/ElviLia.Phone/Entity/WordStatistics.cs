/*
 * Holds word counts for two libraries, a total and a library name as bindable properties. Each
 * setter stores the value and raises a change notification only when the new value differs from
 * the stored one, so assigning the same value again causes no view refresh.
 */
using Caliburn.Micro;

namespace ElviLia.Phone.Entity
{
    public class WordStatistics : PropertyChangedBase
    {
        private int _totalCount;

        public int TotalCount
        {
            get { return _totalCount; }
            set
            {
                // The equality check keeps a repeated assignment from firing PropertyChanged.
                if (_totalCount != value)
                {
                    _totalCount = value;
                    // The string passed must match the property name exactly, or bound views will
                    // not pick up the change.
                    NotifyOfPropertyChange("TotalCount");
                }
            }
        }

        private int _cet4libraryWordCount;
        public int Cet4LibraryWordCount
        {
            get { return _cet4libraryWordCount; }
            set
            {
                if (_cet4libraryWordCount != value)
                {
                    _cet4libraryWordCount = value;
                    NotifyOfPropertyChange("Cet4LibraryWordCount");
                }
            }
        }

        private int _cet6libraryWordCount;
        public int Cet6LibraryWordCount
        {
            get { return _cet6libraryWordCount; }
            set
            {
                if (_cet6libraryWordCount != value)
                {
                    _cet6libraryWordCount = value;
                    NotifyOfPropertyChange("Cet6LibraryWordCount");
                }
            }
        }

        /// <summary>
        /// 库名： cet4
        /// </summary>
        private string _libraryName;
        public string LibraryName
        {
            get { return _libraryName; }
            set
            {
                // String inequality compares by value, so assigning an equal string, or null over
                // null, raises nothing.
                if(_libraryName != value)
                {
                    _libraryName = value;
                    NotifyOfPropertyChange("LibraryName");
                }
            }
        }
    }
}
