using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting;
using System;

namespace EntityCache.Business.Accounting
{
    /// <summary>
    /// One row of a stock count (انبارگردانی): a product in a depot with its shortage (QtKasr),
    /// surplus (QtEzafe) and counted amount, priced at UnitPrice. The product and depot names are
    /// filled for display only; the row is saved with its master PrdAnbarGardaniBusiness.
    /// </summary>
    public class PrdAnbarGardaniDetBusiness : Serializable<PrdAnbarGardaniDetBusiness>, IPrdAnbarGardaniDet, IHasContext
    {
        public PrdAnbarGardaniDetBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        /// <summary>
        /// A new row of this master, for the given product and depot when known.
        /// </summary>
        public static PrdAnbarGardaniDetBusiness GetFactory(string contextGuid, PrdAnbarGardaniBusiness master, Guid? prdGuid = null, Guid? dptGuid = null)
        {
            return new PrdAnbarGardaniDetBusiness(contextGuid)
            {
                MasterGuid = master?.Guid ?? Guid.Empty,
                PrdGuid = prdGuid ?? Guid.Empty,
                DptGuid = dptGuid ?? Guid.Empty,
                Modified = DateTime.Now
            };
        }

        #region Properties
        public string ContextGuid { get; set; }
        public Guid Guid { get; set; } = Guid.NewGuid();
        public DateTime Modified { get; set; }
        public bool Status { get; set; } = true;
        public Guid MasterGuid { get; set; }
        public Guid PrdGuid { get; set; }
        /// <summary>
        /// Date of the product's last stock count, and of its first and last vouchers, as the stock-count detail report reads them.
        /// </summary>
        public DateTime? LastAnbarGardaniDate { get; set; }
        public DateTime? FirstSanadDate { get; set; }
        public DateTime? LastSanadDate { get; set; }
        public Guid DptGuid { get; set; }
        public decimal QtKasr { get; set; }
        public decimal QtEzafe { get; set; }
        // IPrdAnbarGardaniDet (and the web row) keep the quantities as double; the sheet computes in decimal.
        double IPrdAnbarGardaniDet.QtKasr { get => (double)QtKasr; set => QtKasr = (decimal)value; }
        double IPrdAnbarGardaniDet.QtEzafe { get => (double)QtEzafe; set => QtEzafe = (decimal)value; }
        public decimal UnitPrice { get; set; }
        /// <summary>
        /// Counted amount of the product in the depot.
        /// </summary>
        public decimal? QtRealAmount { get; set; }
        /// <summary>
        /// Amount the depot held before the count.
        /// </summary>
        public decimal Amount { get; set; }
        public decimal KasrSum => QtKasr * UnitPrice;
        public decimal EzafeSum => QtEzafe * UnitPrice;

        public decimal QtKasrForDisplay { get => QtKasr; set => QtKasr = value; }
        public decimal QtEzafeForDisplay { get => QtEzafe; set => QtEzafe = value; }
        public decimal? QtRealAmountForDisplay { get => QtRealAmount; set => QtRealAmount = value; }

        public string PrdName { get; set; }
        public string PrdCode { get; set; }
        public string PrdVahedName { get; set; }
        public string PrdGroupName { get; set; }
        public string PrdDepotName { get; set; }
        public Guid ProductGroupGuid { get; set; }
        /// <summary>بارکدهای کالای ردیف، برای جستجوی ردیف با بارکد</summary>
        public System.Collections.Generic.List<BarcodeBusiness> PrdBarcodeList { get; set; }
        /// <summary>برگه انبارگردانی این ردیف</summary>
        [Newtonsoft.Json.JsonIgnore]
        public PrdAnbarGardaniBusiness AnbarGardaniMaster { get; set; }

        /// <summary>Takes the row out of the count: no counted quantity, no shortage or surplus.</summary>
        public void Reset()
        {
            QtRealAmount = null;
            QtKasr = 0;
            QtEzafe = 0;
        }

        /// <summary>The serials of the sheet linked to this row.</summary>
        public System.Threading.Tasks.Task<System.Collections.Generic.List<PrdSerialBusiness>> GetSerialsAsync()
            => System.Threading.Tasks.Task.FromResult(System.Linq.Enumerable.ToList(System.Linq.Enumerable.Where(
                AnbarGardaniMaster?.SerialList ?? new System.Collections.Generic.List<PrdSerialBusiness>(),
                q => q.DetList != null && System.Linq.Enumerable.Any(q.DetList, d => d.DetailGuid == Guid))));

        /// <summary>Links the chosen serials to this row on the sheet (stored with the sheet).</summary>
        public System.Threading.Tasks.Task AddRangeToSerialList(EnSystem system, System.Collections.Generic.List<PrdSerialBusiness> serials)
            => AnbarGardaniMaster?.AddRangeToSerialListAsync(system, this, serials) ?? System.Threading.Tasks.Task.CompletedTask;
        #endregion

        /// <summary>
        /// بررسی ردیف پیش از ذخیره برگه: کالا باید در فهرست کالاها باشد، انبار تعیین شده باشد و کسری و
        /// اضافی منفی نباشند. حذف برگه ردیف را بررسی نمی کند.
        /// </summary>
        public System.Threading.Tasks.Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> CheckValidationAsync(
            System.Collections.Generic.IEnumerable<IProductCompact> prdList, EnSystem system, bool isDeleteAction,
            System.Threading.CancellationToken token = default, string tranName = "")
        {
            var res = new PacketParser.BusinessLayer.ReturnedSaveFuncInfo();
            if (isDeleteAction)
                return System.Threading.Tasks.Task.FromResult(res);
            var prd = System.Linq.Enumerable.FirstOrDefault(prdList ?? System.Linq.Enumerable.Empty<IProductCompact>(), p => p.Guid == PrdGuid);
            if (PrdGuid == Guid.Empty || prd == null)
                res.AddError(system, $"کالای ردیف {PrdName} {PrdCode} یافت نشد");
            if (DptGuid == Guid.Empty)
                res.AddError(system, $"برای کالای {PrdName} انبار انتخاب نشده است");
            if (QtKasr < 0 || QtEzafe < 0)
                res.AddError(system, $"کسری و اضافی کالای {PrdName} نباید منفی باشد");
            return System.Threading.Tasks.Task.FromResult(res);
        }
    }
}
