/*
 * Builds the automatic description text for payment and receipt documents and their rows by
 * filling a template with values from the business objects. Each extension method reads its
 * template from the local settings for the object's context and falls back to a built-in default
 * when the setting is null or empty. It then asks the header (master) document for its number and
 * replaces the bracketed tokens defined by the properties below, one `String.Replace` at a time.
 * Failures are logged and swallowed, so callers always get a string back, never an exception.
 */
using EntityCache.Business;
using Serilog;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.DescriptionParser
{

    /// default replacement strings start with '[' then a faarsi word that replaced by the description 
    /// and finally ends to ']' 
    /// user can change default string format in LocalSettings.AutoDescription.xxx
    /// for example :
    /// SarFasl description = 'سند پرداخت شماره : [شماره] [شرح پرداخت]'

    public static class KhazaneDescParser
	{
        /// <summary>
        /// Each token is matched literally, brackets included, and case-sensitively. A template
        /// that spells a token differently keeps that text unchanged in the output.
        /// </summary>
        public static string Id2 { get { return "[شماره]"; } }
        public static string ReceptionDescription { get { return "[شرح دریافت]"; } }
        public static string PardakhtDescription { get { return "[شرح پرداخت]"; } }
        public static string HavaleNo { get { return "[شماره حواله]"; } }
        public static string CheckNo { get { return "[شماره چک]"; } }
        public static string DateSarresidSh { get { return "[تاریخ چک]"; } }
        public static string DetailDescription { get { return "[شرح سطر]"; } }
        public static string BankName { get { return "[نام بانک]"; } }

        /// <summary>
        /// Fills the payment header template with the document's number from `GetId2Async` and its
        /// own `Description`. The row-level methods below follow the same steps but take the number
        /// and header description from the master document.
        /// </summary>
        public static async Task<string> GetPardakhtDescAsync(this PardakhtBusiness p, 
            CancellationToken token, string tranName)
        {
            // Stays empty if reading the settings fails. After that it holds the partly replaced
            // template, so an error part-way returns whatever was substituted up to that point.
            string desc = "";
            try
            {
                desc = LocalSettingBusiness.GetSetting(p.ContextGuid).AutoDescription.PardakhtDescription;
                // An empty or null setting means the user has not customized the template, so the
                // built-in default is used.
                if (string.IsNullOrEmpty(desc))
                    desc = "سند پرداخت شماره : [شماره] [شرح پرداخت]";
                // This lookup runs even when the template has no number token. Its cost and any
                // failure therefore apply to every call.
                var id2 = await p.GetId2Async(token, tranName);
                desc = desc.Replace(Id2, id2.ToString());
                // `String.Replace` with a null value removes the token, so a missing description
                // leaves nothing where the token was. Replacements run in order, so a token that
                // appears inside an already inserted value is also replaced by later steps.
                desc = desc.Replace(PardakhtDescription, p.Description);
            }
            catch (Exception ex)
            {
                // Any exception is caught here, including cancellation through `token`, and
                // logged. The method then returns the current `desc`.
                Log.Error(ex, "");
            }
            return desc;
        }

        /// <summary>
        /// The cash payment row uses the master payment's number and description, plus the row's
        /// own `RowDesc` for the detail token.
        /// </summary>
        public static async Task<string> GetPardakhtNaghdDescAsync(this PardakhtNaghdBusiness p,
           PardakhtBusiness master,  CancellationToken token, string tranName)
        {
            string descNaghd = "";
            try
            {
                descNaghd = LocalSettingBusiness.GetSetting(p.ContextGuid).AutoDescription.PardakhtNaghdDescription;
                if (string.IsNullOrEmpty(descNaghd))
                    descNaghd = "پرداخت نقدی طی برگه شماره : [شماره] بابت : [شرح پرداخت] [شرح سطر]";
                var id2 = await master.GetId2Async(token, tranName); ;
                descNaghd = descNaghd.Replace(Id2, id2.ToString());
                descNaghd = descNaghd.Replace(PardakhtDescription, master.Description);
                // The detail token is replaced last, after the master description is inserted. If
                // that description contains the detail token, it receives the row text too.
                descNaghd = descNaghd.Replace(DetailDescription, p.RowDesc);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return descNaghd;
        }

        /// <summary>
        /// The default bank payment template shows the transfer number (`Number`) and has no
        /// document-number token. The `Id2` replacement still applies to user templates that
        /// include it.
        /// </summary>
        public static async Task<string> GetPardakhtBankDescAsync(this PardakhtBankBusiness p, PardakhtBusiness master, 
            CancellationToken token, string tranName)
        {
            string bankDesc = "";
            try
            {
                bankDesc = LocalSettingBusiness.GetSetting(p.ContextGuid).AutoDescription.PardakhtHavaleDescription;
                if (string.IsNullOrEmpty(bankDesc))
                    bankDesc = "پرداخت حواله شماره : [شماره حواله] بابت : [شرح پرداخت] [شرح سطر]";
                var id2 = await master.GetId2Async(token, tranName); ;
                bankDesc = bankDesc.Replace(Id2, id2.ToString());
                bankDesc = bankDesc.Replace(PardakhtDescription, master.Description);
                bankDesc = bankDesc.Replace(DetailDescription, p.RowDesc);
                bankDesc = bankDesc.Replace(HavaleNo, p.Number);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return bankDesc;
        }

        /// <summary>
        /// Unlike the other payment rows, the check number and date come from a separate lookup of
        /// the received check referenced by `GuidCheck`, not from the row itself.
        /// </summary>
        public static async Task<string> GetPardakhtCheckMDescAsync(this PardakhtCheckMBusiness p, PardakhtBusiness master, 
            CancellationToken token, string tranName)
        {
            string checkMDesc = "";
            try
            {
                checkMDesc = LocalSettingBusiness.GetSetting(p.ContextGuid).AutoDescription.PardakhtCheckMDescription;
                if (string.IsNullOrEmpty(checkMDesc))
                    checkMDesc = "پرداخت چک وارده شماره : [شماره چک] بابت: [شرح پرداخت] [شرح سطر]";
                var id2 = await master.GetId2Async(token, tranName);
                checkMDesc = checkMDesc.Replace(Id2, id2.ToString());
                checkMDesc = checkMDesc.Replace(PardakhtDescription, master.Description);
                checkMDesc = checkMDesc.Replace(DetailDescription, p.RowDesc);
                // This is a second awaited database call, using the same token and transaction
                // name as the number lookup.
                var check = await ReceptionCheckBusiness.GetAsync(p.ContextGuid, p.GuidCheck, token, tranName);
                // If no check is found, the check-number and date tokens stay in the text as
                // literal bracketed words.
                if (check != null)
                {
                    checkMDesc = checkMDesc.Replace(CheckNo, check.Number);
                    checkMDesc = checkMDesc.Replace(DateSarresidSh, check.DateSh);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return checkMDesc;
        }

        /// <summary>
        /// The personal check row supplies its own check number and due date, so no extra lookup is
        /// needed here.
        /// </summary>
        public static async Task<string> GetPardakhtCheckShDescAsync(this PardakhtCheckShBusiness p , PardakhtBusiness master,CancellationToken token, string tranName)
        {
            string checkShDesc = "";
            try
            {
                checkShDesc = LocalSettingBusiness.GetSetting(p.ContextGuid).AutoDescription.PardakhtCheckSHDescription;
                if (string.IsNullOrEmpty(checkShDesc))
                    checkShDesc = "پرداخت چک شخصی شماره: [شماره چک] به تاریخ : [تاریخ چک] بابت [شرح پرداخت] [شرح سطر]";
                var id2 = await master.GetId2Async(token, tranName);
                checkShDesc = checkShDesc.Replace(Id2, id2.ToString());
                checkShDesc = checkShDesc.Replace(PardakhtDescription, master.Description);
                checkShDesc = checkShDesc.Replace(DetailDescription, p.RowDesc);
                checkShDesc = checkShDesc.Replace(CheckNo, p.Number);
                checkShDesc = checkShDesc.Replace(DateSarresidSh, p.DateSarresidSh);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return checkShDesc;
        }

        /// <summary>
        /// Receipt counterpart of `GetPardakhtDescAsync`. It uses the receipt description token
        /// instead of the payment one.
        /// </summary>
        public static async Task<string> GetReceptionDescAsync(this ReceptionBusiness p,
            CancellationToken token, string tranName)
        {
            string desc = "";
            try
            {
                // The settings property is read under its own spelling, `ReceptionDescrption`,
                // which differs from the token property name.
                desc = LocalSettingBusiness.GetSetting(p.ContextGuid).AutoDescription.ReceptionDescrption;
                if (string.IsNullOrEmpty(desc))
                    desc = "سند دریافت شماره : [شماره] [شرح دریافت]";
                var id2 = await p.GetId2Async(token, tranName);
                desc = desc.Replace(Id2, id2.ToString());
                desc = desc.Replace(ReceptionDescription, p.Description);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return desc;
        }


        /// <summary>
        /// Receipt rows fill the detail token from `Description`, while payment rows use `RowDesc`.
        /// </summary>
        public static async Task<string> GetReceptionNaghdDescAsync(this ReceptionNaghdBusiness p,
            ReceptionBusiness master,  CancellationToken token, string tranName)
        {
            string descNaghd = "";
            try
            {
                descNaghd = LocalSettingBusiness.GetSetting(p.ContextGuid).AutoDescription.ReceptionNaghdDescription;
                if (string.IsNullOrEmpty(descNaghd))
                    descNaghd = "دریافت نقدی طی برگه شماره : [شماره] بابت : [شرح دریافت] [شرح سطر]";
                var id2 = await master.GetId2Async(token, tranName); 
                descNaghd = descNaghd.Replace(Id2, id2.ToString());
                descNaghd = descNaghd.Replace(ReceptionDescription, master.Description);
                // If the master description contains the detail token, that token is also replaced
                // with this row's description, because this replacement runs after it.
                descNaghd = descNaghd.Replace(DetailDescription, p.Description);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return descNaghd;
        }

        /// <summary>
        /// Receipt transfer row. It takes the transfer number from the row's `Number` and the
        /// detail text from its `Description`.
        /// </summary>
        public static async Task<string> GetReceptionBankDescAsync(this ReceptionHavaleBusiness p, 
            ReceptionBusiness master,  CancellationToken token, string tranName)
        {
            string bankDesc = "";
            try
            {
                bankDesc = LocalSettingBusiness.GetSetting(p.ContextGuid).AutoDescription.ReceptionHavaleDescription;
                if (string.IsNullOrEmpty(bankDesc))
                    bankDesc = "دریافت حواله شماره : [شماره حواله] بابت : [شرح دریافت] [شرح سطر]";
                var id2 = await master.GetId2Async(token, tranName); 
                bankDesc = bankDesc.Replace(Id2, id2.ToString());
                bankDesc = bankDesc.Replace(ReceptionDescription, master.Description);
                bankDesc = bankDesc.Replace(DetailDescription, p.Description);
                bankDesc = bankDesc.Replace(HavaleNo, p.Number);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return bankDesc;
        }

        /// <summary>
        /// The received check row fills the most tokens of any method: number, due date and bank
        /// name, all taken from the row itself.
        /// </summary>
        public static async Task<string> GetReceptionCheckDescAsync(this ReceptionCheckBusiness p, 
            ReceptionBusiness master, CancellationToken token, string tranName)
        {
            string checkMDesc = "";
            try
            {
                checkMDesc = LocalSettingBusiness.GetSetting(p.ContextGuid).AutoDescription.ReceptionCheckDescription;
                if (string.IsNullOrEmpty(checkMDesc))
                    checkMDesc = "دریافت چک شماره : [شماره چک] [نام بانک] به تاریخ : [تاریخ چک] بابت : [شرح دریافت] [شرح سطر]";
                var id2 = await master.GetId2Async(token, tranName);
                checkMDesc = checkMDesc.Replace(Id2, id2.ToString());
                checkMDesc = checkMDesc.Replace(ReceptionDescription, master.Description);
                checkMDesc = checkMDesc.Replace(DetailDescription, p.Description);
                checkMDesc = checkMDesc.Replace(CheckNo, p.Number);
                checkMDesc = checkMDesc.Replace(DateSarresidSh, p.DateSh);
                // The bank-name token is only substituted in this method. In any other template it
                // stays as literal text.
                checkMDesc = checkMDesc.Replace(BankName, p.BankName);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return checkMDesc;
        }
    }
}
