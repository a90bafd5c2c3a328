/*
 * Represents one cash-payment detail row that is tied to a fund account, which is looked up by
 * TafsilGuid in the context cache. Price writes go through the base SetPrice. The UI description
 * and the default ledger Guid are computed lazily and kept in fields. CheckValidation gathers
 * errors into a ReturnedSaveFuncInfo rather than throwing. The async text methods fetch the fund
 * record and prefix its name with a fixed label.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting;
using EntityCache.Core;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using Newtonsoft.Json;
using Serilog;

namespace EntityCache.Business
{
    public class PardakhtNaghdBusiness : BaseKhazaneDetail, IPardakhtNaghd, IParDarDet
    {
        /// <summary>
        /// The setter always calls SetPrice with EnSystem.None, so any base-side handling of the
        /// price runs for this assignment too.
        /// </summary>
        public new decimal Price { get => base.Price; set => SetPrice(EnSystem.None, value); }
        public string Description { get => RowDesc; set => RowDesc = value; }
        public string ShortDescription => Description;
        private string _desc = "";

        public override KhazaneType Type => KhazaneType.Naghd;


        /// <summary>
        /// The text is built once and then cached in _desc, so a later change to RowDesc or
        /// TafsilGuid does not change it. If the fund has no name and RowDesc is empty, _desc stays
        /// "" and is rebuilt on every read.
        /// </summary>
        public override string DescriptionForUi
        {
            get
            {
                if (!string.IsNullOrEmpty(_desc))
                    return _desc;
                if (string.IsNullOrEmpty(_desc))
                    _desc = SandoghInfo?.Name ?? "";
                if (!string.IsNullOrEmpty(RowDesc))
                    _desc += " شرح سطر : " + RowDesc;
                return _desc;
            }
        }

        public string RowDesc { get; set; }

        public Guid TafsilGuid { get; set; }

        private Guid moeinGuid;
        /// <summary>
        /// An unset (Guid.Empty) value is replaced by the default CLSMoein7 coding on first read.
        /// Assigning Guid.Empty makes the next read fall back to that default again.
        /// </summary>
        public Guid MoeinGuid
        {
            get
            {
                if (moeinGuid == Guid.Empty)
                {
                    moeinGuid = PacketParser.DefaultsCoding.ParentDefaults.MoeinCoding.CLSMoein7;
                }
                return moeinGuid;
            }
            set
            {
                moeinGuid = value;
            }
        }

        [JsonIgnore]
        public TafsilBusiness SandoghInfo => TafsilBusiness.Get(ContextGuid, TafsilGuid);

        [JsonIgnore]
        public string PriceString => Price.ToString("N0");

        public override FileManagement_Parts Part { get; }
        public Guid MasterGuid { get; set; }
        public DateTime Modified { get; set; } = DateTime.Now;
        public bool Status { get; set; } = true;

        public PardakhtNaghdBusiness(string contextGuid) : base()
        {
            ContextGuid = contextGuid;
        }

        /// <summary>
        /// Each failed rule adds its own error, so both messages can come back together. The fund
        /// rule needs SandoghInfo to resolve and have HType Sandogh; a missing record fails it. A
        /// price of zero or less fails the amount rule. Exceptions are logged and stored in the
        /// result.
        /// </summary>
        public ReturnedSaveFuncInfo CheckValidation(EnSystem system)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (GetSandoghInfoAsync(system) == null || SandoghInfo?.HType != HesabType.Sandogh)
                {
                    ret.AddError(system, "حساب صندوق وارد شده معتبر نمیباشد.");
                }

                if (Price <= 0)
                {
                    ret.AddError(system, "مبلغ وارد شده جهت پرداخت نقدی معتبر نمیباشد.");
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }

            return ret;

        }


        public async Task<TafsilBusiness?> GetSandoghInfoAsync(EnSystem system, CancellationToken token = default, string tranName = "")
        {
            return await TafsilBusiness.GetAsync(ContextGuid, system, TafsilGuid, tranName, token);
        }

        public async Task<string> GetAndroidPrintTextAsync(EnSystem system, CancellationToken token = default, string tranName = "")
        {
            try
            {
                var sandogh = await GetSandoghInfoAsync(system, token, tranName);
                // When no fund record is found, the concatenation with null yields only the prefix
                // and the trailing space.
                return "نقد " + sandogh?.Name;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
        /// <summary>
        /// This returns the same text as the Android print line, so both share one format.
        /// </summary>
        public override async Task<string> GetShortDescriptionAsync(EnSystem system, CancellationToken token = default, string tranName = "")
        {
            try
            {
                return await GetAndroidPrintTextAsync(system, token, tranName);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }
    }
}
