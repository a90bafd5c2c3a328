/*
 * Holds one gift definition and saves it through the per-context cache repository, which also
 * serves reads by context and guid. The gift's Type decides which TypeClass object is created on
 * first read, and validation checks that object's ListGift before the repository save runs.
 * SaveAsync runs one save at a time through a static semaphore. It opens and finishes its own
 * transaction when the caller passes no transaction name, and it gathers every failure in the
 * returned ReturnedSaveFuncInfo instead of throwing.
 */
using Newtonsoft.Json;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting.Gift;
using PacketParser.EventArgs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting.Gift.TypeClasses;
using EntityCache.Core;
using Serilog;
using EntityCache.Business.Core;

namespace EntityCache.Business.Accounting.Gift
{
    public class GiftBusiness : BaseBusiness<GiftBusiness> , IGift, PacketParser.Entities.Interfaces.IDeliverableEntity, PacketParser.Entities.Interfaces.IHasJustGuid
    {
        /// <summary>
        /// فقط برای حقظ سمافور
        /// </summary>
        static SemaphoreSlim databaseSemaphor = new SemaphoreSlim(1, 1);
        private object _typeClasses;

        #region Property
        public Guid Guid { get; set; } = Guid.Empty;
        public Guid MasterGuid { get; set; } = Guid.Empty;
        public override string ContextGuid { get; set; }
        public string Titel { get; set; }
        public EnTypeChose Type { get; set; }
        public object TypeClass
        {
            get
            {
                // The object is created only while the field is null, so an existing value is kept
                // even if Type changes later. Type values other than the two cases below leave it
                // null, and TypeClass then returns null.
                if (_typeClasses == null)
                {
                    switch (Type)
                    {
                        case EnTypeChose.GiftPackageForProduct:
                            _typeClasses = new GiftPackageForProduct()
                            {
                                ListGift = new List<GiftForProduct>()
                            };
                            break;
                        case EnTypeChose.SelectGiftByCustomer:
                            _typeClasses = new SelectGiftByCustomer()
                            {
                                ListGift = new List<GiftForProduct>()
                            };
                            break;
                    }
                }
                return _typeClasses;
            }
            set => _typeClasses = value;
        }
        public string Discription { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }
        public DateTime Modified { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public bool Status { get; set; }
        public ServerStatusForClient ServerStatus { get; set; }
        public int DeliveryId { get; set; }
        // The gift's detail rows and metadata, kept as JSON columns of the Gift row.
        public List<GiftDetailBusiness> DetailList { get; set; } = new List<GiftDetailBusiness>();
        public PacketParser.Entities.MetaData.GiftMetaData MetaData { get; set; }

        /// <summary>
        /// Appends the given details (nulls skipped), each taking this gift's context.
        /// </summary>
        public Task AddRangeToDetailListAsync(IEnumerable<GiftDetailBusiness> items, CancellationToken token = default)
        {
            // A null list is replaced so appending can work. Items handled before a cancellation
            // stay in the list: with three items and cancellation seen at the second, only the
            // first is added.
            DetailList = DetailList ?? new List<GiftDetailBusiness>();
            foreach (var item in (items ?? Enumerable.Empty<GiftDetailBusiness>()).Where(q => q != null))
            {
                token.ThrowIfCancellationRequested();
                // Each detail takes this gift's context.
                item.ContextGuid = ContextGuid;
                DetailList.Add(item);
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// Data access goes through ClsCache.GetCache(ContextGuid) instead, so this override only
        /// throws.
        /// </summary>
        public override IDatabaseManager DatabaseManager => throw new NotSupportedException();
        #endregion
        /// <summary>
        /// The context guid chooses which ClsCache instance the save and the static reads use.
        /// </summary>
        public GiftBusiness(string contextGuid)
        {
            this.ContextGuid = contextGuid;
        }

        #region Method
        /// <summary>
        /// When tranName is empty, a new guid names a transaction that this method begins and then
        /// ends in finally. Otherwise the caller's transaction is used and left for the caller to
        /// finish.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(CancellationToken token = default, string tranName = "")
        {
            var returnInfo = new ReturnedSaveFuncInfo();
            var autotran = string.IsNullOrEmpty(tranName);
            if (autotran)
                tranName = Guid.NewGuid().ToString();
            try
            {
                // The static semaphore lets one gift save run at a time across all instances,
                // waiting up to 60000 ms. It is released when the using block ends, before the
                // finally clause runs.
                using (var dis = await PacketParser.Utilities.GaurdAsync(databaseSemaphor, true, "GiftBusiness/SaveAsync", 60000, token))
                {
                    // A cancelled token only records an error here, and the HasError check after
                    // the transaction step then returns before validation and the repository save.
                    if (dis.Token.IsCancellationRequested)
                        returnInfo.AddErrorTokenIsCancelled();

                    if (autotran)
                    {
                        returnInfo.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                    }

                    if (returnInfo.HasError) return returnInfo;

                    returnInfo.AddReturnedValue(await CheckValidationAsync());
                    if (returnInfo.HasError) return returnInfo;

                    // Reached only when validation added no error; the save joins the transaction
                    // named by tranName.
                    returnInfo.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.Gift.SaveAsync(this, 1, token, tranName));
                }
            }
            catch (Exception e)
            {
                // Exceptions are logged and added to the result, so callers see failures through
                // HasError rather than a throw.
                Log.Error(e, "");
                returnInfo.AddReturnedValue(e);
            }
            finally
            {

                if (autotran)
                {
                    // Passes HasError so the outcome of the auto-created transaction reflects
                    // whether any step failed, including a caught exception.
                    returnInfo.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, returnInfo.HasError, true));
                }

            }
            return returnInfo;
        }

        /// <summary>
        /// Collects every failing rule rather than stopping at the first, so a missing title and an
        /// empty list give two errors. If TypeClass is of another class than its Type expects, the
        /// cast throws, and the exception is logged and added to the result.
        /// </summary>
        private Task<ReturnedSaveFuncInfo> CheckValidationAsync()
        {
            var returnInfo = new ReturnedSaveFuncInfo();

            try
            {
                if (Titel == null || Titel == "")
                {
                    returnInfo.AddError("عنوان هدیه را وارد کنید");

                }
                // Only the two known Types must have at least one ListGift entry; other Types pass
                // this step.
                if (Type == EnTypeChose.SelectGiftByCustomer && ((SelectGiftByCustomer)TypeClass).ListGift.Count() < 1)
                {
                    returnInfo.AddError("حداقل یک کالا را به عنوان هدیه انتخاب کنید.");

                }

                if (Type == EnTypeChose.GiftPackageForProduct && ((GiftPackageForProduct)TypeClass).ListGift.Count() < 1)
                {
                    returnInfo.AddError("حداقل یک کالا را به عنوان هدیه انتخاب کنید.");

                }

            }
            catch (Exception e)
            {
                Log.Error(e, "");
                returnInfo.AddReturnedValue(e);
            }

            return Task.FromResult(returnInfo);
        }

        public static Task<IEnumerable<GiftBusiness>> GetAllAsync(string contextGuid, bool? status = true, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.Gift.GetAllAsync(status, token, tranName);
        }
        public static Task<GiftBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.Gift.GetAsync(guid, token, tranName);
        }

        /// <summary>
        /// These delivery interface members are not supported by this class and always throw.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> SetSaveResultAsync(SaveResponse item, CancellationToken token, short tryCount,
            string tranName)
        {
            throw new NotSupportedException();
        }

        public Task<ReturnedSaveFuncInfo> ResendNotSents(string contextGuid, CancellationToken token,
            string tranName, short maxparalelTask)
        {
            throw new NotSupportedException();
        }

        public override IEditableDelivery GetRepository()
        {
            throw new NotSupportedException();
        }
        #endregion

    }
}
