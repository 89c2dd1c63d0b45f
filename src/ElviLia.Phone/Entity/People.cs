/*
 * LINQ to SQL table entity for a person, with an Age and a one-way reference to a Name row that is
 * stored as the _nameId key.
 */
using System.Data.Linq;
using System.Data.Linq.Mapping;
using Phone.Framework;

namespace ElviLia.Phone.Entity
{
    [Table]
    public class People:PropertyChangedBase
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

        [Column]
        internal int _nameId;
        /// <summary>
        /// Setting Name copies its Id into _nameId. Assigning null clears the reference but leaves
        /// the old key in place, and a Name that is not yet submitted still has Id 0.
        /// </summary>
        [Association(Storage = "_name", ThisKey = "_nameId", OtherKey = "Id")]
        public Name Name
        {
            get { return _name.Entity; }
            set 
            { 
                _name.Entity = value;
                if(value!=null)
                _nameId = value.Id;
                
                
                NotifyPropertyChanged("Name"); 
            }
        }
        EntityRef<Name> _name;

        int _age;
        [Column]
        public int Age
        {
            get { return _age; }
            set
            {
                _age = value;
                NotifyPropertyChanged("Age");
            }
        }
    }
}
