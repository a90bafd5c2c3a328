/*
 * Holds one turnover row: its date, debit and credit amounts, quantities, price and discount,
 * running remainder, and GUID references to related records. Read-only display strings are
 * computed from those values with the "N0" format. Product, unit and item-name lookups go through
 * an IDalTurnover passed to the constructor and are cached in private fields on first success, so
 * DepId and the GUIDs must be set before the first read. MapAsync copies one row into another
 * instance, and MapListAsync applies that copy to a whole sequence.
 */
using Newtonsoft.Json;
using PacketParser.DalInterfaces;
using PacketParser.Entities.Interfaces;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using System.Xml.Serialization;
using static PacketParser.Entities.WebErrorLog;

namespace PacketParser.Entities.Accounting
{
    public class GardeshTafsil : IGardeshTafsil, IItemAsyncMapper<GardeshTafsil, GardeshTafsil>, IHasGuid, IHasModified, IHasStatus
    {
        /// <summary>
        /// Cache behind PrdInfo. It is never cleared when PrdGuid or DepId change afterwards, so a
        /// later change keeps returning the first product found.
        /// </summary>
        IProduct _PrdInfo;
        public int RowIndex { get; set; }
        public DateTime Date { get; set; }
        public string DateSh
        {
            get
            {
                // Computed from Date on every read. The empty setter discards assigned values, so
                // mapping or deserializing into DateSh changes nothing.
                return Calendar.MiladiToCalture(Date);
            }
            set { }
        }
        public Guid? DepotGuid { get; set; }
        public string Description { get; set; }
        public Guid? AsGuid { get; set; }
        public short AsType { get; set; }
        public Document EnAsType
        {
            get
            {
                using (new JaegerMonitor())
                {
                    try
                    {

                        // AsType is reduced to a Document value. For example, 123 takes its first
                        // two digits, 12, which is at most 90, so the result is 12. 951 takes 95,
                        // which is above 90, so the result is the second character of "951",
                        // giving 5. A two-digit 95 also gives 5. Any parse or cast error is logged
                        // and rethrown.
                        short sh = AsType;
                        if (AsType > 99)
                        {
                            sh = short.Parse(AsType.ToString().Substring(0, 2));
                        }
                        if (sh > 90)
                        { sh = short.Parse(AsType.ToString().Substring(1, 1)); }
                        return (Document)sh;
                    }
                    catch (Exception exc)
                    {
                        ErrorLogInstance.StartLog(exc);

                        throw;
                    }
                }
            }
            set { }
        }
        public DocumentDet AsTypeEnum { get; set; }
        public decimal Debit { get; set; } = 0; //بدهکار
        public decimal Credit { get; set; } = 0; //بستانکار
        public int SanadNO { get; set; } = 0;
        public int SanadSt { get; set; } = 0;

        public string Serial { get; set; }
        public decimal Price { get; set; }
        public decimal Discount { set; get; }
        public float DiscountPercent
        {
            get
            {
                // The line total is Price times QT, rounded to whole units. If it is zero or less,
                // 0 is returned so there is no division by zero. Example: Price 1000, QT 3 and
                // Discount 150 give 3000 and 100*150/3000 = 5.
                decimal Sum = Math.Round(Price * (decimal)QT, 0);
                if (Sum <= 0)
                    return 0;
                return (float)Math.Round(
                    Convert.ToDecimal(100) * Discount / Sum, 0);
            }
            set { }
        }
        public int Id2 { get; set; }

        public float QT { get; set; }
        public float QT2 { get; set; }
        public Guid Guid { get; set; } = Guid.NewGuid();
        public decimal Bazaryab { get; set; }
        public Guid? VGuid { get; set; }
        public Guid? PrdGuid { get; set; }
        public string SanadDesc { get; set; }
        public DateTime DateMoaser { get; set; }
        public string DateMoaserSh
        {
            get
            {
                return Calendar.MiladiToCalture(DateMoaser);
            }
        }
        public decimal Rem { get; set; } = 0;
        public Guid? DecimalGuid { get; set; }
        public string RowDesc { get; set; }
        public Guid MoeinGuid { get; set; }
        public Guid KolGuid { get; set; }
        public Guid UGuid { get; set; }
        public decimal DecimalPrice { get; set; } = 0;
        public double DecimalQt { get; set; } = 0;
        public Guid DetailGuid { get; set; }
        public string Tashkhis
        {
            get
            {
                // Rem's sign chooses the label: one for a negative remainder, another for a
                // positive one, and a third for exactly zero. RemForDisplay shows only the
                // magnitude, so this label carries the sign.
                if (Rem < 0)
                    return "بد";
                if (Rem > 0)
                    return "بس";
                return "بی حساب";
            }
            set { }
        }
        public DateTime Modified { get; set; }

        /// <summary>
        /// Excluded from binary serialization, so a deserialized row resolves its unit again on
        /// first access.
        /// </summary>
        [NonSerialized]
        private IPrdVahed _prdVahed;
        /// <summary>
        /// Starts empty, so the first TafsilItemName read with a TafsilGuid set triggers a lookup.
        /// </summary>
        private string _TafsilItemName = "";

        public bool IsChecked { get; set; }
        public decimal Sood { get; set; }

        public GardeshTafsil()
        {
        }
        [JsonIgnore, XmlIgnore]
        public IDalTurnover DalTurnover { get; set; }
        /// <summary>
        /// Only instances built this way can resolve PrdInfo, PrdVahed and TafsilItemName. With the
        /// parameterless constructor, DalTurnover is null and those lookups give null or "".
        /// </summary>
        public GardeshTafsil(IDalTurnover dalTurnover)
        {
            DalTurnover = dalTurnover;
        }
        public short DepId { get; set; }

        /// <summary>
        /// بسیار کند عمل می‌کند
        /// </summary>
        [JsonIgnore, XmlIgnore]
        public IProduct PrdInfo
        {
            get
            {
                // Without a product GUID there is no lookup. A null lookup result is not cached,
                // so each later read queries DalTurnover again.
                if (PrdGuid == null || PrdGuid == Guid.Empty)
                    return null;
                return _PrdInfo ?? (_PrdInfo = (PrdGuid != null && PrdGuid != Guid.Empty) ?
                    DalTurnover?.GetProduct(DepId, PrdGuid.Value)
                    : null
                     );

            }
            set
            {
                _PrdInfo = value;
            }
        }


        /// <summary>
        /// بسیار کند عمل می‌کند
        /// </summary>
        [JsonIgnore, XmlIgnore]
        public IPrdVahed PrdVahed
        {
            // Like PrdInfo, this getter returns null when DalTurnover is not set. When no
            // product resolves, it queries with Guid.Empty.
            get => _prdVahed ?? (_prdVahed = DalTurnover?.GetPrdVahed(DepId, PrdInfo?.GuidVahed ?? Guid.Empty));
            set => _prdVahed = value;
        }

        public string TafsilItemName
        {
            get
            {
                // Returns null only when TafsilGuid is missing. A missing DalTurnover or an
                // unknown item yields "", and because "" counts as empty, the lookup is retried on
                // every read.
                if (TafsilGuid == null || TafsilGuid == Guid.Empty)
                    return null;
                if (string.IsNullOrEmpty(_TafsilItemName))
                {
                    _TafsilItemName = DalTurnover?.GetTafsil(DepId, TafsilGuid.Value)?.Name ?? "";
                }
                return _TafsilItemName;

            }
            set
            {
                _TafsilItemName = value;
            }
        }
        public Guid? TafsilGuid { get; set; }

        /// <summary>
        ///  Only Used As Packet
        /// </summary>
        public string RowSumForDisplay
        {
            get
            {
                // Shows the unsigned difference. For example, Credit 200 and Debit 500 give "300".
                return Math.Abs(Credit - Debit).ToString("N0");
            }
            set { }
        }
        /// <summary>
        ///  Only Used As Packet
        /// </summary>
        public string vahedForDisplay
        {
            get
            {
                // Reading this goes through PrdVahed and PrdInfo, so it can cost two data-access
                // calls.
                return PrdVahed?.Name ?? "";
            }
            set { }
        }

        /// <summary>
        /// بسیار کند عمل می‌کند
        /// </summary>
        public string DescForDisplay
        {
            get
            {
                try
                {
                    // Reading PrdInfo can query DalTurnover, which is why this property is slow.
                    if (PrdInfo != null)
                    {
                        var pName = PrdInfo.Name ?? "";
                        var prdCode = PrdInfo.Code.ToString() ?? "";

                        return " ( " + pName + " - " + prdCode + " ) " + RowDesc;
                    }
                    else if ((short)EnAsType == 0)
                    {
                        // Reached when no product resolves and EnAsType maps to 0. Exceptions
                        // thrown by EnAsType are caught below, and this property then returns
                        // null.
                        return "مانده از قبل (-)";
                    }
                    else return RowDesc ?? "";

                }
                catch (Exception e)
                {
                    ErrorLogInstance.StartLog(e);
                    // Callers receive null rather than an exception when formatting fails.
                    return null;
                }
            }
            set { }
        }
        public string CreditForDisplay
        {
            get
            {
                // "N0" rounds to no decimals and uses the current culture's group separator, so
                // the output text differs between cultures.
                return Credit.ToString("N0");
            }
            set { }
        }
        public string DebitForDisplay
        {
            get
            {
                return Debit.ToString("N0");
            }
            set { }
        }
        public string DiscountForDisplay
        {
            get
            {
                return Discount.ToString("N0");
            }
            set { }
        }
        public string PriceForDisplay
        {
            get
            {
                return Price.ToString("N0");
            }
            set { }
        }
        /// <summary>
        ///  Only Used As Packet
        /// </summary>
        public string RemForDisplay//Only Used As Packet
        {
            get
            {
                // Rem of -1500 displays as "1,500" under a culture whose group separator is a
                // comma. Tashkhis tells the two signs apart.
                var sum = Rem;
                if (sum < 0)
                {
                    sum = sum * -1;
                }
                return sum.ToString("N0");
            }
            set { }
        }
        /// <summary>
        /// New rows start active.
        /// </summary>
        public bool Status { get; set; } = true;

        /// <param name="source">sorce of map.</param>
        /// <param name="destination">distanation of map.</param>
        /// <param name="tranName">get TransName</param>
        /// <param name="contextGuid">get ContextGuid</param>
        public async Task<GardeshTafsil> MapAsync(string contextGuid, GardeshTafsil source, GardeshTafsil destination = null, string tranName = "", System.Threading.CancellationToken token = default)
        {
            // A null source yields null, not an empty row. A null destination is replaced by a new
            // instance built without DalTurnover.
            if (source == null)
            {
                return null;
            }
            if (destination == null)
            {
                destination = new GardeshTafsil();
            }
            try
            {

                // Only the values are copied. DalTurnover and the cached product and unit are not,
                // so the copy's lookups depend on the fields copied here.
                destination.Date = source.Date;
                destination.DateSh = source.DateSh;
                destination.DepotGuid = source.DepotGuid;
                destination.Description = source.Description;
                destination.AsGuid = source.AsGuid;
                destination.AsType = source.AsType;
                destination.EnAsType = source.EnAsType;
                destination.AsTypeEnum = source.AsTypeEnum;
                destination.Debit = source.Debit;
                destination.Credit = source.Credit;
                destination.SanadNO = source.SanadNO;
                destination.SanadSt = source.SanadSt;
                destination.Serial = source.Serial;
                destination.Price = source.Price;
                destination.Discount = source.Discount;
                destination.DiscountPercent = source.DiscountPercent;
                destination.Id2 = source.Id2;
                destination.QT = source.QT;
                destination.QT2 = source.QT2;
                destination.Guid = source.Guid;
                destination.Bazaryab = source.Bazaryab;
                destination.VGuid = source.VGuid;
                destination.PrdGuid = source.PrdGuid;
                destination.SanadDesc = source.SanadDesc;
                destination.DateMoaser = source.DateMoaser;
                destination.Rem = source.Rem;
                destination.RowIndex = source.RowIndex;
                destination.DecimalGuid = source.DecimalGuid;
                destination.RowDesc = source.RowDesc;
                destination.MoeinGuid = source.MoeinGuid;
                destination.KolGuid = source.KolGuid;
                destination.UGuid = source.UGuid;
                destination.DecimalPrice = source.DecimalPrice;
                destination.DecimalQt = source.DecimalQt;
                destination.DetailGuid = source.DetailGuid;
                // Tashkhis, DateSh, EnAsType, DiscountPercent and the display properties have
                // empty setters. These assignments read the source but leave the destination's
                // computed values unchanged.
                destination.Tashkhis = source.Tashkhis;


                destination.Status = source.Status;
                destination.Modified = source.Modified;
                destination.IsChecked = source.IsChecked;
                destination.Sood = source.Sood;

                destination.DepId = source.DepId;
                // The name cache is copied first, and the public setter then overwrites it with
                // the source's getter result. That read may itself query the source's DalTurnover.
                destination._TafsilItemName = source._TafsilItemName;
                destination.TafsilItemName = source.TafsilItemName;
                destination.TafsilGuid = source.TafsilGuid;
                destination.RowSumForDisplay = source.RowSumForDisplay;

                // Reading these source properties can trigger product and unit lookups on the
                // source, so mapping a row is slow when DalTurnover is set.
                destination.vahedForDisplay = source.vahedForDisplay;
                destination.DescForDisplay = source.DescForDisplay;
                destination.CreditForDisplay = source.CreditForDisplay;
                destination.DebitForDisplay = source.DebitForDisplay;
                destination.DiscountForDisplay = source.DiscountForDisplay;
                destination.PriceForDisplay = source.PriceForDisplay;
                destination.RemForDisplay = source.RemForDisplay;
            }
            catch (Exception e)
            {
                // Any exception is logged and swallowed, and the destination is returned with only
                // the fields copied before the failure.
                ErrorLogInstance.StartLog(e);
            }

            return destination;
        }

        /// <summary>  
        /// This Method runs the Map method for a list of items.
        /// </summary>        
        /// <param name="source">sorce of map.</param> 
        /// <param name="destination">distanation of map.</param>
        /// <param name="tranName">get TransName</param>
        /// <param name="contextGuid">get ContextGuid</param>
        public Task<List<GardeshTafsil>> MapListAsync(string contextGuid, IEnumerable<GardeshTafsil> source, List<GardeshTafsil> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
        {
            // Passes this instance as the item mapper, so each element goes through MapAsync
            // above.
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
    }
}
