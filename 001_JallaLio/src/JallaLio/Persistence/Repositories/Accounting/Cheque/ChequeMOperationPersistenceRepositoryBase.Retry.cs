using System;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.BusinessLayer;

namespace JallaLio.Persistence.Repositories.Accounting.Cheque
{
    internal abstract partial class ChequeMOperationPersistenceRepositoryBase
    {
        /// <summary>
        /// Removes the cheque's operations, trying again (up to tryCount times in all) while the removal reports an error.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveByChequeGuidAsync(Guid chequeGuid, short tryCount, CancellationToken token, string tranName)
        {
            var ret = await RemoveByChequeGuidAsync(chequeGuid, token, tranName).ConfigureAwait(false);
            for (var i = 1; i < tryCount && ret.HasError; i++)
                ret = await RemoveByChequeGuidAsync(chequeGuid, token, tranName).ConfigureAwait(false);
            return ret;
        }
    }
}
