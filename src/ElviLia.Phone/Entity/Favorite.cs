/*
 * LINQ to SQL table entity for a favorite, holding a generated Id, a Name and the Time it was
 * saved. It also has an unstored HistoryTime label that groups entries by day.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using Phone.Framework;

namespace ElviLia.Phone.Entity
{
    [Table]
    public class Favorite:PropertyChangedBase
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

        /// <summary>
        /// Compares calendar days only and ignores the time of day. A Time of 23:59 yesterday read
        /// at 00:01 today gives "Yesterday", a Time two days back gives "Earlier", and so does a
        /// Time later than today.
        /// </summary>
        public string HistoryTime
        {
            get
            {
                // Uses the local clock when the getter runs; no change notice is raised as the day
                // rolls over, so a bound label keeps its old text.
                DateTime d = DateTime.Now;
                DateTime today = new DateTime(d.Year, d.Month, d.Day);
                DateTime theDay= new DateTime(Time.Year, Time.Month, Time.Day);
                if (today == theDay)
                {
                    return "Today";
                }
                else if (theDay.AddDays(1) == today)
                {
                    return "Yesterday";
                }
                else
                {
                    return "Earlier";
                }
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

        [Column(IsVersion = true)]
        private Binary _version;
    }
}
