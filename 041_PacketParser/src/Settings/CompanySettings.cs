/*
 * A plain holder for company contact and profile details, including text fields, a map position
 * and a logo. Every string property starts as an empty string rather than null, Latitude and
 * Longitude start at 0, and the logo starts as null. Nothing validates or formats values on
 * assignment.
 */
using PacketParser.Entities;


namespace PacketParser.Settings
{
    public class CompanySettings 
    {

        #region  Properties
        public string Fax { get; set; } = "";
        public string Address { get; set; } = "";
        public string WebSite { get; set; } = "";
        public string Telephone { get; set; } = "";
        public string Mobile { get; set; } = "";

        public float Latitude { get; set; }
        public float Longitude { get; set; }
        
        public string CompanyTitle { get; set; } = "";
        public string CompanyZip { get; set; } = "";
        public string CompanyEmail { get; set; } = "";
        public string CompanyInfo { get; set; }= "";
        public string CompanyMeli { get; set; } = "";
        public string Web_Pages_About { get; set; } = "";
        public string Web_Pages_ContactUS { get; set; } = "";

        /// <summary>
        /// The logo's image bytes, shown by the main window; null when no logo is set.
        /// </summary>
        public byte[] CompanyLogo { get; set; }
    
        #endregion
    }
}
