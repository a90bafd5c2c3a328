/*
 * Builds the provider's request addresses by appending fixed paths to Root.
 */
namespace WebSmsStandard
{
    public class Endpoints
    {
        public class Galtemex
        {
            /// <summary>The provider's address: the setting WEBSMS_API_URL, else the address the code names.</summary>
            public static string Root { get; set; } = System.Environment.GetEnvironmentVariable("WEBSMS_API_URL") ?? "http://sms-gateway.example/sms/";
            /// <summary>
            /// Each address is recomputed from Root on every read, so a Root changed at runtime is
            /// picked up. Root must end with a slash because the paths are appended directly.
            /// </summary>
            public static string SendSmsV1 => Root + "Galtemex/SendSms/";
            public static string SendSmsV2 => Root + "Galtemex/SendSmsV2/";
            public static string SendSmsV3 => Root + "Galtemex/SendSmsV3/";
            public static string GetCredit => Root + "Galtemex/GetCredit/";
            public static string GetDelivery => Root + "Galtemex/GetDelivery/";
            public static string GetAllDeliveries => Root + "Galtemex/GetallDeliveries";
        }
    }
}
