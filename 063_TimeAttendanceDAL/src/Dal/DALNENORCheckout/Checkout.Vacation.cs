using static PacketParser.PersianNameAttribute;

namespace TimeAttendanceDAL.Dal.DALNENORCheckout
{
    /// <summary>How the leave left is settled at checkout: by the day, or paid as one sum at the contract's leave rate.</summary>
    public enum VacationTypeEnum : short
    {
        [PersianName("تسویه مرخصی به صورت روزانه")]
        Daily,

        [PersianName("تسویه مرخصی به صورت مبلغ کل")]
        TotalPrice
    }

    public partial class Checkout
    {
        public VacationTypeEnum VacationType { get; set; }
    }
}
