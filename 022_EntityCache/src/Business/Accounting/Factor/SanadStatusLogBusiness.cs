/*
 * Holds one log entry for a change in a document's status: the document (AsGuid, AsType), old and
 * new status numbers, date, ordinal, optional cashier and an active flag. The context key is set
 * by the constructor and exposed through IHasContext.
 */
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Accounting.Factor;
using static PacketParser.Utilities;
using System;

namespace EntityCache.Business.Accounting.Factor
{
    public class SanadStatusLogBusiness : ISanadStatusLog, PacketParser.Entities.Interfaces.IHasContext
    {
        #region Properties



        public Guid Guid { get; set; }

        public Guid AsGuid { get; set; }

        public Document AsType { get; set; }

        public Guid? CashierGuid { get; set; }

        public string ContextGuid { get; set; }


        public int OldStatus { get; set; }

        public int NewStatus { get; set; }

        public DateTime DateM { get; set; }

        public int Ordinal { get; set; }
        /// <summary>
        /// Defaults to the local time at construction, so an entry whose Modified is never assigned
        /// carries its creation time.
        /// </summary>
        public DateTime Modified { get; set; } = DateTime.Now;




        public bool Status { get; set; }



        #endregion

        #region Implicit
        /// <summary>
        /// Only the context key is set here; every other property keeps its default until assigned.
        /// </summary>
        public SanadStatusLogBusiness(string contextGuid)
        {

            ContextGuid = contextGuid;

        }

        #endregion
    }
}
