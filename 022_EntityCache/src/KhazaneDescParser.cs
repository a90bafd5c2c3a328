/*
 * Builds automatic description strings for payment and reception records and their cash, transfer
 * and cheque lines. Each extension method reads a template from LocalSettingBusiness for the
 * record's ContextGuid and replaces bracketed tokens with values from the line and its master
 * record. The number comes from awaiting GetId2Async on the master. Every method catches all
 * exceptions and logs them through Serilog. It then returns whatever the string held at that
 * point, so callers get a description and never an exception.
 */
using EntityCache.Business;
using EntityCache.Business.Accounting;
using System;
using Serilog;
using System.Threading.Tasks;

namespace EntityCache
{
    public static class KhazaneDescParser
    {
        /// <summary>
        /// Literal tokens searched for in the templates; Id2 and DetailDescription use the same
        /// text as the matching tokens in OrderDescParser.
        /// </summary>
        public static string Id2 { get => "[شماره]"; }
        public static string ReceptionDescription { get => "[شرح دریافت]"; }
        public static string PardakhtDescription { get => "[شرح پرداخت]"; }
        
        public static string HavaleNo { get => "[شماره حواله]"; }
        public static string CheckNo { get => "[شماره چک]"; }
        public static string DateSarresidSh { get => "[تاریخ چک]"; }
        public static string DetailDescription { get => "[شرح سطر]"; }
        public static string BankName { get => "[نام بانک]"; }

        /// <summary>
        /// Fills the payment template. For example, a template of "Id2-token:
        /// PardakhtDescription-token" with GetId2Async returning 42 and Description "rent" becomes
        /// "42: rent". The first GetId2Async argument is passed as its default value.
        /// </summary>
        public static async Task<string> GetPardakhtDescAsync(this PardakhtBusiness p, string tranName)
        {
            string desc = "";
            try
            {
                // If the configured template is null, the next Replace throws, the catch logs it
                // and null is returned rather than the empty string.
                desc = LocalSettingBusiness.GetSetting(p.ContextGuid).AutoDescription.PardakhtDescription;
                desc = desc.Replace(Id2, (await p.GetId2Async(default, tranName)).ToString());
                desc = desc.Replace(PardakhtDescription, p.Description);
            }
            catch (Exception ex) { Log.Error(ex, ""); }
            // Each step reassigns desc, so a failure after the template is read returns a partly
            // substituted string rather than an empty one.
            return desc;
        }

        /// <summary>
        /// A cash line gets its number and header text from the master payment, and only the row
        /// text from the line itself.
        /// </summary>
        public static async Task<string> GetPardakhtNaghdDescAsync(this PardakhtNaghdBusiness p, PardakhtBusiness master, string tranName)
        {
            string descNaghd = "";
            try
            {
                descNaghd = LocalSettingBusiness.GetSetting(p.ContextGuid).AutoDescription.PardakhtNaghdDescription;
                descNaghd = descNaghd.Replace(Id2, (await master.GetId2Async(default, tranName)).ToString());
                descNaghd = descNaghd.Replace(PardakhtDescription, master.Description);
                descNaghd = descNaghd.Replace(DetailDescription, p.Description);
            }
            catch (Exception ex) { Log.Error(ex, ""); }
            return descNaghd;
        }

        /// <summary>
        /// Same as the cash line, plus the transfer number from p.Number in place of HavaleNo.
        /// </summary>
        public static async Task<string> GetPardakhtBankDescAsync(this PardakhtBankBusiness p, PardakhtBusiness master, string tranName)
        {
            string bankDesc = "";
            try
            {
                bankDesc = LocalSettingBusiness.GetSetting(p.ContextGuid).AutoDescription.PardakhtHavaleDescription;
                bankDesc = bankDesc.Replace(Id2, (await master.GetId2Async(default, tranName)).ToString());
                bankDesc = bankDesc.Replace(PardakhtDescription, master.Description);
                bankDesc = bankDesc.Replace(DetailDescription, p.Description);
                bankDesc = bankDesc.Replace(HavaleNo, p.Number);
            }
            catch (Exception ex) { Log.Error(ex, ""); }
            return bankDesc;
        }

        public static async Task<string> GetPardakhtCheckMDescAsync(this PardakhtCheckMBusiness p, PardakhtBusiness master, string tranName)
        {
            string checkMDesc = "";
            try
            {
                checkMDesc = LocalSettingBusiness.GetSetting(p.ContextGuid).AutoDescription.PardakhtCheckMDescription;
                checkMDesc = checkMDesc.Replace(Id2, (await master.GetId2Async(default, tranName)).ToString());
                checkMDesc = checkMDesc.Replace(PardakhtDescription, master.Description);
                checkMDesc = checkMDesc.Replace(DetailDescription, p.Description);
                // The cheque number and date do not live on this line; they are looked up by
                // GuidCheck through ViewCheckMBusiness.
                ViewCheckMBusiness checkm = await ViewCheckMBusiness.GetAsync(p.ContextGuid, p.GuidCheck, default, tranName);
                // When no cheque is found, the CheckNo and DateSarresidSh tokens stay in the text
                // as literal placeholders.
                if (checkm != null)
                {
                    checkMDesc = checkMDesc.Replace(CheckNo, checkm.Number);
                    checkMDesc = checkMDesc.Replace(DateSarresidSh, checkm.DateCheck);
                }
            }
            catch (Exception ex) { Log.Error(ex, ""); }
            return checkMDesc;
        }

        /// <summary>
        /// Unlike the CheckM variant, the number and due date are read straight from p with no
        /// lookup.
        /// </summary>
        public static async Task<string> GetPardakhtCheckShDescAsync(this PardakhtCheckShBusiness p, PardakhtBusiness master, string tranName)
        {
            string checkShDesc = "";
            try
            {
                checkShDesc = LocalSettingBusiness.GetSetting(p.ContextGuid).AutoDescription.PardakhtCheckSHDescription;
                checkShDesc = checkShDesc.Replace(Id2, (await master.GetId2Async(default, tranName)).ToString());
                checkShDesc = checkShDesc.Replace(PardakhtDescription, master.Description);
                checkShDesc = checkShDesc.Replace(DetailDescription, p.Description);
                checkShDesc = checkShDesc.Replace(CheckNo, p.Number);
                checkShDesc = checkShDesc.Replace(DateSarresidSh, p.DateSarresidSh);
            }
            catch (Exception ex) { Log.Error(ex, ""); }
            return checkShDesc;
        }

        /// <summary>
        /// Reception counterpart of the payment header, using the ReceptionDescription token in
        /// place of PardakhtDescription.
        /// </summary>
        public static async Task<string> GetReceptionDescAsync(this ReceptionBusiness p, string tranName)
        {
            string desc = "";
            try
            {
                desc = LocalSettingBusiness.GetSetting(p.ContextGuid).AutoDescription.ReceptionDescrption;
                desc = desc.Replace(Id2, (await p.GetId2Async(default, tranName)).ToString());
                desc = desc.Replace(ReceptionDescription, p.Description);
            }
            catch (Exception ex) { Log.Error(ex, ""); }
            return desc;
        }

        public static async Task<string> GetReceptionNaghdDescAsync(this ReceptionNaghdBusiness p, ReceptionBusiness master, string tranName)
        {
            string descNaghd = "";
            try
            {
                descNaghd = LocalSettingBusiness.GetSetting(p.ContextGuid).AutoDescription.ReceptionNaghdDescription;
                descNaghd = descNaghd.Replace(Id2, (await master.GetId2Async(default, tranName)).ToString());
                descNaghd = descNaghd.Replace(ReceptionDescription, master.Description);
                descNaghd = descNaghd.Replace(DetailDescription, p.Description);
            }
            catch (Exception ex) { Log.Error(ex, ""); }
            return descNaghd;
        }

        public static async Task<string> GetReceptionBankDescAsync(this ReceptionHavaleBusiness p, ReceptionBusiness master, string tranName)
        {
            string bankDesc = "";
            try
            {
                bankDesc = LocalSettingBusiness.GetSetting(p.ContextGuid).AutoDescription.ReceptionHavaleDescription;
                bankDesc = bankDesc.Replace(Id2, (await master.GetId2Async(default, tranName)).ToString());
                bankDesc = bankDesc.Replace(ReceptionDescription, master.Description);
                bankDesc = bankDesc.Replace(DetailDescription, p.Description);
                bankDesc = bankDesc.Replace(HavaleNo, p.Number);
            }
            catch (Exception ex) { Log.Error(ex, ""); }
            return bankDesc;
        }

        /// <summary>
        /// Fills the most tokens of any method here: number, header and row text, cheque number,
        /// p.DateSh for the date token, and the bank name.
        /// </summary>
        public static async Task<string> GetReceptionCheckDescAsync(this ReceptionCheckBusiness p, ReceptionBusiness master, string tranName)
        {
            string checkMDesc = "";
            try
            {
                checkMDesc = LocalSettingBusiness.GetSetting(p.ContextGuid).AutoDescription.ReceptionCheckDescription;
                checkMDesc = checkMDesc.Replace(Id2, (await master.GetId2Async(default, tranName)).ToString());
                checkMDesc = checkMDesc.Replace(ReceptionDescription, master.Description);
                checkMDesc = checkMDesc.Replace(DetailDescription, p.Description);
                checkMDesc = checkMDesc.Replace(CheckNo, p.Number);
                checkMDesc = checkMDesc.Replace(DateSarresidSh, p.DateSh);
                checkMDesc = checkMDesc.Replace(BankName, p.BankName);
            }
            catch (Exception ex) { Log.Error(ex, ""); }
            return checkMDesc;
        }
    }
}
