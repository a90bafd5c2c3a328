using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace PacketParser.Mapping
{
    /// <summary>
    /// Copies one kind of record into another, within the cache of one context. MapAsync fills the
    /// given destination, or a new one when none is given, and gives null for a null source;
    /// MapListAsync maps each item of a list.
    /// </summary>
    public interface IItemAsyncMapper<TSource, TDestination>
    {
        Task<TDestination> MapAsync(string contextGuid, TSource source, TDestination destination = default, string tranName = "", CancellationToken token = default);

        Task<List<TDestination>> MapListAsync(string contextGuid, IEnumerable<TSource> source, List<TDestination> destination = default, string tranName = "", CancellationToken token = default);
    }
}
