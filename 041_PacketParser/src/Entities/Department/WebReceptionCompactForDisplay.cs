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
    /// این موجودیت فقط مختص نمایش پرداختها است و برای نمایش در گرید فرم نمایش پرداختها دریافت شده تا در حساب شما موجودیت وب پیمنت اریجینال را تغییر ندهد
    /// این مدل خاصیت های اضافی دارد که جلوی فیلد های خامی که ارائه شده است را برای نمایش کمی تغییر داده است
    /// </summary>
    public class WebReceptionCompactForDisplay : WebReceptionCompact
    {
        public bool IsChecked { get; set; }
        /// <summary>
        /// The display strings are recomputed on every read from the underlying dates and flags.
        /// </summary>
        public string DeliveryDateSh => Calendar.MiladiToCalture(DeliveryDate);

        public string DateSabtSh => Calendar.MiladiToCalture(DateSabt);

        public string DateSh => Calendar.MiladiToCalture(Date);

        public string SourceFa => Utilities.GetDisplay(Source);

        //ارسال شده ، تحویل شده ، خطا
        public string DeliveryStatusFa => DeliveryStatus == null ? "ارسال شده" : DeliveryStatus.GetValueOrDefault() ? "تحویل شده" : "خطا در تحویل";

        public string DeliveryTime => !DeliveryDate.HasValue ? "نامعلوم" : DeliveryDate.Value.ToShortTimeString();

        /// <summary>
        /// TimeInsert is the time of DateSabt, and TimeM is the time of Date.
        /// </summary>
        public string TimeInsert => DateSabt.ToShortTimeString();

        public string TimeM => Date.ToShortTimeString();
        /// <summary>
        /// Fetched through the compact reception call, with the read status of the
        /// PaymentRequestModelcs.
        /// </summary>
        public static Task<ReturnedSaveFuncInfoWithValue<List<WebReceptionCompactForDisplay>>> GetAll(string depUserName, string depPassword, PaymentRequestModelcs model)
            => HesabDariClient.GetAllReceptionCompactAsync<WebReceptionCompactForDisplay>(depUserName, depPassword, ENSource.Department, model.readStatus, default);
        /// <summary>
        /// Runs synchronously and returns a completed task. A null list returns null instead of a
        /// task.
        /// </summary>
        public static Task<IEnumerable<WebReceptionCompactForDisplay>> SearchAsync(string Text, List<WebReceptionCompactForDisplay> LstData)
        {
            IEnumerable<WebReceptionCompactForDisplay> data = LstData;
            try
            {
                if (data == null)
                    return null;
                // The filter is deferred until enumeration. Date and Description ignore case,
                // CustomerFullName does not, and Sum must equal Text parsed as a decimal.
                data = data.Where(p => p.DateSabtSh.ToLower().Contains(Text.ToLower()) || (p.CustomerFullName ?? "").Contains(Text) || p.Sum == Text.ParseToDecimal() || (p.Description ?? "").ToLower().Contains(Text.ToLower()));
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
            return Task.FromResult(data);
        }
    }
}
