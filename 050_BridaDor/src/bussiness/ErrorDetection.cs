/*
 * Turns raw exception messages into short user-facing texts, with one method per kind of failure.
 * Most methods append a fixed header line. Then, when RegexDetection run with the matching
 * EnumRegexType yields data, they add the first value of its first entry as a detail line. Every
 * step sits inside a try whose catch logs the exception with the last value of i, so a method
 * returns whatever had been appended so far instead of throwing. Each line ends with the newline
 * added by AppendLine.
 */
using PacketParser.Entities;
using System;
using System.Text;

namespace BridaDor.bussiness
{
    internal class ErrorDetection
    {
        /// <summary>
        /// The header is appended before the empty check, so a null or empty message still returns
        /// the header alone.
        /// </summary>
        public string GetDiskFullError(string exceptionMessage)
        {
            using var jg = new JaegerMonitor();
            StringBuilder sb = new StringBuilder();
            int i = 0;

            try
            {
                sb.AppendLine("♻️ فضای دیسک پر شده است");
                if (string.IsNullOrEmpty(exceptionMessage)) return sb.ToString();
                i = 1;
                var RegexDetectionInst = new RegexDetection(exceptionMessage, EnumRegexType.WriteOnFileDetection);
                i = 2;
                // Both counts are checked before indexing, so an empty result, or a first entry
                // with no values, adds nothing past the header.
                if (RegexDetectionInst.Data?.Count > 0 && RegexDetectionInst.Data[0]?.Count > 0)
                    sb.AppendLine("مسیر: " + RegexDetectionInst.Data[0][0]?.GroupValue);
            }
            catch (Exception ex) { WebErrorLog.ErrorLogInstance.StartLog(ex, string.Format("line={0}", i)); }

            return sb.ToString();
        }

        public string GetAssemblyError(string exceptionMessage)
        {
            using var jg = new JaegerMonitor();
            StringBuilder sb = new StringBuilder();
            int i = 0;

            try
            {
                // Here the empty check runs before the header is appended, so an empty input
                // yields an empty string, unlike the disk message.
                if (string.IsNullOrEmpty(exceptionMessage)) return "";

                sb.AppendLine("📄❓ فایل وجود ندارد");
                i = 1;
                var RegexDetectionInst = new RegexDetection(exceptionMessage, EnumRegexType.AssemblyDetection);
                if (RegexDetectionInst.Data?.Count > 0)
                {
                    if (RegexDetectionInst.Data[0]?.Count > 0)
                        sb.AppendLine("file: " + RegexDetectionInst.Data[0][0]?.GroupValue);
                    // A second value in the first entry, when present, is reported as the version.
                    if (RegexDetectionInst.Data[0]?.Count > 1)
                        sb.AppendLine("version: " + RegexDetectionInst.Data[0][1]?.GroupValue);


                }
            }
            catch (Exception ex) { WebErrorLog.ErrorLogInstance.StartLog(ex, string.Format("line={0}", i)); }

            return sb.ToString();
        }

        /// <summary>
        /// Follows the same pattern as GetDiskFullError: the header comes first, then the first
        /// detected font name if RegexDetection finds one.
        /// </summary>
        public string GetFontError(string itemExceptionMessage)
        {
            StringBuilder sb = new StringBuilder();
            int i = 0;

            try
            {
                sb.AppendLine("✏️❌ فونت مورد نیاز نصب نیست");
                if (string.IsNullOrEmpty(itemExceptionMessage)) return sb.ToString();
                i = 1;
                var RegexDetectionInst = new RegexDetection(itemExceptionMessage, EnumRegexType.FontDetection);
                if (RegexDetectionInst.Data?.Count > 0)
                {
                    if (RegexDetectionInst.Data[0]?.Count > 0)
                        sb.AppendLine("فونت: " + RegexDetectionInst.Data[0][0]?.GroupValue);
                }
            }
            catch (Exception ex) { WebErrorLog.ErrorLogInstance.StartLog(ex, string.Format("line={0}", i)); }

            return sb.ToString();
        }

        /// <summary>
        /// The header alone is returned for empty input; when data is found, the first detected
        /// value is shown as the database name.
        /// </summary>
        public string GetMediaOrDatabaseError(string itemExceptionMessage)
        {
            StringBuilder sb = new StringBuilder();
            int i = 0;

            try
            {
                sb.AppendLine("✏️🛢⛔️ دیتابیس در وضعیت عادی نیست");
                if (string.IsNullOrEmpty(itemExceptionMessage)) return sb.ToString();
                i = 1;
                var RegexDetectionInst = new RegexDetection(itemExceptionMessage, EnumRegexType.DatabaseDetection);
                if (RegexDetectionInst.Data?.Count > 0)
                {

                    if (RegexDetectionInst.Data[0]?.Count > 0)
                        sb.AppendLine("دیتابیس: " + RegexDetectionInst.Data[0][0]?.GroupValue);
                }
            }
            catch (Exception ex) { WebErrorLog.ErrorLogInstance.StartLog(ex, string.Format("line={0}", i)); }

            return sb.ToString();
        }

        public string GetFileNotFoundError(string itemExceptionMessage)
        {
            StringBuilder sb = new StringBuilder();
            int i = 0;

            try
            {

                // Messages that mention AspNetCore.SignalR, compared in lower case, return an
                // empty string with no header. This check runs before the null check, so a null
                // message throws here; the catch logs it and the method returns an empty string.
                if (itemExceptionMessage.ToLower().Contains("AspNetCore.SignalR".ToLower())) return "";
                sb.AppendLine("📄❓فایل پیدا نشد");
                if (string.IsNullOrEmpty(itemExceptionMessage)) return sb.ToString();
                i = 1;
                var RegexDetectionInst = new RegexDetection(itemExceptionMessage, EnumRegexType.FileNotFoundDetection);
                if (RegexDetectionInst.Data?.Count > 0)
                {
                    if (RegexDetectionInst.Data[0]?.Count > 0)
                        sb.AppendLine("فایل: " + RegexDetectionInst.Data[0][0]?.GroupValue);
                }
            }
            catch (Exception ex) { WebErrorLog.ErrorLogInstance.StartLog(ex, string.Format("line={0}", i)); }

            return sb.ToString();
        }

        public string GetNotExistOrNotPermissionError(string itemExceptionMessage)
        {
            StringBuilder sb = new StringBuilder();
            int i = 0;

            try
            {
                sb.AppendLine("🔑❌شیء مورد نظر وجود ندارد یا فاقد دسترسی است");
                if (string.IsNullOrEmpty(itemExceptionMessage)) return sb.ToString();
                i = 1;
                var RegexDetectionInst = new RegexDetection(itemExceptionMessage, EnumRegexType.NotExistNotPermision);

                if (RegexDetectionInst.Data?.Count > 0)
                {

                    if (RegexDetectionInst.Data[0]?.Count > 0)
                        sb.AppendLine(RegexDetectionInst.Data[0][0]?.GroupValue ?? "");
                }
            }
            catch (Exception ex) { WebErrorLog.ErrorLogInstance.StartLog(ex, string.Format("line={0}", i)); }

            return sb.ToString();
        }

        /// <summary>
        /// Uses no regex step. It compares the lower-cased message against two known texts, and the
        /// first text found decides the single line added. A message that matches neither, or an
        /// empty one, returns an empty string.
        /// </summary>
        public string GetAccessDatabaseError(string itemExceptionMessage)
        {
            StringBuilder sb = new StringBuilder();
            int i = 0;

            try
            {
                if(string.IsNullOrEmpty(itemExceptionMessage)) return sb.ToString();
                if (itemExceptionMessage.ToLower().Contains("The 'Microsoft.ACE.OLEDB.12.0' provider is not registered".ToLower()))
                    sb.AppendLine("❌انجین اکسس روی سیستم مشتری نصب نشده است");
                else if(itemExceptionMessage.ToLower().Contains("The Microsoft Access database engine cannot open or write to the file".ToLower()))
                    sb.AppendLine("فایل اکسل مورد نظر جایی دیگر در حال ویرایش است یا اینکه شما دسترسی ویرایش ندارید");

            }
            catch (Exception ex) { WebErrorLog.ErrorLogInstance.StartLog(ex, string.Format("line={0}", i)); }

            return sb.ToString();
        }
    }
}
