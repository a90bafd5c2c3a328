using System.Threading.Tasks;

namespace EntityCache.Interfaces.Sync
{
    /// <summary>
    /// The licence serial the host app gives (IUserInterfaceAggregator.LkSerial), in the asynchronous form
    /// the cache start-up reads it. Nothing is looked up or made here: 0 when the host has none.
    /// </summary>
    public static class UserInterfaceAggregatorExtensions
    {
        public static Task<long> GetLkSerialAsync(this IUserInterfaceAggregator aggregator, string contextGuid)
            => Task.FromResult(aggregator?.LkSerial ?? 0L);
    }
}
