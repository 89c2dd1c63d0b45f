/*
 * LINQ to SQL data context with one Table field per entity, opened on a database named "cet2"
 * through DataBaseHelper.CreateDataBase.
 */
using System.Data.Linq;
using System.Data.Linq.Mapping;
using Phone.Framework.Data;

namespace ElviLia.Phone.Entity
{
    public class ElviLiaDbDataContext:DbDataContext
    {
        /// <summary>
        /// Shared instance handed out by GetDataContext; it is created on the first call and then
        /// reused.
        /// </summary>
        static ElviLiaDbDataContext db;
        public Table<Favorite> Favorites;
        public Table<Word> Words;
        public Table<History> Histories;
      
        public Table<Category> Categories;

        public Table<CategoryWord> CategoryWords;
        public Table<WordExtesion> WordExtesions;
        public Table<People> Peoples;
        public Table<Name> Names;
		
        public static ElviLiaDbDataContext GetDataContext()
        {
            if (db == null)
                db = DataBaseHelper.CreateDataBase<ElviLiaDbDataContext>("cet2");
            return db;
        }

        /// <summary>
        /// Returns a separate context on each call, so its tracked changes are not seen by the
        /// shared context until they are submitted and read again.
        /// </summary>
        public static ElviLiaDbDataContext GetNewDataContext()
        {
            return DataBaseHelper.CreateDataBase<ElviLiaDbDataContext>("cet2");
        }

        public ElviLiaDbDataContext(string connectionString)
            : base(connectionString)
        {
        }
    }

}
