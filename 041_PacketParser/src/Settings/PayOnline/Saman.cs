namespace PacketParser.Settings.PayOnline
{
    /// <summary>
    /// اطلاعات درگاه پرداخت آنلاین سامان
    /// </summary>
    public class Saman
    {
        /// <summary>
        /// این یک کد یک پایانه پرداخت در بانک سامان است.
        /// جهت پرداخت های آنلاین استفاده می گردد.
        /// </summary>
        public System.Guid GuidBank { get; set; } = System.Guid.Empty;

        /// <summary>
        /// این خصوصیت مشخص می کند که آیا کد درگاه سامان صحیح است یا خیر.
        /// </summary>
        public bool IsValid => GuidBank != System.Guid.Empty;
    }
}
