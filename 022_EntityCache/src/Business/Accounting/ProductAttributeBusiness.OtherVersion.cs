/*
 * Holds one product attribute with its list of value details, and saves it through the context's
 * cache repository after validation. Every cache lookup, including repository, database manager
 * and event aggregator, is keyed by ContextGuid. SaveAsync takes a process-wide semaphore, opens
 * its own transaction when the caller passes none, runs CheckValidationAsync, writes through
 * ProductAttributeRepository, and then hands the transaction's outcome to
 * ClsCache.TransactionDestiny. Adding, removing and disposing details raises events on the
 * aggregator's shared instance rather than on this object.
 */
using EntityCache.Business.Accounting.ProductAttrebutes;
using EntityCache.Interface.Accounting;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.ConectionServer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Accounting;
using PacketParser.Entities.Interfaces.Event;
using PacketParser.Interface;
using PacketParser.Sockets;
using static PacketParser.Utilities;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Accounting
{
    public class ProductAttributeBusiness : PacketParser.Entities.Serializable<ProductAttributeBusiness>, PacketParser.Entities.Interfaces.Accounting.IProductAttribute, PacketParser.Entities.Interfaces.IHasContext
    {
        /// <summary>
        /// Static, so one save at a time runs across all instances in the process, whatever their
        /// context.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);
        private bool _isDisposed;

        /// <summary>
        /// Created lazily by DetailList or AddDetailAsync and pruned of null or disposed entries on
        /// each DetailList read.
        /// </summary>
        private List<ProductAttributeValueBusiness> _detailList;

        /// <summary>
        /// Selects which ClsCache context every repository call and event goes through.
        /// </summary>
        public string ContextGuid { get; set; }
        //--------------------------------------Events
        public event Func<object, Guid, Task> OnItemAdd;
        public event Func<object, EventArgs, Task> OnItemDisposed;

        //--------------------------------------Properties
        public Guid Guid { get; set; }
        public string Name { get; set; }
        public string Slug { get; set; }
        public short Ordinal { get; set; }
        public DateTime Modified { get; set; }
        public bool Status { get; set; }
        /// <summary>
        /// Also true when only the base class reports disposal.
        /// </summary>
        public bool IsDisposed
        {
            get
            {
                return _isDisposed || base.IsDisposed;
            }
        }

        /// <summary>
        /// Resolved on each access from the context's aggregator, so events raised here reach
        /// subscribers of that one shared instance, not of the instance doing the work.
        /// </summary>
        public ProductAttributeBusiness EventManager
        {
            get { return ClsCache.GetCache(ContextGuid).BusinessAggregator.ProductAttributeBusiness; }
        }
        /// <summary>
        /// Reading this property mutates the backing list by removing dead entries, and returns
        /// that list itself rather than a copy.
        /// </summary>
        public IReadOnlyCollection<ProductAttributeValueBusiness> DetailList
        {
            get
            {
                if (_detailList == null)
                    _detailList = new List<ProductAttributeValueBusiness>();
                _detailList.RemoveAll(q => q == null || q.IsDisposed);
                return _detailList;
            }
        }

        //--------------------------------------Constractor
        public ProductAttributeBusiness(string contextGuid) : base()
        {
            this.ContextGuid = contextGuid;
        }

        /// <summary>
        /// A non-empty tranName means the caller owns the transaction; this method then neither
        /// begins nor finishes it.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system
            , CancellationToken token
            , bool sendToServer
            , Priority priority = Priority.Normal
            , bool awaitOnSemaphore = true
            , bool await4Send = false
            , short tryCount = 10, string tranName = "")
        {
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();

            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            bool transactionHasBeenCreated = false;
            try
            {
                // Sending is allowed only when the context has buffering enabled.
                sendToServer = sendToServer && ClsCache.GetCache(ContextGuid).BufferEnable;
                using (var dis = await _databaseSemaphore.GaurdAsync(awaitOnSemaphore, "ProductAttributeBusiness/SaveAsync", 60000, token).ConfigureAwait(false))
                {
                    // Checks the token exposed by the guard object, not the token passed in.
                    if (dis.Token.IsCancellationRequested)
                    {
                        return ret.AddErrorTokenIsCancelled();
                    }

                    if (autoTran)
                        ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName).ConfigureAwait(false));
                    // Set only after BeginTransactionAsync returns, so if beginning fails, the
                    // finally block does not try to finish a transaction that never opened.
                    transactionHasBeenCreated = true;

                    ret.AddReturnedValue(await CheckValidationAsync(system, dis.Token, tranName));
                    // Web callers get validation errors back in ret. For other systems, errors
                    // reach throwExceptionIfError before anything is written.
                    if (system == EnSystem.Web && ret.HasError)
                        return ret;

                    ret.throwExceptionIfError();

                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.ProductAttributeRepository.SaveAsync(this, tryCount, token, tranName));
                }
            }
            catch (System.Exception e)
            {
                Log.Error(e, "");
                // Rethrows after logging. The finally block still runs first, passing ret.HasError
                // for any transaction this method opened.
                throw;
            }
            finally
            {
                // Runs on success, error and exception alike, so an auto-created transaction is
                // always handed on with the final error state.
                if (autoTran && transactionHasBeenCreated)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError, true));
            }
            return ret;
        }
        public static Task<ProductAttributeBusiness> GetAsync(string contextGuid, Guid attribGuid, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.ProductAttributeRepository.GetAsync(attribGuid, token, tranName);
        }

        /// <summary>
        /// Status defaults to true, so callers get only active attributes unless they pass false or
        /// null.
        /// </summary>
        public static Task<IEnumerable<ProductAttributeReportBusiness>> GetAllAsync(string contextGuid, bool? status = true, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.ProductAttributeRepository.GetAllModelAsync(status, token, tranName);
        }

        public async Task<ReturnedSaveFuncInfo> CheckValidationAsync(EnSystem system, CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                if (ClsCache.GetCache(ContextGuid).Source == ENSource.ConsoleService)//عدم بررسی برای مهاجرت دیتا و سیستم داخلی
                    return ret;

                // Lists the other active attributes, excluding this one by Guid, so re-saving an
                // existing record does not clash with itself. The query is lazy and is re-filtered
                // on each Any call below.
                var dbAll = (await GetAllAsync(ContextGuid, true, token, tranName))?.Where(q => q.Guid != this.Guid);

                if (string.IsNullOrEmpty(Name))
                    ret.AddError("لطفا نام خصوصیت را وارد نمایید", "Name");

                if (string.IsNullOrEmpty(Slug))
                    ret.AddError("لطفا نامک خصوصیت را وارد نمایید", "Slug");
                else
                {
                    // Persian slugs may have at most 14 characters, others 28. For example, a
                    // 20-character Latin slug passes, but a 20-character Persian one fails.
                    bool isPersian = PacketParser.Text.IsPersianText(Slug);
                    if (isPersian && (Slug.Length > 14))
                        ret.AddError("برای نامک فارسی فقط باید از 14 کاراکتر استفاده نمایید");
                    else if (!isPersian && (Slug.Length > 28))
                        ret.AddError("برای نامک انگلیسی فقط باید از 28 کاراکتر استفاده نمایید");
                }


                // Zero and negative ordinals are both rejected.
                if (Ordinal <= 0)
                    ret.AddError("لطفا اولویت نمایش را مشخص نمایید");

                // With no other active records, the duplicate checks are skipped, since nothing
                // can clash.
                if ((dbAll == null) || (!dbAll.Any()))
                    return ret;

                if (dbAll.Any(w => w.Name == Name))
                    ret.AddError("نام خصوصیت تکراری می باشد", "Name");
                if (dbAll.Any(w => w.Slug == Slug))
                    ret.AddError("نامک خصوصیت تکراری می باشد", "Slug");
                // A duplicate ordinal is an error only for Web saves. Other systems may share
                // ordinals.
                if (dbAll.Any(q => q.Ordinal == Ordinal) && (system == EnSystem.Web))
                    ret.AddError("اولویت نمایش " + PacketParser.Assistance.NumberManager.AdadToHoroof(Ordinal) + " تکراری می باشد");

            }
            catch (Exception e)
            {
                Log.Error(e, "");
                // Exceptions are returned as errors in ret, not thrown, so SaveAsync treats them
                // like failed validation.
                ret.AddReturnedValue(e);
            }
            return ret;
        }

        //-----------------------------------------Methods
        public override void Dispose(bool disposing)
        {
            try
            {
                // Guards against repeated disposal. The flag is set before the details are
                // disposed.
                if (_isDisposed)
                    return;
                _isDisposed = true;
                // Works on a copy, so that removals during disposal, such as those Det_OnDisposed
                // makes, cannot break the loop.
                _detailList?.ToList()?.ForEach(det => det?.Dispose());

                base.Dispose();
                return;
            }
            catch (Exception e)
            {
                // Errors during disposal are logged and swallowed.
                Log.Error(e, "");
            }
        }
        /// <summary>
        /// Subscribed to each detail by AddDetailAsync. It disposes and removes the sender along
        /// with any null entries, then tells aggregator subscribers that an item went away.
        /// </summary>
        private Task Det_OnDisposed(object sender, EventArgs e)
        {
            try
            {
                if (_detailList?.ToList()?.Any() == true)
                    _detailList?.ToList()?.Where(p => p == null || p == sender)?.ToList().ForEach(p => p?.Dispose());
                _detailList?.RemoveAll(p => p == null || p == sender);
                EventManager.OnItemDisposed?.RaiseEvent(this, EventArgs.Empty, CancellationToken.None);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }

            return Task.CompletedTask;
        }

        public Task AddDetailAsync(ProductAttributeValueBusiness det, CancellationToken token = default)
        {
            try
            {
                if (det == null)
                    return Task.CompletedTask;
                if (_detailList == null)
                    _detailList = new List<ProductAttributeValueBusiness>();
                // Ties the detail to this attribute before it is stored.
                det.MasterGuid = Guid;

                // Nothing prevents adding the same detail twice. Doing so stores it twice and
                // subscribes this handler twice.
                det.OnDisposed += Det_OnDisposed;
                _detailList.Add(det);

                EventManager.OnItemAdd?.RaiseEvent(this, det.Guid, token);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
            return Task.CompletedTask;
        }
        public async Task AddDetailListAsync(List<ProductAttributeValueBusiness> list, CancellationToken token = default)
        {
            try
            {
                // A null or empty list does nothing.
                if (list?.Any() != true)
                    return;
                foreach (var det in list)
                {
                    // Details are added one by one in list order. AddDetailAsync catches its own
                    // errors, so one bad detail does not stop the rest.
                    await AddDetailAsync(det, token);
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }

        }
        public Task RemoveDetailAsync(Guid detGuid, CancellationToken token = default)
        {
            try
            {
                // SingleOrDefault throws if two details share the Guid. That exception is logged
                // below, and nothing is removed.
                var det = _detailList?.SingleOrDefault(q => q.Guid == detGuid);
                if (det == null)
                    return Task.CompletedTask;
                det.Dispose(true);
                _detailList.Remove(det);
                EventManager.OnItemAdd?.RaiseEvent(this, detGuid, token);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// The next ordinal comes from the repository for this context and transaction.
        /// </summary>
        public static Task<short> GetNextOrdinalAsync(string contextGuid, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.ProductAttributeRepository.GetNextOrdinalAsync(token, tranName);
        }
    }
}
