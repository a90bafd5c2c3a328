using System;

namespace EntityCache.Interfaces
{
    /// <summary>
    /// An object that subscribes to an IObsevable and is disposed with it.
    /// </summary>
    public interface IObserver : IDisposable
    {
    }
}
