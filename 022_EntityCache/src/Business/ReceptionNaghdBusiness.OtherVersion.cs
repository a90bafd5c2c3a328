/*
 * Models a cash (Naghd) entry as a khazane detail tied to a cash-box account (TafsilGuid): it
 * validates the account and amount, and builds UI, print and short-description text from the
 * account name. Account data comes from Accounting.TafsilBusiness lookups keyed by ContextGuid and
 * TafsilGuid, set through the constructor's context. The UI text is built once and then held in
 * _desc. MoeinGuid falls back to a configured default the first time it is read while empty.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.DefaultsCoding;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Inheritance;
using Serilog;

namespace EntityCache.Business
{
    public class ReceptionNaghdBusiness : Accounting.BaseKhazaneDetail, IReceptionNaghd
    {
        #region Vaziat 
        #region سفت کاری
        private string _description;


        private Guid moeinGuid;
        private Guid? decimalGuid;
        
        #endregion

        /// <summary>
        /// فقط برای سیستم حسابداری تهیه شود
        /// </summary>
        /// <param name="token"></param>
        /// <param name="tranName"></param>
        /// <returns></returns>
        public Accounting.TafsilBusiness GetSandoughInfo(CancellationToken token = default, string tranName = "")
        {
            // Synchronous lookup of the cash-box account; the async variant below also takes an
            // EnSystem.
            return Accounting.TafsilBusiness.Get(ContextGuid, TafsilGuid, token, tranName);
        }


        /// <summary>
        /// فقط برای سیستم حسابداری تهیه شود
        /// </summary>
        /// <param name="system"></param>
        /// <param name="token"></param>
        /// <param name="tranName"></param>
        /// <returns></returns>
        public Task<Accounting.TafsilBusiness> GetSandoughInfoAsync(EnSystem system, CancellationToken token,string tranName="")
        {
         return Accounting.TafsilBusiness.GetAsync(ContextGuid, system, TafsilGuid,tranName,token);
        }


        /// <summary>
        /// Fixed to Naghd regardless of any field.
        /// </summary>
        public override KhazaneType Type => KhazaneType.Naghd;

        /// <summary>
        /// Formats DateM through Calendar.MiladiToCalture on every read.
        /// </summary>
        public string DateSh => Calendar.MiladiToCalture(DateM);

        public string Description
        {
            get => _description;
            // Each assigned value goes through the FixString extension before it is stored.
            set => _description = value.FixString();
        }

        /// <summary>
        /// آی دی حساب صندوق
        /// </summary>
        public Guid TafsilGuid { get; set; }

        /// <summary>
        /// نام حساب صندوق
        /// </summary>
        public Guid MoeinGuid
        {
            get
            {
                // Stores ParentDefaults.MoeinCoding.CLSMoein7 on the first read while empty;
                // assigning Guid.Empty later brings the default back on the next read.
                if (moeinGuid == Guid.Empty) moeinGuid = ParentDefaults.MoeinCoding.CLSMoein7;
                return moeinGuid;
            }
            set => moeinGuid = value;
        }

        public Guid? DecimalGuid
        {
            get => decimalGuid;
            // Guid.Empty is stored as null, so readers only need to test for null.
            set => decimalGuid = value == Guid.Empty ? null : value;
        }

        [Newtonsoft.Json.JsonIgnore]
        public string PriceString => Price.ToString("N0");
        #endregion
        public override string DescriptionForUi
        {
            get
            {
                // Once _desc is non-empty it is returned as is, so changes to Description or
                // TafsilGuid made after the first successful read are not reflected; while the
                // account name and Description are both empty, the text is rebuilt on each read.
                if (!string.IsNullOrEmpty(_desc)) return _desc;
                if (string.IsNullOrEmpty(_desc)) _desc = (SandoghInfo?.Name ?? "");
                if (!string.IsNullOrEmpty(Description)) _desc += " شرح سطر : " + Description;
                return _desc;
            }
        }

        [Newtonsoft.Json.JsonIgnore]
        public Accounting.TafsilBusiness SandoghInfo => Accounting.TafsilBusiness.Get(ContextGuid, TafsilGuid);

        /// <summary>
        /// Get-only and not assigned in this class, so it holds the enum's default value.
        /// </summary>
        public override FileManagement_Parts Part { get; } 
        private string _desc="";
        public Guid MasterGuid { get; set; }


        public DateTime Modified { get; set; } = DateTime.Now;
        public bool Status { get; set; } = true;

        public ReceptionNaghdBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        public async Task<ReturnedSaveFuncInfo> CheckValidationAsync(EnSystem system, CancellationToken token, string tranName)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                var taf= await GetSandoughInfoAsync(system, token, tranName);
                // Unlike the HasValue-style checks elsewhere, a lookup that returns null is
                // rejected here, as well as an account whose HType is not Sandogh.
                if (TafsilGuid == Guid.Empty || (taf == null || taf.HType != HesabType.Sandogh))
                    res.AddError(system, "حساب وارد شده جهت صندوق معتبر نمیباشد.");
                // The amount check is skipped only for MoshtaryAndroid; exceptions below are
                // recorded in res rather than thrown.
                if (Price <= 0 && system != EnSystem.MoshtaryAndroid)
                    res.AddError(system, "مبلغ وارد شده جهت واریز به صندوق معتبر نمیباشد.");
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                res.AddReturnedValue(e);
            }
            return res;
        }

        public async Task<string> GetAndroidPrintTextAsync(EnSystem system, CancellationToken token,string tranName)
        {
            try
            {
                var sandogh = await GetSandoughInfoAsync(system, token, tranName);
                // A missing account gives "نقدی, " with nothing after it.
                return "نقدی, " + (sandogh?.Name);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }


        public override Task<string> GetShortDescriptionAsync(EnSystem system, CancellationToken token = default,string tranName="")
        {
            // Returns the print-text task directly, so its logging and rethrow behaviour applies
            // unchanged.
            return GetAndroidPrintTextAsync(system, token,tranName);
        }
    }
}
