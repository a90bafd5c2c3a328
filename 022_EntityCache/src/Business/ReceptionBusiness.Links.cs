using EntityCache.Business.Accounting;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business
{
    /// <summary>
    /// A receipt's links to the documents it settles (an invoice paid by it), and a new receipt
    /// with the defaults of the current cashier.
    /// </summary>
    public partial class ReceptionBusiness
    {
        /// <summary>
        /// Links the receipt to a document for the given amount. A document already linked is left
        /// as it is (and isClear is then ignored); with isClear the new link becomes the only one.
        /// Failures are logged, not thrown.
        /// </summary>
        /// <summary>Links a document the user picked (the attachment's link-type picker) with no amount yet.</summary>
        public void AddToLinkedSanads(Guid relatedSanadGuid, Document relatedSanadType, bool isClear)
            => _ = AddToLinkedSanadsAsync(relatedSanadGuid, relatedSanadType, 0, isClear);

        public async Task AddToLinkedSanadsAsync(Guid relatedSanadGuid, Document relatedSanadType, decimal price, bool isClear = false)
        {
            using var jm = new JaegerMonitor();
            try
            {
                if (_linkedSanad?.ChildList?.FirstOrDefault(p => p.SanadGuid == relatedSanadGuid && p.SanadType == relatedSanadType) != null)
                    return;
                var relation = new TableRelationShipBusiness(ContextGuid)
                {
                    ContextGuid = ContextGuid,
                    Guid = Guid.NewGuid(),
                    IsInRelationSanad = false,
                    Price = price,
                    SanadGuid = relatedSanadGuid,
                    SanadType = relatedSanadType,
                    Status = true
                };
                _linkedSanad ??= new TableRelationShipBusiness(ContextGuid);
                if (isClear)
                    _linkedSanad.ClearDets();
                await _linkedSanad.AddChildListAsync(new List<TableRelationShipBusiness> { relation });
            }
            catch (ThreadAbortException) { }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Drops the link to the given document; with no such link nothing changes.
        /// </summary>
        public void RemoveFromLinkedSanad(Guid sanadGuid, Document sanadType)
        {
            var item = _linkedSanad?.ChildList?.FirstOrDefault(k => k.SanadGuid == sanadGuid && k.SanadType == sanadType);
            if (item != null)
                _linkedSanad.RemoveFromDets(item);
        }

        /// <summary>
        /// A new receipt dated now, by the current cashier, from the given payer's account.
        /// </summary>
        public static async Task<ReceptionBusiness> GenerateNewWithDefaultsAsync(string contextGuid, EnSystem system, Guid? tafsilGuid = null,
            string description = "", OrderBusiness order = null, CancellationToken token = default, string tranName = "")
        {
            var ret = new ReceptionBusiness(contextGuid, order)
            {
                Guid = Guid.NewGuid(),
                ChangeStatus = EntityChangeSt.New,
                Date = DateTime.Now,
                Description = description ?? ""
            };
            var cashier = await CashierBusiness.GetCurrentCashierAsync(contextGuid, token, tranName);
            if (cashier != null)
                ret.UserGuid = cashier.Guid;
            if ((tafsilGuid ?? Guid.Empty) != Guid.Empty)
                await ret.SetTafsilGuidAsync(tafsilGuid.Value, system, token, tranName);
            return ret;
        }
    }
}
