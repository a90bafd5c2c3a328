using Newtonsoft.Json;
using PacketParser.BusinessLayer;
using PacketParser.DepartmentApiModel;
using PacketParser.DepartmentApiModel.RequestModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace PacketParser.Entities.Department
{
    /// <summary>
    /// این موجودیت فقط مختص نمایش دریافتها است و برای نمایش در گرید فرم نمایش دریافتها دریافت شده تا در حساب شما موجودیت وب پیمنت اریجینال را تغییر ندهد
    /// این مدل خاصیت های اضافی دارد که جلوی فیلد های خامی که ارائه شده است را برای نمایش کمی تغییر داده است
    /// </summary>
    public class WebPaymentCompactForDisplay : WebPaymentCompact
    {
        public bool IsChecked { get; set; }
        /// <summary>
        /// The shamsi and time strings are derived on every read from the underlying dates.
        /// </summary>
        public string DeliveryDateSh => Calendar.MiladiToCalture(DeliveryDate);

        public string DateSabtSh => Calendar.MiladiToCalture(DateSabt);

        public string DateSh => Calendar.MiladiToCalture(Date);

        public string SourceFa => Utilities.GetDisplay(Source);

        /// <summary>
        /// A missing DeliveryDate shows "unknown" rather than a time.
        /// </summary>
        public string DeliveryTime => !DeliveryDate.HasValue ? "نامعلوم" : DeliveryDate.Value.ToShortTimeString();

        public string TimeInsert => Date.ToShortTimeString();

        public string TimeM => DateSabt.ToShortTimeString();
        public static Task<ReturnedSaveFuncInfoWithValue<List<WebPaymentCompactForDisplay>>> GetAll(string depUserName, string depPassword, PaymentRequestModelcs model)
            => HesabDariClient.GetAllPaymentCompactAsync<WebPaymentCompactForDisplay>(depUserName, depPassword, ENSource.Department, model.readStatus, default);
        /// <summary>
        /// The work is synchronous and the result is wrapped in a completed task. When the list is
        /// null the method returns null itself, not a task holding null.
        /// </summary>
        public static Task<IEnumerable<WebPaymentCompactForDisplay>> SearchAsync(string Text, List<WebPaymentCompactForDisplay> LstData)
        {
            IEnumerable<WebPaymentCompactForDisplay> data = LstData;
            try
            {
                if (data == null)
                    return null;
                // Deferred filter: it runs when the result is enumerated. Date and Description
                // match case-insensitively, CustomerFullName case-sensitively, and Sum must equal
                // Text parsed as a decimal.
                data = data.Where(p => p.DateSabtSh.ToLower().Contains(Text.ToLower()) || (p.CustomerFullName?.Contains(Text) ?? false) || p.Sum == Text.ParseToDecimal() || (p.Description?.ToLower().Contains(Text.ToLower()) ?? false));
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
            return Task.FromResult(data);
        }
    }
}
