using System.Collections;
using System.Collections.Generic;

namespace PacketParser.Assistance
{
    /// <summary>
    /// A list that many threads may add to, remove from and enumerate at once: every call takes
    /// the lock, and enumeration walks a snapshot.
    /// </summary>
    public class ConcurrentList<T> : IEnumerable<T>
    {
        private readonly List<T> _items = new List<T>();
        private readonly object _lock = new object();

        public int Count { get { lock (_lock) return _items.Count; } }

        public void Add(T item) { lock (_lock) _items.Add(item); }

        public bool Remove(T item) { lock (_lock) return _items.Remove(item); }

        public void Clear() { lock (_lock) _items.Clear(); }

        public bool Contains(T item) { lock (_lock) return _items.Contains(item); }

        public int IndexOf(T item) { lock (_lock) return _items.IndexOf(item); }

        public void RemoveAt(int index) { lock (_lock) _items.RemoveAt(index); }

        public T this[int index]
        {
            get { lock (_lock) return _items[index]; }
            set { lock (_lock) _items[index] = value; }
        }

        public IEnumerator<T> GetEnumerator()
        {
            List<T> snapshot;
            lock (_lock) snapshot = new List<T>(_items);
            return snapshot.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
