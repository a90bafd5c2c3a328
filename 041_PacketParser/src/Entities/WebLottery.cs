using PacketParser.Entities.Interfaces.Accounting;
using System;
using System.Collections.Generic;

namespace PacketParser.Entities
{
    /// <summary>
    /// One lottery draw for a detail account at a cashier, with its status.
    /// </summary>
    public class WebLottery : Serializable<WebLottery>, ILottery
    {
        public Guid TafsilGuid { get; set; }
        public Guid CashierGuid { get; set; }
        public Guid? PardakhtGuid { get; set; }
        public DateTime DateM { get; set; }
        public LotteryStatus Status { get; set; }
        bool PacketParser.Entities.Interfaces.IHasStatus.Status => Status != LotteryStatus.Deleted;
        public string Description { get; set; }
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
    }
}
