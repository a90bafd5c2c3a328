/*
 * Represents a product unit record that carries a tax unit name and a delivery-status icon. The
 * constructor looks the tax name up once, by Guid, in a TaxUnits setting's UnitList. TaxName has a
 * private setter, so it stays null unless that lookup finds a match. ServerStatusImage maps the
 * current ServerStatus to one of five ImageResourceManager images.
 */
using EntityCache.Utilities;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Settings.Accounting;
using System;
using System.Linq;
namespace EntityCache.Business.Products.ProductUnit
{
    public class ProductVahedModel : IPrdVahed, IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {
        public Guid Guid { get; set; }
        public string Description { get; set; }
        public string Name { get; set; }
        public string TaxName { get; private set; }
        public ServerStatusForClient ServerStatus { get; set; }
        public bool DecimalSales { get; set; }
        public Guid? TaxUnitGuid { get; set; }
        public DateTime Modified { get; set; }
        public bool Status { get; set; }
        public byte[] ServerStatusImage
        {
            get
            {
                {
                    var status = ServerStatus;
                    // Both delivered states share one icon; any status not matched here or below
                    // falls through to ServerStatusNone.
                    if ((status == ServerStatusForClient.SuccessfulyDelivery) || (status == ServerStatusForClient.SuccessfulyDeliveryByCommunicator))
                        return ImageResourceManager.ServerStatusDelivered;

                }

                if ((ServerStatus == ServerStatusForClient.DeliveryFailed))
                    return ImageResourceManager.ServerStatusDeliveryFailed;

                if ((ServerStatus == ServerStatusForClient.Send))
                    return ImageResourceManager.ServerStatusSent;

                if ((ServerStatus == ServerStatusForClient.SendError))
                    return ImageResourceManager.ServerStatusSentError;

                return ImageResourceManager.ServerStatusNone;
            }
        }

        public ProductVahedModel(TaxUnits setting, Guid? guid)
        {
            LoadTaxName(setting, guid);
        }

        private void LoadTaxName(TaxUnits setting, Guid? guid)
        {
            try
            {
                // Returns early, leaving TaxName null, when guid is null or Guid.Empty, or when
                // setting or its UnitList is null or empty.
                if ((((guid).HasValue ? (guid).GetValueOrDefault() : Guid.Empty) == Guid.Empty) || ((setting?.UnitList?.Any()) != true))
                    return;

                // SingleOrDefault throws if two units share this Guid; the catch below logs that
                // and TaxName stays unset.
                WebTaxUnit p = setting.UnitList.SingleOrDefault(q => q.Guid == guid.Value);
                if ((p == null))
                    return;

                TaxName = p.Name;
            }
            catch (Exception ex)
            {
                // The exception is logged under the method name and not rethrown, so construction
                // still completes.
                WebErrorLog.Instance.StartLog(ex, string.Empty, "LoadTaxName");
            }
        }
    }
}
