/*
 * Collects site-management endpoint base URLs, with one nested class per resource.
 */
namespace AccountingUi.SiteManagement.ApiConsumers
{
    public class ApiUrls
    {
        public const string root = "http://www.webservice.example/SiteManagement";

        /// <summary>
        /// Evaluated once, when ApiUrls is initialized, from HttpHelpers.ApiUrl.
        /// </summary>
        public static string Link = $"{PacketParser.HttpHelpers.ApiUrl}/Lk/";

        /// <summary>
        /// Compile-time constants built from root and ending in a slash, so an action name can be
        /// appended directly.
        /// </summary>
        public class FileApiUri { public const string Link = $"{root}/File/"; }
        public class NewsApiUri { public const string Link = $"{root}/News/"; }
        public class HyperLinkApiUri { public const string Link = $"{root}/HyperLink/"; }
        public class ScriptApiUri { public const string Link = $"{root}/Script/"; }
        public class ContactUsApiUri { public const string Link = $"{root}/ContactUs/"; }

    }
}
