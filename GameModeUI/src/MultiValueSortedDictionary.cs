using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A dictionary sorted by key that keeps every value added, equal keys included. Enumeration gives
/// the pairs in ascending key order, and values of one key in the order they were added.
/// </summary>
public class MultiValueSortedDictionary<TKey, TValue> : IEnumerable<KeyValuePair<TKey, TValue>>
{
    private readonly SortedDictionary<TKey, List<TValue>> dic = new SortedDictionary<TKey, List<TValue>>();

    /// <summary>
    /// Number of values, not of distinct keys.
    /// </summary>
    public int Count { get; private set; }

    public void Add(TKey key, TValue value)
    {
        List<TValue> list;
        if (!dic.TryGetValue(key, out list))
        {
            list = new List<TValue>();
            dic.Add(key, list);
        }
        list.Add(value);
        Count++;
    }

    public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
    {
        foreach (var pair in dic)
        {
            foreach (var value in pair.Value)
            {
                yield return new KeyValuePair<TKey, TValue>(pair.Key, value);
            }
        }
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }
}
