namespace FenviRel.Properties
{
    /// <summary>
    /// The service's texts. No .resx came with the sources: the texts the code reads are here.
    /// </summary>
    internal static class Resources
    {
        /// <summary>The answer when the USB licence dongle does not answer.</summary>
        internal static string TinyError => "قفل سخت افزاری یافت نشد";
    }
}
