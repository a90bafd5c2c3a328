/*
 * Holds one produced-goods row of a production document: a quantity, a depot, and a product whose
 * compact record is loaded through SetProductGuidAsync. The product Guid lives in a private field,
 * and both GetProductGuid and ProductGuid expose it. PrdCode, PrdName and PrdVahed read from the
 * loaded Prd, while the depot and its name are looked up from the cache on every read. Serials
 * gathered through SetSerialAsync stay in SerialStr, and CheckValidation checks only that the
 * quantity is positive.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Filters;
using static PacketParser.Utilities;
using Serilog;

namespace EntityCache.Business.Accounting.Tolid.Base
{
    public abstract class BaseExportBusiness : IHasContext, IHasJustGuid
    {
        private Guid productGuid;
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public string ContextGuid { get; set; }
        public bool Status { get; }
        public Guid MasterGuid { get; set; }

        public Guid GetProductGuid()
        {
            return productGuid;
        }


        public async Task SetProductGuidAsync(Guid value, EnSystem system, CancellationToken token, string tranName)
        {
            try
            {
                // The Guid is stored before the early return, so on WpfMobileGoods ProductGuid
                // changes but Prd and the names read from it keep their earlier values, or stay
                // null if Prd was never loaded.
                productGuid = value;
                if (system == EnSystem.WpfMobileGoods) return;

                Prd = await ProductCompactBusiness.GetAsync(ContextGuid, value, system, null, tranName, token, true);
            }
            catch (Exception ex)
            {
                // Failures are logged and rethrown, so the caller sees the exception with
                // productGuid already changed.
                Log.Error(ex, "");
                throw;
            }
        }

        public string PrdCode => Prd?.IdProduct;
        public string PrdName => Prd?.Name;

        public string PrdVahed => Prd?.VahedName;

        public Guid DepotGuid { get; set; }
        public Guid ProductGuid => GetProductGuid();

        /// <summary>Serials of the row; the repository saves them after the row.</summary>
        public System.Collections.Generic.List<PrdSerialBusiness> SerialStr { get; set; } = new System.Collections.Generic.List<PrdSerialBusiness>();

        /// <summary>Adds the serial (once) to the row's serials.</summary>
        public Task SetSerialAsync(PrdSerialBusiness serial)
        {
            if (serial == null) return Task.CompletedTask;
            SerialStr ??= new System.Collections.Generic.List<PrdSerialBusiness>();
            // Serials are matched by Guid, so adding a second serial with the same Guid keeps the
            // first and drops the new one.
            if (!System.Linq.Enumerable.Any(SerialStr, q => q.Guid == serial.Guid))
                SerialStr.Add(serial);
            return Task.CompletedTask;
        }
        public string DepotName => Depot?.Name;

        public string Description { get; set; }
        public decimal Quantity { get; set; }
        public Guid? V2Guid { get; set; }

        public virtual decimal Price { get; }


        public ProductCompactBusiness Prd { get; private set; }


        public DepotBusiness Depot => DepotBusiness.Get(ContextGuid, DepotGuid);



        public BaseExportBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        public virtual ReturnedSaveFuncInfo CheckValidation(EnSystem system)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                // A zero or negative quantity adds an error, while 0.5 passes.
                if (Quantity <= 0) res.AddError(system, "مقدار وارد شده صحیح نیست ، لطفا میزان تولید را وارد نمایید .");
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }

            return res;
        }
    }
}
