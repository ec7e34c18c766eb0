// Replacement for NGUI's BetterList: a list that the JSON keys convert to.
using System.Collections;
using System.Collections.Generic;

public class BetterList<T> : IEnumerable<T>
{
    private readonly List<T> m_items;

    public BetterList() { m_items = new List<T>(); }
    private BetterList(List<T> items) { m_items = items; }

    public static implicit operator BetterList<T>(List<T> items) { return new BetterList<T>(new List<T>(items)); }

    /// <summary>
    /// This is a read-only count here, while NGUI's size is a writable field beside its buffer
    /// array.
    /// </summary>
    public int size { get { return m_items.Count; } }
    public T this[int i] { get { return m_items[i]; } set { m_items[i] = value; } }
    public void Add(T item) { m_items.Add(item); }
    public bool Remove(T item) { return m_items.Remove(item); }
    public bool Contains(T item) { return m_items.Contains(item); }
    public void Clear() { m_items.Clear(); }

    public IEnumerator<T> GetEnumerator() { return m_items.GetEnumerator(); }
    IEnumerator IEnumerable.GetEnumerator() { return m_items.GetEnumerator(); }
}
