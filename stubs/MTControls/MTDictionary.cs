// Stand-in for the maker's MTControls library: MTDictionary, the dictionary of named streams, and
// ToMTDictionary, which builds one from a sequence.
using System;
using System.Collections.Generic;

namespace MTControls
{
    public class MTDictionary<TKey, TValue> : Dictionary<TKey, TValue>
    {
    }

    public static class MTDictionaryExtensions
    {
        public static MTDictionary<TKey, TValue> ToMTDictionary<TSource, TKey, TValue>(this IEnumerable<TSource> source,
            Func<TSource, TKey> keySelector, Func<TSource, TValue> valueSelector)
        {
            var dictionary = new MTDictionary<TKey, TValue>();
            foreach (TSource item in source)
                dictionary.Add(keySelector(item), valueSelector(item));
            return dictionary;
        }
    }
}
