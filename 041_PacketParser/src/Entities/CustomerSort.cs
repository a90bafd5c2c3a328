using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities
{
    /// <summary>
    /// Order of a customer list. NameAsc is the zero value and the default.
    /// </summary>
    public enum CustomerSort : short
    {
        [PersianName("نام - صعودی")]
        NameAsc = 0,

        [PersianName("نام خانوادگی - صعودی")]
        FamilySortUp = 1,

        [PersianName("نام خانوادگی - نزولی")]
        FamilySortDown = 2,

        [PersianName("کد - صعودی")]
        CodeSortUp = 3,

        [PersianName("کد - نزولی")]
        CodeSortDown = 4,

        [PersianName("مانده حساب - صعودی")]
        AccountSortUp = 5,

        [PersianName("مانده حساب - نزولی")]
        AccountSortDown = 6,
    }
}
