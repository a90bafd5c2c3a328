/*
 * Keeps a ConcurrentList of observers that can subscribe and unsubscribe, and disposes them all at
 * once. Exceptions in any of these calls are logged and swallowed.
 */
using EntityCache.Interfaces;
using PacketParser.Assistance;
using Serilog;
using System;
using System.Threading.Tasks;

namespace EntityCache
{
    public class Obsevable : IObsevable
    {
        ConcurrentList<IObserver> observers = new ConcurrentList<IObserver>();

        bool isDisposed = false;

        public Task DisposeObservers()
        {
            try
            {
                // The flag is set before the loop, so disposal runs once and later calls do
                // nothing; afterward the list is replaced by an empty one.
                if (!isDisposed && observers != null)
                {
                    isDisposed = true;
                    foreach (var item in observers)
                    {
                        item?.Dispose();
                    }

                    observers = new ConcurrentList<IObserver>();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            // The work is synchronous, so the returned task is already completed.
            return Task.CompletedTask;
        }

        public void Subscribe(IObserver observer)
        {
            try
            {
                observers.Add(observer);
            }
            catch (Exception ex) { Log.Error(ex, ""); }
        }

        public void UnSubscribe(IObserver observer)
        {
            try
            {
                observers.Remove(observer);
            }
            catch (Exception ex) { Log.Error(ex, ""); }
        }
    }
}
