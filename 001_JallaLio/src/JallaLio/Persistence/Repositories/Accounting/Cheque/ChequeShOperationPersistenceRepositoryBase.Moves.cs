using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting.Cheque;
using JallaLio.Entities.Accounting.Cheque;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using PacketParser.Entities;

namespace JallaLio.Persistence.Repositories.Accounting.Cheque
{
    /// <summary>
    /// The cheque move's queries (IChequeShOperationRepository): the operations of the issued
    /// cheque whose number is the given code, and the removal with retries.
    /// </summary>
    internal abstract partial class ChequeShOperationPersistenceRepositoryBase
    {
        /// <summary>
        /// Operations of the cheque dated on or after dateChange.
        /// </summary>
        public Task<IEnumerable<ChequeShOperationBusiness>> GetDepositsAsync(long code, CancellationToken token, string tranName, DateTime dateChange) =>
            GetByChequeCodeAsync(code, q => q.DateM >= dateChange, token, tranName);

        /// <summary>
        /// Operations that collected the cheque (declared collected or paid).
        /// </summary>
        public Task<IEnumerable<ChequeShOperationBusiness>> GetVosooliesAsync(long code, CancellationToken token, string tranName) =>
            GetByChequeCodeAsync(code, q => q.NewState == ENCheckSHStatus.Elam_Vosol || q.NewState == ENCheckSHStatus.Pardakht_Shode, token, tranName);

        /// <summary>
        /// Operations that returned the cheque.
        /// </summary>
        public Task<IEnumerable<ChequeShOperationBusiness>> GetBargashtiesAsync(long code, CancellationToken token, string tranName) =>
            GetByChequeCodeAsync(code, q => q.NewState == ENCheckSHStatus.Bargasht_Zadan || q.NewState == ENCheckSHStatus.Pardakht_Shode_Bargashti, token, tranName);

        /// <summary>
        /// Operations whose new state is the given one or, for a combined value, one whose bits it holds.
        /// </summary>
        public Task<IEnumerable<ChequeShOperationBusiness>> GetPardakhtiByStatusAsync(long code, ENCheckSHStatus status, CancellationToken token, string tranName) =>
            GetByChequeCodeAsync(code, q => q.NewState == status || (q.NewState != ENCheckSHStatus.Skip && ((short)q.NewState & (short)status) == (short)q.NewState), token, tranName);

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

        private async Task<IEnumerable<ChequeShOperationBusiness>> GetByChequeCodeAsync(long code, Func<ChequeShOperation, bool> where, CancellationToken token, string tranName)
        {
            var dbcontext = (Acc_ModelContext)await this.dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                var number = code.ToString();
                var ops = await dbcontext.ChequeShOperation.Where(q => q.Cheque.Number == number)
                    .OrderBy(q => q.DateM).ThenBy(q => q.Ordinal).ToListAsync(token).ConfigureAwait(false);
                return await MapFromDatabase.MapListAsync(ContextGuid, ops.Where(where).ToList(), null, tranName, token).ConfigureAwait(false);
            }
            catch (Exception ex) when (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
            {
                throw new OperationCanceledException();
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await dbcontext.DisposeAsync().ConfigureAwait(false);
            }
        }
    }
}
