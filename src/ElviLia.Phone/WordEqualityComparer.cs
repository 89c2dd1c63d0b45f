/*
 * Compares words by Name alone, for use where an IEqualityComparer of Word is required.
 */
using System.Collections.Generic;
using ElviLia.Phone.Entity;


namespace ElviLia.Phone
{
    public class WordEqualityComparer : IEqualityComparer<Word>
    {
        public bool Equals(Word w1, Word w2)
        {
            return w1.Name == w2.Name;
        }

        public int GetHashCode(Word w)
        {
            // Every word gets the same hash, so hashed lookups always fall through to the Name
            // comparison in Equals.
            return this.GetType().Name.GetHashCode();
        }

        public static WordEqualityComparer GetDefault()
        {
            return new WordEqualityComparer();
        }

    }
}
