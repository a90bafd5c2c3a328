/*
 * Reads and writes the A2re fields kept on received-cheque rows, and finds the bank detail account
 * of a cheque's latest vagozarshode operation from its operation history. The two reads and the
 * save each take a context from dbContext and dispose it only when tranName is empty, so under a
 * named transaction the caller keeps the context. GetBankVagozarGuidAsync opens no context itself
 * and goes through ChequeMOperationBusiness with the same tranName. Every list-based move method
 * throws NotSupportedException.
 */
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Cheque;
using EntityCache.Business.Accounting.Cheque.Receptioncheque;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Filters;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Accounting
{
    /// <summary>
    /// The members of EntityCache's received-cheque repository interface. The transfer (A2re) side
    /// of a cheque is kept on the cheque row itself; the moves of a cheque (handing to a bank,
    /// cashing, bouncing...) are ChequeMOperation rows that ChequeMOperationBusiness writes, so the
    /// older per-list moves are not done here, as in the issued-cheque repository.
    /// </summary>
    public abstract partial class ViewCheckMBasePersistenceRepository
    {
        /// <summary>
        /// The transfer side of one received cheque, read from the cheque row; null when the cheque
        /// is unknown or was not received by transfer.
        /// </summary>
        public async Task<ReceptionChequeMA2reBusiness> GetByGuidChequeAsync(Guid guidCheque, string tranName)
        {
            var context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                // Putting Aval2re in the query makes a cheque that exists without a transfer side
                // give the same null as an unknown Guid. AsNoTracking fits because the row is only
                // copied into a new business object. No cancellation token is passed to this
                // query.
                var cheque = await context.ReceptionCheck.AsNoTracking().FirstOrDefaultAsync(q => q.Guid == guidCheque && q.Aval2re).ConfigureAwait(false);
                if (cheque == null)
                    return null;
                // Nullable columns are flattened to Guid.Empty or DateTime.MinValue, so a caller
                // cannot tell a stored null from those values. For example, a row with
                // A2re_ReceptionDate null comes back with ReceptionDate equal to
                // DateTime.MinValue.
                return new ReceptionChequeMA2reBusiness(ContextGuid)
                {
                    Guid = cheque.Guid,
                    TafsilGuid = cheque.A2re_PardazandeTafsilGuid ?? Guid.Empty,
                    MoeinGuid = cheque.A2re_PardazandeMoeinGuid ?? Guid.Empty,
                    UserGuid = cheque.UserGuid ?? Guid.Empty,
                    ReceptionDate = cheque.A2re_ReceptionDate ?? DateTime.MinValue,
                    Is_Enteghali = cheque.IsEnteghali,
                    Modified = cheque.Modified
                };
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync().ConfigureAwait(false);
            }
        }

        public async Task<bool> CheckMA2re_ISEnteghaliAsync(Guid guid, CancellationToken token, string tranName)
        {
            var context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                // Runs as a single existence query. The result is true only when the row exists
                // and has both Aval2re and IsEnteghali set, and an unknown Guid gives false rather
                // than an error.
                return await context.ReceptionCheck.AnyAsync(q => q.Guid == guid && q.Aval2re && q.IsEnteghali, token).ConfigureAwait(false);
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Writes the transfer side onto the cheque row of the same Guid; a cheque not stored yet
        /// is an error.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveA2reAsync(ReceptionChequeMA2reBusiness item, short tryCount, string tranName)
        {
            var ret = new ReturnedSaveFuncInfo();
            var context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                // The row is loaded with tracking, which is what lets SaveChangesAsync below
                // detect the assignments that follow.
                var cheque = await context.ReceptionCheck.FirstOrDefaultAsync(q => q.Guid == item.Guid).ConfigureAwait(false);
                if (cheque == null)
                    return ret.AddError("چک دریافتی یافت نشد");
                // Setting Aval2re is what makes GetByGuidChequeAsync and
                // CheckMA2re_ISEnteghaliAsync find this row afterwards. Columns not assigned here
                // keep their stored values.
                cheque.Aval2re = true;
                cheque.A2re_PardazandeTafsilGuid = item.TafsilGuid;
                cheque.A2re_PardazandeMoeinGuid = item.MoeinGuid;
                cheque.UserGuid = item.UserGuid;
                cheque.A2re_ReceptionDate = item.ReceptionDate;
                cheque.IsEnteghali = item.Is_Enteghali;
                cheque.Modified = item.Modified;
                // tryCount is not used in this method, and no cancellation token reaches the query
                // or the save.
                await context.SaveChangesAsync().ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                // A failed read or save is logged and recorded on the returned result instead of
                // being thrown, just as the not-found case returns an error result. Callers must
                // therefore inspect the result to detect failure.
                ret.AddReturnedValue(ex);
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync().ConfigureAwait(false);
            }
            return ret;
        }

        /// <summary>
        /// The bank detail account of the cheque's latest handing to a bank (its newest
        /// vagozarshode operation); Guid.Empty when it was never handed over.
        /// </summary>
        public async Task<Guid> GetBankVagozarGuidAsync(Guid chequeGuid, CancellationToken token, string tranName)
        {
            // All operations of the cheque are loaded through the business layer with the same
            // tranName. The choice of operation is then made in memory.
            var operations = await ChequeMOperationBusiness.GetAllAsync(ContextGuid, new ChequeMOperationFilter { ChequeGuid = chequeGuid }, token, tranName).ConfigureAwait(false);
            // Sorting by Ordinal descending before FirstOrDefault selects the newest vagozarshode
            // move. For example, Ordinal 1 vagozarshode to A, 2 another state, 3 vagozarshode to B
            // gives B. A null operations list yields null here, and that null becomes Guid.Empty
            // below.
            var vagozar = operations?.OrderByDescending(q => q.Ordinal).FirstOrDefault(q => q.NewState == ENUMCheck.vagozarshode);
            return vagozar?.DebitTafsilGuid ?? Guid.Empty;
        }

        /// <summary>
        /// These members exist only to satisfy the interface. Each is expression-bodied and not
        /// async, so NotSupportedException is thrown at the call itself, before any Task is
        /// returned.
        /// </summary>
        public Task<ReturnedSaveFuncInfoWithValue<int>> VagozarKardanAsync(List<ViewCheckMBusiness> checkList, Guid guid, DateTime dateM, int sanadNo, CancellationToken token, string tranName) => throw new NotSupportedException();
        public Task<ReturnedSaveFuncInfoWithValue<int>> BargashtZadanAsync(List<ViewCheckMBusiness> checkList, DateTime dateM, int sanadNo, CancellationToken token, string tranName) => throw new NotSupportedException();
        public Task<ReturnedSaveFuncInfo> NaghdKardanAsync(List<ViewCheckMBusiness> checkList, Guid guid, DateTime dateM, int sanadNo, CancellationToken token, string tranName) => throw new NotSupportedException();
        public Task<ReturnedSaveFuncInfo> EbtalAsync(List<ViewCheckMBusiness> checkList, CancellationToken token, string tranName) => throw new NotSupportedException();
        public Task<ReturnedSaveFuncInfoWithValue<int>> VosolKardanAsync(List<ViewCheckMBusiness> checkList, DateTime dateM, int sanadNo, CancellationToken token, string tranName) => throw new NotSupportedException();
        public Task<ReturnedSaveFuncInfo> OdatBargashtiAsync(List<ViewCheckMBusiness> checkList, DateTime dateM, int sanadNo, CancellationToken token, string tranName) => throw new NotSupportedException();
        public Task<ReturnedSaveFuncInfoWithValue<int>> Bargashty2GhablAsync(List<ViewCheckMBusiness> checkList, DateTime dateM, int sanadNo, CancellationToken token, string tranName) => throw new NotSupportedException();
        public Task<ReturnedSaveFuncInfoWithValue<int>> Vagozar2MojoodAsync(List<ViewCheckMBusiness> checkList, DateTime dateM, int sanadNo, CancellationToken token, string tranName) => throw new NotSupportedException();
        public Task<ReturnedSaveFuncInfoWithValue<int>> Naghd2MojoodAsync(List<ViewCheckMBusiness> checkList, DateTime dateM, int sanadNo, CancellationToken token, string tranName) => throw new NotSupportedException();
        public Task<ReturnedSaveFuncInfo> Batel2MojoodAsync(List<ViewCheckMBusiness> checkList, CancellationToken token, string tranName) => throw new NotSupportedException();
        public Task<ReturnedSaveFuncInfoWithValue<int>> Vosol2VagozarAsync(List<ViewCheckMBusiness> checkList, DateTime dateM, int sanadNo, CancellationToken token, string tranName) => throw new NotSupportedException();
        public Task<ReturnedSaveFuncInfo> ElamTahvilAsync(List<ViewCheckMBusiness> checkList, CancellationToken token, string tranName) => throw new NotSupportedException();
    }
}
