/*
 * Stores one suggested bank account as a SQLite-net row keyed by Guid. The class is internal, so
 * only this assembly can use it; Status starts true.
 */
using PacketParser.Entities.Interfaces;

using System;
using SQLite;

namespace EntityCache.Entities
{
    internal class SuggestedBank: ISuggestedBank
    {
        [PrimaryKey]
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public string ShobeCode { get; set; }
        public string AccountNo { get; set; }
        public string BankName { get; set; }
        public bool Status { get; set; } = true;
    }
}
