using PacketParser.Entities.Interfaces.Accounting;
using SQLite;
using System;

namespace EntityCache.Entities.Accounting
{
    /// <summary>
    /// A customer may hold a given OriginalNumber only once; the two-column unique index rejects a
    /// repeat.
    /// </summary>
    public class TafsilNumbers : ITafsilNumbers
    {
        [Indexed("IX_TafsilNumber", 1, Unique = true)]
        public Guid TafsilGuid { get; set; }

        /// <summary>
        /// This property just work when the csutomer has many AccNumber (like a telephone)
        /// </summary>
        [Indexed("IX_TafsilNumber", 2, Unique = true)]
        public long OriginalNumber { get; set; }/// <summary>If you call by following format(PhoneNumber = AccNumberWithoutPrefix + ThisNumber), this.OriginalNumber == CalcedNumber </summary>
        /// <summary>
        /// With OriginalNumber 12 under an account number 111222, the phone is 11122212 and
        /// CalcedNumber equals OriginalNumber.
        /// </summary>
        public long CalcedNumber { get; set; }
        
        /// <summary>
        /// for example: when we have many AccNumber for a customer : 
        /// 026-111222xx
        /// 021-111222yy, 
        /// 021-222222zz, 
        /// 021-7777123456
        /// Int 021 is Prefix
        /// int 026 is Prefix
        /// </summary>
        public short Prefix { get; set; }
        public string Title { get; set; }
    }
}
