using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.Access;
using PacketParser.BusinessLayer;
using PacketParser.EventArgs;
using PacketParser.Assistance;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using Serilog;
using Newtonsoft.Json;
using PacketParser.Settings.Accounting;
using static PacketParser.Utilities;
using EntityCache.Business.Accounting;
using EntityCache.Business.Customers;
using EntityCache.Filters;

namespace EntityCache.Business
{
    public class CusCompactBusiness : Serializable<CusCompactBusiness>, ICusCompact, IHasGuid, IHasModified,
        IHasStatus, IHasJustGuid, IHasContext, INotifyPropertyChanged
    {
        #region Fields


        private Accounting.TafsilBusiness _tafsil;
        private CusBusiness _custBusiness;
        private decimal _account;
        private decimal _sumAghsat;
        private string _address1;
        private string _address2;
        private string _zip;
        private string _description;
        private string _picFace;
        private string _picSign;

        #region Title

        private CusTitleBusiness _title;
        private string _titleName;
        private CancellationTokenSource _tokenTitle;

        #endregion

        private static TaskCompletionSource<Tuple<bool, string>> passRevoverResponseCompletionSource;

        #endregion


        #region Properties

        /// <summary>
        /// پروپرنی برای بایند کردن به صورت تغییرپذیر
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        public string Address1
        {
            get => _address1 ?? "";
            set => _address1 = value?.FixString() ?? "";
        }

        public string Address2
        {
            get => _address2 ?? "";
            set => _address2 = value?.FixString() ?? "";
        }

        public string FullName
        {
            get => Name + " " + Family;
        }

        public static Task<int> DbCount(string contextGuid, bool? status = null, CancellationToken token = default,
            string tranName = "")
        {
            return ClsCache.GetCache(contextGuid)?.CacheRepository?.ICustomerCompact.DbCountAsync(status, token,
                tranName);
        }

        public string Zip
        {
            get => _zip;
            set => _zip = Text.FixString(value);
        }

        public string Description
        {
            get => _description;
            set => _description = Text.FixString(value);
        }

        [Obsolete("Use CustomerRole", true)]
        public EnPriceType DefPrice { get; set; }


        [JsonIgnore]
        public CusBusiness FullCustomer
        {
            get { return _custBusiness = _custBusiness ?? CusBusiness.Get(ContextGuid, Guid); }
        }


        /// <summary>
        /// Group Tafsil Gurop Guid
        /// </summary>
        public Guid TafsilGroupGuid { get; set; }

        [JsonIgnore]
        public Accounting.TafsilBusiness Tafsil
        {
            get { return GetTafsil(); }
        }


        /// <summary>
        /// گرفتن اطلاعات حسابداری مشتری
        /// </summary>
        /// <returns></returns>
        public Accounting.TafsilBusiness GetTafsil(CancellationToken token = default,
            string tranName = "")
        {
            try
            {
                var a1 = _tafsil;

                _tafsil = a1 ?? (_tafsil = Accounting.TafsilBusiness.Get(ContextGuid, Guid, token, tranName));


                var ret = _tafsil;
                return ret;
            }
            catch (ThreadAbortException)
            {
                throw;
            }

            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// گرفتن اطلاعات حسابداری مشتری
        /// </summary>
        /// <returns></returns>
        public async Task<Accounting.TafsilBusiness> GetTafsilAsync(EnSystem system, string tranName = "",
            CancellationToken token = default)
        {
            try
            {
                var a1 = _tafsil;
                a1 = _tafsil = a1 ?? (_tafsil = await Accounting.TafsilBusiness.GetAsync(ContextGuid, system, Guid,
                                   tranName, token));

                return a1;
            }
            catch (ThreadAbortException)
            {
                throw;
            }

            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        public string AccountHorofi()
        {
            if (Account == 0)
                return "بی حساب";
            else if (Account > 0)
                return Account.ToString("N0") + "بس";
            else
                return ((-Account).ToString("N0")) + "بد";
        }

        public async Task<List<Accounting.TafsilNumberBusiness>> TafsilNumbers(
            CancellationToken token = default)
        {
            List<Accounting.TafsilNumberBusiness> ret = new List<Accounting.TafsilNumberBusiness>();
            try
            {
                ret = await Accounting.TafsilNumberBusiness.GetAsync(ContextGuid, Guid, token);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }

            return ret;
        }

        public string AccountHorofiLong()
        {
            if (Account == 0)
                return "بی حساب";
            else if (Account > 0)
                return Account.ToString("N0") + " بستانکار";
            else
                return ((-Account).ToString("N0")) + " بدهکار";
        }

        #endregion

        #region Methods


        public static async Task<CusCompactBusiness> GetAsync(string contextGuid, EnSystem system, Guid guid,
            List<Guid> lstMoeinGuids = null, string tranName = "", CancellationToken token = default)
        {
            bool semaphoreHasBeenTaken = false;
            try
            {
                await _connectionPoolSemaphore.WaitAsync(token);
                semaphoreHasBeenTaken = true;

                var cache = ClsCache.GetCache(contextGuid)?.CacheRepository?.ICustomerCompact;
                if (cache == null)
                    return null;

                var tran = contextGuid;
                var sys = system;

                var ret = await ClsCache.GetCache(contextGuid).CacheRepository.ICustomerCompact.GetAsync(
                    guid, lstMoeinGuids, token, tranName);

                return await ApplyAccessAsync(tran, sys, ret, token, tranName);
            }
            finally
            {
                if (semaphoreHasBeenTaken)
                    _connectionPoolSemaphore?.Release();
            }
        }

        public static async Task<CusCompactBusiness> GetAsync(string contextGuid, EnSystem system, long code,
            List<Guid> lstMoeinGuids = null,
            string tranName = "", CancellationToken token = default)
        {
            bool semaphoreHasBeenTaken = false;
            try
            {
                await _connectionPoolSemaphore.WaitAsync(token);
                semaphoreHasBeenTaken = true;

                if (code <= 0) return null;
                var tran = contextGuid;
                var sys = system;
                var ret = await ClsCache
                    .GetCache(contextGuid)
                    .CacheRepository.ICustomerCompact
                    .GetAsync(code, lstMoeinGuids: lstMoeinGuids, token: token, tranName: tranName);

                return await ApplyAccessAsync(tran, sys, ret, token, tranName);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (semaphoreHasBeenTaken)
                    _connectionPoolSemaphore.Release();
            }
        }

        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);

        private static SemaphoreSlim _connectionPoolSemaphore = new SemaphoreSlim(1, 10);

        /// <summary>
        /// The Guids of the customers whose role is roleGuid.
        /// </summary>
        public static async Task<List<Guid>> GetCustomerGuidListinRoleAsync(string contextGuid, Guid roleGuid, CancellationToken token = default, string tranName = "")
            => (await GetAllAsync(contextGuid, EnSystem.None, token, tranName: tranName))?.Where(q => q.RoleGuid == roleGuid).Select(q => q.Guid).ToList();

        /// <summary>
        /// نمایش بدون اعمال تنظیمات شبکه مشتریان
        /// </summary>
        /// <param name="contextGuid"></param>
        /// <param name="system"></param>
        /// <param name="token"></param>
        /// <param name="Name"></param>
        /// <param name="family"></param>
        /// <param name="status"></param>
        /// <param name="tranName"></param>
        /// <returns></returns>

        public static async Task<IEnumerable<CusCompactBusiness>> GetAllAsync(string contextGuid, EnSystem system,
            CancellationToken token = default,
            string Name = null, string family = null, bool? status = null, string tranName = "")
        {
            #region Line

            int line = 0;

            #endregion

            bool semaphoreHasBeenTaken = false;
            try
            {
                await _connectionPoolSemaphore.WaitAsync(token);
                semaphoreHasBeenTaken = true;

                var cusCompact = ClsCache.GetCache(contextGuid)?.CacheRepository?.ICustomerCompact;
                if (cusCompact == null)
                    return null;


                line = 3;
                var ret = (await cusCompact.GetAllAsync(null, status: status, token, tranName)
                    .ConfigureAwait(true))?.Where(x =>
                        (string.IsNullOrEmpty(Name) || x.Name.Contains(Name)) &&
                        (string.IsNullOrEmpty(family) || x.Family.Contains(family)));


                line = 6;
                ret = await ApplyAccessAsync(contextGuid, system, ret, token, tranName).ConfigureAwait(true);

                return ret;
            }
            catch (OperationCanceledException)
            {
                throw;
            }

            catch (Exception e)
            {
                Log.Error(e,
                    $"GetAllAsync(name,family,status)//Line:{line}//" +
                    $"ClsCache.GetCache(contextGuid)?.IsDisposed:{(ClsCache.GetCache(contextGuid)?.IsDisposed ?? true)}");
                throw;
            }

            finally
            {
                if (semaphoreHasBeenTaken)
                    _connectionPoolSemaphore.Release();
            }
        }

        #region Code Generate

        public static long GetNextCode(Guid selectedValue)
        {
            return 0;
        }

        #endregion

        public static async Task<bool> CheckGuid(string contextGuid, Guid guid, CancellationToken token, string tranName)
        {
            return (await ClsCache.GetCache(contextGuid).CacheRepository.ICustomerCompact.GetAsync(guid, token,
                tranName)) !=
                   null;
        }

        #region Save and Delete


        public async Task<ReturnedSaveFuncInfo> SetDeliveryAsync(WebDelivery del, CancellationToken token)
        {
            return await ClsCache.GetCache(ContextGuid).BusinessAggregator.CusBusiness.SetDeliveryAsync(del, token);
        }


        public async Task<ReturnedSaveFuncInfo> SetSaveResultAsync(SaveResponse item,
            CancellationToken token,
            string tranName = "")
        {
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();

            var ret = new ReturnedSaveFuncInfo();
            try
            {
                ReturnedSaveFuncInfo rt;


                if (autoTran)
                {
                    rt = await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName);
                    ret.AddReturnedValue(rt);
                }

                rt = await CusBusiness.Get(ContextGuid, Guid, token).SetSaveResultAsync(item, token, tranName: tranName);
                ret.AddReturnedValue(rt);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                ret.AddReturnedValue(exception);
            }
            finally
            {
                if (autoTran)
                {
                    var rt = await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError);
                    ret.AddReturnedValue(rt);
                }
            }

            return ret;
        }

        #endregion

        #endregion

        #region ICusCompact

        public Guid Guid { get; set; }

        public string Name { get; set; }
        public string Family { get; set; }

        public bool Status { get; set; }

        public long Code { get; set; }

        public decimal Account
        {
            get => _account;
            set
            {
                _account = value;
                if (PropertyChanged != null && UiInvokerHolder.Instance != null)
                    UiInvokerHolder.Instance.RunOnUiThread(() =>
                    {
                        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Account"));
                        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("AggregatedAccount"));
                    }, nameof(Account));
            }
        }

        public decimal SumAghsat
        {
            get => _sumAghsat;
            set
            {
                _sumAghsat = value;
                if (PropertyChanged != null && UiInvokerHolder.Instance != null)
                    UiInvokerHolder.Instance.RunOnUiThread(() =>
                    {
                        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Account"));
                        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("AggregatedAccount"));
                    }, nameof(SumAghsat));
            }
        }

        public decimal AggregatedAccount
        {
            get => Account - SumAghsat;
        }

        public bool ShowDebitCustomerWithoutInstallment
        {
            get { return AggregatedAccount < 0; }
        }

        public bool ShowCreditCustomersAfterInstallment
        {
            get { return AggregatedAccount > 0 && SumAghsat != 0; }
        }

        public bool Special { get; set; }

        public bool IsChecked { get; set; }

        public string PicFace
        {
            get
            {
                try
                {
                    return
                        string.IsNullOrEmpty(_picFace) ? "NoImageCusFace.png" : _picFace;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    return null;
                }
            }
            set => _picFace = Text.FixString(value);
        }

        public string PicSign
        {
            get
            {
                try
                {
                    if (string.IsNullOrEmpty(_picSign))
                        return "NoImageCusSign.png";
                    return _picSign;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
            }

            set => _picSign = value?.FixString() ?? "";
        }

        #region Title

        public Guid GroupGuid { get; set; }

        [JsonIgnore]
        public string GroupName { get; set; }

        #region Visitor

        public Guid VisitorGuid { get; set; }

        #endregion

        public Guid TitleGuid { get; set; }

        public async Task<CusTitleBusiness> GetTitelAsync(CancellationToken token, string tranName = "")
        {
            try
            {
                if (_title != null) return _title;
                if (TitleGuid != Guid.Empty)
                    _title = await CusTitleBusiness.GetAsync(ContextGuid, TitleGuid, token, tranName);
                else
                    return null;

                return _title;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }

        private async Task UpdateTitleAsync(CancellationToken token)
        {
            try
            {
                await Task.Delay((new Random()).Next(100, 500));

                if (token.IsCancellationRequested)
                    return;

                var t = await GetTitelAsync(token: token);

                _titleName = t?.Name;

                if (PropertyChanged != null && UiInvokerHolder.Instance != null)
                    UiInvokerHolder.Instance.RunOnUiThread(() =>
                    {
                        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("TitleName"));
                    }, nameof(UpdateTitleAsync));
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        [JsonIgnore]
        public string TitleName
        {
            get
            {
                try
                {
                    if (!string.IsNullOrEmpty(_titleName))
                    {
                        return _titleName;
                    }
                    else
                    {
                        _tokenTitle?.Cancel();
                        _tokenTitle = new CancellationTokenSource(10 * 60 * 1000);
                        var token = _tokenTitle.Token;
                        Task.Run(() => UpdateTitleAsync(token));
                        return _titleName;
                    }
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                }

                return _titleName;
            }
        }

        #endregion

        #region Bazaryab // Supervisor

        public bool IsBazaryab { get; set; }

        public bool
            IsSupervisor { get; set; }

        public EnPersonType PersonType
        {
            get => IsSupervisor ? EnPersonType.Supervisor : (IsBazaryab ? EnPersonType.Visitor : EnPersonType.Customer);
        }

        #endregion

        public bool IsEtebari { get; set; }

        [JsonIgnore]
        public ServerStatusForClient ServerStatus { get; set; }

        public DateTime Modified { get; set; } = DateTime.Now;

        public string PrintTelWithLabel
        {
            get => "";
        }

        public string PrintAddWithLabel
        {
            get
            {
                var ret = "";
                if (!string.IsNullOrEmpty(Address1))
                    ret = ret + Address1;

                if (string.IsNullOrEmpty(ret))
                    if (!string.IsNullOrEmpty(Address2))
                        ret = ret + Address2;
                if (!string.IsNullOrEmpty(ret))
                    ret = ret.Insert(0, "آدرس: ");

                return ret;
            }
        }

        #endregion

        #region Role

        public Guid? RoleGuid { get; set; }

        #endregion

        #region IHasContext

        public string ContextGuid { get; set; }

        #endregion

        #region PhoneNumbers

        public string PhoneNumbers { get; set; }

        #endregion

        #region CusCompactBussines

        #region Ctors

        public CusCompactBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        #endregion

        /// <summary>
        /// دریافت بازاریابان
        /// </summary>
        /// <returns></returns>

        public static async Task<IEnumerable<CusCompactBusiness>> GetAllVisitorsAsync(string contextGuid,
            EnSystem system, bool? status, CancellationToken token)
        {
            using var ja = new JaegerMonitor(nameof(GetAllVisitorsAsync));
            try
            {
                List<CusCompactBusiness> lstRes = new List<CusCompactBusiness>()
                {
                    new CusCompactBusiness(contextGuid) {Name = "<نام بازاریاب>", Guid = Guid.Empty}
                };

                var ret = (await GetAllAsync(contextGuid, system, token, status: status)).Where(p => p.IsBazaryab)
                    .OrderBy(w => w._title).ToList();
                if (ret != null && ret.Count() > 0)
                    lstRes.AddRange(ret);

                return lstRes;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }

        /// <summary>
        /// دربافت سوپروایزرها
        /// </summary>
        /// <returns></returns>
        public static async Task<IEnumerable<CusCompactBusiness>> GetAllSupervisorAsync(
            string contextGuid, EnSystem system, bool? status, CancellationToken token)
        {
            using var ja = new JaegerMonitor(nameof(GetAllSupervisorAsync));
            try
            {
                List<CusCompactBusiness> lstRes = new List<CusCompactBusiness>()
                {
                    new CusCompactBusiness(contextGuid) {Name = "<نام سوپروایزر>", Guid = Guid.Empty}
                };
                var ret = (await GetAllAsync(contextGuid, system, token, status: status))?.Where(p => p.IsSupervisor)
                    ?.OrderBy(w => w.Name)?.ToList();
                if (ret.Any())
                    lstRes.AddRange(ret);
                return lstRes;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }

        /// <summary>
        /// تعیین تعداد مشتری با این عنوان مشتری
        /// </summary>
        /// <param name="contextGuid"></param>
        /// <param name="guid"></param>
        /// <param name="token"></param>
        /// <returns></returns>

        public static async Task<int> CountWithThisTitleAsync(string contextGuid, Guid guid,
            CancellationToken token = default)
        {
            return await ClsCache.GetCache(contextGuid).CacheRepository.ICustomerCompact.CountWithThisTitleAsync(
                guid, token, "");
        }

        /// <summary>
        /// نمایش بدون اعمال تنظیمات شبکه مشتریان
        /// </summary>
        /// <param name="contextGuid"></param>
        /// <param name="lstMoeinGuids"></param>
        /// <param name="system"></param>
        /// <param name="search"></param>
        /// <param name="groupGuid"></param>
        /// <param name="token"></param>
        /// <param name="status"></param>
        /// <param name="cSO"></param>
        /// <param name="tranName"></param>
        /// <returns></returns>


        public static async Task<ReturnedSaveFuncInfoWithValue<IEnumerable<CusCompactBusiness>>> GetAllAsync(
            string contextGuid, List<Guid> lstMoeinGuids,
            EnSystem system, string search,
            Guid? groupGuid, CancellationToken
                token, bool? status = true,
            SearchLocation searchLocation = SearchLocation.InterAndRemote,
            CustomerSearchOption cSO = CustomerSearchOption.All, string tranName = "", int? top = null)
        {
            #region Jaegger

            using var ja = new JaegerMonitor(nameof(GetAllAsync));

            #endregion

            var ret = new ReturnedSaveFuncInfoWithValue<IEnumerable<CusCompactBusiness>>();
#if DEBUG
            var sw = Stopwatch.StartNew();
#endif

            #region Line

            int line = 0;
            bool semaphoreHasBeenTaken = false;

            #endregion

            PacketParser.Settings.Accounting.UserSettings.UserCustomerSettings set = null;

            try
            {
                await _connectionPoolSemaphore.WaitAsync(token);
                semaphoreHasBeenTaken = true;


                #region M

                if (token.IsCancellationRequested)
                {
                    ret.AddErrorTokenIsCancelled();
                    return ret;
                }

                #endregion


                line = 4;
                ret.value =
                    (await ClsCache.GetCache(contextGuid)?.CacheRepository?.ICustomerCompact.GetAllAsync(
                        lstMoeinGuids, status,
                        token, tranName));


                #region BamaM

                if (token.IsCancellationRequested)
                {
                    ret.AddErrorTokenIsCancelled();
                    return ret;
                }

                #endregion


                if (groupGuid != null && groupGuid != Guid.Empty)
                    ret.value = ret.value?.Where(p => p.GroupGuid == groupGuid);


                #region BamaM

                if (token.IsCancellationRequested)
                {
                    ret.AddErrorTokenIsCancelled();
                    return ret;
                }

                #endregion


                line = 11;
                var cashier = await CashierBusiness.GetCurrentCashierAsync(contextGuid, token, tranName);


                #region BamaM

                if (token.IsCancellationRequested)
                {
                    ret.AddErrorTokenIsCancelled();
                    return ret;
                }

                #endregion


                set = cashier?.Settings?.CustomerS;


                line = 12;

                #region BamaM

                if (token.IsCancellationRequested)
                {
                    ret.AddErrorTokenIsCancelled();
                    return ret;
                }

                #endregion


                var strItems =
                    (search
                        ?.FixString()
                        .RemoveCharactersForLinkSearch()
                        .SplitString()
                        .Distinct()) ?? new List<string>();

                #region fillter by each text block (lines,words)

                foreach (var item in strItems)
                {
                    if (string.IsNullOrEmpty(item?.Trim()) || set == null)
                        continue;

                    #region M

                    if (token.IsCancellationRequested)
                    {
                        ret.AddErrorTokenIsCancelled();
                        return ret;
                    }

                    #endregion


                    ret.value = ret.value.Where(x =>
                        ((cSO == CustomerSearchOption.All || cSO == CustomerSearchOption.Code ||
                          cSO == CustomerSearchOption.Special) &&
                         set.SrchByCode && x.Code == ParseToLong(item)) ||

                        ((cSO == CustomerSearchOption.All || cSO == CustomerSearchOption.Special) &&
                         set.SrchByName && (x.Name?.Contains(item) ?? false)) ||

                        ((cSO == CustomerSearchOption.All || cSO == CustomerSearchOption.Family ||
                          cSO == CustomerSearchOption.Special) &&
                         set.SrchByFamily && (x.Family?.Contains(item) ?? false)) ||

                        ((cSO == CustomerSearchOption.All || cSO == CustomerSearchOption.Add1) &&
                         set.SrchByAdd1 && (x.Address1?.Contains(item) ?? false)) ||

                        ((cSO == CustomerSearchOption.All || cSO == CustomerSearchOption.Add1) &&
                         set.SrchByAdd2 && (x.Address2?.Contains(item) ?? false)) ||

                        (cSO == CustomerSearchOption.All && set.SrchByZip && (x.Zip?.Contains(item) ?? false)) ||

                        (cSO == CustomerSearchOption.All && set.SrchByTelMob &&
                         (x.PhoneNumbers?.Contains(item) ?? false)) ||

                        (cSO == CustomerSearchOption.All && set.SrchByDecription &&
                         (x.Description?.Contains(item) ?? false))
                    );
                }

                #endregion

                #region BamaM

                if (token.IsCancellationRequested)
                {
                    ret.AddErrorTokenIsCancelled();
                    return ret;
                }

                #endregion


                #region ordering

                line = 21;

                #region BamaM

                if (token.IsCancellationRequested)
                {
                    ret.AddErrorTokenIsCancelled();
                    return ret;
                }

                #endregion


                line = 22;
                if (ret.value != null && set != null)
                {
                    switch (set.CustomerSort)
                    {
                        case CustomerSort.FamilySortUp:
                            ret.value = ret.value.OrderBy(o => o.Family).ThenBy(o => o.Name).ToList();
                            break;
                        case CustomerSort.FamilySortDown:
                            ret.value = ret.value.OrderByDescending(o => o.Family).ThenBy(o => o.Name).ToList();
                            break;
                        case CustomerSort.CodeSortUp:
                            ret.value = ret.value.OrderBy(o => o.Code).ToList();
                            break;
                        case CustomerSort.CodeSortDown:
                            ret.value = ret.value.OrderByDescending(o => o.Code).ToList();
                            break;
                        case CustomerSort.AccountSortUp:
                            ret.value = ret.value.OrderBy(o => o.Account).ToList();
                            break;
                        case CustomerSort.AccountSortDown:
                            ret.value = ret.value.OrderByDescending(o => o.Account).ToList();
                            break;
                        default:
                            ret.value = ret.value.OrderBy(o => o.Family).ThenBy(o => o.Name).ToList();
                            break;
                    }
                }

                #endregion

                #region BamaM

                if (token.IsCancellationRequested)
                {
                    ret.AddErrorTokenIsCancelled();
                    return ret;
                }

                #endregion


                #region code exceptions

                line = 35;
                var strC =
                    (search?.SplitString().Distinct()) ?? new List<string>();

                foreach (var w in strC)
                {
                    #region M

                    if (token.IsCancellationRequested)
                    {
                        ret.AddErrorTokenIsCancelled();
                        return ret;
                    }

                    #endregion


                    if (w == null || ParseToLong(w) <= 9999999)
                        continue;

                    #region M

                    if (token.IsCancellationRequested)
                    {
                        ret.AddErrorTokenIsCancelled();
                        return ret;
                    }

                    #endregion


                    var lstT = new List<CusCompactBusiness>();
                    var card = await CusCardBusiness.GetAsync(contextGuid, w, token, tranName);
                    if (card != null)
                    {
                        lstT.Add(await ApplyAccessAsync(contextGuid, system,
                            await ClsCache.GetCache(contextGuid).CacheRepository.ICustomerCompact.GetAsync(
                                card.CusGuid, lstMoeinGuids, token, tranName), token, tranName));
                    }

                    if (lstT.Any())
                    {
                        var result = ret.value;
                        if (result != null && result.Any())
                        {
                            lstT.AddRange(ret.value);
                        }

                        ret.value = lstT;
                    }
                }

                #endregion

#if DEBUG
                Log.Information(sw.ElapsedMilliseconds + "");
#endif


                #region applyPrivilage

                ret.value = await ApplyAccessAsync(contextGuid, system, ret.value, token, tranName);

                #endregion
            }

            catch (OperationCanceledException e)
            {
                ret.AddReturnedValue(e);
            }

            catch (Exception e)
            {
                Log.Error(e, $"GetAllAsync(search,groupGuid,cancelation,stFalse) line:{line}");
                ret.AddReturnedValue(e);
            }
            finally
            {
                if (top != null && top > 0)
                {
                    ret.value = ret.value?.Take(top.Value);
                }

                if (semaphoreHasBeenTaken)
                    _connectionPoolSemaphore.Release();
            }

            return ret;
        }


        public static async Task<IEnumerable<CusCompactBusiness>> GetAllAsync(string contextGuid,
            CustomerCompactFilter filter, EnSystem system, CancellationToken token = default,
            string tranName = "")
        {
            bool semaphoreHasBeenTaken = false;
            try
            {
                await _connectionPoolSemaphore.WaitAsync(token);
                semaphoreHasBeenTaken = true;


                var ret = await ClsCache.GetCache(contextGuid).CacheRepository.ICustomerCompact
                    .GetAllAsync(filter, token, tranName).ConfigureAwait(true);

                return await ApplyAccessAsync(contextGuid, system, ret, token, tranName);
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                token.ThrowIfCancellationRequested();
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (semaphoreHasBeenTaken)
                    _connectionPoolSemaphore.Release();
            }
        }


        public static async Task<Tuple<bool, string>> PasswordRecoveryAsync(string contextGuid, string mobileText,
            string usernmaeText, int timeOutSec = 20)
        {
            using var ja = new JaegerMonitor(nameof(PasswordRecoveryAsync));

            try
            {
                var inquiryRequestPacket = WebCus.GeneratePasswordRecoveryRequest(usernmaeText, mobileText);
                ClsCache.GetCache(contextGuid)
                    .SendData(new List<Packet> {inquiryRequestPacket}, Priority.High);

                ClsCache.GetCache(contextGuid).Context.WebCus.OnPasswordRecoveryResponse -=
                    CustomerInstance_OnPasswordRecoveryResponse;


                ClsCache.GetCache(contextGuid).Context.WebCus.OnPasswordRecoveryResponse +=
                    CustomerInstance_OnPasswordRecoveryResponse;


                passRevoverResponseCompletionSource = new TaskCompletionSource<Tuple<bool, string>>();
                if (await Task.WhenAny(Task.Delay(timeOutSec * 1000), passRevoverResponseCompletionSource.Task)
                    == passRevoverResponseCompletionSource.Task)
                {
                    var res = await passRevoverResponseCompletionSource.Task;

                    return res;
                }
                else
                {
                    return new Tuple<bool, string>(false, "خطا در ارسال");
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }

        private static async Task CustomerInstance_OnPasswordRecoveryResponse(object arg1,
            CustomerPasswordRecoveryResponseEventArgs arg2)
        {
            using var ja = new JaegerMonitor(nameof(CustomerInstance_OnPasswordRecoveryResponse));
            try
            {
                passRevoverResponseCompletionSource?.TrySetResult(new Tuple<bool, string>(arg2.Success,
                    arg2.Message));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private static async Task<CusCompactBusiness> ApplyAccessAsync(string contextGuid, EnSystem system,
            CusCompactBusiness item, CancellationToken token, string tranName)
        {
            var res = await ApplyAccessAsync(contextGuid, system, new List<CusCompactBusiness>() {item}, token,
                tranName);
            return res?.SingleOrDefault();
        }

        private static async Task<IEnumerable<CusCompactBusiness>> ApplyAccessAsync(string contextGuid,
            EnSystem system, IEnumerable<CusCompactBusiness> ret, CancellationToken token, string tranName)
        {
            #region Line

            int line = 0;

            #endregion

            try
            {
                var orginalData = ret;

                if (system != EnSystem.AcceptorClient)
                    return ret;

                if (ret == null || !ret.Any())
                    return ret;

                line = 1;
                var cashier = await CashierBusiness.GetCurrentCashierAsync(contextGuid, token);

                line = 3;
                if (cashier == null)
                    return ret;

                line = 4;
                AccessLevel access = await cashier.GetUserAccessAsync(token, tranName);

                var user = await cashier.GetUserAsync(token, tranName);

                line = 5;
                if (user == null)
                {
                    throw new NullReferenceException("UserIs Null!!");
                }

                #region Filter by TafsilGroup

                line = 7;
                if (user.UserAccess.TafsilGroupJustListGuid != null && user.UserAccess.TafsilGroupJustListGuid.Any())

                {
                    ret = ret?.Where(p => p != null && (user.UserAccess.TafsilGroupJustListGuid
                                                            .Contains(p.TafsilGroupGuid) ||
                                                        p.Guid == (cashier?.VisitorGuid ?? Guid.Empty)));
                }

                #endregion

                #region Filter by Visitor

                if (cashier.VisitorGuid.HasValue && cashier.VisitorGuid != Guid.Empty && !cashier.AllVisitorAccess)
                {
                    ret = ret?.Where(p => p != null
                                          && (p.VisitorGuid == cashier.VisitorGuid.Value ||
                                              p.Guid == cashier.VisitorGuid.Value));
                }

                #endregion


                #region Filter "SpecialCustomer

                if (!access.Customers.Customer_DastrasiBeAshkhaseKhas)
                {
                    ret = ret?.Where(p => p != null && !p.Special);
                }

                #endregion


                #region BamaM

                ret = ret?.ToList();

                if ((cashier.GetCusGuid() ?? Guid.Empty) != Guid.Empty && !ret.Any(p =>
                    p != null && p.Guid == cashier.GetCusGuid().Value))
                {
                    var item = orginalData.SingleOrDefault(p =>
                        (p != null) && (p.Guid == cashier.GetCusGuid().Value));
                    if (item != null)
                        ((List<CusCompactBusiness>) ret).Add(item);
                }

                if (cashier.VisitorGuid.HasValue

                    && cashier.VisitorGuid != Guid.Empty
                    && !ret.Any(p =>
                        p != null && p.Guid == cashier.VisitorGuid.Value))
                {
                    var item = orginalData.SingleOrDefault(p =>
                        (p != null) && (p.Guid == cashier.VisitorGuid.Value));
                    if (item != null)
                        ((List<CusCompactBusiness>) ret).Add(item);
                }

                #endregion
            }
            catch (Exception e)
            {
                Log.Error(e, $"#Line_{line}");
                throw;
            }


            return ret;
        }

        #endregion


        #region Mobiles

        public string Mobiles()
        {
            return "";
        }

        #endregion

        #region Role

        public async Task<CustomerRoleBusiness> GetRoleAsync(CancellationToken token = default,
            string tranName = "")
        {
            try
            {
                // Check if the RoleGuid is not set
                if (RoleGuid is null || RoleGuid == Guid.Empty)
                {
                    return null;
                }

                // Fetch the role using the RoleGuid
                return await CustomerRoleBusiness.GetAsync(ContextGuid, RoleGuid.Value, token, tranName);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }

        #endregion
    }
}
