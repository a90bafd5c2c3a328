/*
 * Flat row pairing a Moein account and a Tafsil account, each given by Guid, numeric code and
 * name, with a decimal Account amount and a row Guid.
 */
using System;

namespace PacketParser.BusinessLayer.Models
{
    public class AccountTableViewModel
    {
        public Guid Guid { get; set; }

        public Guid MoeinGuid { get; set; }

        public long MoeinCode { get; set; }

        public string MoeinName { get; set; }

        public Guid TafsilGuid { get; set; }

        public long TafsilCode { get; set; }

        public string TafsilName { get; set; }

        public Decimal Account { get; set; }
    }
}
