using System;

namespace EntityCache.Business.Crm
{
    /// <summary>The stored fields of a call that JallaLio's calling-log table keeps (Acc_CallingLog).</summary>
    public partial class CallingLogBusiness
    {
        /// <summary>The message the call centre sent with the call's last state.</summary>
        public string Message { get; set; }
        public short StatusId { get; set; }
        /// <summary>CallerIdNumber and DialedNumber as numbers (with the area prefix resolved), for matching to a tafsil.</summary>
        public long? CalcedCallerIdNumber { get; set; }
        public long? CalcedDialedNumber { get; set; }
        /// <summary>The account (tafsil) whose number the call is from or to.</summary>
        public Guid? TafsilGuid { get; set; }
    }
}
