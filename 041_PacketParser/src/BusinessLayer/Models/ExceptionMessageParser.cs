/*
 * Turns an exception or a raw error message into a user-facing message by searching it for known
 * fragments. Both Get overloads lowercase the text and scan a static table of lowercased
 * fragments, and the first fragment found supplies PersianMessageForUi. The exception overload
 * walks down InnerException when the outer message matches nothing, so only an exception with no
 * inner exception reaches the registry-access check. When nothing matches, PersianMessageForUi
 * stays null, and failures inside either overload are logged through WebErrorLog and rethrown.
 */
using PacketParser.Entities;
using System;
using System.Collections.Generic;

namespace PacketParser.BusinessLayer.Models
{
    public class ExceptionMessageParser
    {

        /// <summary>
        /// Keys are lowercased at type initialization so they compare with lowercased messages, and
        /// an exact duplicate key would make the initializer throw and leave the type unusable.
        /// Some keys overlap, such as "not enough storage" inside "not enough storage is available
        /// to process this command". In that case the entry that enumeration yields first decides
        /// the message.
        /// </summary>
        private static Dictionary<string, string> errorsForUser = new Dictionary<string, string>()
        {
            {"OutOfMemory".ToLower(), "حافضه رم کافی وجود ندارد. لطفا برنامه های بلا استفاده رو ببندید و در صورت تکرار خطا نسبت به ارتقاء مشخصات سخت افزاری اقدام نمایید." },
            {"Not enough storage is available to process this command".ToLower(), "حافضه دیسک کافی وجود ندارد؛ در صورتی که اطمینان دارید فضای فاکی دیسک روی این سیستم وجود دارد حجم بانک اطلاعات و فضای دیسک سیستم سرور را بررسی فرمایید." },
            {"Access is denied".ToLower(), "دسترسی به فایل وجود ندارد؛ لطفا دسترسی لازمه را به برنامه بدهید."},
            {"Connection Timeout Expired".ToLower(), "خطا در برقراری ارتباط با بانک اطلاعاتی - از استارت بودن سرویس sql اطمینان حاصل فرمایید. اطمینان پیدا کنید که در صورتی که از سرویس sql در شبکه استفاده میکنید ارتباط با سرور برقرار است." },
            {"Access to the path".ToLower(), "دسترسی به فایل وجود ندارد؛ لطفا دسترسی لازمه را به برنامه بدهید."},
            {"There is not enough space on the disk.".ToLower(), "حافضه دیسک کافی وجود ندارد؛ لطفا نسبت به ارتقاء هارد دیسک خود یا حذف فایل های اضافی اقدام نمایید."},
            {"Could not allocate a new page for database.".ToLower(), "فضای کافی دیسک جهت بانک اطلاعاتی وجود ندارد. ممکن است حجم بانک اطلاعات از حد مرز مجاز 4 گیگ تجاوز کرده باشد"},
            {"insufficient disk space in filegroup.".ToLower(), "فضای کافی دیسک جهت بانک اطلاعاتی وجود ندارد. ممکن است حجم بانک اطلاعات از حد مرز مجاز 4 گیگ تجاوز کرده باشد"},
            {"RPC server is unavailable".ToLower(), "پرینتر در دسترس نیست؛ در صورتی که از پرینتر شبکه استفاده میکنید از روشن بودن آن اطمینان حاصل فرمایید." },
            {"The transaction log for database 'tempdb' is full.".ToLower(), "فضای کافی برای افزایش حجم دیتابیس روی هارد شما وجود ندارد."},
            {"does not support style 'Regular'".ToLower(),"خطای فونت"},
            {"The remote name could not be resolved: 'galtemex.ir'".ToLower(),"عدم دسترسی به اینترنت"},
            {"The 'Microsoft.ACE.OLEDB.12.0' provider is not registered".ToLower(),"انجین اکسس نصب نشده است"},
            {"The Microsoft Access database engine cannot open or write to the file".ToLower(),"فایل اکسل مورد نظر جایی دیگر در حال ویرایش است یا اینکه شما دسترسی ویرایش ندارید"},
            {"because it does not exist or you do not have permissions".ToLower(), "شیء مورد نظر وجود ندارد یا فاقد دسترسی است"},
            {"not enough space".ToLower(), "فضای دیسک پر شده است"},
            {"Disk full".ToLower(),"فضای دیسک پر شده است"},
            {"Not enough storage".ToLower(), "فضای دیسک پر شده است"},
            {"Failed to allocate a".ToLower(), "فضای رم کافی وجود ندارد"},
            { "xception of type 'System.OutOfMemoryException".ToLower(), "فضای رم کافی وجود ندارد"},
            { "Java.Lang.Error: OutOfMemoryError".ToLower(), "فضای رم کافی روی گوشی اندروید وجود ندارد"},
            { "disk I/O error".ToLower(), "فضای رم کافی روی گوشی اندروید وجود ندارد"},
            { "Could not load file or assembly".ToLower(),"فایل وجود ندارد"},
            { "does not support style".ToLower(),"فونت مورد نیاز نصب نیست"},
            { "Could not allocate a new page for database".ToLower(),"فضای کافی برای دیتابیس وجود ندارد"},
            { "The media is write protected".ToLower(),"دیتابیس در وضعیت عادی نیست"},
            { "file not found".ToLower(),"فایل پیدا نشد"},
            { "token is Cancelled".ToLower(),"عدم دریافت پاسخ در زمان مقرر"},
            { "Token has been cancelled".ToLower(),"عدم دریافت پاسخ در زمان مقرر"},
            { "Create disk space by deleting unneeded files".ToLower(),"عدم ذخیره سازی به دلیل عدم وجودفضای دیسک کافی \r\n به دلیل کمبود فضای دیسک، امکان ذخیره اطلاعات در پایگاه داده وجود ندارد. \r\n لطفاً مقداری از فضای درایوی که فایل\u200Cهای پایگاه داده روی آن قرار دارند را آزاد کرده و سپس دوباره تلاش کنید." },
            { "filegroup is full".ToLower(),"عدم ذخیره سازی به دلیل عدم وجودفضای دیسک کافی \r\n به دلیل کمبود فضای دیسک، امکان ذخیره اطلاعات در پایگاه داده وجود ندارد. \r\n لطفاً مقداری از فضای درایوی که فایل\u200Cهای پایگاه داده روی آن قرار دارند را آزاد کرده و سپس دوباره تلاش کنید."}
        };

        /// <summary>
        /// Null until a fragment or the registry check matches.
        /// </summary>
        public string PersianMessageForUi { get; set; }
        /// <summary>
        /// Set by Get(Exception) to the exception whose message was checked last, which after
        /// recursion is an inner exception rather than the one passed in; the string overload
        /// leaves it null.
        /// </summary>
        public Exception Exception { get; set; }

        public static ExceptionMessageParser Get(Exception ex)
        {
            try
            {
                var item = new ExceptionMessageParser()
                {
                    Exception = ex
                };
                // Matching uses substring containment, not equality, so a message "Access is
                // denied." matches the key "access is denied". TryGetValue only fetches the value
                // for a key taken from Keys.
                foreach (var _errorForUser in errorsForUser.Keys)
                {
                    if (ex.Message.ToLower().Contains(_errorForUser) && errorsForUser.TryGetValue(_errorForUser, out string _err))
                    {
                        item.PersianMessageForUi = _err;
                        return item;
                    }
                }
                // Example: an outer message "An error occurred" with an inner "Disk full" matches
                // nothing here, so the recursion returns a new item for the inner exception with
                // "disk full" mapped, and the outer item is discarded.
                if (ex.InnerException != null)
                {
                    item = Get(ex.InnerException);
                    return item;
                }
                // Both parts must appear because the registry message carries a key name between
                // them, and this check runs only for an exception without an inner exception.
                if (ex.Message.ToLower().Contains("access to the registry key") && ex.Message.ToLower().Contains("is denied"))
                {
                    item.PersianMessageForUi = "دسترسی به رجیستری برای برنامه وجود ندارد.";
                }
                return item;
            }
            catch (Exception e)
            {
                // A null ex ends up here through a NullReferenceException, which is logged and
                // rethrown unchanged.
                WebErrorLog.Instance.StartLog(e);
                throw;
            }
        }


        /// <summary>
        /// Does the same table lookup for plain text, without the inner-exception walk; a null
        /// exceptionMessage throws, is logged and is rethrown.
        /// </summary>
        public static ExceptionMessageParser Get(string exceptionMessage)
        {
            try
            {
                var item = new ExceptionMessageParser();
                foreach (var _errorForUser in errorsForUser.Keys)
                {
                    if (exceptionMessage.ToLower().Contains(_errorForUser) && errorsForUser.TryGetValue(_errorForUser, out string _err))
                    {
                        item.PersianMessageForUi = _err;
                        return item;
                    }
                }
                if (exceptionMessage.ToLower().Contains("access to the registry key") && exceptionMessage.ToLower().Contains("is denied"))
                {
                    item.PersianMessageForUi = "دسترسی به رجیستری برای برنامه وجود ندارد.";
                }
                return item;
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
                throw;
            }
        }
    }
}
