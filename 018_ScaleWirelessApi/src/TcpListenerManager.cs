/*
 * Tracks the listening servers by port. The indexer setter accepts a port only once: setting the
 * same instance again does nothing and a different instance throws. Add with key and value
 * overwrites silently, while Add with a pair throws on a duplicate port as Dictionary.Add does.
 * Clear and Dispose dispose every listener, whereas Remove only drops the entry.
 */
using System;
using System.Collections.Generic;

namespace ScaleWirelessApi
{
    public class TcpListenerManager : IDictionary<int, TcpServerConnection>, IDisposable
    {
        private bool isDisposed;

        public TcpServerConnection this[int port] 
        { 
            get => listeners[port]; 
            set 
            {
                if (isDisposed)
                    throw new InvalidOperationException("You can not add to a disposed TcpListenerManager");

                if (listeners.ContainsKey(port))
                {
                    // ignore, it is already added
                    if (listeners[port] == value)
                        return;
                    // this is not allowed now 
                    throw new InvalidOperationException("The connection is already in cache");
                }
                listeners[port] = value; 
            }
        }

        private Dictionary<int, TcpServerConnection> listeners = new Dictionary<int, TcpServerConnection>();

        public ICollection<int> Keys => listeners.Keys;

        public ICollection<TcpServerConnection> Values => listeners.Values;

        public int Count => listeners.Count;

        public bool IsReadOnly => false;

        /// <summary>
        /// TcpServerConnection.Start registers itself through this overload under the port its
        /// listener actually bound.
        /// </summary>
        public void Add(int key, TcpServerConnection value)
        {
            if (isDisposed)
                throw new InvalidOperationException("You can not add to a disposed TcpListenerManager");

            // Plain indexer assignment on the inner map, so an existing listener for the port is
            // replaced without being disposed.
            listeners[key] = value;
        }

        public void Add(KeyValuePair<int, TcpServerConnection> item)
        {
            if (isDisposed)
                throw new InvalidOperationException("You can not add to a disposed TcpListenerManager");

            listeners.Add(item.Key, item.Value);
        }

        /// <summary>
        /// Unlike Dispose, this leaves the manager open for new adds.
        /// </summary>
        public void Clear()
        {
            foreach (var item in listeners)
                item.Value.Dispose();
            listeners.Clear();
        }

        /// <summary>
        /// Compares ports only.
        /// </summary>
        public bool Contains(KeyValuePair<int, TcpServerConnection> item)
        {
            return listeners.ContainsKey(item.Key);
        }

        public bool ContainsKey(int port)
        {
            return listeners.ContainsKey(port);
        }

        public void CopyTo(KeyValuePair<int, TcpServerConnection>[] array, int arrayIndex)
        {
            ((ICollection<KeyValuePair<int, TcpServerConnection>>)listeners).CopyTo(array, arrayIndex);
        }

        public System.Collections.Generic.IEnumerator<KeyValuePair<int, TcpServerConnection>> GetEnumerator()
        {
            return listeners.GetEnumerator();
        }

        /// <summary>
        /// The removed listener is not disposed.
        /// </summary>
        public bool Remove(int port)
        {
            return listeners.Remove(port);
        }

        public bool Remove(KeyValuePair<int, TcpServerConnection> item)
        {
            return listeners.Remove(item.Key);
        }

        public bool TryGetValue(int port, out TcpServerConnection value)
        {
            return listeners.TryGetValue(port, out value);
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Sets the flag that makes the add paths throw, then disposes each listener; the entries
        /// stay in the map, so Keys and Count still report them.
        /// </summary>
        public void Dispose()
        {
            isDisposed = true;
            foreach (var item in listeners)
                item.Value.Dispose();
            
        }

    }
}
