/*
 * Lets TaskCompletionSource<ReturnedSaveFuncInfo> objects pass through the IItemAsyncMapper
 * interface unchanged, so they can go wherever a mapper is expected without any conversion.
 */
using PacketParser.BusinessLayer;
using PacketParser.Mapping;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.BusinessLogic;

namespace EntityCache.Mapping.BusinessMappers
{
    public class TransactionDistinityMapper : IItemAsyncMapper<TaskCompletionSource<ReturnedSaveFuncInfo>, TaskCompletionSource<ReturnedSaveFuncInfo>>
    {
        public static TransactionDistinityMapper Instance { get; } = new TransactionDistinityMapper();
        /// <summary>
        /// Returns the same TaskCompletionSource it received, ignoring destination, contextGuid and
        /// tranName; a null source gives a task holding null.
        /// </summary>
        public Task<TaskCompletionSource<ReturnedSaveFuncInfo>> MapAsync(string contextGuid, TaskCompletionSource<ReturnedSaveFuncInfo> source, TaskCompletionSource<ReturnedSaveFuncInfo> destination = null, string tranName = "", CancellationToken token = new CancellationToken())
        {
            return Task.FromResult(source);
        }
        /// <summary>
        /// Builds a new list with the same TaskCompletionSource references in source order; any
        /// passed destination is ignored, and a null source makes ToList throw
        /// ArgumentNullException.
        /// </summary>
        public Task<List<TaskCompletionSource<ReturnedSaveFuncInfo>>> MapListAsync(string contextGuid, IEnumerable<TaskCompletionSource<ReturnedSaveFuncInfo>> source, List<TaskCompletionSource<ReturnedSaveFuncInfo>> destination = null, string tranName = "", CancellationToken token = new CancellationToken())
        {
            return Task.FromResult(source.ToList());
        }
    }
}
