/*
 * LINQ to SQL table entity for extra text on a word, a Name and a Comment under a generated Id.
 * Word refers to it through _wordExtesionId.
 */
using System.Data.Linq;
using System.Data.Linq.Mapping;
using Phone.Framework;

namespace ElviLia.Phone.Entity
{
    [Table]
    public class WordExtesion : PropertyChangedBase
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
        /// Setters store the value and then raise a notice under the same property name, which
        /// keeps bound views in step.
        /// </summary>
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

        string _comment;
        [Column]
        public string Comment
        {
            get
            {
                return _comment;
            }
            set
            {
                _comment = value;
                NotifyPropertyChanged("Comment");
            }

        }

        

        /// <summary>
        /// LINQ to SQL compares this version on update, so a stale copy fails to submit.
        /// </summary>
        [Column(IsVersion = true)]
        private Binary _version;
    }
}
