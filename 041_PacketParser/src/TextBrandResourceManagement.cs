/*
 * Default branding text: company names, contact details, web addresses, backup folder name and CRM
 * address. Every property is settable, so an instance can override any default.
 */
namespace PacketParser
{
    public class TextBrandResourceManagement
    {
        public string CompanyName { get; set; } = "کانتوسو";
        public string CompanyNameLatin { get; set; } = "Contoso";

        /// <summary>
        /// The default repeats the company name and telephone as one fixed string, so changing
        /// CompanyName or Tel does not update it.
        /// </summary>
        public string StimulSoftPrintCompanyText { get; set; } = "کانتوسو 05100000000";

        public string Url1 { get; set; } = "www.contosoit.example";
        public string Url2 { get; set; } = "www.contosoit-ir.example";
        public string Url3 { get; set; } = "www.contososms.example";
        public string Url4 { get; set; } = "www.contososms-ir.example";

        public string Tel { get; set; } = "05100000000";
        public string Fax { get; set; } = "05100000001";
        public string Email { get; set; } = "info@contosoit.example";
        public string Address { get; set; } = "نشانی نمونه - خیابان نمونه - پلاک 1";

        public string DefaultBackUPFolderName { get; set; } = "ContosoBackUp";

        public string CRMBaseURL { get; set; } = "https://crm.contosoit.example";
    }
}
