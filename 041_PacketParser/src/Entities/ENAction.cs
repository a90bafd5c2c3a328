using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities
{
    /// <summary>
    /// Action taken by a user, written to action logs and used as the action of a voucher-status
    /// rule. None is the zero value and means no action.
    /// </summary>
    public enum ENAction : short
    {
        [PersianName("نامشخص")]
        None = 0,

        [PersianName("صدور")]
        Add = 1,

        [PersianName("ویرایش")]
        Edit = 2,

        [PersianName("حذف")]
        Delete = 3,

        [PersianName("مشاهده")]
        Report = 4,

        [PersianName("ورود کاربر")]
        Login = 5,

        [PersianName("خروج کاربر")]
        Logout = 6,

        [PersianName("نمایش")]
        Show = 7,

        [PersianName("پیش نمایش")]
        Preview = 8,

        [PersianName("چاپ")]
        Print = 9,

        [PersianName("ذخیره")]
        Save = 10,

        [PersianName("درج")]
        Insert = 11,

        [PersianName("بروزرسانی")]
        Update = 12,

        [PersianName("جستجو")]
        Search = 13,

        [PersianName("انصراف")]
        Cancel = 14,

        [PersianName("فروش")]
        Sell = 20,

        [PersianName("خرید")]
        Buy = 21,

        [PersianName("برگشت از فروش")]
        BackSell = 22,

        [PersianName("برگشت از خرید")]
        BackBuy = 23,

        [PersianName("پیش فاکتور فروش")]
        PishSell = 24,

        [PersianName("پیش فاکتور خرید")]
        PishBuy = 25,

        [PersianName("ضایعات")]
        Zayeat = 26,

        [PersianName("امانی ورود")]
        AmaniVorod = 27,

        [PersianName("امانی خروج")]
        AmaniKhoroj = 28,

        [PersianName("انبارگردانی")]
        AnbarGardani = 29,

        [PersianName("دریافت")]
        Reception = 30,

        [PersianName("پرداخت")]
        Payment = 31,

        [PersianName("صدور سند")]
        AddSanad = 32,

        [PersianName("ارسال سند به حسابداری")]
        SendSanadToAccounting = 33,

        [PersianName("ارسال رسید به حسابداری")]
        SendResidToAccounting = 34,

        [PersianName("ارسال چک به حسابداری")]
        SendChequeToAccounting = 35,

        [PersianName("تغییر وضعیت")]
        UpdateStatus = 36,

        [PersianName("تغییر اطلاعات")]
        UpdateInfo = 37,

        [PersianName("تیکت")]
        Ticket = 38,

        /// <summary>
        /// Another name used by callers for no action.
        /// </summary>
        [PersianName("نامشخص")]
        Undefined = None,
        // Members EntityCache callers name.
        Edition = 39,
        NotDetermined = 40,
        // Members the key handler (KeyManagment.Action) names.
        [PersianName("تایید")]
        Confirm = 41,
        [PersianName("انتخاب پیش فرض")]
        DefaultSelect = 42,
        [PersianName("رها کردن")]
        Release = 43,
        // Members the instalment windows' key handlers (033 FRMAghsateM, FRMAghsateSH) name.
        [PersianName("تایید و ثبت")]
        Ok = 44,
        [PersianName("به عهده کنترل")]
        OtherForControl = 45,
        [PersianName("خروج")]
        Exit = 46,
        // The document status report's listing (033 frmChangeSanadStatusReport).
        [PersianName("لیست")]
        List = 47,

    }
}
