/*
 * Holds one signed balance change for a Moein and Tafsil pair at a given level, and splits that
 * signed Account into two non-negative views, Debit and Credit.
 */
using PacketParser.Entities;
using System;
using System.Text.Json.Serialization;

namespace PacketParser.BusinessLayer
{
    public class HesabChanges
    {
        public Guid TafsilGuid { get; set; } = Guid.Empty;
        public Guid MoeinGuid { get; set; } = Guid.Empty;
        public EnMoeinTafsilRelationLevel Level { get; set; } = EnMoeinTafsilRelationLevel.MoeinLevel;
        /// <summary>
        /// The sign picks the side: Account -250 gives Debit 250 and Credit 0, while zero gives 0
        /// on both.
        /// </summary>
        internal decimal Account { get; set; }
        public decimal Debit
        {
            get
            {
                if(Account < 0)
                    return -Account;
                return 0;
            }
        }
        public decimal Credit
        {
            get
            {
                if (Account > 0)
                    return Account;
                return 0;
            }
        }
    }
}
