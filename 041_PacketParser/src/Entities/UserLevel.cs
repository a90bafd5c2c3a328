using System;

namespace PacketParser.Entities
{
    /// <summary>
    /// The programs a cashier may log in to, one bit each; a cashier's LoginAccess holds their sum
    /// (UserAccBusiness.GenerateLevel). 7, all three, is the value a cashier without a stored level gets.
    /// </summary>
    [Flags]
    public enum UserLevel : short
    {
        /// <summary>حسابداری</summary>
        Hesabdari = 1,
        /// <summary>اندروید</summary>
        Advanced = 2,
        /// <summary>باجه (صندوق فروش)</summary>
        PointOfSale = 4,
    }

    /// <summary>
    /// LoginAccess values the defaults give a cashier: every program, or the accounting program alone.
    /// </summary>
    public static class CashierLoginAccess
    {
        public const short FullAccess = (short)(UserLevel.Hesabdari | UserLevel.Advanced | UserLevel.PointOfSale);
        public const short PartialAccess = (short)UserLevel.Hesabdari;
    }
}
