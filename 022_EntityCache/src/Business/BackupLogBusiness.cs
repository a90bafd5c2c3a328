using System;
using System.Net;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Serilog;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using Newtonsoft.Json;
using PacketParser.BusinessLayer;
using System.Collections.Generic;

namespace EntityCache.Business
{
    /// <summary>
    /// اطلاعات آپلود و دانلود فایلها جهت پشتیبانگیری
    /// </summary>
    public class BackupLogBusiness : Serializable<BackupLogBusiness>, IBackupLog, IHasContext
    {
        /// <summary>
        /// شماره فایل
        /// </summary>
        public Guid Id { get; set; }
        /// <summary>
        /// شماره دیتا پوینت که پشتیبانگیری بر روی آن انجام میشود
        /// </summary>
        public Guid DPId { get; set; }
        /// <summary>
        /// شماره فایلی که قرار است پشتیبانگیری شود
        /// </summary>
        public Guid FileId { get; set; }
        /// <summary>
        /// وضعیت پشتیبان گیری
        /// </summary>
        public BackupState Status { get; set; }
        /// <summary>
        /// مسیر دسترسی به فایل واقعیت یا شبیه ساز واقعیت
        /// </summary>
        public string Path { get; set; }
        /// <summary>
        /// پیام آپلود فایل -در صورت خطا در مراحل
        /// </summary>
        public string Message { get; set; }
        /// <summary>
        /// تعداد تلاش برای آپلود فایل
        /// </summary>
        public short RetryCount { get; set; }
        /// <summary>
        /// کد چک سام فایل
        /// </summary>
        public long TotalCrc { get; set; }
        /// <summary>
        /// آدرس دانلود فایلی که برا یپشتیبانگیری آپلود شده است
        /// </summary>
        public string URL { get; set; }
        /// <summary>
        /// نام فایل
        /// </summary>
        public string FileName { get; set; }
        /// <summary>
        /// نوع پشتیبان گیری اطلاعات 
        /// </summary>
        public BackupType BackupType { get; set; }
        /// <summary>
        /// آیا فایل حذف شده یا خیر
        /// </summary>
        public bool IsDelete { get; set; }
        /// <summary>
        /// تاریخ پشتیبان گیری به شمسی-فقط تاریخ
        /// </summary>
        [JsonIgnore]
        public string DateSh => Calendar.MiladiToCalture(LastBackup);
        /// <summary>
        /// اندازه فایل قابل پشتیبانگیری
        /// </summary>
        [JsonIgnore]
        public string FileSize
        {
            get
            {
                try
                {
                    // A missing file shows "-" instead of throwing.
                    if (PathExists)
                    {
                        // The size is read from FileName, the same value PathExists checks, not
                        // from Path.
                        decimal len = new FileInfo(FileName).Length;
                        // Thresholds are powers of 1024; for example 1536 bytes gives 1536 / 1024
                        // = 1.5, shown as "1/5KB".
                        if (len < 1024)
                            return len.ToString() + "Byte";
                        else if (len < 1048576)
                            return Math.Round(len / 1024, 2).ToString().Replace(".", "/") + "KB";
                        else if (len < 1073741824)
                            return Math.Round(len / 1048576, 2).ToString().Replace(".", "/") + "MB";
                        else
                            return Math.Round(len / 1073741824, 2).ToString().Replace(".", "/") + "GB";
                    }
                    else
                        return "-";
                }
                catch (Exception ex)
                {
                    // Errors are logged and then rethrown, so callers of this property still see
                    // the exception.
                    Log.Error(ex, "");
                    throw;
                }
            }
        }
        /// <summary>
        /// آیا مسیر فایلی که قرار است پشتیبانگیری شود در دسترس است یا خیر
        /// </summary>
        [JsonIgnore]
        public bool PathExists { get => File.Exists(FileName); }
        /// <summary>
        /// آیا آدرس دانلود فایل در دسترس است یا خیر
        /// </summary>
        [JsonIgnore]
        public bool UrlExists
        {
            get
            {
                try
                {
                    // The result of the first check is cached in _UrlExists, so only the first
                    // read sends a request; later reads return the stored answer even if the
                    // link's state has changed since.
                    if (_UrlExists.HasValue && _UrlExists.Value)
                        return true;
                    else if (_UrlExists.HasValue && !_UrlExists.Value)
                        return false;
                    else
                    {
                        // When CheckURL throws, _UrlExists stays null and the next read tries the
                        // request again.
                        _UrlExists = CheckURL(this.URL);
                        return _UrlExists.Value;
                    }
                }
                catch (Exception ex)
                {
                    // Logged and rethrown; the cached value is left unchanged.
                    Log.Error(ex, "");
                    throw;
                }
            }
        }
        /// <summary>
        /// آیا لینک فایل در دسترس است یا خیر
        /// </summary>
        private bool? _UrlExists { get; set; } = null;
        /// <summary>
        /// شماره شناسایی دیتابیس تغییر در تمام مسیرهای برنامامه
        /// </summary>
        public string ContextGuid { get; set; }
        /// <summary>
        /// تاریخ آخرین پشتیبانگیری
        /// </summary>
        public DateTime LastBackup { get; set; } = DateTime.Now;
        /// <summary>
        /// زمان آخرین تغییر وضعیت پشتیبان گیری
        /// </summary>
        public DateTime LastStateChange { get; set; } = DateTime.Now;

        /// <summary>
        /// سازنده کلاس
        /// </summary>
        public BackupLogBusiness(string contextGuid)
        {
            this.ContextGuid = contextGuid;
        }

        /// <summary>
        /// آیا آدرس دانلود فایل در دسترس است یا خیر
        /// </summary>
        public static bool CheckURL(string URL)
        {
            using (new JaegerMonitor("CheckURL", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedEntityCache\\Business\\Upload\\BackupLogBusiness.cs", 60000))
            {
                try
                {
                    // A null or empty link counts as unavailable without any network call.
                    if (string.IsNullOrEmpty(URL))
                        return false;
                    HttpWebRequest request = WebRequest.Create(URL) as HttpWebRequest;
                    // HEAD asks only for the status and headers, so the file body is not
                    // downloaded.
                    request.Method = "HEAD";
                    // GetResponse throws a WebException for error statuses such as 404, so those
                    // reach the catch and are rethrown instead of returning false.
                    HttpWebResponse response = request.GetResponse() as HttpWebResponse;
                    response.Close();
                    // Only 200 counts as available; other success codes return false. StatusCode
                    // is read after Close, which leaves the already received status in place.
                    return (response.StatusCode == HttpStatusCode.OK);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
            }
        }

        /// <summary>
        /// حذف تمام اطلاعات پشتیبانگیری فایلها
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> RemoveAll(string contextGuid, short tryCount = 10, CancellationToken token = default(CancellationToken), string tranName = "")
        {
            // An empty tranName means this call owns a fresh transaction named by a new Guid; a
            // non-empty name joins the caller's transaction and leaves its outcome to the caller.
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran) tranName = Guid.NewGuid().ToString();

            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).GlobalDatabaseManager.BeginTransactionAsync(tranName));

                ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.IBackupLog.RemoveAllAsync(tryCount, token, tranName));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // The exception is stored in ret instead of being thrown, so callers learn of
                // failure through the returned info.
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // Only a transaction opened here is closed here; ret.HasError picks rollback when
                // the begin, the remove or any caught exception left an error, otherwise commit.
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, ret.HasError));
            }
            return ret;
        }

        /// <summary>
        ///دریافت آخرین لاگ مربوط به هر فایل
        /// </summary>
        public static Task<IEnumerable<BackupLogBusiness>> GetAllAsync(string contextGuid, CancellationToken token, string tranName)
            => ClsCache.GetCache(contextGuid).CacheRepository.IBackupLog.GetAllAsync(token, tranName);

        /// <summary>
        /// عملیات ذخیره سازی
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(short tryCount = 10, CancellationToken token = default(CancellationToken), string tranName = "")
        {
            // Same ownership rule as RemoveAll: an empty tranName makes this call open and close
            // its own transaction.
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran) tranName = Guid.NewGuid().ToString();

            var ret = new ReturnedSaveFuncInfo();
            bool transactionHasBeenCreated = false;
            try
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(this.ContextGuid).GlobalDatabaseManager.BeginTransactionAsync(tranName));

                transactionHasBeenCreated = true;

                ret.AddReturnedValue(await ClsCache.GetCache(this.ContextGuid).CacheRepository.IBackupLog.SaveAsync(this, tryCount, token, tranName));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // Failures are returned inside ret, not thrown; this also makes HasError true so
                // an owned transaction is rolled back.
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // The transaction is finished only when this call opened it; a caller passing
                // tranName owns commit or rollback. The flag is set after BeginTransactionAsync
                // returns, so a throw from that call skips TransactionDestiny.
                if (autoTran && transactionHasBeenCreated)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(this.ContextGuid, tranName, ret.HasError));
            }
            return ret;
        }

        /// <summary>
        /// دریافت اطلاعات آپلود فایلی از روی شماره فایل و چک سام فایل
        /// </summary>
        public static Task<BackupLogBusiness> GetAsync(string contextGuid, Guid fileId, long crc, CancellationToken token = default(CancellationToken), string tranName = "")
            => ClsCache.GetCache(contextGuid).CacheRepository.IBackupLog.GetAsync(fileId, crc, token, tranName);

        /// <summary>
        /// قفل جهت دسترسی به پایگاه داده
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);
    }
}
