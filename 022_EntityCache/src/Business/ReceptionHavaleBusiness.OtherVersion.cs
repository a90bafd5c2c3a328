/*
 * Models a received bank transfer (havale) tied to one context, a detail account (TafsilGuid) and
 * an amount, and turns its identifiers into display, print and validation output. ContextGuid is
 * set by the constructor, and every lookup in the class uses it, whether through TafsilBusiness or
 * through the cache repository. Type depends on HavaleType, and MoeinGuid falls back to a default
 * account when unset. GetShortDescriptionAsync calls GetAndroidPrintTextAsync, which builds on
 * FullDescription. CheckValidationAsync loads the bank account and collects its errors into a
 * ReturnedSaveFuncInfo.
 */
using System;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting;
using Newtonsoft.Json;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.DefaultsCoding;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting.Khazane;
using PacketParser.Entities.MetaData;
using Serilog;

namespace EntityCache.Business
{
    public class ReceptionHavaleBusiness : BaseKhazaneDetail, IReceptionHavale
    {
        public override KhazaneType Type
        {
            get
            {
                // AccountBranchDorsal is the only value that maps to HavaleMoshtari.
                // BankHavaleSadere, BussinessAccount and any other value, including ones not
                // listed, fall through to HavaleBank.
                switch (HavaleType)
                {
                    case ENHavaleType.AccountBranchDorsal:
                        return KhazaneType.HavaleMoshtari;
                    case ENHavaleType.BankHavaleSadere:
                    case ENHavaleType.BussinessAccount:
                    default:
                        return KhazaneType.HavaleBank;
                }
            }
        }

        /// <summary>
        /// DateM is an alias with no storage of its own, so setting either DateM or Date changes
        /// both.
        /// </summary>
        public override DateTime DateM
        {
            get => Date;
            set => Date = value;
        }

        /// <summary>
        /// Computed from Date on every read and never stored, so it always matches the current
        /// Date.
        /// </summary>
        public string DateSh => Calendar.MiladiToShamsi(Date);
        public Guid TafsilGuid { get; set; }
        /// <summary>
        /// Guid.Empty here means "not chosen yet" and is resolved lazily by the MoeinGuid getter.
        /// </summary>
        private Guid moeinGuid = Guid.Empty;

        public Guid MoeinGuid
        {
            get
            {
                // The first read after an empty value replaces it with the default from
                // ParentDefaults and caches it. Assigning Guid.Empty later makes the next read
                // restore that default.
                if (moeinGuid == Guid.Empty)
                {
                    moeinGuid = ParentDefaults.MoeinCoding.CLSMoein4;
                }

                return moeinGuid;
            }
            set => moeinGuid = value;
        }

        public string Number { get; set; }

        [JsonIgnore]
        internal string NumberForDescription
        {
            get
            {
                try
                {
                    // The label starts with a space so the result can be appended directly to
                    // other text. An empty result adds nothing to the text it joins.
                    if (string.IsNullOrEmpty(Number))
                    {
                        return "";
                    }

                    return " شماره: " + Number;
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                }

                return "";
            }
        }

        public string TerminalId { get; set; }
        public string PAN { get; set; }
        public string STAN { get; set; }

        [JsonIgnore]
        internal string STANForDescription
        {
            get
            {
                try
                {
                    if (string.IsNullOrEmpty(STAN))
                    {
                        return "";
                    }

                    return " پیگیری: " + STAN;
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                }

                return "";
            }
        }

        public string RRN { get; set; }
        [JsonIgnore]
        internal string RRNForDescription
        {
            get
            {
                try
                {
                    // RRN is left out when Description already contains it, so it is not printed
                    // twice. If Description is null and RRN is not empty, Contains throws; the
                    // catch logs the exception and the property returns an empty string.
                    if (string.IsNullOrEmpty(RRN) || Description.Contains(RRN))
                    {
                        return "";
                    }

                    return " مرجع: " + RRN;
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                }

                return "";
            }
        }

        public string MerchantId { get; set; }
        public string MessageId { get; set; }
        public string Description { get; set; }

        [JsonIgnore]
        public string FullDescription
        {
            get
            {
                // Each non-empty field is appended with its label and a trailing " , ", so any
                // non-empty result ends with that separator. Example: Description "x" and Number
                // "12", with everything else empty, give "x , " followed by the Number label, "12"
                // and " , ". If all fields are empty, the result is "".
                var res = new StringBuilder();
                if (!String.IsNullOrEmpty(Description))
                {
                    res.Append(Description + " , ");
                }

                if (!String.IsNullOrEmpty(Number))
                {
                    res.Append(" ش.سند " + Number + " , ");
                }

                if (!String.IsNullOrEmpty(STAN))
                {
                    res.Append(" ش.پیگیری " + STAN + " , ");
                }

                if (!String.IsNullOrEmpty(RRN))
                {
                    res.Append(" ش.ارجاع " + RRN + " , ");
                }

                if (!String.IsNullOrEmpty(TerminalId))
                {
                    res.Append(" ش.پایانه " + TerminalId + " , ");
                }

                if (!String.IsNullOrEmpty(PAN))
                {
                    res.Append(" ش.پردازنده " + PAN + " , ");
                }

                return res.ToString();
            }
        }

        public decimal Qt { get; set; }

        private Guid? decimalGuid;

        public Guid? DecimalGuid
        {
            get => decimalGuid;
            set
            {
                // Both null and Guid.Empty are stored as null, so readers only need to test for
                // null.
                if ((value ?? Guid.Empty) == Guid.Empty)
                {
                    decimalGuid = null;
                }
                else
                {
                    decimalGuid = value;
                }
            }
        }

        [JsonIgnore]
        public string PriceString => Price.ToString("N0");

        public bool Status { get; set; } = true;
        public ReceptionHavaleMetaData MetaData { get; set; }
        /// <summary>
        /// All three dates are taken once, when the object is constructed. Date comes from
        /// DateManagment.DateM, while DateTasviye and Modified use the local clock.
        /// </summary>
        public DateTime Date { get; set; } = DateManagment.DateM;
        public DateTime DateTasviye { get; set; } = DateTime.Now;
        public decimal? BankRealAccount { get; set; }


        public override string DescriptionForUi
        {
            get
            {
                // BankInfo runs a synchronous lookup each time this is read, and ?. leaves the
                // name empty when no account is found. Hour and minute are not zero-padded, so
                // 9:05 shows as "9:5". Description is appended with no space before it.
                string res = $"واریز به بانک: {BankInfo?.Name} درتاریخ: {Date.Hour}:{Date.Minute} {Calendar.MiladiToShamsi(Date)} شماره : {Number}";
                if (!String.IsNullOrEmpty(Description))
                {
                    res += $"شرح سطر : {Description}";
                }

                // The wage text is added only when WagePrice is not zero; a negative fee is also
                // shown.
                if (WagePrice != 0)
                {
                    res += $" (مبلغ کارمزد: {WagePrice:N0})";
                }

                return res;
            }
        }


        [JsonIgnore]
        [System.Xml.Serialization.XmlIgnore]
        public TafsilBusiness BankInfo => TafsilBusiness.Get(ContextGuid, TafsilGuid);

        /// <summary>
        /// The context passed here keys every cache and account lookup this object makes.
        /// </summary>
        public ReceptionHavaleBusiness(String contextGuid)
        {
            ContextGuid = contextGuid;
        }

        /// <summary>
        /// Produces the bank name, followed by a comma and FullDescription; a missing account
        /// leaves the name empty. Exceptions are logged and then rethrown to the caller.
        /// </summary>
        public async Task<String> GetAndroidPrintTextAsync(EnSystem system, CancellationToken token, string tranName = "")
        {
            try
            {
                var tafsilInfo = await GetBankInfoAsync(system, token, tranName);

                return $"حواله {tafsilInfo?.Name},{FullDescription}";
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }

        public static Task<bool> IsPeygiriNumberTekrariAsync(string contextGuid, string number, Guid guid, Guid bankGuid,
            CancellationToken token = default, string tranName = "")
        {
            // Delegates entirely to the cache repository for the given context, passing the
            // number, guid and bankGuid through unchanged.
            return ClsCache.GetCache(contextGuid).CacheRepository.IReceptionHavale.IsPeygiriNumberTekrariAsync(number,
                guid, bankGuid, token, tranName);
        }

        public override PacketParser.Entities.FileManagement_Parts Part { get; }
        public Guid MasterGuid { get; set; }

        public async Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> CheckValidationAsync(EnSystem system,
            CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();

            try
            {
                var bankInfo = await GetBankInfoAsync(system, token, tranName);

                // An empty TafsilGuid always fails. A loaded account fails if its HType is not
                // Bank. If the guid is set but no account is found, this check passes.
                if (TafsilGuid == Guid.Empty || (bankInfo != null && bankInfo.HType != HesabType.Bank))
                {
                    res.AddError(system, "حساب وارد شده جهت بانک معتبر نمیباشد.");
                }

                // Both checks add errors independently, so one call can report a bad account and a
                // non-positive amount together.
                if (Price <= 0)
                {
                    res.AddError(system, "مبلغ وارد شده جهت حواله بانکی معتبر نمیباشد.");
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                // Failures are logged and stored in the result instead of thrown, so callers must
                // inspect res.
                res.AddReturnedValue(e);
            }

            return res;
        }

        public Guid? WageGuid { get; set; }
        public Guid? WageMoeinGuid { get; set; }
        public Guid? WageTafsilGuid { get; set; }
        /// <summary>
        /// WagePrice affects only the text built by DescriptionForUi here.
        /// </summary>
        public decimal WagePrice { get; set; }

        /// <summary>
        /// This is the synchronous form of the lookup below; both are keyed by ContextGuid and
        /// TafsilGuid.
        /// </summary>
        public TafsilBusiness GetBankInfo(CancellationToken token = default,
            string tranName = "")
        {
            return TafsilBusiness.Get(ContextGuid, TafsilGuid, token, tranName);
        }

        public Task<TafsilBusiness> GetBankInfoAsync(EnSystem system, CancellationToken token,
            string tranName = "")
        {
            // tranName is passed to GetAsync before token, unlike this method's own parameter
            // order.
            return TafsilBusiness.GetAsync(ContextGuid, system, TafsilGuid, tranName, token);
        }

        public ENHavaleType HavaleType { get; set; }

        public override async Task<string> GetShortDescriptionAsync(EnSystem system,
            CancellationToken token = default, string tranName = "")
        {
            try
            {
                // The short description is the same text as the Android print text, and errors
                // from it are logged and rethrown.
                return await GetAndroidPrintTextAsync(system, token, tranName);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }

        public DateTime Modified { get; set; } = DateTime.Now;
    }
}
