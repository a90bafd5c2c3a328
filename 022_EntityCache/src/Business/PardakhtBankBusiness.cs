/*
 * Models a payment out of a bank account as a khazane detail row and exposes it through several
 * entity interfaces. Price hides the base member so that writes through this type pass through
 * SetPrice. Description and ShortDescription both map onto RowDesc. Bank details come from
 * TafsilBusiness lookups scoped by the ContextGuid set in the constructor. Validation and the
 * print and short-description texts all go through GetBankInfoAsync.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting;
using IDisposable = System.IDisposable;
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
    public class PardakhtBankBusiness: BaseKhazaneDetail, IPardakhtBank, IParDarDet, IHasGuid, IHasModified, IHasStatus, IHasJustGuid, IHasWage
    {
        /// <summary>
        /// Reads return base.Price and writes call SetPrice with EnSystem.None. Code that holds the
        /// object as the base type reaches the base Price member instead, because new hides the
        /// member rather than overriding it.
        /// </summary>
        public new decimal Price { get => base.Price; set => SetPrice(EnSystem.None, value); }
        /// <summary>
        /// Setting Description writes RowDesc, so it also changes the row text in DescriptionForUi
        /// and the value of ShortDescription.
        /// </summary>
        public string Description { get => RowDesc; set => RowDesc = value; }
        public string ShortDescription => Description;
        private string _number;
        private Guid moeinGuid;
        private Guid? decimalGuid;
        public override KhazaneType Type { get => KhazaneType.Bank; }

        public string DateSh => Calendar.MiladiToCalture(DateM);

        public override string DescriptionForUi
        {
            get
            {
                // The bank name falls back to empty when the lookup gives null. Hour and minute
                // are printed without padding.
                var res = $"بانک: {BankInfo?.Name??""}  شماره: {Number} در تاریخ: {DateM.Hour}:{DateM.Minute} {DateSh}";
                if (!string.IsNullOrEmpty(RowDesc))
                {
                    res += "شرح سطر : " + RowDesc;
                }

                // The wage text appears only for a non-zero WagePrice, e.g. 2500 shows as "2,500"
                // under en-US.
                if (WagePrice != 0)
                {
                    res += $" (مبلغ کارمزد: {WagePrice:N0})";
                }
                return res;
            }

        }
        public string RowDesc { get; set; }
        public string Number
        {
            get => _number;
            // Null becomes an empty string and any other value is normalized by FixString.
            set => _number = value?.FixString()??"";
        }
        public Guid TafsilGuid { get; set; }

        public Guid MoeinGuid
        {
            get
            {
                // Lazy default: an empty stored value is replaced by CLSMoein4 on the first read
                // and kept.
                if (moeinGuid == Guid.Empty)
                {
                    moeinGuid = ParentDefaults.MoeinCoding.CLSMoein4;
                }
                return moeinGuid;
            }
            set => moeinGuid = value;
        }
        public Guid? DecimalGuid
        {
            get
            {
                return decimalGuid;
            }
            set
            {
                // Null and Guid.Empty both collapse to a stored null, so only a real Guid is ever
                // kept.
                var a = value ?? Guid.Empty;
                if (a == Guid.Empty)
                {
                    decimalGuid = null;
                    return;
                }
                decimalGuid = value;
            }
        }

        [JsonIgnore, System.Xml.Serialization.XmlIgnore]
        public TafsilBusiness BankInfo
        {
            // Runs a new synchronous lookup on every read and is excluded from JSON and XML
            // serialization.
            get { return TafsilBusiness.Get(ContextGuid, TafsilGuid); }
        }
        [JsonIgnore]
        public string PriceString
        {
            get
            {
                // Formats the shadowed Price, which reads base.Price, with group separators and no
                // decimals.
                return Price.ToString("N0");
            }
        }

        public PardakhtHavaleMetaData MetaData { get; set; }

        public decimal? BankRealAccount { get; set; }

        public Guid? WageGuid { get; set; }
        public Guid? WageMoeinGuid { get; set; }
        public Guid? WageTafsilGuid { get; set; }
        public decimal WagePrice { get; set; }
        public override FileManagement_Parts Part { get; }
        public Guid MasterGuid { get; set; }
        /// <summary>
        /// Set to local time when the object is constructed.
        /// </summary>
        public DateTime Modified { get; set; } = DateTime.Now;
        public bool Status { get; set; } = true;

        public PardakhtBankBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        public async Task<ReturnedSaveFuncInfo> CheckValidation(EnSystem system, CancellationToken token, string tranName)
        {

            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                // A null result and an account whose HType is not Bank both produce the same
                // account error. The price check is independent, so both errors can be reported
                // together.
                var info = await GetBankInfoAsync(system, token, tranName);
                if (info == null || info.HType != HesabType.Bank)
                {
                    res.AddError(system, "حساب بانک وارد شده معتبر نمیباشد.", "");
                }
                if (Price <= 0)
                {
                    res.AddError(system, "مبلغ وارد شده جهت پرداخت از بانک معتبر نمیباشد.", "");
                }
            }
            catch (Exception e)
            {
                // A lookup exception is logged and returned inside the result instead of being
                // thrown.
                Log.Error(e, "");
                res.AddReturnedValue(e, "");
            }
            return res;
        }

        public async Task<string> GetAndroidPrintTextAsync(EnSystem system, CancellationToken token = new CancellationToken(), string tranName = "")
        {
            try
            {
                var bank = await GetBankInfoAsync(system, token, tranName);

                // The returned text is a fixed prefix followed by the bank's Name.
                return "حواله " + bank.Name;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }

        public override async Task<string> GetShortDescriptionAsync(EnSystem system, CancellationToken token = new CancellationToken(), string tranName = "")
        {
            try
            {

                // Reuses the Android print text, so both descriptions stay identical.
                return await GetAndroidPrintTextAsync(system, token, tranName);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }

        }


        public Task<TafsilBusiness> GetBankInfoAsync(EnSystem system, CancellationToken token = new CancellationToken(), string tranName = "")
        {
            // The token is passed through to the lookup, so cancelling it cancels the lookup for
            // validation and for both text methods.
            return TafsilBusiness.GetAsync(ContextGuid, system, TafsilGuid, tranName, token);
        }
    }
}
