/*
 * Reads and adds rows in db.Histories matched by exact name. AddSearchRecord inserts a new row on
 * every call and sets only Name and Time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElviLia.Phone.Entity;
using Phone.Framework;
using Phone.Framework.Net;
using Phone.Framework.Threads;

namespace ElviLia.Phone.Services
{
    public class SearchRecordService : BaseDataService
    {
        public IList<History> GetSearchRecords(string wordName)
        {
            // ToList runs the query immediately and returns every matching row.
            return db.Histories.Where(e => e.Name == wordName).ToList();
        }

        public void AddSearchRecord(string text)
        {
            var entity = new History
            {
                Name = text,
                Time = DateTime.Now
            };
            db.Histories.InsertOnSubmit(entity);

            Update();
        }
    }
}
