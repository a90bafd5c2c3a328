namespace JALLEDEX
{
    /// <summary>
    /// The brand texts as the licence files of JALLEDEX read them (by class name, without an
    /// instance): each value is the one of the running program's set, PacketParser.ResourceManagement.
    /// </summary>
    internal static class TextBrandResourceManagement
    {
        private static PacketParser.TextBrandResourceManagement Current => PacketParser.ResourceManagement.TextBrandResourceManagement;

        public static string CompanyName => Current.CompanyName;
        public static string Tel => Current.Tel;
        public static string Url1 => Current.Url1;
        public static string Url2 => Current.Url2;
        public static string Url3 => Current.Url3;
        public static string CRMBaseURL => Current.CRMBaseURL;
    }
}
