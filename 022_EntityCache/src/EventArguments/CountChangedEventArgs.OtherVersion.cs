/*
 * EventArgs subclass with one count, set by the constructor but publicly writable afterwards.
 */
using System;

namespace EntityCache.EventArguments
{
    public class CountChangedEventArgs : EventArgs
    {
        public int NewCount { get; set; }
        public CountChangedEventArgs(int newCount)
        {
            this.NewCount = newCount;
        }
    }
}
