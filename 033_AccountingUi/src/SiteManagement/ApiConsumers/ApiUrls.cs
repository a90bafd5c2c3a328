/*
 * Holds the web service addresses for the site-management screens. The nested classes each hold a
 * fixed absolute address ending in a slash, so an action name can be appended.
 */
namespace AccountingUi.SiteManagement.ApiConsumers
{
    public class ApiUrls
    {
        public const string root = "http://www.webservice.example/SiteManagement";
        /// <summary>
        /// This is a static field rather than a const because it is built from HttpHelpers.ApiUrl
        /// when ApiUrls is first initialized.
        /// </summary>
        public static string Link = PacketParser.HttpHelpers.ApiUrl + @"/Lk/";
        public class FileApiUri
        {
            public const string Link = @"http://www.webservice.example/SiteManagement/File/";
        }

        public class NewsApiUri
        {
            public const string Link = @"http://www.webservice.example/SiteManagement/News/";
        }
        public class HyperLinkApiUri
        {
            public const string Link = @"http://www.webservice.example/SiteManagement/HyperLink/";
        }
        public class ScriptApiUri
        {
            public const string Link = @"http://www.webservice.example/SiteManagement/Script/";
        }
        public class ContactUsApiUri
        {
            public const string Link = @"http://www.webservice.example/SiteManagement/ContactUs/";
        }

    }
}
