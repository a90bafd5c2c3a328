using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.BusinessLayer;
using PacketParser.Entities;

namespace EntityCache.Business
{
    /// <summary>
    /// What the invoice line window (FrmFactorDetail) reads and writes on its line and no other
    /// piece holds: the text forms of the visitor, tax and discount values, which sections show,
    /// the line's units, and the check before the line is accepted.
    /// </summary>
    public partial class OrderDetailBusiness
    {
        /// <summary>Raised when the line's store changes, so the window refreshes the stock shown.</summary>
        public event Func<object, EventArgs, Task> OnDepotChanged;

        public string PriceString => Price.ToString("N0");

        public string AvarezPercentString => PacketParser.Utilities.ToString(AvarezPercent, 3);

        public string VisitorPrice1String
        {
            get => VisitorPrice1.ToString("N0");
            set => VisitorPrice1 = PacketParser.Utilities.ParseToDecimal(value);
        }

        public string VisitorPrice1PercentString
        {
            get => VisitorPrice1Percent.ToString();
            set => VisitorPrice1Percent = (float)PacketParser.Utilities.ParseToDecimal(value);
        }

        public string VisitorPrice2PercentString => VisitorPrice2Percent.ToString();
        public string VisitorPrice3PercentString => VisitorPrice3Percent.ToString();
        public string VisitorPrice4PercentString => VisitorPrice4Percent.ToString();

        /// <summary>The sections the window opens checked: those the line already holds a value in.</summary>
        public bool DiscountChecked => Discount != decimal.Zero;
        public bool TaxChecked => Tax != decimal.Zero || Avarez != decimal.Zero;
        public bool VisitorChecked => VisitorPrice1 != decimal.Zero;
        public bool Visitor2Checked => VisitorPrice2 + VisitorPrice3 + VisitorPrice4 != decimal.Zero;

        /// <summary>A discount is offered on every document but the price inquiry.</summary>
        public bool DiscountVisible => MasterOrder?.FactorType != Document.Poreseh;

        /// <summary>The name of the unit the line is counted in: the second unit when one is chosen.</summary>
        public string VahedName => (_vGuid ?? Guid.Empty) != Guid.Empty && !string.IsNullOrEmpty(Unit2) ? Unit2 : ProductVahed;

        /// <summary>The price of one of the chosen unit: the base unit's price times the unit's factor.</summary>
        public Task<decimal> GetBahayeVahedAsync(EnSystem system, CancellationToken token = default)
            => Task.FromResult(V2Zarib == decimal.Zero ? Price : Math.Round(Price * V2Zarib, 0));

        /// <summary>The visitor shares are open on the line when its invoice names a visitor.</summary>
        public Task<bool> GetVisitorEnableAsync(CancellationToken token = default)
            => Task.FromResult((MasterOrder?.B1TafsilGuid ?? Guid.Empty) != Guid.Empty);

        /// <summary>The product's base unit and its other units (with the factor of each), for the unit box.</summary>
        public async Task<List<DisplayMultiVahed>> LstMultiVahedAsync(EnSystem system = EnSystem.None, CancellationToken token = default)
        {
            var list = new List<DisplayMultiVahed>();
            if (_prdInfo == null) return list;
            list.Add(new DisplayMultiVahed { Name = _prdInfo.VahedName, Guid = Guid.Empty, Quantity = 1 });
            var product = await _prdInfo.GetFullProductAsync(token);
            if (product == null) return list;
            void Add(Guid? guid, decimal qt)
            {
                if ((guid ?? Guid.Empty) == Guid.Empty || qt <= decimal.Zero) return;
                list.Add(new DisplayMultiVahed { Name = PrdVahedBusiness.Get(ContextGuid, guid.Value)?.Name ?? "", Guid = guid.Value, Quantity = qt });
            }
            Add(product.V2Guid, product.V2Qt);
            Add(product.V3Guid, product.V3Qt);
            Add(product.V4Guid, product.V4Qt);
            return list;
        }

        /// <summary>A workshop line takes its price as typed, not from the price list; no document sets it yet.</summary>
        public bool IsWorkshop { get; set; }

        public Task<ProductCompactBusiness> GetPrdInfoAsync(CancellationToken token = default) => GetPrdInfoAsync(EnSystem.None, token);

        /// <summary>Adds a serial; with checkExist a serial the line already holds is not added twice.</summary>
        public Task SetSerialAsync(Accounting.PrdSerialBusiness serial, EnSystem system, bool checkExist = true)
        {
            if (serial == null) return Task.CompletedTask;
            SerialStr ??= new List<Accounting.PrdSerialBusiness>();
            if (!checkExist || !SerialStr.Any(q => q.Guid == serial.Guid))
                SerialStr.Add(serial);
            return Task.CompletedTask;
        }

        public Task SetPriceAsync(EnSystem system, string value, CancellationToken token = default, string tranName = "")
            => SetPriceStringAsync(system, value, token, tranName);

        public void SetPrice(EnSystem system, decimal value) => _ = SetPriceAsync(system, value);

        /// <summary>The product's visitor shares and tax and toll rates, as percents of the row.</summary>
        public void SetProductProperties(decimal b1Percent, decimal b2Percent, decimal b3Percent, decimal b4Percent, decimal tax, decimal avarez)
        {
            VisitorPrice1Percent = (float)b1Percent;
            VisitorPrice2Percent = (float)b2Percent;
            VisitorPrice3Percent = (float)b3Percent;
            VisitorPrice4Percent = (float)b4Percent;
            TaxPercent = tax;
            AvarezPercent = avarez;
        }

        /// <summary>The party's sales of this product up to the invoice date that the line may refer to.</summary>
        public Task<IEnumerable<PacketParser.BusinessLayer.Models.KardexLinkedOrder>> GetKardexLinkedOrdersQueryAsync(CancellationToken token = default)
            => MasterOrder == null || _productGuid == Guid.Empty
                ? Task.FromResult<IEnumerable<PacketParser.BusinessLayer.Models.KardexLinkedOrder>>(new List<PacketParser.BusinessLayer.Models.KardexLinkedOrder>())
                : Accounting.KardexBusiness.GetAllLinkSellAsync(ContextGuid, MasterOrder.TafsilGuid, _productGuid, MasterOrder.GetDate(), token);

        public Task SetQuantity2StringAsync(EnSystem system, string value, CancellationToken token = default)
            => SetV2QtAsync(system, string.IsNullOrWhiteSpace(value) ? (decimal?)null : PacketParser.Utilities.ParseToDecimal(value), token);

        public Task SetDiscountStringAsync(EnSystem system, string value, CancellationToken token = default)
            => SetDiscountAsync(system, PacketParser.Utilities.ParseToDecimal(value), token);

        public Task SetDiscountPersentStringAsync(EnSystem system, string value, CancellationToken token = default)
            => SetDiscountPercentAsync(system, PacketParser.Utilities.ParseToDecimal(value), token);

        /// <summary>
        /// The line may be accepted when it names a product, a positive quantity, a price that is
        /// not negative, a discount no larger than the row and, for goods, a store.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> CheckValidationAsync(EnSystem system, bool isForTesting = false,
            CancellationToken token = default, string tranName = "")
        {
            var ret = new ReturnedSaveFuncInfo();
            if (_productGuid == Guid.Empty)
                ret.AddReturnedValue(ReturnedState.Error, "کالا انتخاب نشده است");
            if (Quantity <= decimal.Zero)
                ret.AddReturnedValue(ReturnedState.Error, "مقدار باید بیشتر از صفر باشد");
            if (Price < decimal.Zero)
                ret.AddReturnedValue(ReturnedState.Error, "فی نمی تواند منفی باشد");
            if (Discount > Math.Floor(Math.Round(Quantity, 3) * Price))
                ret.AddReturnedValue(ReturnedState.Error, "تخفیف از مبلغ ردیف بیشتر است");
            if (IsKala && _depotGuid == Guid.Empty && MasterOrder?.FactorType != Document.Poreseh)
                ret.AddReturnedValue(ReturnedState.Warning, "انبار انتخاب نشده است");
            return Task.FromResult(ret);
        }
    }
}
