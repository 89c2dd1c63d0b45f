/*
 * Declares a word-search contract with string and Word predicates, a search name and a key-based
 * filter, plus a data-service contract with a parameterless Update.
 */
using System;
using System.Collections;
using ElviLia.Phone.Entity;

namespace ElviLia.Phone
{
    public interface IWordSearch
    {
        Func<string, bool> Search { get; set; }
        Func<Word, bool> SearchByWord { get; set; }
        string SearchName { get; set; }
        IList FilterWord(string searchKey);
    }
}

namespace ElviLia.Phone.Services
{
    public interface IDataService
    {
        void Update();
    }
}
