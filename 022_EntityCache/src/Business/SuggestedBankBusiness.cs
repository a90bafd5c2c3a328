using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business
{
    /// <summary>
    /// A bank account offered to customers for payments: bank, branch code and account number.
    /// </summary>
    public class SuggestedBankBusiness : Serializable<SuggestedBankBusiness>, ISuggestedBank, IHasGuid, IHasContext
    {
        public SuggestedBankBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        #region Properties
        public string ContextGuid { get; set; }
        public string ShobeCode { get; set; }
        public string AccountNo { get; set; }
        public string BankName { get; set; }
        public Guid Guid { get; set; } = Guid.NewGuid();
        public DateTime Modified { get; set; }
        public bool Status { get; set; } = true;
        #endregion
    }
}
