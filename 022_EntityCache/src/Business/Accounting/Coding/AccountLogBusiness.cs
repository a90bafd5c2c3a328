/*
 * Holds one balance-change record as plain settable properties with no validation or logic; the
 * constructor only stores the context guid, while Guid and Status start with defaults that callers
 * may overwrite.
 */
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting.Coding;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Accounting.Coding
{
    /// <summary>
    /// One change of an account's balance by a document: the old and new amounts and the action.
    /// </summary>
    public class AccountLogBusiness : Serializable<AccountLogBusiness>, IAccountLog, IHasGuid, IHasContext
    {
        public AccountLogBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        #region Properties
        public string ContextGuid { get; set; }
        public Guid MoeinGuid { get; set; }
        /// <summary>
        /// Nullable, unlike MoeinGuid, so a log can be stored without this value.
        /// </summary>
        public Guid? TafsilGuid { get; set; }
        public Guid AsGuid { get; set; }
        public Document AsType { get; set; }
        public DateTime Date { get; set; }
        public decimal NewAccount { get; set; }
        public decimal OldAccount { get; set; }
        public string DebuggerInfo { get; set; }
        public ENAction Action { get; set; }
        /// <summary>
        /// Each instance gets a fresh Guid at construction, so separately built logs have distinct
        /// keys unless one is assigned.
        /// </summary>
        public Guid Guid { get; set; } = Guid.NewGuid();
        public DateTime Modified { get; set; }
        /// <summary>
        /// Starts true, so a new log counts as active.
        /// </summary>
        public bool Status { get; set; } = true;
        #endregion
    }
}
