/*
 * Reads cheque-payment records by combining the PardakhtCheckSh table with a view repository. The
 * constructor builds the view repository on the same ContextHolder, and Dispose releases it once
 * before the base. GetAllAsync turns every view row into a report object and narrows the sequence
 * by whichever filter fields are set. GetAsync tries the table first and builds a business object
 * from the view only when no table row matches. Both methods dispose the context they obtained
 * when no transaction name is given.
 */
using JallaLio.Entities.Details;
using JallaLio.Model;
using JallaLio.Persistence.Repositories.Accounting;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using static PacketParser.DefaultsCoding.ParentDefaults;
using PacketParser.Entities;
using PacketParser.Filters;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories
{
    internal partial class PardakhtCheckShBajePersistanceRepository : PardakhtCheckShMasterPersistanceRepository
    {


        /// <summary>
        /// Owned by this repository: created in the constructor on the same ContextHolder and
        /// disposed, then cleared, in Dispose.
        /// </summary>
        private ViewCheckShPersistenceRepository _viewRepo;
        private bool _isDisposed = false;

        public PardakhtCheckShBajePersistanceRepository(ContextHolder db) : base(db)
        {
            _viewRepo = new ViewCheckShPersistenceRepository(db);
        }
        /// <summary>
        /// Guarded by _isDisposed, so only the first call releases the view repository. Exceptions
        /// from either dispose step are logged and swallowed.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (_isDisposed) return;

                _isDisposed = true;
                _viewRepo?.Dispose();
                _viewRepo = null;

                base.Dispose();
            }
            catch (Exception exp)
            {
                exp.StartLog();

            }
        }
        /// <summary>
        /// Rows come from the view, not the table; the filter is then applied as LINQ Where calls
        /// over the projected reports.
        /// </summary>
        public override async Task<IEnumerable<PardakhtCheckShReportBusiness>> GetAllAsync(PardakhtChequeFilter filter
            , CancellationToken token, string tranName)
        {
            // Fetched so it can be released in finally. With an empty tranName it is disposed
            // there; otherwise it is left to whoever manages the transaction.
            var context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                var res = await _viewRepo.GetAllAsync(token: token, tranName: tranName).ConfigureAwait(false);
                // The debit side of each report is fixed to MoeinCoding.CLSMoein15 with a null
                // tafsil, and TafsilGuid is always Guid.Empty. PardakhtDate is converted from the
                // Shamsi value with ShamsiToMiladi.
                var report = res?.Select(q => new PardakhtCheckShReportBusiness()
                {
                    A2re_MoeinGuid = q.A2reMoeinGuid,
                    A2re_TafsilGuid = q.A2reTafsilGuid,
                    Aval2re = q.Aval2re,
                    ContextGuid = ContextGuid,
                    CreditMoeinGuid = q.CreditMoeinGuid,
                    CreditTafsilGuid = q.CreditTafsilGuid,
                    DateSaresid = q.DateSarresidM,
                    DebitA2reMoeinGuid = MoeinCoding.CLSMoein15,
                    DebitA2reTafsiGuid = null,
                    Description = q.AutoDescription,
                    Guid = q.Guid,
                    Modified = q.Modified,
                    MasterGuid = q.GuidSanad,
                    Number = q.Number,
                    PardakhtDate = q.PardakhtDate.ShamsiToMiladi(),
                    Price = q.Price,
                    Status = q.ChequeStatus,
                    ServerStatus = q.ServerStatus,
                    BankName = q.BankName,
                    BankTafsilGuid = q.BankGuid,
                    TafsilName = q.CustomerFullName,
                    IsEnteghali = q.IsEnteghali,
                    TafsilGuid = Guid.Empty
                });
                // If res is null, the ?. operators keep report and every filtered result null, so
                // null is returned.
                var filtDetail = report;
                if (filter != null)
                {
                    // Each filter field narrows the sequence only when it is set, and the
                    // conditions combine as AND. For example, Number "12" with DateFrom set keeps
                    // only cheques numbered "12" whose due date is on or after DateFrom.
                    if (filter.ChequeGuid != null && filter.ChequeGuid != Guid.Empty)
                    {
                        filtDetail = filtDetail?.Where(x => x.Guid == filter.ChequeGuid);
                    }
                    if (!string.IsNullOrEmpty(filter.Number))
                    {
                        filtDetail = filtDetail?.Where(x => x.Number == filter.Number);
                    }
                    if (filter.Status != null)
                    {
                        filtDetail = filtDetail?.Where(x => x.Status == filter.Status);
                    }
                    if (filter.DateFrom != null)
                    {
                        // Both date bounds are inclusive and compare against the due date
                        // DateSaresid, not the payment date.
                        filtDetail = filtDetail?.Where(x => x.DateSaresid >= filter.DateFrom);
                    }
                    if (filter.DateTo != null)
                    {
                        filtDetail = filtDetail?.Where(x => x.DateSaresid <= filter.DateTo);
                    }
                }

                // The token is checked once after the query is composed; the Where steps
                // themselves do not observe it.
                token.ThrowIfCancellationRequested();
                return filtDetail;
            }
            catch (System.OperationCanceledException exp)
            {
                throw;
            }
            catch (Exception exp)
            {
                // An error whose message contains either text is rethrown as cancellation without
                // logging; any other error is logged and rethrown.
                if (exp.Message.Contains("Operation cancelled by user.")
                    || exp.Message.Contains("Invalid operation. The connection is closed."))
                {
                    throw new OperationCanceledException();
                }
                else
                {
                    exp.StartLog();
                    throw;
                }
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    await context.DisposeAsync().ConfigureAwait(false); context = null;
                }
            }
        }

        /// <summary>
        /// A table row takes precedence and is mapped through MapFromDatabase. The view is queried
        /// only when the table has no match, and null is returned when neither has the guid.
        /// </summary>
        public override async Task<PardakhtCheckShBusiness> GetAsync(Guid guid, CancellationToken token, string tranName)
        {
            var context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    var q = await context.PardakhtCheckSh
                        .FirstOrDefaultAsync(x => x.Guid == guid, token).ConfigureAwait(false);
                    if (q != null)
                    {
                        return await MapFromDatabase.MapAsync(ContextGuid, q, null, tranName, token).ConfigureAwait(false);
                    }
                    else
                    {
                        var view = await _viewRepo.GetAsync(guid, token, tranName).ConfigureAwait(false);
                        if (view == null) return null;

                        // An object built from the view is marked Edited and given the current
                        // local time as Modified. Its DebitA2reTafsiGuid is Guid.Empty, whereas
                        // GetAllAsync leaves that field null.
                        var pardakhtCheck = new PardakhtCheckShBusiness(ContextGuid)
                        {
                            ContextGuid = ContextGuid,
                            BankTafsilGuid = view.BankGuid,
                            CreditMoeinGuid = view.CreditMoeinGuid,
                            CreditTafsilGuid = view.CreditTafsilGuid,
                            DateSaresid = view.DateSarresidM,
                            DebitA2reMoeinGuid = MoeinCoding.CLSMoein15,
                            DebitA2reTafsiGuid = Guid.Empty,
                            RowDesc = view.AutoDescription,
                            Guid = view.Guid,
                            MasterGuid = view.GuidSanad,
                            Modified = DateTime.Now,
                            Number = view.Number,
                            PardakhtDate = view.PardakhtDate.ShamsiToMiladi(),
                            ServerStatus = view.ServerStatus,
                            Status = view.ChequeStatus,
                            IsEnteghali = view.IsEnteghali,
                            TafsilName = view.CustomerFullName,
                            ChangeStatus = EntityChangeSt.Edited
                        };

                        // Aval2re is not set in the initializer above; the view's flag decides
                        // this branch, and the flag is copied only inside it.
                        if (view.Aval2re)
                        {
                            // When Aval2re is true, .Value throws InvalidOperationException if
                            // A2reTafsilGuid is null; the handler below then logs that error and
                            // rethrows it.
                            pardakhtCheck.A2re_TafsilGuid = view.A2reTafsilGuid.Value;

                            pardakhtCheck.Aval2re = view.Aval2re;
                        }
                        // Price is set through SetPrice with the system value, as in the bank
                        // mapper, rather than by plain assignment.
                        pardakhtCheck.SetPrice(EnSystem.Parsian, view.Price);
                        return pardakhtCheck;
                    }
                }
                catch (System.OperationCanceledException exp)
                {
                    throw;
                }
                catch (Exception exp)
                {
                    if (exp.Message.Contains("Operation cancelled by user.")
                        || exp.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }
                    else
                    {
                        exp.StartLog();
                        throw;
                    }
                }
                finally
                {
                    // Runs only after the table lookup, mapping or view lookup has finished, so
                    // the context stays open for all of them.
                    if (string.IsNullOrEmpty(tranName))
                    {
                        await context.DisposeAsync().ConfigureAwait(false); context = null;
                    }
                }
            }

        }
    }
}
