/*
 * Models one bank transfer entry as a khazane detail: it holds the bank account (TafsilGuid),
 * amount, transfer identifiers (Number, STAN, RRN, TerminalId, PAN) and an optional wage, and
 * turns them into UI, print and short-description text. Bank names and account types come from
 * Accounting.TafsilBusiness lookups keyed by ContextGuid and TafsilGuid, so the context passed to
 * the constructor must be set before any of that text or validation is requested. HavaleType
 * drives both the overridden khazane Type and the interface's Type. Validation gathers errors into
 * a ReturnedSaveFuncInfo rather than throwing, while the print and short-description paths log and
 * rethrow.
 */
using System;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.DefaultsCoding;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.MetaData;
using Serilog;

namespace EntityCache.Business
{
    /// <summary>
    /// The wage members further down (WageGuid, WageMoeinGuid, WageTafsilGuid, WagePrice) back the
    /// IHasWage interface.
    /// </summary>
    public class ReceptionHavaleBusiness : Accounting.BaseKhazaneDetail, IReceptionHavale, PacketParser.Entities.Interfaces.Accounting.Khazane.IHasWage
    {
        /// <summary>
        /// Hides the base Price with new, so only assignments made through a
        /// ReceptionHavaleBusiness reference pass through SetPrice with EnSystem.None; reads always
        /// return base.Price.
        /// </summary>
        public new decimal Price { get => base.Price; set => SetPrice(EnSystem.None, value); }
        public string ShortDescription => Description;
        /// <summary>
        /// Explicit interface implementation, so callers using IReceptionHavale read and write
        /// HavaleType, while callers using this class's Type get the KhazaneType mapping below.
        /// </summary>
        ENHavaleType IReceptionHavale.Type { get => HavaleType; set => HavaleType = value; }
        #region سفت کاری شده

        /// <summary>
        /// Guid.Empty here means "not chosen yet"; the MoeinGuid getter replaces it with a default
        /// on first read.
        /// </summary>
        private Guid moeinGuid ;
        private Guid? decimalGuid;

        #endregion

        #region Vaziat 


        /// <summary>
        /// Only HavaleEmzayeDaramadAmany maps to ReceiptEmzaDaramadAmyl; Pardakht, HavaleAdi and
        /// any other or future enum value fall through to Havale.
        /// </summary>
        public override KhazaneType Type
        {
            get
            {
                switch (HavaleType)
                {
                    case ENHavaleType.HavaleEmzayeDaramadAmany:
                        return KhazaneType.ReceiptEmzaDaramadAmyl;
                    case ENHavaleType.Pardakht:
                    case ENHavaleType.HavaleAdi:
                    default://پرداخت
                        return KhazaneType.Havale;
                }
            }
        }

        public override DateTime DateM
        {
            get => Date;
            set => Date = value;
        }


        /// <summary>
        /// Converted from Date on every read and not cached, so it follows later changes to Date.
        /// </summary>
        public string DateSh => Calendar.MiladiToShamsi(Date);

        public Guid TafsilGuid { get; set; }

        /// <summary>
        /// نام حواله سند
        /// </summary>
        public Guid MoeinGuid
        {
            get
            {
                // The default is stored on first read, so a later change to ParentDefaults does
                // not affect an instance that was already read; assigning Guid.Empty makes the
                // next read pick the default up again.
                if (moeinGuid == Guid.Empty) moeinGuid = ParentDefaults.MoeinCoding.CLSMoein4;
                return moeinGuid;
            }
            set => moeinGuid = value;
        }

        public string Number { get; set; }

        [Newtonsoft.Json.JsonIgnore]
        internal string NumberForDescription
        {
            get
            {
                try
                {
                    // Returns either an empty string or a labelled segment that starts with a
                    // space, so the result can be concatenated straight onto other text.
                    if (string.IsNullOrEmpty(Number)) return "";
                    return " شماره: " + Number;
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                }
                return "";
            }
        }

        /// <summary>
        /// شماره پایانه پوز
        /// </summary>
        public string TerminalId { get; set; }

        /// <summary>
        /// شماره کارت
        /// </summary>
        public string PAN { get; set; }

        /// <summary>
        /// شماره پیگیری
        /// </summary>
        public string STAN { get; set; }

        [Newtonsoft.Json.JsonIgnore]
        internal string STANForDescription
        {
            get
            {
                try
                {
                    if (string.IsNullOrEmpty(STAN)) return "";
                    return " پیگیری: " + STAN;
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                }
                return "";
            }
        }

        /// <summary>
        /// شماره مرجع
        /// </summary>
        public string RRN { get; set; }
        [Newtonsoft.Json.JsonIgnore]
        internal string RRNForDescription
        {
            get
            {
                try
                {
                    // Skips the reference number when Description already contains it, to avoid
                    // printing it twice; for example, Description "paid 778899" with RRN "778899"
                    // gives "".
                    if (string.IsNullOrEmpty(RRN) || (Description != null && Description.Contains(RRN))) return "";
                    return " مرجع: " + RRN;
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                }
                return "";
            }
        }

        /// <summary>
        /// شماره پذیرنده
        /// </summary>
        public string MerchantId { get; set; }

        public string MessageId { get; set; }

        public string Description { get; set; }

        [Newtonsoft.Json.JsonIgnore]
        public string FullDescription
        {
            get
            {
                // Appends each non-empty field in the order Description, Number, STAN, RRN,
                // TerminalId, PAN, each followed by " , ", so the result keeps a trailing
                // separator and is "" when every field is empty.
                StringBuilder strB = new StringBuilder();
                if (!string.IsNullOrEmpty(Description))
                    strB.Append(Description + " , ");

                if (!string.IsNullOrEmpty(Number))
                    strB.Append(" ش.سند " + Number + " , ");

                if (!string.IsNullOrEmpty(STAN))
                    strB.Append(" ش.پیگیری " + STAN + " , ");

                if (!string.IsNullOrEmpty(RRN))
                    strB.Append(" ش.ارجاع " + RRN + " , ");

                if (!string.IsNullOrEmpty(TerminalId))
                    strB.Append(" ش.پایانه " + TerminalId + " , ");

                if (!string.IsNullOrEmpty(PAN))
                    strB.Append(" ش.پردازنده " + PAN + " , ");

                return strB.ToString();
            }
        }

        public decimal Qt { get; set; }

        public Guid? DecimalGuid
        {
            get => decimalGuid;
            // Guid.Empty is stored as null, so null is the only "no value" state readers have to
            // check.
            set => decimalGuid = value == Guid.Empty ? null : value;
        }

        /// <summary>
        /// "N0" rounds to whole units and groups digits according to the current culture; for
        /// example, 1234567.6 becomes "1,234,568" under a culture that uses comma grouping.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public string PriceString => Price.ToString("N0");

        /// <summary>
        /// #بانک و جزئیات
        /// بانک مبدا و مقصد,ش پیگیری,کارت,پایانه
        /// </summary>
        public ReceptionHavaleMetaData MetaData { set; get; }

        public decimal? BankRealAccount { set; get; }

        public override string DescriptionForUi
        {
            get
            {
                // BankInfo runs a lookup on each access and yields an empty name when none is
                // found; Hour and Minute are not zero-padded, so 09:05 prints as 9:5.
                var des = $"واریز به بانک: {BankInfo?.Name} درتاریخ: {Date.Hour}:{Date.Minute} {Calendar.MiladiToShamsi(Date)} شماره : {Number}";
                if (!string.IsNullOrEmpty(Description)) des += "شرح سطر : " + Description;
                // The wage suffix is added only for a nonzero WagePrice, so entries without a wage
                // keep the shorter text.
                if (WagePrice != decimal.Zero)
                    des += $" (مبلغ کارمزد: {WagePrice:N0})";
                return des;                
            }

        }

        /// <summary>
        /// Not cached: each access calls TafsilBusiness.Get again, and the property is excluded
        /// from both JSON and XML serialization, so it is never saved with the entity.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        [System.Xml.Serialization.XmlIgnore]
        public Accounting.TafsilBusiness BankInfo => Accounting.TafsilBusiness.Get(ContextGuid, TafsilGuid);
        #endregion

        /// <summary>
        /// variz o bardasht
        /// </summary>
        public ENHavaleType HavaleType { get; set; }


        /// <summary>
        /// Set when the object is constructed, not when it is saved.
        /// </summary>
        public DateTime Modified { get; set; } = DateTime.Now;
        public bool Status { get; set; } = true;


        public override FileManagement_Parts Part => FileManagement_Parts.BankDocument;


        #region daryafti

        /// <summary>
        /// اگر
        /// حواله بانکی از حساب عملیاتی را باز بگیرند
        /// و یک واریز هم سر حساب کرده باشد
        /// نیاز به ارجاع داریم که این فیلد این وظیفه را بر عهده دارد
        /// </summary>
        public Guid MasterGuid { get; set; }


        /// <summary>
        /// کلید واریزی حقوق خزانه هر روز
        /// </summary>
        public Guid? WageGuid { get; set; }


        public Guid? WageMoeinGuid { get; set; }
        public Guid? WageTafsilGuid { get; set; }
        /// <summary>
        /// مبلغ کارمزد
        /// </summary>
        public decimal WagePrice { get; set; }


        /// <summary>
        /// Defaults to DateManagment.DateM at construction; DateM reads and writes this same value.
        /// </summary>
        public DateTime Date { get; set; } = DateManagment.DateM;


        public DateTime DateTasviye { get; set; } = DateTime.Now;
        #endregion

        /// <summary>
        /// ContextGuid selects the cache and lookups used by BankInfo, validation and the duplicate
        /// check, so it has to be the caller's working context.
        /// </summary>
        public ReceptionHavaleBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        public async Task<string> GetAndroidPrintTextAsync(EnSystem system, CancellationToken token,string tranName="")
        {
            try
            {
                // A missing bank yields an empty name rather than an error, followed by
                // FullDescription; for example, "حواله " + name + "," + FullDescription.
                var bank = await GetBankInfoAsync(system, token, tranName);
                return "حواله " + bank?.Name + "," + FullDescription;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }

        /// <summary>
        /// Delegates entirely to the context's cache repository; guid and bankGuid are passed along
        /// so the repository can judge the tracking number per bank and against the entry being
        /// edited.
        /// </summary>
        public static Task<bool> IsPeygiriNumberTekrariAsync(string contextGuid, string number, Guid guid, Guid bankGuid, CancellationToken token = default, string tranName = "") =>
             ClsCache.GetCache(contextGuid).CacheRepository.IReceptionHavale.IsPeygiriNumberTekrariAsync(number, guid, bankGuid, token, tranName);

        public override async Task<string> GetShortDescriptionAsync(EnSystem system, CancellationToken token = default,string tranName = "")
        {
            try
            {
                // The short description is the same text as the Android print text.
                return await GetAndroidPrintTextAsync(system, token, tranName);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }


        public async Task<ReturnedSaveFuncInfo> CheckValidationAsync(EnSystem system, CancellationToken token, string tranName)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                var bankInfo = await GetBankInfoAsync(system, token, tranName);
                // && binds tighter than ||, so an error is added when TafsilGuid is empty or when
                // the lookup found an account that is not HesabType.Bank; a non-empty TafsilGuid
                // whose lookup returns null adds no error here.
                if (TafsilGuid == Guid.Empty || bankInfo != null && bankInfo.HType != HesabType.Bank)
                    res.AddError(system, "حساب وارد شده جهت بانک معتبر نمیباشد.");
                // A zero or negative amount is rejected for every system except MoshtaryAndroid;
                // both errors can be reported together.
                if (Price <= 0 && system != EnSystem.MoshtaryAndroid)
                    res.AddError(system, "مبلغ وارد شده جهت حواله بانکی معتبر نمیباشد.");
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                // Lookup failures are stored in the result instead of being thrown, so callers
                // have to inspect res rather than catch.
                res.AddReturnedValue(e);
            }
            return res;

        }

        /// <summary>
        /// برای موجودی گرفتن
        /// </summary>
        /// <param name="token"></param>
        /// <param name="tranName"></param>
        /// <returns></returns>
        public Accounting.TafsilBusiness GetBankInfo(CancellationToken token = default, string tranName = "")
        {
            // Synchronous counterpart of GetBankInfoAsync; it uses the overload without EnSystem,
            // for callers that cannot await.
            return Accounting.TafsilBusiness.Get(ContextGuid, TafsilGuid, token, tranName);
        }

        public Task<Accounting.TafsilBusiness> GetBankInfoAsync(EnSystem system, CancellationToken token, string tranName = "")
        {
            return Accounting.TafsilBusiness.GetAsync(ContextGuid, system, TafsilGuid, tranName, token);
        }
    }
}
