/*
 * Wraps any IGrouping in a public class that forwards Key and enumeration to the wrapped grouping,
 * so grouped query results can be bound. Each enumeration reads the wrapped grouping again.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Phone.Framework.Collections
{
    /// <summary>
    /// 可绑定的分组
    /// </summary>
    public class PublicGrouping<TKey, TElement> : IGrouping<TKey, TElement>
    {
        private readonly IGrouping<TKey, TElement> _internalGrouping;

        public PublicGrouping(IGrouping<TKey, TElement> internalGrouping)
        {
            _internalGrouping = internalGrouping;
        }

        public TKey Key
        {
            get { return _internalGrouping.Key; }
        }

        public IEnumerator<TElement> GetEnumerator()
        {
            return _internalGrouping.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
