namespace WebSmsStandard
{
    public class Endpoints
    {
        /// <summary>
        /// Root-relative addresses for the gateway's actions. Every address but the last ends in a
        /// slash, so callers append parameters without adding one.
        /// </summary>
        public class Galtemex
        {
            const string root = "http://sms-gateway.example/sms/";
            public const string SendSmsV1 = root + "Galtemex/SendSms/";
            public const string SendSmsV2 = root + "Galtemex/SendSmsV2/";
            public const string GetCredit = root + "Galtemex/GetCredit/";
            public const string GetDelivery = root + "Galtemex/GetDelivery/";
            public const string GetAllDeliveries = root + "Galtemex/GetallDeliveries";
        }
    }
}
