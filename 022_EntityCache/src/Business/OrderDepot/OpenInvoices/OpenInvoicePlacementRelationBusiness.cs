/*
 * Holds one link between an invoice and a placement, with an ordinal and a context identifier, and
 * raises OnDisposed once, before base disposal, when it is disposed.
 */
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting.Order.OpenInvoices;
using System;
using System.Threading.Tasks;

namespace EntityCache.Business.OrderDepot.OpenInvoices
{
    public class OpenInvoicePlacementRelationBusiness : Serializable<OpenInvoicePlacementRelationBusiness>, IOpenInvoicePlacementRelation, IHasContext
    {
        private Boolean _isDisposed = false;
        public event Func<dynamic, EventArgs, Task> OnDisposed;


        public Guid InvoiceGuid { get; set; }

        public Guid PlacementGuid { get; set; }

        public Int16 Ordinal { get; set; }

        public string ContextGuid { get; set; }

        public OpenInvoicePlacementRelationBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }


        public override void Dispose(Boolean disposing)
        {
            try
            {
                if (_isDisposed) { return; }
                // The flag is set before the event is raised, so a repeated or re-entrant Dispose
                // call returns early and handlers fire at most once.
                _isDisposed = true;
                // Handlers run before base.Dispose, so they see the object before the base
                // cleanup.
                if (OnDisposed != null) { PacketParser.Utilities.RaiseEvent(OnDisposed, this, new EventArgs()); }
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                // Exceptions from the handlers or the base disposal are logged here and not passed
                // on to the caller.
                WebErrorLog.Instance.StartLog(ex);
            }
        }
    }
}
