namespace PacketParser.Entities
{
    /// <summary>
    /// استفاده در کلاس ریورت
    /// زمانی که در کمک نویسی تعاریف در سییتم استفاده شود
    /// </summary>
    public class EnPriceTypeValueDisplay
    {
        /// <summary>
        /// Lower-case name kept as is; it is the member display bindings read as the value.
        /// </summary>
        public EnPriceType value { set; get; }
        /// <summary>
        /// Worked out on every read from the enum, so it always matches value.
        /// </summary>
        public string Display { get { return value.GetDisplay(); } }

        public EnPriceTypeValueDisplay(EnPriceType item)
        {
            value = item;
        }
    }
}
