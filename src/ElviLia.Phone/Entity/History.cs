/*
 * LINQ to SQL table entity for a history row, holding a generated Id, a Name, a Time and a stored
 * Count.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using Phone.Framework;

namespace ElviLia.Phone.Entity
{
    [Table]
    public class History:PropertyChangedBase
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

        DateTime _time;
        [Column]
        public DateTime Time
        {
            get
            {
                return _time;
            }
            set
            {
                _time = value;
                NotifyPropertyChanged("Time");
            }

        }

        /// <summary>
        /// Unlike the other setters, Count raises no property-changed notice, so bound views do not
        /// refresh when only Count changes.
        /// </summary>
        int _count;
        [Column]
        public int Count
        {
            get { return _count; }
            set { _count = value; }
        }

        /// <summary>
        /// LINQ to SQL uses this row version to detect conflicting updates.
        /// </summary>
        [Column(IsVersion = true)]
        private Binary _version;

    }
}
