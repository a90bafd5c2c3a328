/*
 * Base for a production document that derived classes complete with the lists of produced goods,
 * consumed materials and costs. The abstract getters and adders carry the lists, and the concrete
 * members here build on them. Single-item adds wrap the item in a one-element list, and the sums
 * round what the lists report. CheckValidationAsync loads both lists and checks that each has rows
 * with positive quantities. RaiseEventAsync tells the cached order business of the context that
 * sums changed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Filters;
using static PacketParser.Utilities;
using Serilog;

namespace EntityCache.Business.Accounting.Tolid.Base
{
    public abstract class BaseTolidBusiness : IHasContext, IHasJustGuid,  IHasStatus
    {
        public abstract Task<OrderBusiness> GetExportListAsync(EnSystem enSystem, string tranName, CancellationToken token = default);
        public abstract Task<OrderBusiness> GetMavadListAsync(EnSystem system, string tranName, CancellationToken token = default);
        public abstract IReadOnlyList<IBaseHazineBusiness> HazineList { get; }
        public abstract Task AddHazineListAsync(IEnumerable<IBaseHazineBusiness> lstObjects, EnSystem system, CancellationToken token = default);

        public abstract Task AddMavadListAsync(EnSystem system, IEnumerable<OrderDetailBusiness> objects, bool clearDets = false,
            string tranName = "", CancellationToken token = default);
        public abstract Task AddExportListAsync(EnSystem system, IEnumerable<OrderDetailBusiness> objects, bool clearDets = false,
            string tranName = "", CancellationToken token = default);
        /// <summary>
        /// The same adds, traced under the name of the call site that asks for them.
        /// </summary>
        public async Task AddMavadListAsync(string caller, EnSystem system, IEnumerable<OrderDetailBusiness> objects, bool clearDets = false,
            string tranName = "", CancellationToken token = default)
        {
            // The monitor created with caller stays open until the awaited add finishes, and is
            // then disposed.
            using (new JaegerMonitor(caller))
                await AddMavadListAsync(system, objects, clearDets, tranName, token);
        }
        public async Task AddExportListAsync(string caller, EnSystem system, IEnumerable<OrderDetailBusiness> objects, bool clearDets = false,
            string tranName = "", CancellationToken token = default)
        {
            using (new JaegerMonitor(caller))
                await AddExportListAsync(system, objects, clearDets, tranName, token);
        }
        public abstract Task RemoveFromListMavadAsync(EnSystem system, Guid guid, CancellationToken token = default);
        public abstract Task RemoveFromListHazineAsync(Guid guid, CancellationToken token = default);
        public string ContextGuid { get; set; }
        public Guid Guid { get; set; }
        /// <summary>
        /// Computed from DateM on each read, so changing DateM changes DateSh.
        /// </summary>
        public string DateSh => Calendar.MiladiToShamsi(DateM);

        /// <summary>
        /// Rounds to whole units with the default midpoint rule, to even: prices 100.4 and 200.3
        /// give 301, a total of 2.5 gives 2, and a null list gives 0.
        /// </summary>
        public decimal HazineSum => Math.Round(HazineList?.Sum(q=>q.Price)??0,0);
        [DefaultValue(true)]
        public bool Status { get; set; } = true;
        public DateTime Modified { get; set; } = DateTime.Now;
        public DateTime DateM { get; set; } = DateTime.Now;
        
        public BaseTolidBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }
        

        public async Task<decimal> GetMavadSumAsync(EnSystem system,CancellationToken token = default,string tranName = "")
        {
            var ml = await GetMavadListAsync(system,tranName, token);
            // A null document gives 0; otherwise SumKalaKhadamat is rounded to whole units as in
            // HazineSum.
            return Math.Round(ml?.SumKalaKhadamat??0,0);
        }

        public async Task<decimal> GetExportSumAsync(EnSystem system,CancellationToken token = default,string tranName = "")
        {
            var ml = await GetExportListAsync(system,tranName, token);
            return Math.Round(ml?.SumKalaKhadamat ?? 0, 0);
        }
        public Task AddHazineAsync(IBaseHazineBusiness objects, EnSystem system)
        {
            // No token is passed, so the add runs with the abstract method's default token.
            return AddHazineListAsync(new List<IBaseHazineBusiness> {objects}, system);
        }
        
        public Task AddExportAsync(EnSystem system, OrderDetailBusiness obj, CancellationToken token = default, string tranName = "")
        {
           // Wraps the row in a one-element list, passes clearDets as false, and forwards tranName
           // and the token.
           return AddExportListAsync(system, new List<OrderDetailBusiness> {obj},false, tranName,token);
        }

        public virtual async Task<ReturnedSaveFuncInfo> CheckValidationAsync(EnSystem system, bool isDeleteAction,CancellationToken token = default, string tranName = "")
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                // Both lists are loaded before any check, so a failing load for either one is
                // caught below.
                var exportList = (await GetExportListAsync(system, tranName,token))?.ListKala;
                var mavadList = (await GetMavadListAsync(system, tranName,token))?.ListKala;
                // With no produced rows the method returns a single error without checking
                // materials; a delete action skips both this check and the later empty check.
                if (exportList?.Any() != true && !isDeleteAction)
                {
                    res.AddError(system, "هیچ کالایی برای تولید انتخاب نشده است");
                    return res;
                }

                foreach (var export in exportList ?? Enumerable.Empty<OrderDetailBusiness>())
                {
                    // Row errors do not stop the loop, so every row with a zero or negative
                    // quantity adds its own error with its product name and ordinal.
                    if (export.Quantity <= 0)
                    {
                        res.AddError($"برای کالای {export.ProductName} در ردیف {export.Ordinal} کالای تولید شده، مقدار وارد نشده است");
                    }
                }

                // This return keeps the quantity errors already added for produced rows.
                if (mavadList?.Any() != true && !isDeleteAction)
                {
                    res.AddError(system, "هیچ مواد مصرفی وارد نشده است");
                    return res;
                }

                foreach (var mavad in mavadList ?? Enumerable.Empty<OrderDetailBusiness>())
                {
                    if (mavad.Quantity <= 0)
                    {
                        res.AddError($"برای کالای {mavad.ProductName} در ردیف {mavad.Ordinal} مواد مصرفی، مقدار وارد نشده است");
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and folded into the result, so the caller gets a result
                // instead of a throw.
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }



        public virtual Task RaiseEventAsync(CancellationToken token = default)
        {
            try
            {
                // The task RaiseOnSumChangedAsync returns is not awaited, so the catches see only
                // exceptions thrown before that call returns, and the method completes at once.
                ClsCache.GetCache(ContextGuid).BusinessAggregator.OrderBusiness.RaiseOnSumChangedAsync(token);
            }

            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

            return Task.CompletedTask;
        }
    }
}
