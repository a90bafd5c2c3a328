/*
 * Holds one product attribute record (name, slug, display order, status) together with its list of
 * value details, and saves, loads and validates it through the context-specific cache found by
 * ContextGuid. SaveAsync takes a process-wide lock, opens a transaction when the caller gives
 * none, runs CheckValidationAsync and then hands the object to the repository.
 * CheckValidationAsync gathers errors into a result instead of throwing, and it also rewrites Slug
 * to carry the "pa_" prefix. Details are added through AddDetailAsync, which hooks each detail's
 * OnDisposed so a disposed detail is dropped from the list and the shared EventManager instance
 * raises its events.
 */
using EntityCache.Business.Accounting.ProductAttrebutes;
using EntityCache.Core;
using PacketParser;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Text = PacketParser.Text;
namespace EntityCache.Business.Accounting
{
    public partial class ProductAttributeBusiness : Serializable<ProductAttributeBusiness>, IProductAttribute, IHasGuid, IHasModified, IHasStatus, IHasJustGuid, IHasContext, IDeliverableEntity
    {
        /// <summary>
        /// Static with a count of one, so SaveAsync calls on every instance in the process run one
        /// at a time, not just calls on the same object.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);
        private bool _isDisposed;


        public string ContextGuid { get; set; }

        public Guid Guid { get; set; }
        public string Name { get; set; }
        public string Slug { get; set; }
        public Int16 Ordinal { get; set; }
        public DateTime Modified { get;set; }
        public bool Status { get; set; }


        public EntityChangeSt ChangeStatus { get; set; }
        public string Value { get; set; }
        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }

        /// <summary>
        /// Stays null until AddDetailAsync or the DetailList getter first creates it, so code that
        /// reads the field directly checks for null first.
        /// </summary>
        private List<ProductAttributeValueBusiness> _detailList;


        #region Events
        public event Func<object, Guid, Task> OnItemAdd;

        public event Func<object, EventArgs, Task> OnItemDisposed;
        #endregion

        #region Props
        /// <summary>
        /// True when either this class or the base class has marked the object disposed.
        /// </summary>
        public bool IsDisposed => _isDisposed || base.IsDisposed;
        /// <summary>
        /// Looks up the attribute instance held by this context's business aggregator; the detail
        /// methods raise OnItemAdd and OnItemDisposed on that shared instance rather than on this
        /// one, so subscribers there hear about changes on every attribute.
        /// </summary>
        public ProductAttributeBusiness EventManager => ClsCache.GetCache(ContextGuid).BusinessAggregator.ProductAttributeBusiness;

        public IReadOnlyCollection<ProductAttributeValueBusiness> DetailList
        {
            get
            {
                // Each read also prunes null and disposed details from the backing list, so the
                // getter changes state and its count can shrink between calls.
                _detailList = _detailList ?? new List<ProductAttributeValueBusiness>();
                // حذف آرتیکل‌های خالی
                _detailList.RemoveAll(q => q == null || q.IsDisposed);
                return _detailList;
            }
        }

        #endregion
        public ProductAttributeBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
            ChangeStatus = EntityChangeSt.new_enset;
        }

        [JaegerAspect]
        public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system, CancellationToken token, bool sendToServer, Priority priority = Priority.Normal, bool awaitOnSemaphore = true, bool await4Send = false, Int16 tryCount = 10, string tranName = "")
        {
            // With no transaction name the method makes its own transaction under a fresh guid and
            // settles it in finally; with a name it joins the caller's transaction and leaves
            // settling it to the caller.
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();

            var ret = new ReturnedSaveFuncInfo();
            var transactionHasBeenCreated = false;
            try
            {
                // The flag stays true only when the caller asked for it and the context buffer is
                // enabled.
                sendToServer &= ClsCache.GetCache(ContextGuid).BufferEnable;
                // Waits up to 60000 ms for the static lock, passing awaitOnSemaphore and the
                // caller's token; the using block releases it on every exit path.
                using (var semaphoreSlim = await _databaseSemaphore.GaurdAsync(awaitOnSemaphore, "ProductAttributeBusiness/SaveAsync", 60000, token))
                {
                    if (semaphoreSlim.Token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();

                    // تراکنش
                    if (autoTran)
                        ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));

                    // Set even when joining a caller's transaction, but finally also checks
                    // autoTran, so only a transaction this method opened is settled here.
                    transactionHasBeenCreated = true;
                    ret.AddReturnedValue(await CheckValidationAsync(system, semaphoreSlim.Token, tranName));

                    // On the client, validation errors come back as a normal result; on other
                    // systems the next line throws, the catch logs and rethrows, and finally still
                    // settles the owned transaction with HasError true.
                    if (system == EnSystem.Client && ret.HasError)
                        return ret;

                    ret.throwExceptionIfError();
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.ProductAttributeRepository.SaveAsync(this, tryCount, token, tranName));
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                throw;
            }
            finally
            {
                // Passes the transaction name and ret.HasError to ClsCache.TransactionDestiny,
                // which decides the transaction's outcome from that error flag.
                if (autoTran && transactionHasBeenCreated)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError, true));
            }

            return ret;
        }
        #region Get
        public static Task<ProductAttributeBusiness> GetAsync(string contextGuid, Guid attribGuid
            , CancellationToken token = new CancellationToken(), string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.ProductAttributeRepository.GetAsync(attribGuid, token, tranName);
        }


        /// <summary>
        /// Loads every attribute and filters in memory, returning the first with an exactly equal,
        /// case-sensitive name, or null when none matches or the repository returns null.
        /// </summary>
        public static async Task<ProductAttributeBusiness> GetAsync(string contextGuid, string name
            , CancellationToken token = new CancellationToken(), string tranName = "")
        {
            return (await ClsCache.GetCache(contextGuid).CacheRepository.ProductAttributeRepository.GetAllAsync(token, tranName))?.FirstOrDefault(q => q.Name == name);
        }
        public static Task<IEnumerable<ProductAttributeReportBusiness>> GetAllAsync(string contextGuid, bool? status = true
            , CancellationToken token = new CancellationToken(), string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.ProductAttributeRepository.GetAllModelAsync(status, token, tranName);
        }
        #endregion
        /// <summary>
        /// Errors are collected in the result; an exception is logged and added to the result
        /// instead of escaping.
        /// </summary>
        [JaegerAspect]
        public async Task<ReturnedSaveFuncInfo> CheckValidationAsync(EnSystem system, CancellationToken token, string tranName = "")
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                // سیستم فیکس
                if (ClsCache.GetCache(ContextGuid).Source == ENSource.FixServices || system == EnSystem.Fix)
                    return ret;

                // The list excludes this attribute's own Guid, so saving an existing record does
                // not clash with itself in the duplicate checks below.
                var check = await GetAllAsync(ContextGuid, token: token, tranName: tranName);
                check = check?.Where(q => q.Guid != Guid);


                if (string.IsNullOrEmpty(Name))
                    ret.AddError("لطفا نام خصوصیت را وارد نمایید", nameof(Name));

                if (string.IsNullOrEmpty(Slug))
                    ret.AddError("لطفا نامک خصوصیت را وارد نمایید", nameof(Slug));
                else
                {
                    // Length is checked only for non-Persian slugs and before the prefix is added,
                    // so a 28-character slug passes and then grows to 31 once "pa_" is put in
                    // front.
                    var pt = Text.IsPersianText(Slug);

                    if (pt)
                        ret.AddError("برای نامک نمی توانید از کاراکترهای فارسی استفاده نمایید");
                    else if (!pt && Slug.Length > 28)
                        ret.AddError("برای نامک فقط باید از 28 کاراکتر استفاده نمایید");

                    // The prefix test ignores case: "color" becomes "pa_color", while "PA_size" is
                    // left unchanged.
                    if (!Slug.ToLower().StartsWith("pa_"))
                        Slug = "pa_" + Slug;
                }
                // Zero, the default from the constructor and from GenerateNew, fails here, so an
                // ordinal must be set before saving, for example from GetNextOrdinalAsync.
                if (Ordinal <= 0)
                    ret.AddError("لطفا اولویت نمایش را مشخص نمایید");


                // These checks run only when at least one other attribute exists; name and slug
                // duplicates are errors on every system, ordinal duplicates only on the client.
                if (check != null && check.Any())
                {

                    if (check.Any(w => w.Name == Name))
                        ret.AddError("نام خصوصیت تکراری می باشد", nameof(Name));

                    // Compares the slug after the prefix step, so "color" here clashes with an
                    // existing "pa_color".
                    if (check.Any(w => w.Slug == Slug))
                        ret.AddError("نامک خصوصیت تکراری می باشد", nameof(Slug));
                    if (check.Any(q => q.Ordinal == Ordinal) && system == EnSystem.Client)
                        ret.AddError($"اولویت نمایش {NumberManager.AdadToHoroof(Ordinal)} تکراری می باشد");


                    // An inactive attribute that still holds details gets an error; since it sits
                    // inside the block above, it is skipped when no other attributes exist.
                    if (!Status && DetailList?.Any() == true)
                        await ret.AddErrorAsync($"با توجه به اینکه خصوصیت جاری حاوی {DetailList.Count()} ویژگی می باشد، لذا امکان حذف وجود ندارد", nameof(Slug));

                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                ret.AddReturnedValue(exception);
            }
            return ret;
        }




        [JaegerAspect]
        public override void Dispose(bool disposing)
        {
            try
            {
                // Makes repeated Dispose calls do nothing after the first.
                if (_isDisposed) return;

                _isDisposed = true;
                // Loops over a copy, so a handler such as Det_OnDisposed that removes entries from
                // _detailList during disposal cannot break the enumeration.
                foreach (var det in _detailList?.ToList() ?? new List<ProductAttributeValueBusiness>())
                    det?.Dispose();

                base.Dispose();
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");

            }
        }

        #region Details

        [JaegerAspect]
        private Task Det_OnDisposed(object sender, EventArgs e)
        {
            try
            {
                if (_detailList?.ToList()?.Any() == true)
                {
                    foreach (var p in _detailList.ToList().Where(p => p == null || p == sender))
                        p?.Dispose();
                }

                _detailList?.RemoveAll(p => p == null || p == sender);

                if (EventManager.OnItemDisposed != null)
                    PacketParser.Utilities.RaiseEvent(EventManager.OnItemDisposed, this, new EventArgs());
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                throw;
            }


            return Task.CompletedTask;
        }
        #endregion
        #region Methods
        public Task AddDetailAsync(ProductAttributeValueBusiness det, CancellationToken token = new CancellationToken())
        {
            try
            {
                if (det == null)
                    return Task.CompletedTask;

                _detailList = _detailList ?? new List<ProductAttributeValueBusiness>();

                // Links the detail to this attribute by Guid before it is stored, then notifies
                // OnItemAdd subscribers with the detail's guid.
                det.MasterGuid = Guid;
                det.OnDisposed += Det_OnDisposed;
                _detailList.Add(det);

                if (EventManager.OnItemAdd != null)
                    PacketParser.Utilities.RaiseEvent(EventManager.OnItemAdd, this, det.Guid, token);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
            return Task.CompletedTask;

        }
        /// <summary>
        /// Adds details one at a time in list order; a null or empty list does nothing.
        /// </summary>
        public async Task AddDetailListAsync(List<ProductAttributeValueBusiness> list, CancellationToken token = new CancellationToken())
        {
            try
            {
                if (list?.Any() != true)
                    return;

                foreach (var pc in list)
                    await AddDetailAsync(pc, token);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
        public Task RemoveDetailAsync(Guid detGuid, CancellationToken token = new CancellationToken())
        {
            try
            {
                // SingleOrDefault throws when two details share the guid; the catch logs that, and
                // nothing is removed.
                var det = _detailList?.SingleOrDefault(q => q.Guid == detGuid);
                if (det == null)
                    return Task.CompletedTask;
                det.Dispose(true);
                _detailList.Remove(det);

                if (EventManager.OnItemAdd != null)
                    PacketParser.Utilities.RaiseEvent(EventManager.OnItemAdd, this, detGuid, token);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
            return Task.CompletedTask;
        }
        #endregion

        #region StaticMethods
        /// <summary>
        /// Asks the repository for the next display order to use, which fits the Ordinal &gt; 0
        /// rule in validation.
        /// </summary>
        public static Task<Int16> GetNextOrdinalAsync(string contextGuid, CancellationToken token = new CancellationToken(), string tranName = "")
        {
            return ClsCache
                .GetCache(contextGuid).CacheRepository.ProductAttributeRepository
                .GetNextOrdinalAsync(token, tranName);

        }


        /// <summary>
        /// Saves each item in turn with sending off, waiting on the lock enabled and a single try;
        /// with an empty tranName every item gets its own transaction, otherwise all join the
        /// caller's.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(string contextGuid, EnSystem system, List<ProductAttributeBusiness> lst, Priority priority = Priority.Normal, Int16 tryCount = 10, string tranName = "", CancellationToken token = new CancellationToken())
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (lst?.Any() != true) return ret;
                foreach (var item in lst)
                {
                    // Stops at the first cancellation; items already saved under their own
                    // transactions are not undone by this method.
                    if (token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();
                    // An item that fails validation off the client throws out of SaveAsync; the
                    // catch turns that into a result entry and the remaining items are not saved.
                    ret.AddReturnedValue(await item.SaveAsync(system, token, false, priority, true, false, 1, tranName));
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                ret.AddReturnedValue(exception);
            }
            return ret;
        }

        #endregion
        /// <summary>
        /// Builds an unsaved active attribute with a new Guid and the local time; the slug is the
        /// name passed through WordPressFixSlugOrSku and Negasht, lowercased and prefixed with
        /// "pa_", and the default ordinal of 0 must be replaced before validation passes.
        /// </summary>
        public static ProductAttributeBusiness GenerateNew(string contextGuid, string name = "", short ordinal = 0, CancellationToken token = new CancellationToken(), string tranName = "")
        {
          
            try
            {
                return new ProductAttributeBusiness(contextGuid)
                {
                    ContextGuid = contextGuid,
                    Guid = Guid.NewGuid(),
                    Modified= DateTime.Now,
                    Status = true,
                    ChangeStatus = EntityChangeSt.new_enset,
                    Name = name,
                    Ordinal = ordinal,
                    Slug = "pa_"+ Text.Negasht(Text.WordPressFixSlugOrSku(name)).ToLower(),
                 };
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                throw;
            }
        }
    }
}
