namespace SharedWpApi
{
    /// <summary>
    /// The build the shop sync runs from, as its monitor spans name it (WooProduct's CreateVariationAsync). Written
    /// from its caller: the path of the assembly.
    /// </summary>
    internal static class SourceBuildInfo
    {
        public static string FilePath => typeof(SourceBuildInfo).Assembly.Location;
    }
}
