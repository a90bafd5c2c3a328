namespace EntityCache.Uploader
{
    /// <summary>
    /// Holds settings for sending a file in chunks; values are plain properties and nothing here
    /// enforces the chunk size bounds.
    /// </summary>
    public class UploadConfig
    {
        public ClientHub.Buffer BufferClient { get; set; }

        /// <summary>
        /// خودکار تنظیم میشود فقط کمینه یکصد کیلو بایت
        /// </summary>
        public int MaxChunkKb { get; set; }
        /// <summary>
        /// خودکار تنظیم میشود فقط کمینه یکصد کیلو بایت
        /// </summary>
        public int MinChunkKb { get; set; }

        public bool RetryOnFault { get; set; }
        /// <summary>
        /// آدرس موقت داخل سرور زمانی که میخواهیم فایل خاصی را پشتیبان بگیریم
        /// این مسیر استفاده میشود
        /// </summary>
        public string TempPath { get; set; }

    }
}
