/*
 * Links an invoice to a placement at a given position (Ordinal), tagged with the context string
 * passed to its constructor. Disposal is guarded to run once and raises OnDisposed before base
 * disposal.
 */
using System;
using System.Threading.Tasks;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting.Order.OpenInvoices;
using static PacketParser.Utilities;
using Serilog;

namespace EntityCache.Business.OrderDepot.OpenInvoices
{
    public class OpenInvoicePlacementRelationBusiness : Serializable<OpenInvoicePlacementRelationBusiness>, IOpenInvoicePlacementRelation, IHasContext
    {
        private bool _isDisposed;
        public event Func<object, EventArgs, Task> OnDisposed;

        public Guid InvoiceGuid { get; set; }
        public Guid PlacementGuid { get; set; }
        public short Ordinal { get; set; }

        public string ContextGuid { get; set; }
        public OpenInvoicePlacementRelationBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }
        public override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed)
                    return;
                _isDisposed = true;
                // The null-conditional call skips raising when no handler is attached;
                // EventArgs.Empty is the shared empty instance.
                OnDisposed?.RaiseEvent(this, EventArgs.Empty);
                base.Dispose(disposing);
            }
            catch(Exception ex)
            {
                // Failures go to the static Serilog logger with an empty message template and are
                // not rethrown.
                Log.Error(ex, "");
            }
        }
    }
}
