/*
 * Wraps one product-to-depot relation (AnbarGuid, PrdGuid, Amount, Min) and reads and writes it
 * through the cache repository of the context named by ContextGuid. Reads go through GetAllAsync,
 * which narrows the list to the depots the current cashier may see. Writes go through SaveAsync,
 * which holds a process-wide semaphore and, when no transaction name is given, opens its own
 * transaction and settles it in its finally block. Depot lookups through DepotBusiness supply the
 * Name and deleted state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Newtonsoft.Json;
using System.Threading.Tasks;
using EntityCache.Models.Accounting.Prd;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using Serilog;

namespace EntityCache.Business
{

    public class PrdAnbarRelationBusiness : Serializable<PrdAnbarRelationBusiness>, IHasContext, IPrdAnbarRelation, IHasModified
    {
        /// <summary>
        /// Static with a count of one, so every instance in every context shares it and saves are
        /// serialized through GaurdAsync.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);
        private decimal amount;

        #region Properties

        public decimal Amount
        {
            // The getter re-parses the stored value with three decimals. The setter rounds with
            // Math.Round's default to-even rule, so 1.23456 becomes 1.235 and 2.0005 becomes
            // 2.000.
            get { return amount.ToString().ParseToDecimal(decimal.Zero, decPoint: 3); }
            set { amount = Math.Round(value, 3); }
        }

        public string ContextGuid { get; set; }
        /// <summary>
        /// Negative amounts also count as valid; only exactly zero does not.
        /// </summary>
        public bool AmountIsValid => this.Amount != System.Decimal.Zero;

        public String AmountForDisplay
        {
            get
            {
                return this.Amount.ToString(3);
            }
            set
            {
                // The display string is parsed with three decimals, passing decimal.Zero as the
                // first argument of ParseToDecimal.
                this.Amount = value.ParseToDecimal(decimal.Zero, decPoint: 3);
            }
        }

        public System.Guid AnbarGuid { get; set; }

        /// <summary>
        /// حداقل کالا
        /// </summary>
        private decimal _min;
        public decimal Min
        {
            get { return _min.ToString().ParseToDecimal(decimal.Zero, decPoint: 3); }
            // Unlike Amount, the setter does not round; only the getter's three-decimal parse
            // shapes the value.
            set { _min = value; }
        }
        public System.Guid PrdGuid { get; set; }
        /// <summary>
        /// The depot is looked up twice. A depot whose Status is false gives null, a missing depot
        /// or missing name gives an empty string, and any exception is logged and gives an empty
        /// string.
        /// </summary>
        public string Name
        {
            get
            {
                try
                {
                    if (DepotBusiness.Get(ContextGuid, AnbarGuid)?.Status == false)
                        return null;
                    return (DepotBusiness.Get(ContextGuid, AnbarGuid))?.Name ?? "";
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    return "";
                }
            }
        }
        /// <summary>
        /// Kept out of JSON because it is derived from a live depot lookup. A lookup failure
        /// reports the depot as not deleted.
        /// </summary>
        [JsonIgnore]
        public bool IsDepotDeleted
        {
            get
            {
                try
                {
                    return DepotBusiness.Get(ContextGuid, AnbarGuid)?.Status == false;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    return false;
                }
            }
        }

        /// <summary>
        /// Set to local time at construction; SaveRangeAsync overwrites it before each save.
        /// </summary>
        [JsonIgnore]
        public DateTime Modified { get; set; } = DateTime.Now;

        #endregion

        #region Ctor

        public PrdAnbarRelationBusiness(string contextGuid)
        {
            this.ContextGuid = contextGuid;
        }
        /// <summary>
        /// A null list gives a new, unsaved relation for the two guids. An empty list gives null
        /// through SingleOrDefault. More than one match throws, and the error is logged under
        /// #Line_0 with a null result.
        /// </summary>
        public static async Task<PrdAnbarRelationBusiness> GetAsync(string contextGuid, EnSystem system, System.Guid prdGuid, System.Guid dptGuid, CancellationToken token, string tranName = "")
        {
            int line = 0;
            try
            {
                var lst = await PrdAnbarRelationBusiness.GetAllAsync(contextGuid, system, prdGuid, dptGuid, token, tranName);
                if (lst != null)
                    return lst.SingleOrDefault();

                return new PrdAnbarRelationBusiness(contextGuid) { PrdGuid = prdGuid, AnbarGuid = dptGuid };
            }
            catch (Exception ex) { Log.Error(ex, $"#Line_{line}"); return null; }
        }
        /// <summary>
        /// Unlike GetAsync, failures are logged and rethrown. The null guids pass through to the
        /// repository, and the result is then filtered by ApplyAccessAsync.
        /// </summary>
        public async static Task<IEnumerable<PrdAnbarRelationBusiness>> GetAllAsync(string contextGuid, EnSystem system,
            Guid? prdGuid, Guid? dptGuid, CancellationToken token = default, string tranName = "")
        {
            try
            {
                var c = contextGuid;
                var res = await ClsCache.GetCache(contextGuid).CacheRepository.IPrdAnbarRelation.GetAnbarRelationsAsync(prdGuid, dptGuid, token, tranName);
                return await ApplyAccessAsync(c, res, system, token);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        #endregion

        #region save

        /// <summary>
        /// Items are saved one after another, each stamped with prdGuid and a fresh Modified. With
        /// an empty tranName, each SaveAsync runs its own transaction. A thrown exception stops the
        /// remaining items, but the results gathered so far are kept. A null or empty list returns
        /// an empty result.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<PrdAnbarRelationBusiness> lst, System.Guid prdGuid, bool updateAmount, short tryCount = 10, string tranName = "", CancellationToken token = default)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                if (lst?.Any() == true)
                {
                    foreach (var item in lst)
                    {
                        item.PrdGuid = prdGuid;
                        item.Modified = DateTime.Now;
                        ret.AddReturnedValue(await item.SaveAsync(updateAmount, true, tryCount, tranName, token));
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        public async Task<ReturnedSaveFuncInfo> SaveAsync(bool updateAmount, bool awaitOnSemaphore = true, short tryCount = 10, string tranName = "", CancellationToken token = default)
        {
            // With an empty tranName, this call owns the transaction: it names it with a new Guid,
            // begins it, and settles it in the finally block.
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();

            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            bool transactionHasBeenCreated = false;
            int line = 0;
            try
            {
                // Declared with using inside try, so the guard is released at the end of the try,
                // before the finally settles the transaction. A wait of 60000 ms is passed.
                using var dis = await _databaseSemaphore.GaurdAsync(awaitOnSemaphore, "PrdAnbarRelationBusiness/SaveAsync", 60000, token);
                line = 1;
                if (dis.Token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();

                line = 2;
                // When a caller supplies tranName, no transaction is begun here and the caller's
                // transaction is used.
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName, 60000));

                line = 3;
                // Set after the begin attempt even if its result holds an error. The finally then
                // settles the transaction, and ret.HasError is already true.
                transactionHasBeenCreated = true;

                line = 40;
                token.ThrowIfCancellationRequested();
                line = 41;
                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.IPrdAnbarRelation.SaveAsync(this, updateAmount, tryCount, token, tranName));
            }
            catch (OperationCanceledException ex)
            {
                ret.AddReturnedValue(ex);
            }
            catch (Exception ex)
            {
                // A missing or disposed cache only logs a warning, since the context is going
                // away.
                if (ClsCache.GetCache(ContextGuid)?.IsDisposed ?? true)
                    Log.Warning(ex, $"#Line_{line}");
                else
                    Log.Error(ex, $"#Line_{line}");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // The transaction's outcome is decided by ret.HasError, which collects every
                // result and exception added above.
                if (autoTran && transactionHasBeenCreated)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
            }

            return ret;
        }

        #endregion

        #region private method

        /// <summary>
        /// WareHouse, Synchronizer and Accounting see every relation, and so does any system with
        /// no current cashier. Otherwise a cashier without AllDepotsAccess keeps only rows whose
        /// AnbarGuid equals the cashier's DepotGuid. For example, three rows in depots A, B and A,
        /// with a cashier bound to A, leave two rows.
        /// </summary>
        static async Task<IEnumerable<PrdAnbarRelationBusiness>> ApplyAccessAsync(string contextGuid, IEnumerable<PrdAnbarRelationBusiness> items, EnSystem system, CancellationToken token = default)
        {
            try
            {
                if (system == EnSystem.WareHouse
                    || system == EnSystem.Synchronizer
                    || system == EnSystem.Accounting)
                    return items;

                var currentCashier = await Accounting.CashierBusiness.GetCurrentCashierAsync(contextGuid, token);
                if (currentCashier == null)
                    return items;

                if (!currentCashier.AllDepotsAccess)
                    items = items?.Where(p => p.AnbarGuid == currentCashier.DepotGuid)?.ToList();
            }
            catch (Exception ex) { Log.Error(ex, ""); throw; }
            return items;
        }

        private static async Task<PrdAnbarRelationBusiness> ApplyAccessAsync(string contextGuid, PrdAnbarRelationBusiness item, EnSystem systen, CancellationToken token = default)
        {
            // Yields null when the item is filtered out by the depot access rule.
            return (await ApplyAccessAsync(contextGuid, new List<PrdAnbarRelationBusiness>() { item }, systen, token))?.SingleOrDefault();
        }


        #endregion

        /// <summary>
        /// Order points survive only if both their product and depot appear in the lists loaded for
        /// this system. A null list becomes empty, so in that case every order point is dropped.
        /// For example, products {P1} and depots {D1, D2} keep (P1, D2) and drop (P2, D1).
        /// </summary>
        public static async Task<IEnumerable<ProductOrderPointModel>> GetAllProductOrderpointsAsync(string contextGuid, EnSystem system, string tranName = "", CancellationToken token = default)
        {
            IEnumerable<ProductOrderPointModel> ret;
            try
            {
                ret = await ClsCache.GetCache(contextGuid).CacheRepository.IPrdAnbarRelation.GetAllProductOrderpointsAsync(token, tranName);
                var c = contextGuid;
                var l = tranName;
                var s = system;

                var products = (await ProductCompactBusiness.GetAllAsync(c, s, token: token, tranName: l))?.Select(p => p.Guid);
                if (products == null)
                    products = new List<System.Guid>();

                var depots = (await DepotBusiness.GetAllAsync(contextGuid, system, tranName: tranName, token: token))?.Select(p => p.Guid);
                if (depots == null)
                    depots = new List<System.Guid>();

                ret = ret.Where(p => products.Contains(p.ProductGuid) && depots.Contains(p.DepotGuid))?.ToList();
            }
            catch (Exception ex) { Log.Error(ex, ""); throw; }
            return ret;
        }

        /// <summary>
        /// Both totals are passed straight to the context's repository, without the access
        /// filtering.
        /// </summary>
        public static Task<decimal> GetNegativeAmountAsync(string contextGuid, CancellationToken token = default, string tranName = "") =>
            ClsCache.GetCache(contextGuid).CacheRepository.IPrdAnbarRelation.GetNegativeAmountAsync(token, tranName);
        public static Task<decimal> GetPositiveAmountAsync(string contextGuid, CancellationToken token = default, string tranName = "") =>
            ClsCache.GetCache(contextGuid).CacheRepository.IPrdAnbarRelation.GetPositiveAmountAsync(token, tranName);
    }
}
