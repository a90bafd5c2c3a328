using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities
{
    /// <summary>
    /// Product fields a search looks in; the zero value searches name and code together.
    /// </summary>
    public enum ProductSearchOption : short
    {
        [PersianName("نام و کد")]
        BothNameAndCode = 0,

        [PersianName("فقط نام")]
        OnlyName = 1,

        [PersianName("فقط کد")]
        OnlyCode = 2,

        /// <summary>
        /// Other names used by callers for searching every field.
        /// </summary>
        [PersianName("نام و کد")]
        Both = BothNameAndCode,

        [PersianName("نام و کد")]
        Anywhere = BothNameAndCode,

        [PersianName("نام و کد")]
        None = BothNameAndCode,
    }
}
