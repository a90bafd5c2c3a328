/*
 * Base for index mappers that takes on the IndexEntityBusiness mapping interface but supports
 * neither of its calls: both return an already faulted task holding a NotSupportedException.
 */
using EntityCache.Business;
using PacketParser.Mapping;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Indexes
{
    public abstract class IxBaseMapper : IItemAsyncMapper<IndexEntityBusiness, IndexEntityBusiness>
    {
        /// <summary>
        /// Protected, so only derived mappers can construct it.
        /// </summary>
        protected IxBaseMapper() { }
        public Task<IndexEntityBusiness> MapAsync(string contextGuid, IndexEntityBusiness source,
            IndexEntityBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            // Nothing is thrown at the call itself; the exception surfaces when the caller awaits
            // or reads the task.
            return Task.FromException<IndexEntityBusiness>(new System.NotSupportedException());
        }

        public Task<List<IndexEntityBusiness>> MapListAsync(string contextGuid, IEnumerable<IndexEntityBusiness> source,
            List<IndexEntityBusiness> destination = null,
            string tranName = "", CancellationToken token = default)
        {
            return Task.FromException<List<IndexEntityBusiness>>(new System.NotSupportedException());
        }
    }

}
