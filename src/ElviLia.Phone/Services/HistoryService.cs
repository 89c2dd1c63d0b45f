/*
 * Manages two tables through the inherited db context. The methods named for histories read and
 * write db.Favorites rows, keyed by Name and stamped with a Time, while the search-record methods
 * work on db.Histories, which also keeps a per-name Count. Each mutating method queues its change
 * with the LINQ to SQL InsertOnSubmit or DeleteOnSubmit calls and then calls the inherited Update.
 * AddHistory itself does no duplicate check, so Contains or UpdateTime is the way to test for an
 * existing name first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Caliburn.Micro;
using ElviLia.Phone.Entity;
using Phone.Framework;
using Phone.Framework.Collections;
using Phone.Framework.Net;
using Phone.Framework.Threads;

namespace ElviLia.Phone.Services
{
    public class HistoryService : BaseDataService
    {
        public IList<Favorite> GetHistories()
        {
            // The rows are copied into a new ObservableCollection, so later table changes do not
            // show up in the returned list.
            return new ObservableCollection<Favorite>(db.Favorites);
        }

        public bool UpdateTime(string text)
        {
            // When no favorite has this name, the method returns false without touching the table;
            // otherwise it sets that row's Time to now and saves.
            var exist = Contains(text);

            if (exist)
            {
                var favirate = db.Favorites.FirstOrDefault(e => e.Name == text);

                favirate.Time = DateTime.Now;

                Update();

            }
            return exist;
        }

        public bool Contains(string text)
        {
            return (db.Favorites.Any((e => e.Name == text)));
        }

        public void AddHistory(string text)
        {
            var entity = new Favorite
            {
                Name = text,
                Time = DateTime.Now
            };
            db.Favorites.InsertOnSubmit(entity);

            Update();
        }

        public void Clear()
        {
            db.Favorites.DeleteAllOnSubmit(db.Favorites);

            Update();
        }

        public int Count()
        {
            return db.Favorites.Count();
        }

        public int SearchRecordsCount()
        {
            return db.Histories.Count();
        }

        public IEnumerable GetGroupHistory()
        {
            // Groups by the calendar day of Time with the time of day dropped, newest day first;
            // for example, entries at 09:00 and 21:30 on the same day fall into one group.
            return from favorite in db.Favorites
                   group favorite by new DateTime(favorite.Time.Year, favorite.Time.Month, favorite.Time.Day) into c
                   orderby c.Key descending
                   select new PublicGrouping<DateTime, Favorite>(c);
        }

        public void DeleteHistory(string text)
        {
            var entity = db.Favorites.FirstOrDefault(e => e.Name == text);
            db.Favorites.DeleteOnSubmit(entity);

            Update();
        }

        public void DeleteHistory(Favorite entity)
        {
            db.Favorites.DeleteOnSubmit(entity);

            Update();
        }

        /// <summary>
        /// A true flag adds a favorite under this name, and a false flag removes the first one
        /// found with it, so the same call toggles the entry.
        /// </summary>
        public void SaveHistory(string name, bool isNotExisted)
        {
            if (isNotExisted)
            {
                AddHistory(name);
            }
            else
            {
                DeleteHistory(name);
            }
        }

        /// <summary>
        /// 更新查询记录
        /// </summary>
        public void UpdateSearchRecords(string name)
        {
            // An existing record gets its Time refreshed and its Count raised by one, while a new
            // name starts at Count 1; for example, the third lookup of the same word leaves Count
            // at 3.
            var exist = db.Histories.Any((e => e.Name == name));
            History entity = null;
            if (exist)
            {
                entity = db.Histories.FirstOrDefault(e => e.Name == name);

                entity.Time = DateTime.Now;
                entity.Count ++;

                Update();
            }
            else
            {
                entity = new History
                             {
                                 Name = name,
                                 Time = DateTime.Now,
                                 Count = 1
                             };
                db.Histories.InsertOnSubmit(entity);
                Update();
            }
        }

        /// <summary>
        /// 清楚查询记录
        /// </summary>
        public void ClearSearchRecords()
        {
            db.Histories.DeleteAllOnSubmit(db.Histories);

            Update();
        }

        /// <summary>
        /// 删除查询记录
        /// </summary>
        public void DeleteSearchRecords(History entity)
        {
            db.Histories.DeleteOnSubmit(entity);

            Update();
        }

        /// <summary>
        /// 获取查询记录
        /// </summary>
        public IEnumerable GetSearchRecords()
        {
            // Sorted by Time ascending, so the oldest lookup comes first.
            return db.Histories.OrderBy(e => e.Time);
        }
    }
}
