/*
 * A bounded first-in-first-out buffer over a ConcurrentQueue: once it is full, adding an item
 * drops the oldest one to make room. Methods catch exceptions, log them through
 * WebErrorLog.Instance.StartLog and return false, null or default instead of throwing. All methods
 * except TryEnqueue also run inside a JaegerMonitor using block.
 */
using PacketParser.Entities;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace ClientHub
{
    internal class CircularConcurrentQueue<T> : IEnumerable<T>
    {
        /// <summary>
        /// Backing store whose own thread-safe Enqueue and TryDequeue handle concurrency, while
        /// this class adds the size bound.
        /// </summary>
        ConcurrentQueue<T> items;

        /// <summary>
        /// Settable, so lowering it does not shrink the queue: with Capacity 3 and Count 5, each
        /// TryEnqueue removes one item and adds one, leaving Count at 5.
        /// </summary>
        public int Capacity { get; set; }
        public int Count
        {
            get
            {
                return items.Count;
            }
        }

        public CircularConcurrentQueue(int capacity)
        {
            using (var _ = new JaegerMonitor())
                try
                {
                    items = new ConcurrentQueue<T>();
                    Capacity = capacity;
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                }
        }

        public IEnumerator<T> GetEnumerator()
        {
            using (var _ = new JaegerMonitor())
                try
                {
                    // ConcurrentQueue enumerates a moment-in-time snapshot, so concurrent enqueues
                    // or evictions do not disturb the loop.
                    return items.GetEnumerator();
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    return null;
                }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            using (var _ = new JaegerMonitor())
                try
                {
                    // Delegates to the generic enumerator so both interfaces share one path.
                    return GetEnumerator();
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    return null;
                }
        }

        public bool TryEnqueue(T item)
        {
            try
            {
                // When full, the oldest item is evicted first: with Capacity 2 holding [a, b],
                // enqueueing c leaves [b, c].
                if (items.Count >= Capacity)
                {
                    // If another thread empties the queue between the count check and this
                    // dequeue, the new item is not added and false is returned.
                    if (items.TryDequeue(out _))
                    {
                        items.Enqueue(item);
                    }
                    else
                        return false;
                }
                else
                {
                    items.Enqueue(item);
                }

                return true;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                return false;
            }
        }

        public bool TryDequeue(out T result)
        {
            using (var _ = new JaegerMonitor())
                try
                {
                    // Returns false and sets result to default when the queue is empty.
                    return items.TryDequeue(out result);
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    result = default;
                    return false;
                }
        }
    }
}
