using PacketParser.Entities;
using System.ComponentModel;

namespace PacketParser.Settings.Accounting
{
    /// <summary>
    /// تنظیمات فاکتورها نرم افزار ابتدایی مفید
    /// </summary>
    public class FactorSettings
    {
        [DefaultValue(true)]
        public bool WarningFactors { get; set; } = true;
        public bool ShowBuyHazine { get; set; }
        public bool DefSell_Resturan { get; set; }
        [DefaultValue(true)]
        public bool Sell_Resturan_ReceptionNaghdForm { get; set; } = true;
        public bool Sell_Resturan_ShowMaliatCol { get; set; }
        public bool Show_BazaryabForm { get; set; }
        public bool Enable_BazaryabZarib { get; set; }
        public bool NewFactorAfterSave { get; set; }
        public bool PRDJozee { get; set; }
        [DefaultValue(true)]
        public bool ShowTasviyeForm { get; set; } = true;
        public bool ViewBankNumber { get; set; }
        public bool NewSerial { get; set; }
        /// <summary>
        /// Divisor that turns a parcel's volume into its volumetric weight; 0 turns the calculation off.
        /// </summary>
        public decimal VolumetricWeight { get; set; }
        /// <summary>
        /// Starts as Warning without a DefaultValue attribute, so it is always serialized, unlike
        /// the _Med variant.
        /// </summary>
        public ReturnedState Sell_LowerThanBahayeTamamShodeh { get; set; } = ReturnedState.Warning;
        [DefaultValue(ReturnedState.Warning)]
        public ReturnedState Sell_LowerThanBahayeTamamShodeh_Med { get; set; } = ReturnedState.Warning;
        public ReturnedState PrdTekrari { get; set; } = ReturnedState.Warning;
        /// <summary>What saving a sale or a sale return without a description gives (the order settings page sets them).</summary>
        public ReturnedState Sell_WithoutDesc { get; set; }
        public ReturnedState BackSell_WithoutDesc { get; set; }
        /// <summary>Sale invoices: ask for the introduction method, and show the other-information window, on a new sale.</summary>
        public bool OrderSellIntroductionMethod { get; set; }
        public bool OrderSellShowOtherInformations { get; set; }
        /// <summary>The extra-service product added to invoices, and whether its price is fixed or follows the invoice.</summary>
        public System.Guid ExcessServiceProductGuid { get; set; }
        public bool ExcessServiceStaticPrice { get; set; }
        public bool ExcessServiceDynamicPrice { get; set; }
        /// <summary>Show the shortcut keys on the invoice window.</summary>
        public bool ShowOrderShortCutKey { get; set; }
        /// <summary>Whether the tax of a purchase goes into the cost of its goods.</summary>
        public bool IsTaxImpactOnCost { get; set; }
        [DefaultValue(true)]
        public bool ShowIconsFactor { get; set; } = true;
        [DefaultValue(false)]
        public bool PasteSearch { get; set; }
        public bool FactorFotroshgahiSearchCust { get; set; }
        [DefaultValue(true)]
        public bool FactorFotroshgahiShowKala { get; set; } = true;
        [DefaultValue(false)]
        public bool FactorFotroshgahiShowIsChecked { get; set; }
        public decimal KasreRial { get; set; }
        public decimal AddHazine { get; set; }
        /// <summary>
        /// Starts at 10 and TasviyeYadavari at 3. Both carry matching attributes, so they are
        /// omitted while unchanged.
        /// </summary>
        [DefaultValue(10)]
        public int TasviyeDay { get; set; } = 10;
        [DefaultValue(3)]
        public int TasviyeYadavari { get; set; } = 3;
        public bool KasrRialAuto { get; set; }
        public bool AddHazineAuto { get; set; }
        public bool Tasviye { get; set; }
        public bool Res_Enable { get; set; }
        [DefaultValue(true)]
        public bool Res_Tajmi { get; set; } = true;
        /// <summary>
        /// Starts at 1.
        /// </summary>
        [DefaultValue(1)]
        public int SellType { get; set; } = 1;
        [DefaultValue("پیک")]
        public string Res_String1Title { get; set; } = "پیک";
        [DefaultValue("سالن")]
        public string Res_String2Title { get; set; } = "سالن";
        [DefaultValue("بیرون")]
        public string Res_String3Title { get; set; } = "بیرون";
        public bool BackSell2Sell { get; set; }
        [DefaultValue(400)]
        public int PRDWidth { get; set; } = 400;
        public bool LotteryEnable { get; set; }

        /// <summary>
        /// Attribute arguments cannot be decimal constants, so the default is given as a type plus
        /// a string. LotteryPrice and LotteryReward both start at -1.
        /// </summary>
        [DefaultValue(typeof(decimal), "-1")]
        public decimal LotteryPrice { get; set; } = -1;

        [DefaultValue(typeof(decimal), "-1")]
        public decimal LotteryReward { get; set; } = -1;
        public bool LotteryRound { get; set; }
        public bool SayerVisible { get; set; }

        public bool BazaryabVisible { get; set; }

        public bool DiscountVisible { get; set; }

        public bool Bazaryab2Visible { get; set; }

        public bool MaliatVisible { get; set; }
        /// <summary>
        /// A double that starts at 1.
        /// </summary>
        [DefaultValue(1)]
        public double Percent { get; set; } = 1;

        [DefaultValue(false)]
        public bool ForceCreditLimit { get; set; }

        [DefaultValue(true)]
        public bool PicMojodi { get; set; } = true;

        [DefaultValue(true)]
        public bool Service { get; set; } = true;

        [DefaultValue(true)]
        public bool Product { get; set; } = true;

        public bool InsertPRDQT { get; set; }

        public bool ViewPRDForm { get; set; }

        /// <summary>
        /// 1-ریالی 2-کیسه ای
        /// </summary>
        [DefaultValue(1)]
        public int ReceptionDef { get; set; } = 1;

        /// <summary>
        /// Created eagerly, so it is never null unless a caller or deserializer sets null.
        /// </summary>
        public FilterFactorForReport FilterFactor { get; set; } = new FilterFactorForReport();

        /// <summary>
        /// ثبت فاکتور فروش تسویه نشده (مانده دار): خطا، هشدار یا بی پیام
        /// </summary>
        public ReturnedState Outstanding_Order { get; set; } = ReturnedState.Warning;

        /// <summary>
        /// ساعت های روز که شماره فیش (شماره روزانه فاکتور) از نو آغاز می شود؛ خالی یعنی هر روز از نو
        /// </summary>
        public System.Collections.Generic.List<System.TimeSpan> FishNoResetTimeList { get; set; } = new System.Collections.Generic.List<System.TimeSpan>();

        /// <summary>
        /// شماره فیش نخست پس از هر بار از نو آغاز شدن
        /// </summary>
        [DefaultValue(1)]
        public int FishNoStartIndex { get; set; } = 1;

        /// <summary>
        /// کلید تنظیم محلی که زمان آخرین از نو آغاز شدن شماره فیش در آن نگه داشته می شود
        /// </summary>
        public const string FishNumberLastResetTimeKey = "FishNumberLastResetTime";
        // Read and written by the accounting settings window (FrmSettings).
        public bool InvoiceOrderIntroductionMethod { get; set; }
    }

    /// <summary>
    /// تنظیمات فیلتر تنظیمات نرم افزار ابتدایی مفید
    /// </summary>
    public class FilterFactorForReport
    {
        [DefaultValue(true)]
        public bool DisplayDate { get; set; } = true;

        [DefaultValue(false)]
        public bool DisplayDescription { get; set; }

        [DefaultValue(false)]
        public bool DisplayHesab { get; set; }

        [DefaultValue(false)]
        public bool DisplayNumber { get; set; }

        [DefaultValue(false)]
        public bool DisplayPrice { get; set; }

        [DefaultValue(false)]
        public bool DisplayUser { get; set; }

        [DefaultValue(false)]
        public bool VisitorID { get; set; }

        [DefaultValue(false)]
        public bool VisitorPrice { get; set; }

        [DefaultValue(false)]
        public bool Maliat { get; set; }

        [DefaultValue(false)]
        public bool Discount { get; set; }

        [DefaultValue(false)]
        public bool Fair { get; set; }

        [DefaultValue(false)]
        public bool SelectedHesab { get; set; }

        [DefaultValue(false)]
        public bool Masir { get; set; }

        [DefaultValue(false)]
        public bool CustGroup { get; set; }

        [DefaultValue(false)]
        public bool Source { get; set; }

        /// <summary>
        /// تاریخ ثبت مشتری
        /// </summary>
        [DefaultValue(true)]
        public bool CMSDate { get; set; } = true;

        /// <summary>
        /// کد حساب مشتری
        /// </summary>
        [DefaultValue(true)]
        public bool CMSCode { get; set; } = true;
    }
}
