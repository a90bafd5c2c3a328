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
    /// این موجودیت فقط مختص نمایش سفارشات است و برای نمایش در گرید فرم نمایش سفارشات دریافت شده تا در حساب شما موجودیت وب آردر اریجینال را تغییر ندهد
    /// این مدل خاصیت های اضافی دارد که جلوی فیلد های خامی که ارائه شده است را برای نمایش کمی تغییر داده است
    /// </summary>
    public class WebOrderCompactForDispLay:WebOrderCompact
    {
        public string FactorTypeFa => Utilities.GetDisplay(FactorType);

        /// <summary>
        /// The *Sh properties are recomputed from the Miladi dates on every read, so they always
        /// match the current values.
        /// </summary>
        public string DeliveryDateSh => Calendar.MiladiToCalture(DeliveryDate);

        public string DateInsertSh => Calendar.MiladiToCalture(DateInsert);

        public string DateMSh => Calendar.MiladiToCalture(DateM);

        public string SourceFa => Utilities.GetDisplay(Source);

        public string TypeFactor => Utilities.GetDisplay(FactorType);

        //ارسال شده ، تحویل شده ، خطا
        public string DeliveryStatusFa => DeliveryStatus == null ? "ارسال شده" : DeliveryStatus.GetValueOrDefault() ? "تحویل شده" : "خطا در تحویل";

        /// <summary>
        /// A null DeliveryDate shows "unknown" instead of a time.
        /// </summary>
        public string DeliveryTime => DeliveryDate == null ? "نامعلوم" : DeliveryDate.Value.ToShortTimeString();

        public string TimeInsert => DateInsert.ToShortTimeString();

        public string TimeM => DateM.ToShortTimeString();

        public bool IsChecked { get; set; }
        public static Task<ReturnedSaveFuncInfoWithValue<List<WebOrderCompactForDispLay>>> GetAllAsync(string depUserName, string depPassword, OrderRequestModelcs model)
            => HesabDariClient.GetAllOrderCompactAsync<WebOrderCompactForDispLay>(depUserName, depPassword, ENSource.Department, model.readStatus, default);
        /// <summary>
        /// Returns null, not an empty sequence, when the list is null.
        /// </summary>
        public static IEnumerable<WebOrderCompactForDispLay> Search(string Text, List<WebOrderCompactForDispLay> LstData)
        {
            IEnumerable<WebOrderCompactForDispLay> data = LstData;
            try
            {
                if (data == null)
                    return null;
                // Where is deferred, so the predicate runs only when the caller enumerates the
                // result, and again on each enumeration. Date, Description and WpRefrencedId match
                // case-insensitively. TafsilName matching is case-sensitive. The amounts must
                // equal Text parsed as a decimal.
                data = data.Where(p => p.DateInsertSh.ToLower().Contains(Text.ToLower()) || p.TafsilName?.Contains(Text) == true || p.TotalSum == Text.ParseToDecimal() || p.Description?.ToLower().Contains(Text.ToLower()) == true || p.SumKala == Text.ParseToDecimal() || p.WpRefrencedId?.ToLower().Contains(Text.ToLower()) == true);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
            return data;
        }
    }
}
