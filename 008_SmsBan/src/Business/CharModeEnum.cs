namespace Sms_Ban.Business
{
    /// <summary>
    /// Character set choices for modem text; numbering starts at 1, so zero is not a named mode.
    /// </summary>
    public enum CharModeEnum : short
    {
        /// <summary>
        /// نوعی از رمزنگاری کاراکترها می باشد
        /// </summary>
        GSM = 1,
        /// <summary>
        /// نوعی از رمزنگاری کاراکترها می باشد
        /// </summary>
        HEX,
        /// <summary>
        /// نوعی از رمزنگاری کاراکترها می باشد
        /// </summary>
        IRA,
        /// <summary>
        /// نوعی از رمزنگاری کاراکترها می باشد
        /// </summary>
        PCCP437,
        /// <summary>
        /// نوعی از رمزنگاری کاراکترها می باشد
        /// </summary>
        _8859_1,
        /// <summary>
        /// نوعی از رمزنگاری کاراکترها می باشد
        /// </summary>
        UCS2
    }
}
