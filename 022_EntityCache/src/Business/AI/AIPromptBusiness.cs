using EntityCache.Business.Core;
using EntityCache.Core;
using EntityCache.Entities;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.AI.Records;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.EventArgs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
namespace EntityCache.Business.AI
{
    /// <summary>
    /// اطلاعات پرامپت های سیستم به صورت ثابت از سمت سرور ارایه می شوند و این تنها عمل گرای درخواست برای دو ذخیره داده و همچنین قبول پاسخ سرور است
    /// </summary>
    public class AIPromptBusiness : BaseBusiness<AIPromptBusiness>, IAIPrompt
    {

        #region Props

        /// <summary>
        /// شناسه عمومی
        /// </summary>
        public Guid Guid { get; set; }

        /// <summary>
        /// فیلد وضعیت
        /// </summary>
        public bool Status { get; set; }

        public DateTime Modified { get; set; }
        /// <summary>
        /// نام بخش( فرم) این پرامپت
        /// </summary>
        public string FormName { get; set; }

        /// <summary>
        /// اولویت نمایش در فرم
        /// </summary>
        public short Ordinal { get; set; }
        /// <summary>
        /// مدل اقتصادی
        /// </summary>
        public string ModelEconomic { get; set; }
        /// <summary>
        /// مدل حرفه ای
        /// </summary>
        public string ModelProfessional { get; set; }

        /// <summary>
        /// میزان خلاقیت
        /// </summary>
        public decimal Temperature { get; set; }
        /// <summary>
        /// پرامپ ارسالی مدل زبانی به صورت مستقیم
        /// </summary>
        public string Prompt { get; set; }

        /// <summary>
        /// نسخه پرامپت
        /// </summary>
        public int PrompVersion { get; set; }

        /// <summary>
        /// توضیحات در خصوص نحوه کارکرد پرامپت
        /// </summary>
        public string Description { get; set; }
        /// <summary>
        /// آیا سیستمی طراحی شده است یا کاربر اضافه کرده است
        /// </summary>
        public bool IsSystem { get; set; }

        #endregion
        #region IsNewProps

        public ServerStatusForClient ServerStatus { get; set; }
        /// <summary>
        /// تاریخ ارسال موفق داده ها به سرور
        /// </summary>
        public DateTime? DeliveryDate { get; set; }
        /// <summary>
        /// شماره ارسال اطلاعات
        /// </summary>
        public int DeliveryId { get; set; }
        /// <summary>
        /// پیغام مورد نظر از طرف موقعیت شبکه
        /// </summary>
        public string DeliveryMessage { get; set; }
        /// <summary>
        /// پیغام کوتاه
        /// </summary>
        public string DeliveryShortMessage { get; set; }

        /// <summary>
        /// برای تشخیص داده های میزبان و میهمان
        /// </summary>
        public string HostRefrenced { get; set; }
        /// <summary>
        /// شماره شرکتی که داده به آن تعلق دارد- کاربرد سمت سرور
        /// </summary>
        public override string ContextGuid { get; set; }

        #endregion


        /// <summary>
        /// لیست پرسش های فعال به همراه درخواست کاربر - مقادیر کاربر سوال  و جواب سیستم -  تنظیماتی که برای فرم تعیین شده است
        /// </summary>
        public List<AIQuery> Query { get; set; }

        /// <summary>
        /// نسخه برنامه
        /// </summary>
        public ApplicationVersions ApplicationVersion { get; set; }
        public UIAppearance UiAppearance { get; set; }
        #region As EntityBase

        public override IDatabaseManager DatabaseManager => throw new NotImplementedException();
        #endregion

        #region Constractors
        /// <summary>
        /// Private so that instances are created only through GetFactoryAsync, which fills in the
        /// defaults. ContextGuid is needed by GetRepository and by every cache lookup.
        /// </summary>
        private AIPromptBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        #endregion


        #region Factories
        public static async Task<AIPromptBusiness> GetFactoryAsync(string contextGuid)
        {
            try
            {
                // A new prompt starts as Addnew and active, with Temperature 0.7, inside the 0 to
                // 2 range that CheckValidationAsync enforces. Ordinal is left at 0, so the first
                // save assigns it.
                var x = new AIPromptBusiness(contextGuid)
                {
                    Guid = Guid.NewGuid(),
                    ContextGuid = contextGuid,
                    ChangeStatus = EntityChangeSt.New,
                    Modified = DateTime.Now,
                    ServerStatus = ServerStatusForClient.None,
                    Status = true,
                    Temperature = 0.7M,
                    UiAppearance = new UIAppearance(),
                    ApplicationVersion = new ApplicationVersions()
                    {
                        GeneratedVersion = ClsCache.GetCache(contextGuid).ApplicationVersion
                    }
                };
                return x;
            }
            catch (Exception ex)
            {
                // The exception is logged and then rethrown, so the caller still sees the failure.
                WebErrorLog.Instance.StartLog(ex, "", "GetFactoryAsync");
                throw;
            }
        }

        #endregion
        /// <summary>
        /// هر هسته مربوط به محیط هایی است که می بایست می بود _ یعنی اگر سه مرکز پخش فلی داشته باشیم سه هسته منجنیت هستند و هر هسته یک کانتکست جدا است و برای مثال پارامتربایزیشن فاکتور دوم بیزینس برای تفکیک محیط هایی که در یک سرور هستند
        /// </summary>
        /// <returns></returns>
        public override IEditableDelivery GetRepository()
        {
            // The repository is chosen per context, so ContextGuid must be set before this is
            // called.
            return ClsCache.GetCache(ContextGuid).CacheRepository.AIPrompt;
        }

        #region FislLevel Methods

        /// <summary>
        /// This is static, so only one SaveAsync runs at a time across all instances and all
        /// contexts in the process.
        /// </summary>
        private static readonly SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);
        #region Save

        /// <summary>
        /// ذخیره سازی
        /// </summary>
        /// <param name="system">مشخص کردن سیستمی که درخواست سیو کرده است</param>
        /// <param name="sendToServer">آیا نیاز به ارسال به سرور وجود دارد یا خیر؟</param>
        /// <param name="priority">سطح اولویت ارسال</param>
        /// <param name="await4Send">خود متد منتظر ارسال بماند که نتیجه تعیین شود؟</param>
        /// <param name="token"></param>
        /// <param name="tranName"></param>
        /// <returns></returns>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system, bool sendToServer, Priority priority = Priority.Low, bool await4Send = false, CancellationToken token = default, string tranName = "")
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            // An empty tranName means this call owns its transaction: it begins it here and
            // settles it in finally. A transaction passed in by the caller is neither begun nor
            // ended here.
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = System.Guid.NewGuid().ToString();
            }
            bool transactionHasBeenCreated = false;

            try
            {
                // The guard is released when the method exits by any path, including the early
                // returns below.
                using var dis = await _databaseSemaphore.GaurdAsync(true, "AIPromptBusiness/SaveAsync", 60000, token).ConfigureAwait(false);
                // Returning here leaves transactionHasBeenCreated false, so finally does not
                // settle a transaction that was never begun.
                if (dis.Token.IsCancellationRequested)
                {
                    return res.AddErrorTokenIsCancelled();
                }
                #region Tran Begin

                if (autoTran)
                {
                    res.AddReturnedValue((await DatabaseManager.BeginTransactionAsync(tranName).ConfigureAwait(false)));
                }
                // This is set even for a caller's transaction. Finally still checks autoTran as
                // well, so only a transaction owned by this call is settled.
                transactionHasBeenCreated = true;
                #endregion
                switch (system)
                {
                    case EnSystem.PrintTag:
                        // PrompVersion goes up by one only for saves from PrintTag. Every other
                        // system saves with the version unchanged.
                        PrompVersion++;
                        break;
                }
                #region Ordinal

                // Zero or a negative value is replaced by the maximum ordinal returned by the
                // repository, read inside the same transaction.
                if (Ordinal <= 0)
                {
                    Ordinal = await GetMaxOrdinalAsync(ContextGuid, token, tranName).ConfigureAwait(false);
                }
                #endregion
                #region Check Validation
                // Validation runs after Ordinal is filled and before any write. An error returns
                // here, and finally then settles the transaction with HasError set to true.
                res.AddReturnedValue(await CheckValidationAsync().ConfigureAwait(false));
                if (res.HasError)
                {
                    return res;
                }
                #endregion

                // The write joins tranName, so it is committed or rolled back together with
                // everything else in the transaction.
                res.AddReturnedValue(await ((INoGuidRepository<AIPromptBusiness>)ClsCache.GetCache(ContextGuid).CacheRepository.AIPrompt).SaveAsync(this, token, tranName).ConfigureAwait(false));
            }
            catch (OperationCanceledException ex)
            {
                // Cancellation is recorded in the result without being logged. Every other
                // exception is logged too.
                res.AddReturnedValue(ex);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, "", "SaveAsync");
                res.AddReturnedValue(ex);
            }
            finally
            {
                #region Transaction Destiny
                // The outcome is decided by res.HasError, which includes errors from validation,
                // from the write and from caught exceptions.
                if (autoTran && transactionHasBeenCreated)
                {
                    res.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, res.HasError).ConfigureAwait(false));
                }
                #endregion
            }
            return res;
        }

        /// <summary>
        /// All checks run and every error is collected, so the caller sees every problem at once
        /// rather than only the first.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> CheckValidationAsync()
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                if (string.IsNullOrWhiteSpace(FormName))
                {
                    await res.AddErrorAsync("نام بخش وارد شده معتبر نمی باشد").ConfigureAwait(false);
                }
                if (string.IsNullOrWhiteSpace(ModelEconomic))
                {
                    await res.AddErrorAsync("مدل اقتصادی وارد شده معتبر نمی باشد").ConfigureAwait(false);
                }
                if (string.IsNullOrWhiteSpace(ModelProfessional))
                {
                    await res.AddErrorAsync("مدل حرفه ای وارد شده معتبر نمی باشد").ConfigureAwait(false);
                }
                if (string.IsNullOrWhiteSpace(Prompt))
                {
                    await res.AddErrorAsync("پرامپ وارد شده معتبر نمی باشد").ConfigureAwait(false);
                }
                // Both ends are allowed: 0 and 2 pass, while 2.1 or -0.1 fail, and the message
                // shows the rejected value.
                if (Temperature < 0 || Temperature > 2)
                {
                    await res.AddErrorAsync($"میزان خلاقیت پرامپ باید بین 0 تا 2 باشد \r\n {Temperature}").ConfigureAwait(false);
                }
                // A null ApplicationVersion or UiAppearance skips its own checks and raises no
                // error.
                if (ApplicationVersion != null)
                {
                    res.AddReturnedValue(await ApplicationVersion.CheckValidationAsync().ConfigureAwait(false));
                }
                if (Query?.Any() ?? false)
                {
                    // This replaces Query with the filtered list, so entries whose Query and Title
                    // are both empty are dropped from the saved object. If every entry is dropped,
                    // Query becomes an empty list, not null.
                    Query = Query?.Where(q => !string.IsNullOrEmpty(q.Query) || !string.IsNullOrEmpty(q.Title))?.ToList();
                    if (Query?.Any() ?? false)
                    {
                        foreach (var item in Query)
                        {
                            res.AddReturnedValue(await item.CheckValidationAsync().ConfigureAwait(false));
                        }
                    }
                }
                if (UiAppearance != null)
                {
                    res.AddReturnedValue(await UiAppearance.CheckValidationAsync().ConfigureAwait(false));
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, "", "CheckValidationAsync");
                res.AddReturnedValue(ex);
            }
            return res;
        }

        private static Task<short> GetMaxOrdinalAsync(string contextGuid, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.ProductPriceLevel.GetMaxOrdinalAsync(token, tranName);
        }
        #endregion
        #endregion
        public Task<ReturnedSaveFuncInfo> SetSaveResultAsync(SaveResponse item, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }
        public Task<ReturnedSaveFuncInfo> ResendNotSents(string contextGuid, CancellationToken token, string tranName, short maxparalelTask)
        {
            throw new NotImplementedException();
        }
    }
}
