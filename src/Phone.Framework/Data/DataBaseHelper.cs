/*
 * Builds T with a connection string that points at name.sdf in isolated storage, then creates the
 * database file if it is missing.
 */
using System;

namespace Phone.Framework.Data
{
    public class DataBaseHelper
    {
        /// <summary>
        /// 打开独立存储中的数据库，不存在时创建
        /// </summary>
        public static T CreateDataBase<T>(string name) where T : DbDataContext
        {
            // T needs a public constructor that takes one string, or Activator throws.
            var db = (T)Activator.CreateInstance(typeof(T), string.Format("Data Source=isostore:/{0}.sdf", name));
            if (!db.DatabaseExists())
            {
                db.CreateDatabase();
            }
            return db;
        }
    }
}
