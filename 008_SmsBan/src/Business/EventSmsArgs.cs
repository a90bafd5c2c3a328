namespace Sms_Ban.Business
{
    using System;
    /// <summary>
    /// آرگومان رویداد پیامک
    /// </summary>
    public class EventSmsArgs : EventArgs
    {
        /// <summary>
        /// شماره پیامک
        /// </summary>
        public int RefrenceId { get; set; }

    }

}
