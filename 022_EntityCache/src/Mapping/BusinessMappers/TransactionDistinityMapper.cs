/*
 * Identity mapper for TaskCompletionSource<ReturnedSaveFuncInfo>: both members hand back the
 * objects they receive, so these completion sources can flow through IItemAsyncMapper-based code
 * untouched.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Serilog;
using PacketParser.BusinessLayer;
using PacketParser.Mapping;

namespace EntityCache.Mapping.BusinessMappers
{
    public class TransactionDistinityMapper
        : IItemAsyncMapper<TaskCompletionSource<ReturnedSaveFuncInfo>, TaskCompletionSource<ReturnedSaveFuncInfo>>
    {
        public static TransactionDistinityMapper Instance { get; } = new();

        /// <summary>
        /// The source object itself is returned in a completed task; destination and the other
        /// arguments play no part, and a null source yields null.
        /// </summary>
        public Task<TaskCompletionSource<ReturnedSaveFuncInfo>> MapAsync(
            string contextGuid,
            TaskCompletionSource<ReturnedSaveFuncInfo> source,
            TaskCompletionSource<ReturnedSaveFuncInfo> destination = null,
            string tranName = "",
            CancellationToken token = default
        )
        {
            return Task.FromResult(source);
        }

        /// <summary>
        /// ToList copies the references into a new list, leaving the input sequence alone; the
        /// destination argument is ignored, and a null source throws ArgumentNullException.
        /// </summary>
        public Task<List<TaskCompletionSource<ReturnedSaveFuncInfo>>> MapListAsync(
            string contextGuid,
            IEnumerable<TaskCompletionSource<ReturnedSaveFuncInfo>> source,
            List<TaskCompletionSource<ReturnedSaveFuncInfo>> destination = null,
            string tranName = "",
            CancellationToken token = default
        )
        {
            return Task.FromResult(source.ToList());
        }
    }
}
