/*
 * Builds one filtered query over issued cheques together with their bank, party and payment rows,
 * runs it once, then turns each row into a report object in memory. The database context comes
 * from the transaction name, and it is disposed at the end only when no transaction was named.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JallaLio.Entities.Details;
using JallaLio.Model;
using EntityCache.Business;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Filters;

namespace JallaLio.Persistence.Repository
{
    internal partial class PardakhtCheckShAccountingPersistanceRepository
    {
        /// <summary>
        /// The issued cheques that match every filter field that is set (a null filter keeps every
        /// cheque), ordered by due date. The party is the transfer party for a cheque issued by
        /// transfer (Aval2re), otherwise the detail account of its payment.
        /// </summary>
        public override async Task<IEnumerable<PardakhtCheckShReportBusiness>> GetAllAsync(PardakhtChequeFilter filter, CancellationToken token, string tranName)
        {
            // A context obtained for a named transaction is left open by the finally block below,
            // so that transaction can keep using it.
            var context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                // The projection below reads the bank name and both party names, so those related
                // rows are loaded in the same query.
                IQueryable<PardakhtCheckSh> query = context.PardakhtCheckSh
                    .Include(x => x.TafsilItem)
                    .Include(x => x.BankTafsilItem)
                    .Include(x => x.PardakhtItem).ThenInclude(p => p.TafsilItem);
                if (filter != null)
                {
                    // A missing ChequeGuid and Guid.Empty both leave the query unfiltered by
                    // cheque.
                    if ((filter.ChequeGuid ?? Guid.Empty) != Guid.Empty)
                        query = query.Where(x => x.Guid == filter.ChequeGuid.Value);
                    if (!string.IsNullOrEmpty(filter.Number))
                        query = query.Where(x => x.Number == filter.Number);
                    if (filter.Status != null)
                        query = query.Where(x => x.Status == filter.Status.Value);
                    // Both due-date bounds are inclusive and compare full datetime values: with
                    // DateFrom and DateTo set to the same instant, only cheques due at exactly
                    // that instant remain.
                    if (filter.DateFrom != null)
                        query = query.Where(x => x.DateSaresid >= filter.DateFrom.Value);
                    if (filter.DateTo != null)
                        query = query.Where(x => x.DateSaresid <= filter.DateTo.Value);
                    // These bounds test the payment's date rather than the cheque's due date.
                    if (filter.MasterDateFrom != null)
                        query = query.Where(x => x.PardakhtItem.Date >= filter.MasterDateFrom.Value);
                    if (filter.MasterDateTo != null)
                        query = query.Where(x => x.PardakhtItem.Date <= filter.MasterDateTo.Value);
                    if (filter.IsSayadiRegistered != null)
                        query = query.Where(x => x.SayadiRegistered == filter.IsSayadiRegistered.Value);
                }

                // Rows are read untracked, since they are only copied into report objects and
                // nothing here saves them back.
                var rows = await query.OrderBy(x => x.DateSaresid).AsNoTracking().ToListAsync(token).ConfigureAwait(false);
                // The mapping runs on rows already in memory, which allows null-conditional
                // access: a cheque with no bank row gets a null BankName, a non-transfer cheque
                // with no payment gets a null TafsilGuid and TafsilName, and a null MasterGuid
                // becomes Guid.Empty.
                return rows.Select(q => new PardakhtCheckShReportBusiness
                {
                    ContextGuid = ContextGuid,
                    Guid = q.Guid,
                    MasterGuid = q.MasterGuid ?? Guid.Empty,
                    Modified = q.Modified,
                    DateSaresid = q.DateSaresid,
                    PardakhtDate = q.PardakhtDate,
                    Number = q.Number,
                    Description = q.Description,
                    Price = q.Price,
                    Status = q.Status,
                    ServerStatus = q.ServerStatus,
                    BankTafsilGuid = q.BankTafsilGuid,
                    BankName = q.BankTafsilItem?.Name,
                    CreditMoeinGuid = q.CreditMoeinGuid,
                    CreditTafsilGuid = q.CreditTafsilGuid,
                    DebitA2reMoeinGuid = q.DebitA2reMoeinGuid,
                    DebitA2reTafsiGuid = q.DebitA2reTafsiGuid,
                    Aval2re = q.Aval2re,
                    A2re_MoeinGuid = q.A2re_MoeinGuid,
                    A2re_TafsilGuid = q.A2re_TafsilGuid,
                    IsEnteghali = q.IsEnteghali,
                    UserGuid = q.UserGuid,
                    SanadNo = q.SanadNo,
                    SayadiName = q.SayadiName,
                    SayadiIdentity = q.SayadiIdentity,
                    SayadiNationalCode = q.SayadiNationalCode.ToString(),
                    SayadiRegistered = q.SayadiRegistered,
                    TafsilGuid = q.Aval2re ? q.A2re_TafsilGuid : q.PardakhtItem?.TafsilGuid,
                    TafsilName = q.Aval2re ? q.TafsilItem?.Name : q.PardakhtItem?.TafsilItem?.Name,
                }).ToList();
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception e)
            {
                // A closed-connection error is handled like a user cancellation: it is rethrown as
                // OperationCanceledException and is not logged.
                if (e.Message.Contains("Operation cancelled by user.") || e.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();
                WebErrorLog.Instance.StartLog(e);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync().ConfigureAwait(false);
            }
        }
    }
}
