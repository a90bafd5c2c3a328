/*
 * Builds report data over a shared database context holder. The base class groups cheque and
 * installment records into per-date counts and totals, and computes a sales and receipts summary
 * for a date range. Ledger balance, account tree and group-sum queries are left abstract for
 * subclasses. Business-layer lookups receive ContextGuid, while the summary query gets a context
 * from DatabaseContext by transaction name. Dispose releases the holder once and clears the
 * reference.
 */
using JallaLio.Model;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Aghsat;
using EntityCache.Business.Report;
using EntityCache.Core.Repository.Report;
using EntityCache.Models.Accounting;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using PacketParser.Filters;
using PacketParser.Filters.Khazane;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Report
{
    abstract class ReportPersistenceRepositoryBase : IReportRepository, IDisposable
    {
        /// <summary>
        /// Set on the first Dispose call so that later calls return at once and never dispose the
        /// holder twice.
        /// </summary>
        bool _isDisposed;

        public ContextHolder DatabaseContext { get; private set; }

        public PacketParser.Entities.WebContextHolder Context => DatabaseContext.Context;
        /// <summary>
        /// Null when the holder has no context; this value is what every business GetAllAsync call
        /// in the report method receives.
        /// </summary>
        public string ContextGuid => Context?.Guid;

        public ReportPersistenceRepositoryBase(ContextHolder context)
        {
            DatabaseContext = context;
        }

        /// <summary>
        /// The flag is set before disposing, so a repeated call returns early even if the first
        /// disposal threw. Exceptions are logged and swallowed rather than rethrown.
        /// </summary>
        public void Dispose()
        {
            try
            {
                if (_isDisposed)
                    return;

                _isDisposed = true;
                DatabaseContext?.Dispose();
                DatabaseContext = null;
            }
            catch (Exception ex)
            {
                Log.Error(ex, ToString());
            }
        }

        /// <summary>
        /// Each type follows the same steps: default the status, build a filter, fetch the rows,
        /// then group them by a date string into Count and Sum, ordered by that date. For example,
        /// cheques priced 100 and 250 on one date and 50 on another give {Count 2, Sum 350} and
        /// {Count 1, Sum 50}. Returns null, not an empty sequence, when nothing matches or the type
        /// is not handled.
        /// </summary>
        public async Task<IEnumerable<BedehiTalabModel>> GetBedehiTalabReportAsync(EnBedehiTalabType type, DateTime? date1, DateTime? date2, short status, CancellationToken token, string tranName)
        {
            try
            {
                switch (type)
                {
                    case EnBedehiTalabType.ReceptionCheque:
                        {
                            // A status of zero or below stands for no choice and becomes Passed,
                            // so a caller cannot ask for all statuses through this path.
                            if (status <= 0)
                                status = (short)ENUMCheck.Passed;

                            var filter = new ReceptionChequeFilter()
                            {
                                DateFrom = date1,
                                DateTo = date2,
                                Status = (ENUMCheck)status,
                            };

                            // Null and empty results are treated alike and both lead to the null
                            // return below.
                            var lst = await ReceptionCheckBusiness.GetAllAsync(ContextGuid, filter, token, tranName);
                            if (lst != null && lst.Any())
                                return lst.GroupBy(q => q.DateSh).Select(q => new BedehiTalabModel()
                                {
                                    Count = q.Count(),
                                    DateSh = q.Key,
                                    Sum = q.Sum(w => w.Price),
                                }).OrderBy(q => q.DateSh);
                            return null;
                        }
                    case EnBedehiTalabType.PardakhtCheck:
                        {
                            if (status <= 0)
                                status = (short)ENCheckSHStatus.Passed;

                            var filter = new PardakhtChequeFilter()
                            {
                                DateFrom = date1,
                                DateTo = date2,
                                Status = (ENCheckSHStatus)status,
                            };

                            var lst = await PardakhtCheckShBusiness.GetAllAsync(ContextGuid, filter, token, tranName);
                            // Payment cheques are grouped by their due date, DateSarresidSh, and
                            // not by DateSh as reception cheques are. The key is still reported as
                            // DateSh.
                            if (lst != null && lst.Any())
                                return lst.GroupBy(q => q.DateSarresidSh).Select(q => new BedehiTalabModel()
                                {
                                    Count = q.Count(),
                                    DateSh = q.Key,
                                    Sum = q.Sum(w => w.Price),
                                }).OrderBy(q => q.DateSh);
                            return null;
                        }
                    case EnBedehiTalabType.AghsatM:
                        {
                            if (status <= 0)
                                status = (short)EnAghsatMStatus.Tasviyah;

                            var filter = new AghsatMFilter()
                            {
                                DateFrom = date1,
                                DateTo = date2,
                                Status = (EnAghsatMStatus)status,
                            };

                            // Installments of this kind default to the Tasviyah status and are
                            // grouped by DateSh.
                            var lst = await AghsatMBusiness.GetAllAsync(ContextGuid, filter, token, tranName);
                            if (lst != null && lst.Any())
                                return lst.GroupBy(q => q.DateSh).Select(q => new BedehiTalabModel()
                                {
                                    Count = q.Count(),
                                    DateSh = q.Key,
                                    Sum = q.Sum(w => w.Price),
                                }).OrderBy(q => q.DateSh);
                            return null;
                        }
                    case EnBedehiTalabType.AghsatKhazane:
                        {
                            if (status <= 0)
                                status = (short)EnAghsatShStatus.Tasviyah;

                            var filter = new AghsatShFilter()
                            {
                                DateFrom = date1,
                                DateTo = date2,
                                Status = (EnAghsatShStatus)status,
                            };

                            // Treasury installments are grouped by their due date, DateSarresidSh,
                            // in the same way as payment cheques.
                            var lst = await AghsatShBusiness.GetAllAsync(ContextGuid, filter, token, tranName);
                            if (lst != null && lst.Any())
                                return lst.GroupBy(q => q.DateSarresidSh).Select(q => new BedehiTalabModel()
                                {
                                    Count = q.Count(),
                                    DateSh = q.Key,
                                    Sum = q.Sum(w => w.Price),
                                }).OrderBy(q => q.DateSh);
                            return null;
                        }
                }
                // Any enum value without a case falls through to here.
                return null;
            }
            catch (Exception ex)
            {
                Log.Error(ex, ToString());
                // Rethrown with throw; so the original stack trace is kept after logging.
                throw;
            }
        }

        /// <summary>
        /// Subclasses supply these three queries, each taking its own filter, cancellation token
        /// and transaction name.
        /// </summary>
        public abstract Task<List<TarazHesabBusiness>> GetAllTarazHesabAsync(CancellationToken token, TarazHesabFilter filter, string tranName);
        public abstract Task<IEnumerable<AccountTreeModel>> GetAllAccountTreeAsync(CancellationToken token, string tranName);
        public abstract Task<IEnumerable<SumKolBusiness>> GetSumKolListAsync(SumKolFilter filter, CancellationToken token, string tranName);

        public async Task<PayamakManage> GetPayamakManageAsync(DateTime d1, DateTime d2, CancellationToken token, string tranName)
        {
            // The context is looked up by transaction name. The cast assumes it is an
            // Acc_ModelContext; any other type throws InvalidCastException before the try block.
            var cn = await DatabaseContext.GetContextAsync(tranName);
            var db = (Acc_ModelContext)cn;
            try
            {

                var item = new PayamakManage();

                // Both date bounds are inclusive, and only orders of the Forosh factor type count
                // toward discount and sales totals.
                item.SumDiscount = await db.Order.Where(x => x.Date >= d1 && x.Date <= d2 && x.FactorType == PacketParser.Entities.FactorType.Forosh).SumAsync(p => p.Discount, token);

                item.SumSell = await db.Order.Where(x => x.Date >= d1 && x.Date <= d2 && x.FactorType == PacketParser.Entities.FactorType.Forosh).SumAsync(p => p.TotalSum, token);

                // Receptions are filtered only by date, with no type condition, for both the cash
                // and bank sums.
                item.SumNaghdi = await db.Receptions.Where(x => x.Date >= d1 && x.Date <= d2).SumAsync(p => p.SumNaghd, token);

                item.SumBank = await db.Receptions.Where(x => x.Date >= d1 && x.Date <= d2).SumAsync(p => p.SumBank, token);

                // Cheque dates come from the parent ReceptionItem, and cheques with the Removed
                // status are left out of both the count and the sum.
                item.CheckCount = await db.ReceptionCheck.Include(q => q.ReceptionItem).Where(x => x.ReceptionItem.Date >= d1 && x.ReceptionItem.Date <= d2 && x.Status != ENUMCheck.Removed).CountAsync(token);

                item.CheckSum = await db.ReceptionCheck.Include(q => q.ReceptionItem).Where(x => x.ReceptionItem.Date >= d1 && x.ReceptionItem.Date <= d2 && x.Status != ENUMCheck.Removed).SumAsync(w => w.Price, token);
                
                return item;
            }
            catch (Exception ex)
            {
                Log.Error(ex, ToString());
                throw;
            }
            finally
            {
                // The context is disposed only when no transaction name was given. A named
                // transaction keeps its context alive for whoever owns it. This runs after both
                // the return and a rethrow.
                if (string.IsNullOrEmpty(tranName))
                    await db.DisposeAsync();
            }
        }
    }
}
