/*
 * Models a cash (Naghd) entry as a khazane detail linked to a cash-box account (TafsilGuid), with
 * amount, description, MoeinGuid and DecimalGuid. Validation, UI text and print text all read the
 * account through TafsilBusiness using ContextGuid, which the constructor sets. Validation gathers
 * errors into a ReturnedSaveFuncInfo, and print text logs and rethrows. DescriptionForUi is built
 * once from the account name and Description, then kept in _desc.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting;
using Newtonsoft.Json;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.DefaultsCoding;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using Serilog;

namespace EntityCache.Business
{
    public class ReceptionNaghdBusiness : BaseKhazaneDetail, IReceptionNaghd
    {
        /// <summary>
        /// Hides the base Price with new; only assignments through a ReceptionNaghdBusiness
        /// reference are routed through SetPrice with EnSystem.None.
        /// </summary>
        public new decimal Price { get => base.Price; set => SetPrice(EnSystem.None, value); }
        public string ShortDescription => Description;
        public override KhazaneType Type
        {
            get => KhazaneType.Naghd;
        }

        public string DateSh => Calendar.MiladiToCalture(DateM);

        private String _description;
        public String Description
        {
            get => _description;
            // Each assigned value is passed through Text.FixString before it is stored.
            set => _description = Text.FixString(value);
        }
        public Guid TafsilGuid { get; set; }
        private Guid moeinGuid = Guid.Empty;

        public async Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> CheckValidationAsync(EnSystem system,
            CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();

            try
            {
                var sandoghInfo = await GetSandoughInfoAsync(system, token, tranName);


                // An error is added when no account is set, the lookup returns null, or the
                // account's HType is not Sandogh.
                if (TafsilGuid == Guid.Empty || sandoghInfo == null ||
                    sandoghInfo.HType != HesabType.Sandogh)
                {
                    res.AddError(system, "حساب وارد شده جهت صندوق معتبر نمیباشد.");
                }

                // The positive-amount rule is waived only for ManageWorkFlow; both errors can be
                // reported in the same result.
                if (Price <= 0 && system != EnSystem.ManageWorkFlow)
                {
                    res.AddError(system, "مبلغ وارد شده جهت واریز به صندوق معتبر نمیباشد.");
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                res.AddReturnedValue(e);
            }

            return res;
        }

        public Guid MoeinGuid
        {
            get
            {
                // Guid.Empty means unset; the default CLSMoein7 is stored on first read, so later
                // reads keep returning it until it is reassigned.
                if (moeinGuid == Guid.Empty)
                {
                    moeinGuid = ParentDefaults.MoeinCoding.CLSMoein7;
                }

                return moeinGuid;
            }
            set => moeinGuid = value;
        }

        private Guid? decimalGuid;

        public Nullable<Guid> DecimalGuid
        {
            get => decimalGuid;
            set
            {
                // Both null and Guid.Empty end up as null; for example, assigning Guid.Empty and
                // then reading returns null.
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

        public TafsilBusiness GetSandoughInfo(CancellationToken token = default,
            string tranName = "")
        {
            return TafsilBusiness.Get(ContextGuid, TafsilGuid, token, tranName);
        }

        public Task<TafsilBusiness> GetSandoughInfoAsync(EnSystem system, CancellationToken token,
            string tranName = "")
        {
            return TafsilBusiness.GetAsync(ContextGuid, system, TafsilGuid, tranName, token);
        }

        [JsonIgnore]
        public string PriceString => Price.ToString("N0");

        /// <summary>
        /// Starts empty, which DescriptionForUi treats as "not built yet".
        /// </summary>
        private string _desc = "";

        public override string DescriptionForUi
        {
            get
            {
                // Once built and non-empty, this cached text is returned even if Description or
                // TafsilGuid change afterwards.
                if (!String.IsNullOrEmpty(_desc))
                {
                    return _desc;
                }

                if (String.IsNullOrEmpty(_desc))
                {
                    // The lookup runs only while the cache is empty; a missing account contributes
                    // "", and the text is then rebuilt on later reads unless Description adds
                    // something.
                    _desc = SandoghInfo?.Name ?? "";
                }

                if (!String.IsNullOrEmpty(Description))
                {
                    _desc = _desc + $" شرح سطر : {Description}";
                }

                return _desc;
            }
        }

        /// <summary>
        /// Runs TafsilBusiness.Get on every access and is excluded from JSON output.
        /// </summary>
        [JsonIgnore]
        public TafsilBusiness SandoghInfo => TafsilBusiness.Get(ContextGuid, TafsilGuid);

        public async Task<String> GetAndroidPrintTextAsync(EnSystem system, CancellationToken token, string tranName)
        {
            try
            {
                var sandoghInfo = await GetSandoughInfoAsync(system, token, tranName);
                // A null account leaves the name empty, giving "نقدی, ".
                return $"نقدی, {sandoghInfo?.Name}";
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }

        public ReceptionNaghdBusiness(String contextGuid)
        {
            ContextGuid = contextGuid;
        }

        /// <summary>
        /// Get-only and never assigned in this class or its constructor, so it reports the enum's
        /// default value.
        /// </summary>
        public override PacketParser.Entities.FileManagement_Parts Part { get; }
        public Guid MasterGuid { get; set; }

        public override Task<string> GetShortDescriptionAsync(EnSystem system,
            CancellationToken token = default, string tranName = "")
        {
            return GetAndroidPrintTextAsync(system, token, tranName);
        }

        /// <summary>
        /// Captured when the instance is created; it is not updated by any setter here.
        /// </summary>
        public DateTime Modified { get; set; } = DateTime.Now;
        public bool Status { get; set; } = true;
    }
}
