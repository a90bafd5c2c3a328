/*
 * Represents one item row of a web order: the product, quantity, prices, discount, visitor and
 * hazine amounts, and the values derived from them. Quantity and V2Qt store raw doubles and pass
 * them through DoubleFix.FixDouble on every read. RowSum and the percent getters are computed on
 * each read from those stored values, so they always follow later edits. The second constructor
 * builds a row from a WebGardeshTafsili, accepting only four AsType codes and logging and
 * rethrowing anything that fails.
 */
using Newtonsoft.Json;
using PacketParser.Entities.Interfaces;

using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace PacketParser.Entities
{
    /// <summary>
    /// Item detail in web order
    /// </summary>
    [Serializable]
    public class WebOrderDetail : Serializable<WebOrderDetail>, IOrderDetail
    {
        /// <summary>
        /// This is the multiplier that turns a ratio into a percentage in DiscountPercent and the
        /// four VisitorPrice percent getters, so changing it changes all five.
        /// </summary>
        private const int ChunckSizeKB = 100;
        /// <summary>
        /// Since another constructor is declared, this is the only way to build the type with no
        /// arguments, which XmlSerializer requires; every property keeps its initializer or
        /// default.
        /// </summary>
        public WebOrderDetail()
        {
        }

        [Obsolete]
        public int ID { get; set; }
        public Guid ProductGuid { get; set; } = Guid.Empty;
        public int ProductId { get; set; }
        public string ProductName { get; set; }
        private Double _Quantity;
        /// <summary>
        /// The setter stores the raw value and the getter returns it through DoubleFix.FixDouble,
        /// so RowSum and DiscountPercent work on the fixed value, not on what was assigned.
        /// </summary>
        public Double Quantity { get => DoubleFix.FixDouble(_Quantity); set => _Quantity = value; }
        public decimal Price { get; set; }
        public decimal? Price2 { get; set; }
        public Guid? PriceTypeGuid { get; set; }
        public short DepotId { get; set; }
        public string Description { get; set; }
        public decimal Discount { get; set; }
        private Double? _V2Qt = 0;
        /// <summary>
        /// Starts at 0 rather than null; a null stays null on read, and any other value goes
        /// through DoubleFix.FixDouble just as Quantity does.
        /// </summary>
        public Double? V2Qt { get => _V2Qt.HasValue ? DoubleFix.FixDouble(_V2Qt.Value) : (Double?)null; set => _V2Qt = value; }
        public string Serial { get; set; }
        public decimal VisitorPrice1 { get; set; }
        public decimal VisitorPrice2 { get; set; }
        public decimal VisitorPrice3 { get; set; }
        public decimal VisitorPrice4 { get; set; }
        public decimal TotalVisitorPrice { get; }
        public decimal TotalHazinePrice { get; set; }
        public decimal Tax { get; set; }
        [JsonIgnore, XmlIgnore]
        public bool IsEdit { get; set; }
        public decimal Avarez { get; set; }
        /// <summary>
        /// Rounds Quantity times Price to a whole number using decimal's default banker's rounding
        /// before taking off Discount; for example, 2.5 × 3 = 7.5 rounds to 8, and 0.5 × 5 = 2.5
        /// rounds to 2, so with Discount 1 the results are 7 and 1.
        /// </summary>
        public decimal RowSum => Math.Round((decimal)Quantity * Price, 0) - Discount;
        public decimal V2Price { get; set; }
        public decimal Hazine1Price { get; set; }
        public decimal Hazine2Price { get; set; }
        public decimal Hazine3Price { get; set; }
        public decimal Hazine4Price { get; set; }
        public decimal Hazine5Price { get; set; }
        public Guid? VGuid { get; set; } = Guid.Empty;
        // The product side's tafsil (Acc_OrderDetail.ProductTafsilGuid), set where version-5 rows are read.
        public Guid? ProductTafsilGuid { get; set; }
        /// <summary>
        /// Each new instance gets its own Guid, including instances built by the parameterless
        /// constructor before any deserialized value replaces it.
        /// </summary>
        public Guid Guid { get; set; } = Guid.NewGuid();
        public decimal DecimalQt { get; set; }
        public decimal DecimalPrice { get; set; }
        public Guid? DecimalGuid { get; set; } = Guid.Empty;
        public decimal DecimalSum { get; }
        public EnPriceType PriceType { get; set; }
        public Guid DepotGuid { get; set; }

        [JsonIgnore, XmlIgnore]
        public float DiscountPercent
        {
            get
            {
                // A zero or negative gross amount returns 0, which avoids dividing by zero.
                if ((decimal)Quantity * Price <= 0) return 0;

                // The discount is taken against the unrounded gross amount: Quantity 2, Price 500
                // and Discount 50 give 50 / 1000 × 100 = 5.000.
                return (float)decimal.Round(Discount / ((decimal)Quantity * Price) * ChunckSizeKB, 3);
            }
        }

        [JsonIgnore, XmlIgnore]
        public float VisitorPrice1Percent
        {
            get
            {
                // These percentages are measured against RowSum, which has already had Discount
                // taken off and been rounded, unlike DiscountPercent; a RowSum of 0 or less gives
                // 0.
                if (RowSum <= 0) return 0;

                return (float)decimal.Round(VisitorPrice1 / RowSum * ChunckSizeKB, 3);
            }
        }

        [JsonIgnore, XmlIgnore]
        public float VisitorPrice2Percent
        {
            get
            {
                if (RowSum <= 0) return 0;

                return (float)decimal.Round(VisitorPrice2 / RowSum * ChunckSizeKB, 3);
            }
        }

        [JsonIgnore, XmlIgnore]
        public float VisitorPrice3Percent
        {
            get
            {
                if (RowSum <= 0) return 0;

                return (float)decimal.Round(VisitorPrice3 / RowSum * ChunckSizeKB, 3);
            }
        }

        [JsonIgnore, XmlIgnore]
        public float VisitorPrice4Percent
        {
            get
            {
                if (RowSum <= 0) return 0;

                return (float)decimal.Round(VisitorPrice4 / RowSum * ChunckSizeKB, 3);
            }
        }
        [DefaultValue(true)]
        public bool Status { get; set; } = true;
        public DateTime Modified { get; set; }
        public WebOrderAbad AbadStr { get; set; }
        public EntityChangeSt OrderDetState { get; set; }
        public System.Collections.Generic.List<WebPrdSerial> SerialStr { get; set; }

        public WebOrderDetail(WebGardeshTafsili item)
        {
            try
            {
                // Only these four AsType values are accepted; any other throws an
                // ArgumentException, which the catch logs before passing it on.
                if (item.AsType != 9300
                    && item.AsType != 9400
                    && item.AsType != 9700 && item.AsType != 9800)
                    throw new ArgumentException("SanadType is Out of range" + item.ToString(false));

                Quantity = item.QT;
                // QT2 is cast to double, so V2Qt is never null on a row built here.
                V2Qt = (double)item.QT2;
                // Throws InvalidOperationException when PrdGuid has no value; the catch below
                // logs it and rethrows.
                ProductGuid = item.PrdGuid.Value;
                Price = item.Price;
                Discount = item.Discount;
                Description = item.RowDesc;
                DepotId = item.DepotId;
                VisitorPrice1 = item.Bazaryab;
            }
            catch (Exception ex)
            {
                // Failures are logged and then rethrown, so a rejected or partial item never
                // yields an object.
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                throw;
            }
        }
    }
}
