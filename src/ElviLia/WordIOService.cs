/*
 * Reads word lists from packaged text resources under "resources" and stores them through a data
 * context created per service instance. LoadBaseWords seeds the Words table from baseWord only
 * when the table is empty and returns every stored word sorted by Name. LoadFromText returns a
 * category's stored words when that category exists; otherwise it parses the resource, saves a
 * Category row and the words, and returns them. LoadLibrary only parses a list of names and
 * touches no database.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Resources;
using ElviLia.Phone.Entity;

namespace ElviLia
{
    /// <summary>
    /// 类型相关的所有的检索、筛选、生成都基于此服务
    /// </summary>
    public class WordIOService
    {
        /// <summary>
        /// Each WordIOService gets its own data context; MainPageViewModel creates a new service
        /// for every load.
        /// </summary>
        ElviLiaDbDataContext db;

        public WordIOService()
        {
            db = ElviLiaDbDataContext.GetNewDataContext();
        }
        /// <summary>
        ///  <para>注：这里将类型和读取的文件来源混在了一起</para>
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        public IList<Word> LoadFromText(string file)
        {
            var words = new System.Collections.ObjectModel.ObservableCollection<Word>();
            // Once a category row exists, its words always come from the database and the text
            // resource is not read again.
            if (db.Categories.Any(e => e.Name == file))
                return new System.Collections.ObjectModel.ObservableCollection<Word>(db.Words.Where(e => e.Category == file));

            // For file "cet4" this resolves to the relative resource "resources//cet4.txt".
            Uri uri = new Uri(string.Format("resources//{0}.txt", file), UriKind.Relative);
            var streamInfo = Application.GetResourceStream(uri);
            if (streamInfo != null && streamInfo.Stream != null)
            {
                using (var reader = new StreamReader(streamInfo.Stream, System.Text.Encoding.UTF8))
                {
                    string str = null;
                    while ((str = reader.ReadLine()) != null)
                    {
                        // Each record spans two lines, a name and then its explanation; an odd
                        // line count leaves the last word's Explain null, because ReadLine returns
                        // null at end of stream.
                        words.Add(new Word { Name = str, Explain = reader.ReadLine(), Category = file });
                    }
                }
            }
            // The category is saved even when the resource is missing and no words were read, so
            // later calls take the database branch and return an empty collection.
            db.Categories.InsertOnSubmit(new Category { Name = file });
            db.SubmitChanges();
            db.Words.InsertAllOnSubmit(words);
            db.SubmitChanges();
            return words;
        }

        public IList<Word> LoadLibrary(string file)
        {
            var words = new System.Collections.ObjectModel.ObservableCollection<Word>();
            Uri uri = new Uri(string.Format("resources//{0}.txt", file), UriKind.Relative);
            var streamInfo = Application.GetResourceStream(uri);
            if (streamInfo != null && streamInfo.Stream != null)
            {
                using (var reader = new StreamReader(streamInfo.Stream, System.Text.Encoding.UTF8))
                {
                    string str = null;
                    while ((str = reader.ReadLine()) != null)
                    {
                        // One name per line with only Name set; a blank line yields a word with an
                        // empty Name.
                        words.Add(new Word { Name = str });
                    }
                }
            }
            return words;
        }

        public IList<Word> LoadBaseWords()
        {
            // Any existing row, from any source, skips seeding.
            if (db.Words.Count() == 0)
            {
                var words = new System.Collections.ObjectModel.ObservableCollection<Word>();
                var uri = new Uri(string.Format("resources//{0}.txt", "baseWord"), UriKind.Relative);
                var streamInfo = Application.GetResourceStream(uri);
                if (streamInfo != null && streamInfo.Stream != null)
                {
                    using (var reader = new StreamReader(streamInfo.Stream, System.Text.Encoding.UTF8))
                    {
                        string str = null;
                        while ((str = reader.ReadLine()) != null)
                        {
                            var s = str.Split('|');
                            // Lines are name|explain|pron|category; a line that does not split
                            // into exactly four parts, for example one whose explanation contains
                            // '|', is skipped.
                            if (s.Length == 4)
                            {
                                words.Add(new Word
                                {
                                    Name = s[0],
                                    Explain = s[1],
                                    Pron = s[2],
                                    Category = s[3],
                                    WordExtesion = new WordExtesion { Name = s[0] }
                                });
                            }
                        }
                    }
                }
                db.Words.InsertAllOnSubmit(words);
                db.SubmitChanges();
            }
            // Both paths return from the database, so freshly seeded words also come back ordered
            // by Name.
            return db.Words.OrderBy(e => e.Name).ToList();
        }
    }
}
