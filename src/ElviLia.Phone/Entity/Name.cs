/*
 * LINQ to SQL table entity holding a first and last name under a generated Id. People rows point
 * at it through their _nameId column.
 */
using System.Data.Linq;
using System.Data.Linq.Mapping;
using Phone.Framework;

namespace ElviLia.Phone.Entity
{
    [Table]
    public class Name:PropertyChangedBase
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
        /// Each setter stores the value and then raises a notice by name; that string must match
        /// the property name or bindings will not update.
        /// </summary>
        string _firstName;
        [Column]
        public string FirstName
        {
            get
            {
                return _firstName;
            }
            set
            {
                _firstName = value;
                NotifyPropertyChanged("FirstName");
            }

        }

        string _lastName;
        [Column]
        public string LastName
        {
            get
            {
                return _lastName;
            }
            set
            {
                _lastName = value;
                NotifyPropertyChanged("LastName");
            }

        }

       

        /// <summary>
        /// Version stamp used for optimistic concurrency on update.
        /// </summary>
        [Column(IsVersion = true)]
        private Binary _version;
    }
}
