/*
 * LINQ to SQL table entity for a word, and also the IWord item that the search predicates test.
 * Name, Explain, Pron, Audio and Category are stored columns, and WordExtesion is a one-way
 * reference through _wordExtesionId. CetLevel, IsCet4Level, IsCet6Level and Status have no Column
 * attribute, so they live only in memory and start at their defaults whenever a row is loaded.
 */
using System.Collections.Generic;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using Phone.Framework;

namespace ElviLia.Phone.Entity
{
    [Table]
    public class Word : PropertyChangedBase, IWord
    {
        public Word()
        {
        }

        int _id;
        [Column(IsDbGenerated = true, DbType = "INT NOT NULL IDENTITY", IsPrimaryKey = true)]
        public int Id
        {
            get
            {
                return this._id;
            }
            set
            {
                this._id = value;
                NotifyPropertyChanged("Id");
            }
        }

        string _explain;
        [Column]
        public string Explain
        {
            get
            {
                return _explain;
            }
            set
            {
                _explain = value;
                NotifyPropertyChanged("Explain");
            }

        }

        [Column]
        internal int _wordExtesionId;
        /// <summary>
        /// Setting WordExtesion copies its Id into _wordExtesionId when the value is non-null.
        /// Assigning null keeps the previous key, and an unsaved extension still has Id 0.
        /// </summary>
        [Association(Storage = "_wordExtesion", ThisKey = "_wordExtesionId", OtherKey = "Id")]
        public WordExtesion WordExtesion
        {
            get { return _wordExtesion.Entity; }
            set
            {
                _wordExtesion.Entity = value;
                if (value != null)
                    _wordExtesionId = value.Id;
                NotifyPropertyChanged("WordExtesion");
            }
        }
        EntityRef<WordExtesion> _wordExtesion;

        /// <summary>
        /// Category is a free string column, not a key into the Category table.
        /// </summary>
        string _category;
        [Column]
        public string Category
        {
            get
            {
                return _category;
            }
            set
            {
                _category = value;
                NotifyPropertyChanged("Category");
            }

        }

        string _name;
        [Column]
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
                NotifyPropertyChanged("Name");
            }

        }
		
		 string _pron;
        [Column]
        public string Pron
        {
            get
            {
                return _pron;
            }
            set
            {
                _pron = value;
                NotifyPropertyChanged("Pron");
            }

        }

        string _audio;
        [Column]
        public string Audio
        {
            get
            {
                return _audio;
            }
            set
            {
                _audio = value;
                NotifyPropertyChanged("Audio");
            }

        }


        /// <summary>
        /// This value is not saved by SubmitChanges and is lost once the object is reloaded.
        /// </summary>
        int _cetLevel;
        public int CetLevel
        {
            get
            {
                return _cetLevel;
            }
            set
            {
                _cetLevel = value;
                NotifyPropertyChanged("CetLevel");
            }

        }

        /// <summary>
        /// The same holds for both level flags: they change notices for bindings but never reach
        /// the database.
        /// </summary>
        bool _isCet4Level;

        public bool IsCet4Level
        {
            get { return _isCet4Level; }
            set {
                _isCet4Level = value;
                NotifyPropertyChanged("IsCet4Level");
            }
        }

        bool _isCet6Level;

        public bool IsCet6Level
        {
            get { return _isCet6Level; }
            set
            {
                _isCet6Level = value;
                NotifyPropertyChanged("IsCet6Level");
            }
        }

        /// <summary>
        /// LINQ to SQL compares this version on update to catch edits made through another context.
        /// </summary>
        [Column(IsVersion = true)]
        private Binary _version;

        #region IWord 成员


        /// <summary>
        /// The constructor leaves Status null, so a caller must create the dictionary before adding
        /// entries to it.
        /// </summary>
        public Dictionary<string, object> Status
        {
            get;
            set;
        }

        #endregion
    }
}
