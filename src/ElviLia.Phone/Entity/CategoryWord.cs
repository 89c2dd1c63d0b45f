/*
 * LINQ to SQL table entity that ties a word name to a category through CatId. No Association
 * attribute links it to Category, so the mapping neither loads nor enforces that link.
 */
using System.Data.Linq;
using System.Data.Linq.Mapping;
using Phone.Framework;

namespace ElviLia.Phone.Entity
{
    [Table]
    public class CategoryWord:PropertyChangedBase
    {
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

        /// <summary>
        /// Holds the owning category's Id by convention; nothing here checks that such a category
        /// exists.
        /// </summary>
        int _catId;
        [Column]
        public int CatId
        {
            get
            {
                return this._catId;
            }
            set
            {
                this._catId = value;
                NotifyPropertyChanged("CatId");
            }
        }

        string _wordName;
        [Column]
        public string WordName
        {
            get
            {
                return _wordName;
            }
            set
            {
                _wordName = value;
                NotifyPropertyChanged("WordName");
            }

        }

        /// <summary>
        /// LINQ to SQL checks this version stamp on update, so submitting a stale copy fails.
        /// </summary>
        [Column(IsVersion = true)]
        private Binary _version;
    }
}
