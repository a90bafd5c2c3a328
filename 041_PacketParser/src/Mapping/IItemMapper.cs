using System.Threading;

namespace PacketParser.Mapping
{
    /// <summary>
    /// Synchronous twin of IItemAsyncMapper: copies one record into another (a new one when no
    /// destination is given) within the cache of one context.
    /// </summary>
    public interface IItemMapper<TSource, TDestination>
    {
        TDestination Map(string contextGuid, TSource source, TDestination destination = default, string tranName = "", CancellationToken token = default);
    }
}
