/*
 * Keeps a bounded FIFO over a ConcurrentQueue: when the count has reached Capacity, adding an item
 * first removes the oldest one. Every member catches any exception, logs it through Serilog and
 * answers with false, default or null rather than throwing. All methods except TryEnqueue open a
 * JaegerMonitor for the length of the call.
 */
using PacketParser.Entities;
using Serilog;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace ClientHub
{
    internal class CircularConcurrentQueue<T> : IEnumerable<T>, IEnumerable
    {
        /// <summary>
        /// Only TryEnqueue compares the count against Capacity.
        /// </summary>
        private ConcurrentQueue<T> items;

        public int Capacity { get; set; }
        public int Count => items.Count;

        public CircularConcurrentQueue(int capacity)
        {
            using var jaegerMonitor = new JaegerMonitor();
            try
            {
                items = new ConcurrentQueue<T>();

                Capacity = capacity;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public IEnumerator<T> GetEnumerator()
        {
            using var jaegerMonitor = new JaegerMonitor();
            try
            {
                return items.GetEnumerator();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return null;
            }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            using var jaegerMonitor = new JaegerMonitor();
            try
            {
                return GetEnumerator();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return null;
            }
        }

        /// <summary>
        /// With Capacity 3 holding A,B,C, enqueuing D removes A and yields B,C,D. If Capacity is
        /// lowered below the count, each call removes one and adds one, so the count never shrinks
        /// to the new limit.
        /// </summary>
        public bool TryEnqueue(T item)
        {
            try
            {
                if (items.Count >= Capacity)
                {
                    if (items.TryDequeue(out _))
                    {
                        items.Enqueue(item);
                    }
                    else
                    {
                        // Reached when nothing could be removed, for example with Capacity 0 on an
                        // empty queue, so the item is not stored.
                        return false;
                    }
                }
                else
                {
                    items.Enqueue(item);
                }

                return true;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return false;
            }
        }

        public bool TryDequeue(out T result)
        {
            using var jaegerMonitor = new JaegerMonitor();
            try
            {
                // Returns false with result set to default when the queue is empty.
                return items.TryDequeue(out result);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                result = default;
                return false;
            }
        }
    }
}
