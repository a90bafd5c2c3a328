/*
 * Builds accounting report summaries and resets a sync flag on stored entities, using two
 * ContextHolder instances: one for accounting data and one for global data. It is the abstract
 * base that concrete report repositories extend. Report reads either call static Business classes
 * keyed by ContextGuid or query an Acc_ModelContext obtained from AccountingContext, while
 * UpdateServerStatusAsync writes to both contexts. Several members are abstract or throw
 * NotImplementedException, so a subclass must supply them before they can be called. When tranName
 * is null or empty, a method saves or disposes its own context; otherwise it leaves that to the
 * caller.
 */
using JallaLio.Entities.Accounting;
using JallaLio.Entities.Details;
using JallaLio.Model;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Aghsat;
using EntityCache.Business.Report;
using EntityCache.Core.Repository.Report;
using EntityCache.Models.Accounting;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using PacketParser.Entities.DepartmentEntitySummery;
using PacketParser.Filters;
using PacketParser.Records;
using PacketParser.Records.Kardex;
using PacketParser.Records.OccasionCalendar;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Report
{
    /// <summary>
    /// Implements IReportRepository only in part: three reports are abstract, and the virtual
    /// members that throw NotImplementedException must be overridden before use. Disposal releases
    /// only the accounting holder.
    /// </summary>
    internal abstract class ReportPersistenceRepositoryBase : IReportRepository, IDisposable
    {
        
        /// <summary>
        /// Set at the start of Dispose, so a second call returns at once. Because it is set before
        /// the holder is disposed, a dispose that throws is not retried.
        /// </summary>
        private bool _isDisposed;

        /// <summary>
        /// Holder for the accounting database. The read methods get an Acc_ModelContext from it,
        /// and Context and ContextGuid are read through it. Dispose sets it to null.
        /// </summary>
        public ContextHolder AccountingContext { get; private set; }
        /// <summary>
        /// Holder for the global database. Here only UpdateServerStatusAsync uses it, for
        /// FileInformations rows, and Dispose does not release it.
        /// </summary>
        public ContextHolder GlobalContext { get; private set; }

        public PacketParser.Entities.WebContextHolder Context => AccountingContext.Context;
        /// <summary>
        /// Passed as the first argument to every static Business GetAllAsync call in
        /// GetBedehiTalabReportAsync, so those loads are keyed by the accounting holder's context.
        /// It is null when Context is null.
        /// </summary>
        public string ContextGuid => Context?.Guid;

        // constructor
        public ReportPersistenceRepositoryBase(ContextHolder accContext, ContextHolder globalContext)
        {
            // context
            AccountingContext = accContext;
            // Both holders are stored exactly as given. This class does not create either one, and
            // of the two only AccountingContext is released by Dispose.
            GlobalContext = globalContext;
        }

        // dispose
        public void Dispose()
        {
            // Any exception raised while disposing the holder is logged through WebErrorLog and
            // not rethrown.
            try
            {
                if (_isDisposed)
                    return;
                _isDisposed = true;
                // The null-conditional call lets Dispose run even when the holder was constructed
                // as null.
                AccountingContext?.Dispose();
                // Cleared after disposal so this instance does not hand out the disposed holder
                // again.
                AccountingContext = null;
            }
            catch (Exception exception)
            {
                WebErrorLog.Instance.StartLog(exception);
            }
        }

        /// <summary>
        /// Abstract: every concrete subclass must supply this report and the next two, which this
        /// base only declares.
        /// </summary>
        public abstract Task<List<TarazHesabBusiness>> GetAllTarazHesabAsync(CancellationToken token, TarazHesabFilter filter, string tranName);

        public abstract Task<IEnumerable<AccountTreeModel>> GetAllAccountTreeAsync(CancellationToken token, string tranName);

        // مانده حسابها

        public abstract Task<IEnumerable<SumKolBusiness>> GetSumKolListAsync(SumKolFilter filter,
            CancellationToken token, string tranName);

        // لیست یادآوری سررسید چک های دریافتی
        public async Task<IEnumerable<BedehiTalabModel>> GetBedehiTalabReportAsync(EnBedehiTalabType type,
            DateTime? date1, DateTime? date2, short status,
            CancellationToken token, string tranName)
        {
            // Wraps the whole switch. Cancellations and two kinds of connection closure surface as
            // OperationCanceledException, and other failures are logged before they propagate.
            try
            {
                // Stays null unless a matching case finds at least one row. An unknown type or an
                // empty result therefore returns null, not an empty sequence.
                IEnumerable<BedehiTalabModel> res = null;
                // Each case works the same way: pick a default status when status is zero or
                // negative, build its own filter from date1 and date2, load rows through a static
                // Business class, and group them by a date key into BedehiTalabModel rows holding
                // a count and a sum.
                switch (type)
                {
                    // Example: with status 0 the default ENUMCheck.Mojod is used. Rows of 100 and
                    // 50 on one DateSh and a row of 200 on another give two models, (count 2, sum
                    // 150) and (count 1, sum 200), ordered by DateSh.
                    case EnBedehiTalabType.CheckM:
                    {
                        // بدهکار بابت دسته چک دریافتی
                        // پیش فرض: چک جمع نشده

                        if (status <= 0)
                            status = (short)ENUMCheck.Mojod;

                        // A positive status is cast straight to ENUMCheck with no range check, so
                        // a value outside the enum reaches the filter as it is.
                        var filter = new ReceptionChequeFilter()
                        {
                            DateFrom = date1,
                            DateTo = date2,
                            Status = (ENUMCheck)status,
                        };
                        // ConfigureAwait(false) keeps the continuation off any captured
                        // synchronization context; every await in this class follows the same
                        // pattern.
                        var ls = await ReceptionCheckBusiness.GetAllAsync(ContextGuid, filter, token, tranName)
                            .ConfigureAwait(false);
                        // Checks for both null and empty, so res stays null in either case.
                        if (ls != null && ls.Any())
                        {
                            // GroupBy, Select and OrderBy are deferred, so the grouping runs only
                            // when the caller enumerates the returned sequence. Any exception
                            // thrown while grouping therefore appears at that enumeration, not in
                            // the catch blocks below.
                            res = ls
                                .GroupBy(q => q.DateSh)
                                .Select(q => new BedehiTalabModel()
                                {
                                    Count = q.Count(),
                                    DateSh = q.Key,
                                    Sum = q.Sum(w => w.Price),
                                })
                                .OrderBy(q => q.DateSh);
                        }

                        break;
                    }
                    // Paid cheques default to ENCheckSHStatus.Skip when status is not positive.
                    // They are grouped by DateSarresidSh, which is written into the model's DateSh
                    // field.
                    case EnBedehiTalabType.CheckSh:
                    {
                        // بدهکار بابت دسته چک پرداختی
                        // پیش فرض: چک جمع نشده

                        if (status <= 0)
                            status = (short)ENCheckSHStatus.Skip;

                        var filter = new PardakhtChequeFilter()
                        {
                            DateFrom = date1,
                            DateTo = date2,
                            Status = (ENCheckSHStatus)status,
                        };
                        var ls = await PardakhtCheckShBusiness.GetAllAsync(ContextGuid, filter, token, tranName)
                            .ConfigureAwait(false);
                        if (ls != null && ls.Any())
                        {
                            // Rows sharing a DateSarresidSh value form one model whatever their
                            // other dates, and the models are ordered by that key.
                            res = ls
                                .GroupBy(q => q.DateSarresidSh)
                                .Select(q =>
                                    new BedehiTalabModel()
                                    {
                                        Count = q.Count(),
                                        DateSh = q.Key,
                                        Sum = q.Sum(w => w.Price)
                                    })
                                .OrderBy(q => q.DateSh);
                        }

                        break;
                    }
                    // Defaults to EnAghsatMStatus.NotConfirmed. Unlike the cheque cases, the
                    // loader also receives EnSystem.Sanad, and the sum uses TotalPrice instead of
                    // Price.
                    case EnBedehiTalabType.AghsatM:
                    {
                        // بدهکار بابت اقساط منعقد نشده
                        // پیش فرض: اقساط منعقد نشده

                        if (status <= 0)
                            status = (short)EnAghsatMStatus.NotConfirmed;

                        var filter = new AghsatMFilter()
                        {
                            DateFrom = date1,
                            DateTo = date2,
                            Status = (EnAghsatMStatus)status,
                        };
                        var ls = await AghsatMBusiness.GetAllAsync(ContextGuid, EnSystem.Sanad, filter, token, tranName)
                            .ConfigureAwait(false);
                        if (ls != null && ls.Any())
                        {
                            // Each model's Sum adds the TotalPrice of its group. For example, rows
                            // of 300 and 700 on one DateSh give count 2, sum 1000.
                            res = ls
                                .GroupBy(q => q.DateSh)
                                .Select(q =>
                                    new BedehiTalabModel()
                                    {
                                        Count = q.Count(),
                                        DateSh = q.Key,
                                        Sum = q.Sum(w => w.TotalPrice)
                                    })
                                .OrderBy(q => q.DateSh);
                        }

                        break;
                    }
                    // Mirrors the AghsatM case, using the Khazane filter type and the
                    // EnAghsatShStatus default, but it groups by DateSarresidSh and sums Price.
                    case EnBedehiTalabType.AghsatSh:
                    {
                        // بدهکار بابت اقساط منعقد نشده
                        // پیش فرض: اقساط منعقد نشده

                        if (status <= 0)
                            status = (short)EnAghsatShStatus.NotConfirmed;

                        // The fully qualified name picks the AghsatShFilter in
                        // PacketParser.Filters.Khazane.
                        var filter = new PacketParser.Filters.Khazane.AghsatShFilter()
                        {
                            DateFrom = date1,
                            DateTo = date2,
                            Status = (EnAghsatShStatus)status,
                        };
                        var ls = await AghsatShBusiness.GetAllAsync(ContextGuid, EnSystem.Sanad, filter, token, tranName)
                            .ConfigureAwait(false);
                        if (ls != null && ls.Any())
                        {
                            res = ls
                                .GroupBy(q => q.DateSarresidSh)
                                .Select(q =>
                                    new BedehiTalabModel()
                                    {
                                        Count = q.Count(),
                                        DateSh = q.Key,
                                        Sum = q.Sum(w => w.Price)
                                    })
                                .OrderBy(q => q.DateSh);
                        }

                        break;
                    }
                }

                // Null when type matched no case or when the chosen loader returned no rows, so
                // callers must handle a null result.
                return res;
            }
            catch (OperationCanceledException)
            {
                // Cancellation raised through the token passes through unlogged, with its original
                // stack.
                throw;
            }
            catch (Exception exception)
            {
                // Matches two error texts by case-sensitive substring, so callers see these
                // failures as cancellation. The match depends on the exact wording of those
                // messages.
                if (exception.Message.Contains("Operation cancelled by user.") ||
                    exception.Message.Contains("Invalid operation. The connection is closed."))
                {
                    // The new exception carries neither the original message nor the token, and
                    // nothing is logged for these two cases.
                    throw new OperationCanceledException();
                }
                else
                {
                    // Only errors not treated as cancellation reach the error log.
                    WebErrorLog.Instance.StartLog(exception);
                    // A bare throw keeps the original stack trace.
                    throw;
                }
            }
        }

        // لیست دریافتی و پرداختی قبوض پیام
        public async Task<PayamakManage> GetPayamakManageAsync(DateTime d1, DateTime d2,
            CancellationToken token, string tranName)
        {
            // The context is fetched before the try. A failure here goes straight to the caller,
            // without the logging or the disposal in finally. The cast throws InvalidCastException
            // if the holder returns a context of another type.
            var context = (Acc_ModelContext)await AccountingContext.GetContextAsync(tranName, 60000).ConfigureAwait(false);
            try
            {
                // Filled one field at a time. The six queries run one after another because a
                // single DbContext does not allow overlapping async operations.
                var res = new PayamakManage();

                // Every range check here is inclusive at both ends. If d2 is midnight, rows later
                // on that day are left out. SumDiscount and SumSell use the same filter: active
                // sale orders only.
                res.SumDiscount = await context.Order
                    .Where(x => x.Status && x.Date >= d1 && x.Date <= d2 && x.FactorType == Document.OrderSale)
                    .SumAsync(p => p.Discount, cancellationToken: token).ConfigureAwait(false);

                // A second round trip with the same predicate, summing TotalSum. Keep the two
                // filters identical so both totals cover the same orders.
                res.SumSell = await context.Order
                    .Where(x => x.Status && x.Date >= d1 && x.Date <= d2 && x.FactorType == Document.OrderSale)
                    .SumAsync(p => p.TotalSum, cancellationToken: token).ConfigureAwait(false);

                // Receptions are filtered on date alone, with no status test, so every reception
                // in the range counts toward SumNaghdi.
                res.SumNaghdi = await context.Receptions
                    .Where(x => x.Date >= d1 && x.Date <= d2)
                    .SumAsync(p => p.SumNaghd, cancellationToken: token).ConfigureAwait(false);

                // Same rows as SumNaghdi, summing the SumBank column instead.
                res.SumBank = await context.Receptions
                    .Where(x => x.Date >= d1 && x.Date <= d2)
                    .SumAsync(p => p.SumBank, cancellationToken: token).ConfigureAwait(false);

                // Cheques are selected by the date of their ReceptionItem, not by a date of their
                // own. Those with status ENUMCheck.batelshode are left out.
                res.CheckCount = await context.ReceptionCheck
                     .Include(q => q.ReceptionItem)
                    .Where(x => x.ReceptionItem.Date >= d1 && x.ReceptionItem.Date <= d2 &&
                                x.Status != ENUMCheck.batelshode)
                    .CountAsync(cancellationToken: token).ConfigureAwait(false);

                // Same predicate as CheckCount, so CheckSum is the total Price of exactly the
                // cheques counted there.
                res.CheckSum = await context.ReceptionCheck
                     .Include(q => q.ReceptionItem)
                    .Where(x => x.ReceptionItem.Date >= d1 && x.ReceptionItem.Date <= d2 &&
                                x.Status != ENUMCheck.batelshode)
                    .SumAsync(w => w.Price, cancellationToken: token).ConfigureAwait(false);

                return res;
            }
            catch (OperationCanceledException)
            {
                // Cancellation through the token is rethrown unlogged, as in
                // GetBedehiTalabReportAsync.
                throw;
            }
            catch (Exception exception)
            {
                // Maps the same two messages to OperationCanceledException as
                // GetBedehiTalabReportAsync and logs everything else.
                if (exception.Message.Contains("Operation cancelled by user.") ||
                    exception.Message.Contains("Invalid operation. The connection is closed."))
                {
                    throw new OperationCanceledException();
                }
                else
                {
                    WebErrorLog.Instance.StartLog(exception);
                    throw;
                }
            }
            finally
            {
                // With an empty tranName, the context belongs to this call and is disposed here.
                // With a tranName, it is left open so the caller can keep using it.
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// The base version throws NotImplementedException, so a subclass must override it before
        /// it can be called.
        /// </summary>
        public virtual Task<WebDepartmentEntitySummery> GetDepartmentEntitySummeryAsync(CancellationToken token, string tranName)
        {
           throw new NotImplementedException();
        }

        // بگیر کدهای رویداد در تقویم
        public virtual Task<List<OccasionCalendarRecord>> GetOccasionCalendarListAsync(
            CancellationToken token, string tranName)
        {
            // Not provided by this base: calling it on a subclass that does not override it throws
            // NotImplementedException.
            throw new NotImplementedException();
        }

        // گرفتن وضیت سرور جدید
        public virtual Task<List<ServerStatusReportModel>> GetServerStatusAsync(ENSource source, List<ServerStatusForClient> serverStatuses,
            CancellationToken token, string tranName)
        {
            // Throws unless overridden. It returns a list of ServerStatusReportModel, the same
            // type that UpdateServerStatusAsync takes as input.
            throw new NotImplementedException();
        }

        // بروز رسانی وضیت سرور بعد از رو شدن تغغیرات جدید
        public async Task<ReturnedSaveFuncInfo> UpdateServerStatusAsync(List<ServerStatusReportModel> list,
            CancellationToken token, string tranName)
        {
            // Created before the try so the catch can record an exception on it; the same instance
            // is returned on every path.
            var res = new ReturnedSaveFuncInfo();
            try
            {
                // A null or empty list returns at once, before either context is fetched or
                // anything is saved.
                if (list == null || !list.Any()) return res;

                // Both contexts are fetched even when no group targets the global one.
                var globalContext = (Global_ModelContext)await GlobalContext.GetContextAsync(tranName, 60000).ConfigureAwait(false);
                var accountingContext = (Acc_ModelContext)await AccountingContext.GetContextAsync(tranName, 60000).ConfigureAwait(false);

                // Grouping by Type means each entity kind is loaded with one query. For example,
                // three Customer items and one Tafsil item make two groups and two queries.
                var g = list.GroupBy(q => q.Type);

                foreach (var o in g)
                {
                    // Duplicate Guids in the list do no harm, since they only repeat a value in
                    // the Contains test.
                    var guidList = o?.Select(q=>q.Guid)?.ToList();
                    if (guidList != null && guidList.Any())
                    {
                        // Each case loads the rows of one entity set whose Guid is in guidList,
                        // sets ServerStatus to 0 and Modified to local time, and marks them for
                        // update. A Type with no case is skipped without notice.
                        switch (o.Key)
                        {
                            case EntityPart.Customer:
                            {
                                // EF Core translates guidList.Contains into a membership test in
                                // SQL, so Guids with no matching row are simply absent from ls.
                                var ls = await accountingContext.Customers
                                        .Where(q => guidList.Contains(q.Guid))
                                        .ToListAsync(cancellationToken: token).ConfigureAwait(false);
                                foreach (var l in ls)
                                {
                                    // Zero is the ServerStatus value written for every entity kind
                                    // this switch handles.
                                    l.ServerStatus = 0;
                                    // DateTime.Now is local time and is read once per row, so rows
                                    // in one batch can get slightly different Modified values.
                                    l.Modified = DateTime.Now;
                                }

                                // UpdateRange marks every property of each row as modified, so on
                                // save all columns are written, not only the two changed here.
                                accountingContext.UpdateRange(ls);
                                break;
                            }
                            case EntityPart.TafsilGroup:
                            {
                                // The TafsilGroup part maps to the TafsilLevel set, not to a set
                                // named after the group.
                                var ls = await accountingContext.TafsilLevel
                                        .Where(q => guidList.Contains(q.Guid))
                                        .ToListAsync(cancellationToken: token).ConfigureAwait(false);
                                foreach (var l in ls)
                                {
                                    l.ServerStatus = 0;
                                    l.Modified = DateTime.Now;
                                }

                                accountingContext.UpdateRange(ls);
                                break;
                            }
                            case EntityPart.Tafsil:
                            {
                                var ls = await accountingContext.Tafsil
                                        .Where(q => guidList.Contains(q.Guid))
                                        .ToListAsync(cancellationToken: token).ConfigureAwait(false);
                                foreach (var l in ls)
                                {
                                    l.ServerStatus = 0;
                                    l.Modified = DateTime.Now;
                                }

                                accountingContext.UpdateRange(ls);
                                break;
                            }
                            case EntityPart.CustomerGroup:
                            {
                                // The CustomerGroup part maps to the Customers_group set.
                                var ls = await accountingContext.Customers_group
                                        .Where(q => guidList.Contains(q.Guid))
                                        .ToListAsync(cancellationToken: token).ConfigureAwait(false);
                                foreach (var l in ls)
                                {
                                    l.ServerStatus = 0;
                                    l.Modified = DateTime.Now;
                                }

                                accountingContext.UpdateRange(ls);
                                break;
                            }
                            case EntityPart.CustomerTitle:
                            {
                                var ls = await accountingContext.CustomersTitle
                                        .Where(q => guidList.Contains(q.Guid))
                                        .ToListAsync(cancellationToken: token).ConfigureAwait(false);
                                foreach (var l in ls)
                                {
                                    l.ServerStatus = 0;
                                    l.Modified = DateTime.Now;
                                }

                                accountingContext.UpdateRange(ls);
                                break;
                            }
                            case EntityPart.Product:
                            {
                                var ls = await accountingContext.Products
                                        .Where(q => guidList.Contains(q.Guid))
                                        .ToListAsync(cancellationToken: token).ConfigureAwait(false);
                                foreach (var l in ls)
                                {
                                    l.ServerStatus = 0;
                                    l.Modified = DateTime.Now;
                                }

                                accountingContext.UpdateRange(ls);
                                break;
                            }
                            case EntityPart.ProductGroup:
                            {
                                var ls = await accountingContext.Products_group
                                        .Where(q => guidList.Contains(q.Guid))
                                        .ToListAsync(cancellationToken: token).ConfigureAwait(false);
                                foreach (var l in ls)
                                {
                                    l.ServerStatus = 0;
                                    l.Modified = DateTime.Now;
                                }

                                accountingContext.UpdateRange(ls);
                                break;
                            }
                            case EntityPart.ProductVahed:
                            {
                                var ls = await accountingContext.Products_vahed
                                        .Where(q => guidList.Contains(q.Guid))
                                        .ToListAsync(cancellationToken: token).ConfigureAwait(false);
                                foreach (var l in ls)
                                {
                                    l.ServerStatus = 0;
                                    l.Modified = DateTime.Now;
                                }

                                accountingContext.UpdateRange(ls);
                                break;
                            }
                            case EntityPart.Order:
                            {
                                // These are the same Order rows that GetPayamakManageAsync sums
                                // for sales and discounts.
                                var ls = await accountingContext.Order
                                        .Where(q => guidList.Contains(q.Guid))
                                        .ToListAsync(cancellationToken: token).ConfigureAwait(false);
                                foreach (var l in ls)
                                {
                                    l.ServerStatus = 0;
                                    l.Modified = DateTime.Now;
                                }

                                accountingContext.UpdateRange(ls);
                                break;
                            }
                            case EntityPart.Depot:
                            {
                                var ls = await accountingContext.Depot
                                        .Where(q => guidList.Contains(q.Guid))
                                        .ToListAsync(cancellationToken: token).ConfigureAwait(false);
                                foreach (var l in ls)
                                {
                                    l.ServerStatus = 0;
                                    l.Modified = DateTime.Now;
                                }

                                accountingContext.UpdateRange(ls);
                                break;
                            }
                            case EntityPart.Reception:
                            {
                                // Receptions is also the set behind SumNaghdi and SumBank in
                                // GetPayamakManageAsync.
                                var ls = await accountingContext.Receptions
                                        .Where(q => guidList.Contains(q.Guid))
                                        .ToListAsync(cancellationToken: token).ConfigureAwait(false);
                                foreach (var l in ls)
                                {
                                    l.ServerStatus = 0;
                                    l.Modified = DateTime.Now;
                                }

                                accountingContext.UpdateRange(ls);
                                break;
                            }
                            case EntityPart.Pardakht:
                            {
                                var ls = await accountingContext.Pardakht
                                        .Where(q => guidList.Contains(q.Guid))
                                        .ToListAsync(cancellationToken: token).ConfigureAwait(false);
                                foreach (var l in ls)
                                {
                                    l.ServerStatus = 0;
                                    l.Modified = DateTime.Now;
                                }

                                accountingContext.UpdateRange(ls);
                                break;
                            }
                            case EntityPart.Moein:
                            {
                                var ls = await accountingContext.Moein
                                        .Where(q => guidList.Contains(q.Guid))
                                        .ToListAsync(cancellationToken: token).ConfigureAwait(false);
                                foreach (var l in ls)
                                {
                                    l.ServerStatus = 0;
                                    l.Modified = DateTime.Now;
                                }

                                accountingContext.UpdateRange(ls);
                                break;
                            }
                            case EntityPart.Kol:
                            {
                                var ls = await accountingContext.Kol
                                        .Where(q => guidList.Contains(q.Guid))
                                        .ToListAsync(cancellationToken: token).ConfigureAwait(false);
                                foreach (var l in ls)
                                {
                                    l.ServerStatus = 0;
                                    l.Modified = DateTime.Now;
                                }

                                accountingContext.UpdateRange(ls);
                                break;
                            }
                            case EntityPart.Account:
                            {
                                var ls = await accountingContext.Accounts
                                        .Where(q => guidList.Contains(q.Guid))
                                        .ToListAsync(cancellationToken: token).ConfigureAwait(false);
                                foreach (var l in ls)
                                {
                                    l.ServerStatus = 0;
                                    l.Modified = DateTime.Now;
                                }

                                accountingContext.UpdateRange(ls);
                                break;
                            }
                            case EntityPart.CustomerRole:
                            {
                                var ls = await accountingContext.CustomerRole
                                        .Where(q => guidList.Contains(q.Guid))
                                        .ToListAsync(cancellationToken: token).ConfigureAwait(false);
                                foreach (var l in ls)
                                {
                                    l.ServerStatus = 0;
                                    l.Modified = DateTime.Now;
                                }

                                accountingContext.UpdateRange(ls);
                                break;
                            }
                            case EntityPart.CouponDiscount:
                            {
                                var ls = await accountingContext.CouponDiscount
                                        .Where(q => guidList.Contains(q.Guid))
                                        .ToListAsync(cancellationToken: token).ConfigureAwait(false);
                                foreach (var l in ls)
                                {
                                    l.ServerStatus = 0;
                                    l.Modified = DateTime.Now;
                                }

                                accountingContext.UpdateRange(ls);
                                break;
                            }
                            case EntityPart.Tax:
                            {
                                var ls = await accountingContext.Tax
                                        .Where(q => guidList.Contains(q.Guid))
                                        .ToListAsync(cancellationToken: token).ConfigureAwait(false);
                                foreach (var l in ls)
                                {
                                    l.ServerStatus = 0;
                                    l.Modified = DateTime.Now;
                                }

                                accountingContext.UpdateRange(ls);
                                break;
                            }
                            case EntityPart.ProductPriceLevel:
                            {
                                var ls = await accountingContext.ProductPriceLevel
                                        .Where(q => guidList.Contains(q.Guid))
                                        .ToListAsync(cancellationToken: token).ConfigureAwait(false);
                                foreach (var l in ls)
                                {
                                    l.ServerStatus = 0;
                                    l.Modified = DateTime.Now;
                                }

                                accountingContext.UpdateRange(ls);
                                break;
                            }
                            case EntityPart.UserAcc:
                            {
                                var ls = await accountingContext.UserAcc
                                        .Where(q => guidList.Contains(q.Guid))
                                        .ToListAsync(cancellationToken: token).ConfigureAwait(false);
                                foreach (var l in ls)
                                {
                                    l.ServerStatus = 0;
                                    l.Modified = DateTime.Now;
                                }

                                accountingContext.UpdateRange(ls);
                                break;
                            }
                            case EntityPart.Cashier:
                            {
                                // The Cashier part maps to the Cashiers set.
                                var ls = await accountingContext.Cashiers
                                        .Where(q => guidList.Contains(q.Guid))
                                        .ToListAsync(cancellationToken: token).ConfigureAwait(false);
                                foreach (var l in ls)
                                {
                                    l.ServerStatus = 0;
                                    l.Modified = DateTime.Now;
                                }

                                accountingContext.UpdateRange(ls);
                                break;
                            }
                            // The only case served by the global context; its rows are tracked and
                            // saved there, not in the accounting context.
                            case EntityPart.FileInformations:
                            {
                                var ls = await globalContext.FileInfoEntity
                                        .Where(q => guidList.Contains(q.Guid))
                                        .ToListAsync(cancellationToken: token).ConfigureAwait(false);
                                foreach (var l in ls)
                                {
                                    l.ServerStatus = 0;
                                    l.Modified = DateTime.Now;
                                }

                                // These rows are tracked in globalContext, so only the second
                                // SaveChangesAsync below persists them.
                                globalContext.UpdateRange(ls);
                                break;
                            }
                            case EntityPart.Hall:
                            {
                                var ls = await accountingContext.Hall
                                        .Where(q => guidList.Contains(q.Guid))
                                        .ToListAsync(cancellationToken: token).ConfigureAwait(false);
                                foreach (var l in ls)
                                {
                                    l.ServerStatus = 0;
                                    l.Modified = DateTime.Now;
                                }

                                accountingContext.UpdateRange(ls);
                                break;
                            }
                            case EntityPart.Placement:
                            {
                                var ls = await accountingContext.Placement
                                        .Where(q => guidList.Contains(q.Guid))
                                        .ToListAsync(cancellationToken: token).ConfigureAwait(false);
                                foreach (var l in ls)
                                {
                                    l.ServerStatus = 0;
                                    l.Modified = DateTime.Now;
                                }

                                accountingContext.UpdateRange(ls);
                                break;
                            }
                        }
                    }
                }

                // With a tranName nothing is saved here; the updates stay tracked in both contexts
                // until the caller saves them.
                if (string.IsNullOrEmpty(tranName))
                {
                    // Accounting changes are saved first. If this save throws, the global save is
                    // not attempted and the exception goes to the catch below.
                    await accountingContext.SaveChangesAsync(token).ConfigureAwait(false);
                    // Saves any FileInformations updates tracked in the global context.
                    await globalContext.SaveChangesAsync(token).ConfigureAwait(false);
                }
            }
            catch (Exception exception)
            {
                // Unlike the report reads, every exception here, cancellation included, is logged
                // and recorded in res instead of being thrown.
                WebErrorLog.Instance.StartLog(exception);
                res.AddReturnedValue(exception);
            }
            // The catch does not rethrow, so callers must inspect res to learn about a failure.
            return res;
        }

        // بگیر لیست  تضاد کاردکس و سند حسابداری
        public virtual Task<IEnumerable<KardexAndAccountConflictRecord>> GetAllKardexAndAccountConflictAsync(Guid moeinGuid, CancellationToken token, string tranName)
        {
            // Throws NotImplementedException unless a subclass overrides it.
            throw new NotImplementedException();
        }

        // بگیر لیست عدم توازن گرد کردن بین قیمت ریال و ارزی سند حسابداری
        public virtual Task<IEnumerable<DocumentRoundMismatchRecord>> GetAllDocumentRoundMismatchAsync( CancellationToken token,
            string tranName)
        {
            // Must be overridden as well before this report can be used; the base only throws
            // NotImplementedException.
            throw new NotImplementedException();
        }
    }
}
