/*
 * Matches words against a search name: a pattern with optional "*" wildcards, optionally followed
 * by ":n" to require exactly n letters. BaseWordSearchEngine tests either a string or a Word, and
 * WordSearchEngineFactory hands out its tests as delegates. The factory reuses one static engine
 * and overwrites its SearchName and IsCaseSensitive on every call, so a delegate obtained earlier
 * follows the latest pattern rather than the one it was requested with.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ElviLia.Phone.Entity;
using ElviLia.Phone.Services;
using System.Data.Linq;

namespace ElviLia.Phone
{
    public class DefaultWordSearchEngine:IWordSearch
    {
        public DefaultWordSearchEngine(string searchName)
        {
            this.SearchName = searchName;
            // The delegates bind the virtual overloads, so they call whatever a subclass
            // overrides.
            this.Search = SearchWord;
            this.SearchByWord = SearchWord;
        }

        public Func<string, bool> Search
        {
            get;
            set;
        }

        public Func<Word, bool> SearchByWord
        {
            get;
            set;
        }

        public string SearchName
        {
            get;
            set;
        }

        protected virtual bool SearchWord(string word)
        {
            // The default engine accepts every word, whether given as a string or a Word.
            return true;
        }
        protected virtual bool SearchWord(Word word)
        {
            return true;
        }

        public virtual IList FilterWord(string searchKey)
        {
            throw new NotSupportedException();
        }
    }
    public class BaseWordSearchEngine : DefaultWordSearchEngine
    {

        public BaseWordSearchEngine(string searchName):base(searchName)
        {

        }


        public bool IsCaseSensitive
        {
            get;
            set;
        }


        protected override bool SearchWord(string word)
        {
            // Both the length suffix and the pattern must pass. For example, "ab*:4" accepts
            // "abcd" but rejects "abc".
            return CheckWordLength(word, SearchName) && SearchFilerWord(word, SearchName);
        }

        private bool FilerChinese(string word, string ht)
        {
            if (ht == null)
                return false;
            return !string.IsNullOrEmpty(ht) && ht.Contains(word);
        }

        protected override bool SearchWord(Word word)
        {
            if (!IsCaseSensitive)
            {
                // This rewrites the shared SearchName, so once a case-insensitive call runs, the
                // pattern stays lowercase for later calls too.
                SearchName = SearchName.ToLower();
            }
            return SearchWord(IsCaseSensitive ? word.Name : word.Name.ToLower());
        }

        private bool CheckWordLength(string word, string searchName)
        {
            int length = 0;
            // Only the text after the first colon counts. int.Parse throws on a non-number such as
            // "ab:x", and 0 or an empty suffix means any length.
            string[] names = searchName.Split(':');
            if (names.Length > 1 && !string.IsNullOrEmpty(names[1]))
            {
                length = int.Parse(names[1]);
            }
            return length > 0 ? word.Length == length : true;
        }

        private bool SearchFilerWord(string word, string searchName)
        {
            if (searchName.Contains(":"))
            {
                searchName = searchName.Substring(0, searchName.IndexOf(":"));
            }
            // The case depends on the number of stars. No star means a prefix test ("ab" matches
            // "abc"). One star means prefix plus suffix ("a*e" matches "apple", "*ing" matches any
            // word ending in ing). Two or more stars also require each middle piece.
            string[] split = searchName.Split('*');
            if (split.Length == 1)
            {
                return word.StartsWith(searchName);
            }
            else if (split.Length == 2)
            {
                if (string.IsNullOrEmpty(split[0]))
                {
                    return word.EndsWith(split[1]);
                }
                else
                {
                    return word.StartsWith(split[0]) && word.EndsWith(split[1]);
                }
            }
            else if (split.Length >= 3)
            {
                List<bool> result = new List<bool>();
                int searchTimes =split.Length - 2;//除去开始和结束的符号匹配数
                // Middle pieces are searched from the first star's position onward. For "a*pp*e"
                // on "apple", the star is at 1, so searchWord is "pple", which contains "pp"; with
                // start "a" and end "e" the result is true. The index is pulled back to the last
                // letter for short words.
                int indexOfChar = searchName.IndexOf("*");
                if (word.Length - 1 < indexOfChar)
                {
                    indexOfChar = word.Length - 1;
                }
                string searchWord = word.Substring(indexOfChar);
                // i advances inside the index, so the loop reads split[1] through
                // split[searchTimes], which is every piece except the first and last. Pieces are
                // checked only for presence, not for order.
                for (int i = 0; i < searchTimes; )
                {
                    result.Add(searchWord.Contains(split[++i]));
                }
                return CheckStartEnd(word, split[0],true) && !result.Contains(false) && CheckStartEnd(word, split[split.Length - 1],false);
            }
            return true;
        }


        private bool CheckStartEnd(string word, string searchName,bool IsStart)
        {
            // An empty end piece, as produced by a leading or trailing star, always passes.
            if (string.IsNullOrEmpty(searchName))
            {
                return true;
            }
            if (IsStart)
            {
                return word.StartsWith(searchName);
            }
            else
            {
                return word.EndsWith(searchName);
            }
        }
    }

    public class WordSearchEngineFactory
    {
        /// <summary>
        /// One engine is shared by both factory methods and by every delegate they return.
        /// </summary>
        static BaseWordSearchEngine wordSearchEngine;

        /// <summary>
        /// The string test does no lowering, so it matches the case exactly as given, whatever
        /// IsCaseSensitive was last set to.
        /// </summary>
        public static Func<string, bool> GetDefaultSearch(string searchName)
        {
            if (wordSearchEngine == null)
            {
                wordSearchEngine = new BaseWordSearchEngine(searchName);
            }
            wordSearchEngine.SearchName = searchName;
            return wordSearchEngine.Search;
        }

        /// <summary>
        /// Case-sensitive substring test that returns true only when ht is non-empty and contains
        /// word.
        /// </summary>
        public static bool FilerChinese(string word, string ht)
        {
            if (ht == null)
                return false;
            return !string.IsNullOrEmpty(ht) && ht.Contains(word);
        }

        public static Func<Word, bool> GetWordSearch(string searchName, bool isCaseSensitive)
        {
            if (wordSearchEngine == null)
            {
                wordSearchEngine = new BaseWordSearchEngine(searchName) { IsCaseSensitive = isCaseSensitive };
            }
            // In case-insensitive mode, both the pattern and word.Name are lowered before
            // matching, so "Ab*" matches a word named "about".
            wordSearchEngine.IsCaseSensitive = isCaseSensitive;
            wordSearchEngine.SearchName = searchName;
            return wordSearchEngine.SearchByWord;
        }
    }
}
