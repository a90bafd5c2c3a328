namespace Sms_Ban.Business
{
    /// <summary>
    /// Modem state snapshot; a modem counts as usable only when both connection and power flags are
    /// set, which GsmIsReady combines.
    /// </summary>
    public class GsmStateInfo
    {
        /// <summary>
        /// پورت درگاه پیامک به پورت COM اتصال دارد یا خیر
        /// </summary>
        public bool GsmIsConnect { get; set; }
        /// <summary>
        /// تایید اینکه درگاه پیامک روشن است یا خیر
        /// </summary>
        public bool GsmIsOn { get; set; }
        /// <summary>
        /// به معنی این است که درگاه پیامک به پورت متصل است و همچنین روشن می باشد
        /// </summary>
        public bool GsmIsReady { get { return GsmIsConnect && GsmIsOn; } }
        public string GsmId { get; set; }
        public string GsmStatus { get; set; }
    }
}
