using System.Threading.Tasks;
using PacketParser.BusinessLayer;

namespace PacketParser.Entities
{
    /// <summary>
    /// One report to the department's API that a licence serial runs a program version (the API lists
    /// these back through Department.WebVersionUsageUsers). Posted to the same VersionUsage/ address.
    /// </summary>
    public class WebVersionUsages
    {
        private static string BaseUrl => HttpHelpers.ApiUrl + "VersionUsage/";

        public long LkSerial { get; set; }
        /// <summary>The numeric value of ENSource.</summary>
        public short Source { get; set; }
        public string Version { get; set; }

        public static Task<ReturnedSaveFuncInfo> SendAsync(long lkSerial, ENSource source, string version)
            => HttpHelpers.PostToApi(new WebVersionUsages { LkSerial = lkSerial, Source = (short)source, Version = version }, BaseUrl);
    }
}
