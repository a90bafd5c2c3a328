/*
 * Holds one link between an invoice and an order, with an Ordinal position, tied to a context
 * through ContextGuid. Disposal runs at most once. It raises OnDisposed for subscribers, then
 * passes to the base disposal, and any failure is logged rather than thrown.
 */
using EntityCache.Repository;
using Serilog;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting.Order.OpenInvoices;
using System;
using System.Threading.Tasks;
using PacketParser;

namespace EntityCache.Business.OrderDepot.OpenInvoices
{
    public class OpenInvoiceOrderRelationBusiness : Serializable<OpenInvoiceOrderRelationBusiness>, IOpenInvoiceOrderRelation, IHasContext, IDisposable
    {
        #region events        
        public event Func<object, EventArgs, Task> OnDisposed;
        #endregion

        #region private members
        /// <summary>
        /// Set before the event is raised, so a handler that disposes this object again returns at
        /// once instead of raising OnDisposed a second time.
        /// </summary>
        private bool _isDisposed;
        #endregion

        #region properties
        public Guid InvoiceGuid { get; set; }
        public Guid OrderGuid { get; set; }
        public short Ordinal { get; set; }
        #endregion

        #region interface impl.
        public string ContextGuid { get; set; }
        #endregion

        #region constructor
        public OpenInvoiceOrderRelationBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }
        #endregion

        #region public method & functions
        public override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed)
                    return;

                _isDisposed = true;

                if (OnDisposed != null)
                    OnDisposed?.RaiseEvent(this, new EventArgs());

                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        #endregion
    }
}
