/*
 * Loads tafsil micro records from the context's cache repository and narrows them to what the
 * current cashier and user may see. GetAllAsync fetches the records and passes them to
 * ApplyAccessMicroAsync. That method chains lazy Where filters in a fixed order: tafsil group
 * whitelist, visitor's customers, sandogh, banks, special customers. It then materializes the
 * result once. A step counter is updated as the method runs, and any failure is logged with the
 * last step reached and rethrown, except cancellation, which is rethrown without logging.
 */
using EntityCache.Business.Core;
using EntityCache.Core;
using EntityCache.Utilities;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Serialization;

namespace EntityCache.Business.Accounting.Coding
{
    public class TafsilMicroBusiness : BaseBusiness<TafsilMicroBusiness>
    {
        private Guid _guid;

        /// <summary>
        /// Write-once identity: the setter allows Empty to A and A to A, but A to B throws
        /// InvalidOperationException.
        /// </summary>
        public Guid Guid
        {
            get { return _guid; }
            set { if (_guid == Guid.Empty || _guid == value) _guid = value; else throw new InvalidOperationException($"change TafsilGuid from ({this._guid}) to ({value}) is not valid!"); }
        }
        public Guid TafsilGroupGuid { get; set; }
        public HesabType HType { get; set; }
        public bool IsSpecial { get; set; }

        #region " Context "

        /// <summary>
        /// این پراپرتی باید برای هر بیزنس سازی جدیدتعریف شود
        /// </summary>
        public override string ContextGuid { get; set; }

        /// <summary>
        /// Looked up from the cache keyed by ContextGuid on every access, and kept out of JSON and
        /// XML serialization.
        /// </summary>
        [JsonIgnore]
        [XmlIgnore]
        public override IDatabaseManager DatabaseManager
        {
            get
            {
                return ClsCache.GetCache(this.ContextGuid).AccDatabaseManager;
            }
        }
        public TafsilMicroBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }
        #endregion

        #region " Item Access "

        /// <summary>
        /// آیتمهای بازیابی شده باید با دسترسی کاربر جاری همسو باشند
        /// </summary>
        protected static async Task<IEnumerable<TafsilMicroBusiness>> ApplyAccessMicroAsync(string contextGuid, string callerName, IEnumerable<TafsilMicroBusiness> items, EnSystem system, CancellationToken token, string tranName = "")
        {
            token.ThrowIfCancellationRequested();
            #region " Line "
            // Last step reached; the catch block writes it into the error log so a failure can be
            // located.
            int line = 0;
            #endregion
            #region " sb "
            StringBuilder sb = new StringBuilder();
            #endregion

            try
            {
                // Keeps the unfiltered sequence so that the visitor's own tafsil can still be
                // found after the group filter has removed it.
                var originalData = items;
                #region " Business Info "
                sb.Append(string.Format("Total Items Count:{0}", items?.Count() ?? 0));
                line = 1;
                token.ThrowIfCancellationRequested();
                #endregion

                #region "Return if system isn't accounting"
                // Non-accounting systems get the input back unfiltered, as do callers with no
                // current cashier.
                if (system != EnSystem.EntityCacheAccounting) return items;
                #endregion

                #region " Current Cashier,User "
                var currentCashier = await CashierBusiness.GetCurrentCashierAsync(contextGuid, token, tranName).ConfigureAwait(false);
                line = 2;
                if (currentCashier == null) return items;
                line = 3;

                token.ThrowIfCancellationRequested();
                var user = await currentCashier.GetUserAsync(token, tranName).ConfigureAwait(false);
                token.ThrowIfCancellationRequested();
                // A cashier without a user is treated as an error; it is logged with step 3 and
                // rethrown.
                if (user == null) throw new NullReferenceException("UserIs Null!!");
                #endregion

                #region " JustOwnGroup Tafsil "

                line = 4;
                Guid? visitorGuid;
                #region " TafsilGroupJustListGuid "
                // Applies only when the whitelist has entries; a null or empty list leaves items
                // unchanged.
                if (user.UserAccess.TafsilGroupJustListGuid?.Any() == true)
                {
                    items = items?.Where(p => p != null && user.UserAccess.TafsilGroupJustListGuid.Contains(p.TafsilGroupGuid));

                    visitorGuid = currentCashier?.VisitorGuid;
                    if (visitorGuid != null && visitorGuid != Guid.Empty)
                    {
                        // SingleOrDefault throws if two records share the visitor guid; that
                        // exception goes to the catch below.
                        var visitorTafsil = originalData?.SingleOrDefault(q => q != null && q.Guid == currentCashier.VisitorGuid.Value);
                        if (visitorTafsil != null)
                        if (items?.Select(q => q.Guid).Contains(visitorTafsil.Guid) != true)
                        {
                            // ToList turns the lazy Where result into a real List, so the cast on
                            // the next line succeeds and Add can append the visitor's tafsil.
                            items = items?.ToList();
                            ((List<TafsilMicroBusiness>)items).Add(visitorTafsil);
                        }
                    }
                    sb.AppendLine(string.Format("after  TafsilGroupJustListGuid apply access=> Items Count:{0}", items?.Count() ?? 0));
                }
                #endregion
                line = 5;
                token.ThrowIfCancellationRequested();
                #region " VisitorCode "
                // Read again from the cashier, so this block runs whether or not the group block
                // above ran.
                visitorGuid = currentCashier.VisitorGuid;
                if (visitorGuid != null && visitorGuid != Guid.Empty && !currentCashier.AllVisitorAccess)
                {
                    // Accessible customers are those whose VisitorGuid is the visitor, plus the
                    // visitor record itself.
                    var allCus = await CusCompactBusiness.GetAllAsync(contextGuid, EnSystem.None, token, null, null, null, tranName).ConfigureAwait(false);
                    token.ThrowIfCancellationRequested();
                    #region line
                    line = 6;
                    #endregion
                    var accessedCus = allCus?.Where(p => p.VisitorGuid == currentCashier.VisitorGuid || p.Guid == currentCashier.VisitorGuid).Select(p => p.Guid).ToList();
                    line = 7;
                    // With no accessible customers, every Customers-type row is removed. Otherwise
                    // Customers rows are kept only if listed in accessedCus, and rows of other
                    // types pass through.
                    if (accessedCus?.Any() != true)
                    {
                        items = items?.Where(p => p != null && p.HType != PacketParser.Entities.HesabType.Customers);
                        sb.AppendLine(string.Format("after cod1 apply access=> Items Count:{0}", items?.Count() ?? 0));
                    }
                    else
                    {
                        items = items?.Where(p => p != null && (p.HType != PacketParser.Entities.HesabType.Customers || accessedCus.Contains(p.Guid)));
                        sb.AppendLine(string.Format("after cod2 apply access=> Items Count:{0}", items?.Count() ?? 0));
                    }
                    line = 8;
                }
                #endregion

                #region "AllSandoq Access"

                // A Sandogh row survives only if its Guid equals the cashier's SandoghGuid. A null
                // SandoghGuid is compared as Guid.Empty, so then no ordinary sandogh row matches.
                // Null entries are dropped in this filter and in the bank filter.
                if (currentCashier.AllSandoghsAccess == false)
                {
                    items = items?.Where(p =>
                    {
                        if (p != null)
                        {
                            if (p.HType == PacketParser.Entities.HesabType.Sandogh)
                                return p.Guid == (currentCashier.SandoghGuid ?? Guid.Empty);
                            return true;
                        }
                        return false;
                    });
                    sb.AppendLine(string.Format("after cod3 apply access=> Items Count:{0}", items?.Count() ?? 0));
                }
                #endregion

                #region " AllBanksAccess "
                // A Bank row survives only if its Guid equals one of the four cashier bank guids,
                // each null counted as Guid.Empty. Rows of other types pass through.
                if (currentCashier.AllBanksAccess == false)
                {
                    items = items?.Where(p =>
                    {
                        if (p != null)
                        {
                            if (p.HType == PacketParser.Entities.HesabType.Bank)
                                return p.Guid == (currentCashier.BankGuid1 ?? Guid.Empty)
                                || p.Guid == (currentCashier.BankGuid2 ?? Guid.Empty)
                                || p.Guid == (currentCashier.BankGuid3 ?? Guid.Empty)
                                || p.Guid == (currentCashier.BankGuid4 ?? Guid.Empty);
                            return true;
                        }
                        return false;
                    });
                    sb.AppendLine(string.Format("after cod4 apply access=> Items Count:{0}", items?.Count() ?? 0));
                }
                #endregion
                token.ThrowIfCancellationRequested();
                #region " Moshtarian "
                // Without access to special persons, Customers rows flagged IsSpecial are removed;
                // other types are untouched.
                if (user.UserAccess.Customers.Customer_DastrasiBeAshkhaseKhas == false)
                {
                    items = items?.Where(p => p != null && (p.HType != PacketParser.Entities.HesabType.Customers || p.IsSpecial == false));
                    sb.AppendLine(string.Format("after cod4 apply access=> Items Count:{0}", items?.Count() ?? 0));
                }
                #endregion
                #endregion
                token.ThrowIfCancellationRequested();
                line = 9;
                // The filters above are lazy and capture the cashier and customer list.
                // Materializing here runs them once inside the try, so a predicate failure is
                // still logged, and the caller receives a List.
                items = items?.ToList();
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, $"The Error Line IS : {line}");
                throw;
            }
            token.ThrowIfCancellationRequested();
            return items;
        }

        #endregion

        /// <summary>
        /// status is passed straight to the repository query; access filtering then depends on
        /// system and the current cashier. Errors other than cancellation are logged and rethrown.
        /// </summary>
        public async static Task<IEnumerable<TafsilMicroBusiness>> GetAllAsync(string contextGuid, bool? status, EnSystem system, CancellationToken token, string tranName = "")
        {
            try
            {
                IEnumerable<TafsilMicroBusiness> tafsil = await ClsCache.GetCache(contextGuid).CacheRepository.ITafsil.GetAllMicroAsync(status, tranName, token).ConfigureAwait(false);
                tafsil = await ApplyAccessMicroAsync(contextGuid, $"{nameof(TafsilMicroBusiness)}==>GetAllAsync", tafsil, system, token, tranName).ConfigureAwait(false);
                return tafsil;
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {

                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }
       

        /// <summary>
        /// Returns the tafsil repository of this instance's context.
        /// </summary>
        public override IEditableDelivery GetRepository()
        {
            return ClsCache.GetCache(ContextGuid).CacheRepository.ITafsil;
        }


    }
   
}
