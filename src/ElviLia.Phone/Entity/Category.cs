/*
 * LINQ to SQL table entity for a category, with a database-generated integer key, a Name and a
 * Type string. Each setter raises a change notice through the property-change base class. Words
 * holds the category's CategoryWord items but has no Column attribute, so it is never stored and
 * must be filled in by the caller.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using Phone.Framework;

namespace ElviLia.Phone.Entity
{
    [Table]
    public class Category : PropertyChangedBase
    {
        int _id;//分类id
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

        string _name;//分类name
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
        /// These are the values offered for Type; they are plain mutable static fields, not
        /// constants.
        /// </summary>
        public static string NormalType = "Normal";
        public static string DateType = "Date";

        IEnumerable<CategoryWord> _words;//包含word

        public IEnumerable<CategoryWord> Words
        {
            get { return _words; }
            set { _words = value;
            NotifyPropertyChanged("Words");
            }
        }

        string _type;
        [Column]
        public string Type
        {
            get
            {
                return this._type;
            }
            set
            {
                this._type = value;
                NotifyPropertyChanged("Type");
            }
        }

        /// <summary>
        /// LINQ to SQL compares this row version on update to detect conflicting edits.
        /// </summary>
        [Column(IsVersion = true)]
        private Binary _version;
    }
}
