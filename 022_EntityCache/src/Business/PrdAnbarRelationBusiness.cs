/*
 * Maintains a product's stock row in a single depot: the current amount, a minimum, an optional
 * maximum and the depot it belongs to. Static readers fetch these rows from the context's cache
 * repository, then narrow them to the depot of the current cashier. Saves go one at a time through
 * a process-wide semaphore. Each save either joins the caller's named transaction or opens and
 * settles its own. Other helpers filter order-point rows by the products and depots visible to the
 * calling system, and fill SMS templates with per-product stock lines.
 */
using EntityCache.Business.Accounting;
using EntityCache.Filters;
using EntityCache.Models.Accounting.Prd;
using Newtonsoft.Json;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Records;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business
{
    /// <summary>
    /// Every lookup and save resolves its cache through ContextGuid, so an instance must carry the
    /// context it was loaded from before any depot name is read or any save is made.
    /// </summary>
    public class PrdAnbarRelationBusiness : Serializable<PrdAnbarRelationBusiness>, IHasContext, IPrdAnbarRelation, IHasModified
    {
        #region Publics

        /// <summary>
        /// The backing value is kept rounded to three decimals by the setter, so any value read
        /// back has at most three fractional digits.
        /// </summary>
        private decimal amount = decimal.Zero;
        public decimal Amount
        {
            // The getter converts the stored value to text and parses it back, with zero as the
            // fallback when parsing fails.
            get => PacketParser.Utilities.ParseToDecimal(amount.ToString(), decimal.Zero);
            // Math.Round uses banker's rounding by default, so 1.23456 is stored as 1.235, while
            // 1.2345 becomes 1.234.
            set => amount = Math.Round(value, 3);
        }

        private decimal _min = decimal.Zero;
        public decimal Min
        {
            // Unlike Amount, Min is stored exactly as given, with no rounding.
            get => PacketParser.Utilities.ParseToDecimal(_min.ToString(), decimal.Zero);
            set => _min = value;
        }

        public string ContextGuid { get; set; }
        /// <summary>
        /// Negative amounts also count as valid; only an exact zero makes this false.
        /// </summary>
        public bool AmountIsValid => Amount != decimal.Zero;
        /// <summary>
        /// Writing this property goes through the Amount setter, so a parsed "2.34567" is stored as
        /// 2.346, and unparsable text becomes zero.
        /// </summary>
        public string AmountForDisplay { get => PacketParser.Utilities.ToString(Amount); set => Amount = PacketParser.Utilities.ParseToDecimal(value, decimal.Zero); }

        public Guid AnbarGuid { get; set; }
        public Guid PrdGuid { get; set; }
        /// <summary>نقطه سفارش بالا (حداکثر موجودی کالا در این انبار)؛ بی مقدار یعنی بی سقف</summary>
        public decimal? Max { get; set; }

        /// <summary>انبار ردیف را می نشاند (نگاشت ردیف پایگاه داده در JallaLio)</summary>
        public Task SetDepotGuidAsync(string contextGuid, Guid value, CancellationToken token = default, string tranName = "")
        {
            // An existing context is kept; the argument only fills a missing one.
            ContextGuid ??= contextGuid;
            AnbarGuid = value;
            return Task.CompletedTask;
        }

        public string Name
        {
            get
            {
                try
                {
                    // Returns null when the depot exists but its Status is false, and an empty
                    // string when the lookup yields nothing, so callers can tell a deactivated
                    // depot from a missing one.
                    return DepotBusiness.Get(ContextGuid, AnbarGuid)?.Status == false ? null : DepotBusiness.Get(ContextGuid, AnbarGuid)?.Name ?? "";
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    // Lookup failures are logged and reported as an empty name rather than thrown.
                    return "";
                }

            }
        }

        [JsonIgnore]
        public bool IsDepotDeleted
        {
            get
            {
                try
                {
                    // True only when the depot is found and its Status is false; a missing depot
                    // or a failed lookup reads as not deleted.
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
        /// Modified is left out of JSON and starts at construction time; SaveRangeAsync overwrites
        /// it before each save.
        /// </summary>
        [JsonIgnore]
        public DateTime Modified { get; set; } = DateTime.Now;

        #endregion

        #region Constructor

        public PrdAnbarRelationBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        #endregion

        #region Methods


        #region gets

        public static async Task<PrdAnbarRelationBusiness> GetAsync(string contextGuid, EnSystem system, Guid prdGuid, Guid dptGuid,
            CancellationToken token,
            string tranName = "")
        {
            int line = 0;
            try
            {

                // A row is found by a product and depot pair, which runs through the same cashier
                // depot filter as GetAllAsync.
                var result = await GetAllAsync(contextGuid, system, prdGuid, dptGuid, token, tranName);
                // A null result yields a fresh unsaved row for the pair, but an empty result
                // yields null from SingleOrDefault. More than one match throws, and that is caught
                // below and turned into null.
                return result != null ? result.SingleOrDefault() : new PrdAnbarRelationBusiness(contextGuid) { PrdGuid = prdGuid, AnbarGuid = dptGuid };

            }
            catch (OperationCanceledException)
            {
                // Cancellation propagates to the caller; every other failure is logged and becomes
                // a null result.
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(ex, $"#Line_{line}");
                return null;
            }
        }

        public static async Task<IEnumerable<PrdAnbarRelationBusiness>> GetAllAsync(string contextGuid, EnSystem system,
            Guid? prdGuid, Guid? dptGuid, CancellationToken token = default,
            string tranName = "")
        {
            try
            {
                var _contextGuid = contextGuid;
                // Either key may be null, and the repository query receives it unchanged.
                var items = await ClsCache.GetCache(contextGuid).CacheRepository.IPrdAnbarRelation
                    .GetAnbarRelationsAsync(prdGuid, dptGuid, token, tranName);
                // Rows are narrowed by cashier depot access before they are returned; for example,
                // a cashier limited to depot D gets only the rows whose AnbarGuid is D.
                return await ApplyAccessAsync(_contextGuid, items, system, token);
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }

        }

        public static async Task<IEnumerable<PrdAnbarRelationBusiness>> GetAllAsync(string contextGuid,
            EnSystem system,
            List<ProductsChanges> list,
            CancellationToken token = default,
            string tranName = "")
        {
            try
            {
                // A null or empty change list returns null, not an empty sequence, so callers must
                // test for null.
                if (list?.Any() != true)
                {
                    return null;
                }

                var repo = ClsCache.GetCache(contextGuid).CacheRepository.IPrdAnbarRelation;
                // One query per change entry runs concurrently through Task.WhenAll. Null results
                // are dropped and the rest flattened, so two entries each matching one row give
                // two rows.
                var items = (await Task.WhenAll(list.Select(q => repo.GetAnbarRelationsAsync(q.PrdGuid, q.depGuid, token, tranName)))).Where(r => r != null).SelectMany(r => r).ToList();

                // If no entry matched any row, the result is null, the same as for an empty input
                // list.
                if (items == null || !items.Any())
                {
                    return null;
                }
                
                return await ApplyAccessAsync(contextGuid, items, system, token);
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        #endregion

        #region Save
        /// <summary>
        /// Each item is stamped with prdGuid and a fresh Modified before it is saved, so the whole
        /// batch ends up attached to this one product.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<PrdAnbarRelationBusiness> lst, Guid prdGuid, bool updateAmount, short tryCount = (short)10, string tranName = "", CancellationToken token = default)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (lst?.Any() == true)
                {
                    foreach (var item in lst)
                    {
                        item.PrdGuid = prdGuid;
                        item.Modified = DateTime.Now;
                        // Items are saved one after another, and their results are merged into one
                        // object. With an empty tranName, each item opens and settles its own
                        // transaction.
                        ret.AddReturnedValue(await item.SaveAsync(updateAmount, tryCount: tryCount, tranName: tranName, token: token));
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

        /// <summary>
        /// The semaphore is static with a count of one, so saves from all instances and all
        /// contexts in the process are serialized.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new(1, 1);
        public async Task<ReturnedSaveFuncInfo> SaveAsync(bool updateAmount, bool awaitOnSemaphore = true,
            short tryCount = (short)10,
            string tranName = "",
            CancellationToken token = default)
        {
            #region Declare

            // An empty tranName means this call owns the transaction: it generates a unique name,
            // begins the transaction and settles it in finally. A caller-supplied name leaves
            // beginning and settling to the caller.
            var autoTran = string.IsNullOrEmpty(tranName);

            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }

            var ret = new ReturnedSaveFuncInfo();
            var transactionHasBeenCreated = false;
            // line records how far the method got, and the catch block writes it into the log
            // message.
            var line = 0;
            #endregion
            try
            {

                #region Check

                // The guard is given a 60000 timeout and the caller's token. The using declaration
                // disposes it when the try block exits, before the catch and finally blocks run.
                using var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore,
                     "PrdAnbarRelationBusiness/SaveAsync", 60000, token);
                line = 1;

                if (dis.Token.IsCancellationRequested)
                {
                    // Returning here happens before any transaction is begun, and the flag is
                    // still false, so finally settles nothing.
                    return ret.AddErrorTokenIsCancelled();
                }

                line = 2;
                if (autoTran)
                {
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                }

                line = 3;

                #endregion


                #region Access to Database

                // The flag is set only after BeginTransactionAsync returns. If beginning throws,
                // finally does not try to settle a transaction that was never opened.
                transactionHasBeenCreated = true;
                line = 40;
                // Cancellation is checked once more just before the repository write, and the
                // resulting exception is recorded in the result by the first catch.
                token.ThrowIfCancellationRequested();
                line = 41;
                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.IPrdAnbarRelation.SaveAsync(this, updateAmount,
                    tryCount: tryCount, token, tranName));

                #endregion


            }
            catch (OperationCanceledException ex)
            {
                ret.AddReturnedValue(ex);
            }
            catch (Exception ex)
            {
                // When the context cache is gone or already disposed, the failure is logged as a
                // warning rather than an error.
                if (ClsCache.GetCache(ContextGuid)?.IsDisposed ?? true)
                {
                    Log.Warning(ex, $"#Line_{line}");
                }
                else
                {
                    Log.Error(ex, $"#Line_{line}");
                }

                ret.AddReturnedValue(ex);
            }
            finally
            {
                if (autoTran && transactionHasBeenCreated)
                {
                    // The transaction is settled only when this call created it. ret.HasError is
                    // passed along, so its outcome follows whether any error was recorded,
                    // including one from the repository save.
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError, true));
                }

            }

            return ret;
        }

        #endregion


        #region Utilities


        private static async Task<IEnumerable<PrdAnbarRelationBusiness>> ApplyAccessAsync(string contextGuid, IEnumerable<PrdAnbarRelationBusiness> items, EnSystem system,
            CancellationToken token = default)
        {
            try
            {
                // Website, web service and manual callers bypass depot filtering entirely.
                if (system is EnSystem.WebSite or EnSystem.WebService or EnSystem.Manual)
                {
                    return items;
                }

                var currentCashier = await CashierBusiness.GetCurrentCashierAsync(contextGuid, token);
                if (currentCashier == null)
                {
                    // Without a current cashier, nothing is filtered.
                    return items;
                }

                if (currentCashier.AllDepotsAccess == false)
                {
                    // A cashier without access to all depots sees only rows from their own
                    // DepotGuid; rows from other depots are dropped.
                    items = items?.Where(p => p.AnbarGuid == currentCashier.DepotGuid).ToList();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }

            return items;
        }

        #endregion

        #region Additional Info
        public static async Task<IEnumerable<ProductOrderPointModel>?> GetAllProductOrderpointsAsync(string contextGuid, EnSystem system, string tranName = "",
            CancellationToken token = default)
        {
            try
            {
                var ret = await ClsCache.GetCache(contextGuid).CacheRepository.IPrdAnbarRelation
                    .GetAllProductOrderpointsAsync(token, tranName);
                
                var cashier = await CashierBusiness.GetCurrentCashierAsync(contextGuid, token);

                var prdFltr = new ProductCompactFilter()
                {
                    LoadJustParents = false,
                    Sort = cashier?.Settings?.Products?.ProductSort ?? default
                };
                
                // Product and depot identifiers are loaded through their own business readers for
                // the given system. A null list is treated as empty, which makes the filter below
                // drop every row.
                var products = (await ProductCompactBusiness.GetAllAsync(contextGuid, system, prdFltr, token,
                    tranName))?.Select(p => p.Guid) ?? new List<Guid>();
                
                var depots = (await DepotBusiness.GetAllAsync(contextGuid, system, tranName: tranName, token: token))
                    ?.Select(p => p.Guid) ?? new List<Guid>();

                // An order-point row is kept only when both its product and its depot appear in
                // the visible lists.
                return ret.Where(p => products.Contains(p.ProductGuid) && depots.Contains(p.DepotGuid)).ToList();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
        public static Task<decimal> GetNegativeAmountAsync(string contextGuid, CancellationToken token = default, string tranName = "")
        {
            // These totals come straight from the repository and skip the cashier depot filter
            // applied by GetAllAsync.
            return ClsCache.GetCache(contextGuid).CacheRepository.IPrdAnbarRelation.GetNegativeAmountAsync(token, tranName);
        }

        public static Task<decimal> GetPositiveAmountAsync(string contextGuid, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.IPrdAnbarRelation.GetPositiveAmountAsync(token, tranName);
        }

        #endregion

        #region SMS

        /// <summary>
        /// FillSmsParametersAsync replaces the first four tokens once for the whole message, and
        /// the last three again for each item.
        /// </summary>
        public static List<SmsTemplateRecord> GetSmsTemplateList()
        {
            return new List<SmsTemplateRecord>()
            {
                new("[شماره فاکتور]"),
                new("[وضعیت]"),
                new("[نام کاربر]"),
                new("[تاریخ فاکتور]"),
                new("[کد کالا]"),
                new("[نام کالا]"),
                new("[موجودی]")
            };
        }
        /// <summary>
        /// Header is the text before the first "[", footer the text after the last "]", and the
        /// body between them is repeated once per item. Example: "Hi [نام کالا] x [موجودی] bye"
        /// gives header "Hi ", footer " bye". A message without "[" is returned as filled, with
        /// no per-item lines.
        /// </summary>
        public static async Task<string> FillSmsParametersAsync(string contextGuid, OrderBusiness order, List<PrdAnbarRelationBusiness> list, EnSystem system, string message, CancellationToken token = default)
        {
            try
            {
                // A null or empty list, or a null order, produces an empty message rather than an
                // error.
                if (list?.Any() != true || order == null)
                {
                    return "";
                }

                if (message.Contains("[شماره فاکتور]"))
                {
                    message = message.Replace("[شماره فاکتور]", (await order.GetId2Async(system, token: token)).ToString());
                }

                if (message.Contains("[وضعیت]"))
                {
                    // Only the first item's amount decides the status token: negative, exactly
                    // zero, or positive but below Min. At or above Min, the token is left in the
                    // text.
                    if (list.First().Amount < decimal.Zero)
                    {
                        message = message.Replace("[وضعیت]", "منفی");
                    }
                    else if (list.First().Amount == decimal.Zero)
                    {
                        message = message.Replace("[وضعیت]", "فاقد موجودی");
                    }
                    else if (list.First().Amount < list.First().Min)
                    {
                        message = message.Replace("[وضعیت]", "زیرنقطه سفارش");
                    }
                }

                if (message.Contains("[نام کاربر]"))
                {
                    var user = await CashierBusiness.GetAsync(contextGuid, order.UserAccGuid, token);
                    message = message.Replace("[نام کاربر]", user?.Name ?? "");
                }

                if (message.Contains("[تاریخ فاکتور]"))
                {
                    message = message.Replace("[تاریخ فاکتور]", Calendar.MiladiToShamsi(order.GetDate()));
                }

                // The header and footer split uses the message after the order-level tokens have
                // been replaced, so their values become part of the header or footer.
                var startIndexChar = message.IndexOf("[");
                if (startIndexChar < 0)
                {
                    return message;
                }
                var header = message.Substring(0, startIndexChar);
                var footer = "";
                var endIndexChar = message.LastIndexOf("]");
                // When the last "]" is the final character, the footer stays empty.
                if (endIndexChar < message.Length - 1)
                {
                    footer = message.Substring(endIndexChar + 1);
                }

                var body = message;

                if (!string.IsNullOrEmpty(header))
                {
                    // Removing the header and footer text leaves the per-item template; every
                    // occurrence of that text is removed, not just the leading and trailing copy.
                    body = body.Replace(header, "");
                }

                if (!string.IsNullOrEmpty(footer))
                {
                    body = body.Replace(footer, "");
                }

                StringBuilder sb = new StringBuilder();

                if (!string.IsNullOrEmpty(header))
                {
                    // Line breaks inside the header are stripped, and AppendLine then ends it with
                    // a single newline.
                    sb.AppendLine(header.Replace("\r\n", ""));
                }

                foreach (PrdAnbarRelationBusiness item in list)
                {
                    var p = await ProductCompactBusiness.GetAsync(contextGuid, item.PrdGuid, system, tranName: "", token: token, ignorePriceCalculation: true);

                    if (p == null)
                    {
                        // A single item whose product cannot be loaded discards the whole message
                        // and returns an empty string.
                        return "";
                    }

                    if (body.Contains("[کد کالا]"))
                    {
                        body = body.Replace("[کد کالا]", p.CodeForDisplay.ToString());
                    }

                    if (body.Contains("[نام کالا]"))
                    {
                        body = body.Replace("[نام کالا]", p.Name);
                    }

                    if (body.Contains("[موجودی]"))
                    {
                        // The decimal point is shown as "/", so an amount of 2.5 becomes "2/5".
                        body = body.Replace("[موجودی]", item.Amount.ToString().Replace(".", "/"));
                    }


                    sb.AppendLine(body);
                    // The template is rebuilt from message after each item, because the
                    // replacements above changed body in place.
                    body = message;
                    if (!string.IsNullOrEmpty(header))
                    {
                        body = body.Replace(header, "");
                    }

                    if (!string.IsNullOrEmpty(footer))
                    {
                        body = body.Replace(footer, "");
                    }

                }

                if (!string.IsNullOrEmpty(footer))
                {
                    // The footer is written once, after all item lines, each of which ends with
                    // its own newline.
                    sb.AppendLine(footer);
                }

                return sb.ToString();
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }
        #endregion

        #endregion



    }
}
