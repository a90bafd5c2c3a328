/*
 * Models a payment made out of a bank account as a khazane detail row. It holds the Tafsil
 * account, a number, a price and optional wage fields, and builds display text from them. Bank
 * details are not stored: BankInfo and GetBankInfoAsync look them up through TafsilBusiness with
 * the ContextGuid that the constructor sets. CheckValidation, GetAndroidPrintTextAsync and
 * GetShortDescriptionAsync all depend on that lookup, and the short description is the Android
 * print text.
 */
using EntityCache.Business.Accounting;
using Newtonsoft.Json;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.DefaultsCoding;
using PacketParser.Entities;
using PacketParser.Entities.MetaData;
using Serilog;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Serialization;

namespace EntityCache.Business
{
    public class PardakhtBankBusiness : BaseKhazaneDetail, IPardakhtBank
    {
        private string _number;
        private Guid moeinGuid;
        private Guid? decimalGuid;

        public override KhazaneType Type => KhazaneType.PardakhtBank;

        public string DateSh => Calendar.MiladiToCalture(DateM);

        public override string DescriptionForUi
        {
            get
            {
                // Starts with the bank name (empty when the lookup gives null), Number, the hour
                // and minute of DateM without zero padding, and the converted date, so 9:05 shows
                // as "9:5".
                string s = $"بانک: {BankInfo?.Name ?? ""}  شماره: {Number} در تاریخ: {DateM.Hour}:{DateM.Minute} {DateSh}";
                if (!string.IsNullOrEmpty(RowDesc))
                    s += $"شرح سطر : {RowDesc}"; 
                // The wage part is added only for a non-zero WagePrice, with N0 formatting under
                // the current culture, e.g. 1500 becomes "1,500" in en-US.
                if (this.WagePrice != decimal.Zero)
                {
                    s = $"{s} (مبلغ کارمزد: {WagePrice:N0})";
                }
                return s;
            }
        }

        public string RowDesc { get; set; }
        /// <summary>
        /// FixString normalizes the value and null becomes an empty string, so after any assignment
        /// the getter never returns null.
        /// </summary>
        public string Number { get => _number; set => _number = value?.FixString() ?? ""; }
        public Guid TafsilGuid { get; set; }

        /// <summary>
        /// An empty Guid is replaced by CLSMoein4 on the first read and stored, so Guid.Empty can
        /// be assigned but is never read back.
        /// </summary>
        public Guid MoeinGuid { get => moeinGuid == Guid.Empty ? moeinGuid = PacketParser.DefaultsCoding.ParentDefaults.MoeinCoding.CLSMoein4 : moeinGuid; set => moeinGuid = value; }
        /// <summary>
        /// Guid.Empty is stored as null, so readers see either null or a non-empty Guid.
        /// </summary>
        public Guid? DecimalGuid { get => decimalGuid; set => decimalGuid = value == Guid.Empty ? null : value; }
        [JsonIgnore]
        [XmlIgnore]

        public TafsilBusiness BankInfo => TafsilBusiness.Get(contextGuid: ContextGuid, tafsilGuid: this.TafsilGuid);
        [JsonIgnore]
        public string PriceString => Price.ToString("N0");

        public PardakhtHavaleMetaData MetaData { get; set; }
        public decimal? BankRealAccount { get; set; }
        public Guid? WageGuid { get; set; }
        public Guid? WageMoeinGuid { get; set; }
        public Guid? WageTafsilGuid { get; set; }
        public decimal WagePrice { get; set; }

        public override FileManagement_Parts Part => FileManagement_Parts.PardakhtBank;

        public Guid MasterGuid { get; set; }
        /// <summary>
        /// تاریخ و زمان تغییرات این جلسه
        /// </summary>
        public DateTime Modified { get; set; } = DateTime.Now;

        /// <summary>
        /// این ویژگی نمایانگر در دسترس بودن یک موجودیت در سطح اپلیکیشن میباشد
        /// </summary>
        public bool Status { get; set; } = true;

        public PardakhtBankBusiness(string contextGuid) { ContextGuid = contextGuid; }

        /// <summary>
        /// Collects errors instead of throwing. The account error is added when the lookup returns
        /// null or an HType other than CLSBNK, and a separate error is added when Price is zero or
        /// negative. A lookup exception is logged and attached to the result rather than
        /// propagated.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> CheckValidation(EnSystem system, CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                var bankInfo = await GetBankInfoAsync(system, token, tranName);
                if (bankInfo == null || bankInfo.HType != HesabType.CLSBNK)
                    res.AddError(system, "حساب بانک وارد شده معتبر نمیباشد.");
                if (Price <= 0)
                    res.AddError(system, "مبلغ وارد شده جهت پرداخت از بانک معتبر نمیباشد.");
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }

        public async Task<string> GetAndroidPrintTextAsync(EnSystem system, CancellationToken token = default, string tranName = "")
        {
            try
            {
                var bankInfo = await GetBankInfoAsync(system, token, tranName);
                return $"حواله {bankInfo.Name}";
            }
            catch (Exception ex)
            {
                // Unlike CheckValidation, failures here are logged and rethrown to the caller.
                Log.Error(ex, "");
                throw;
            }
        }

        public override async Task<string> GetShortDescriptionAsync(EnSystem system, CancellationToken token = default, string tranName = "")
        {
            try
            {
                return await GetAndroidPrintTextAsync(system, token, tranName);
            }
            catch(Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        public Task<TafsilBusiness> GetBankInfoAsync(EnSystem system, CancellationToken token = default, string tranName = "") => TafsilBusiness.GetAsync(ContextGuid, system, TafsilGuid, tranName, token: token);
    }
}
