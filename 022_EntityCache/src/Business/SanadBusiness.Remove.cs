using EntityCache.Business.Accounting;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business
{
    public partial class SanadBusiness
    {
        /// <summary>
        /// Removes from the voucher the rows of the given source documents (details; a plain
        /// voucher stands for itself). When other rows remain, the voucher is saved again without
        /// them; otherwise it is deleted: checked as a delete, its rows taken off the account
        /// balances, then removed. A transaction is opened and closed here only when the caller
        /// gives no tranName.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveAsync(EnSystem system, short tryCount = 10, string tranName = "",
            CancellationToken cancellationToken = default, params Tuple<Document, Guid>[] details)
        {
            using var monitor = new JaegerMonitor(nameof(RemoveAsync));
            var token = cancellationToken;
            var ret = new ReturnedSaveFuncInfo();
            // Callers may pass null entries; they name no document.
            details = details?.Where(q => q != null).ToArray();
            if (details == null || details.Length == 0)
                details = new[] { new Tuple<Document, Guid>(Document.Sanad, Guid) };

            var rest = ListSanad_Det?.Where(d => !details.Any(p => p.Item1 == d.AsType && p.Item2 == d.AsGuid)).ToList();
            if (rest?.Any() == true)
            {
                foreach (var det in ListSanad_Det.Where(d => !rest.Contains(d)).ToList())
                    await RemoveFromListSanad(det.Guid, system, token);
                return await SaveAsync(system, token, true, tranName, autoSanadItemsForSave: details);
            }

            var isTranCreatedHere = string.IsNullOrEmpty(tranName);
            if (isTranCreatedHere)
                tranName = $"{nameof(SanadBusiness)}_Remove_{Guid.NewGuid()}";
            try
            {
                if (isTranCreatedHere)
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager
                        .BeginTransactionAsync(tranName: tranName, memberName: nameof(RemoveAsync)), ReturnedState.NoAction);
                if (ret.HasError)
                    return ret;

                ret.AddReturnedValue(await CheckValidationAsync(system, true, tranName, true, token, details), ReturnedState.NoAction);
                if (ret.HasError)
                    return ret;

                if (SanadType != SanadType.RemindSanads)
                {
                    ret.AddReturnedValue(await ChangeIntegrity.UpdateAccountDatabase(ContextGuid, system, true, this,
                        tryCount, token, tranName, false, details), ReturnedState.NoAction);
                    if (ret.HasError)
                        return ret;
                }

                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.ISanad
                    .RemoveAsync(Guid, tryCount, token, tranName), ReturnedState.NoAction);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Error on remove sanad");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                if (isTranCreatedHere)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid: ContextGuid,
                        tranName: tranName, isRollBack: ret.HasError, memberName: nameof(RemoveAsync)), ReturnedState.NoAction);
            }
            return ret;
        }
    }
}
