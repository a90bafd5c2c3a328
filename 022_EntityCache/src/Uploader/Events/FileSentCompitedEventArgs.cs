using System;
using System.Diagnostics.CodeAnalysis;
using EntityCache.Business;
using EntityCache.Mapping;
using PacketParser.Entities;

namespace EntityCache.Uploader.Events
{
    public class FileSentCompitedEventArgs
    {
        /// <summary>
        /// نام فایلی که ارسال شده اس
        /// </summary>
        public string FileName { get; set; }
        /// <summary>
        /// آیدی داخلی بانک اطلاعاتی
        /// </summary>
        public Guid FileId { get; set; }
        /// <summary>
        /// آدرس فایل ارسال شده در سرور
        /// در صورتی که خالی باشد فایل در سرور ذخیره نشده است
        /// </summary>
        public string Url { get; set; }
        /// <summary>
        /// اورجینال یا ZIP
        /// </summary>
        public long Crc { get; set; }
        /// <summary>
        /// نتیجه ارسال فایل در شصت در صد موارد اگر چند دقیقه بعد نتیجه برنگردد
        /// موفقت آمیز بوده است
        /// </summary>
        [SuppressMessage("Style", "IDE1006:نام سبک گذاری ها", Justification = "<در حال بررسی>")]
        public bool Success { get; set; }
        public string Message { get; set; }


        /// <summary>
        /// Fills the completion details from the uploaded file record; an exception is logged and
        /// leaves the remaining properties at their defaults.
        /// </summary>
        internal FileSentCompitedEventArgs(UploadFileBusiness file, string url, string msg)
        {
            using var trace = new JaegerMonitor(nameof(FileSentCompitedEventArgs));
            try
            {
                FileName = file.Name;
                FileId = file.Id;
                Url = url;
                Crc = file.Crc;
                // Success means only that a non-empty url came back; a null or empty url counts as
                // failure.
                Success = url?.Length > 0;
                Message = msg;

            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }

        }
        public FileSentCompitedEventArgs()
        {

        }
    }
}
