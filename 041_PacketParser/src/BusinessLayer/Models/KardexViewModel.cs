/*
 * Holds one product-and-depot row of a kardex report, with product details, price tiers, and
 * figures split into Pre, Between and After periods. Each period stores entry and exit quantities
 * and sums, the remaining quantity and price, Sood and discount. It also derives a per-unit Sood
 * from its stored fields. The Total properties add the three periods together on every read. All
 * derived values are computed on read from the stored fields, so changing a period field changes
 * every total that depends on it.
 */
using PacketParser.Entities;
using System;

namespace PacketParser.BusinessLayer.Models
{
    public class KardexViewModel
    {
        /// <summary>
        /// The parameterless constructor keeps the DigitForRound default of 3.
        /// </summary>
        public KardexViewModel() { }

        /// <summary>A row whose figures are shown rounded to digitForRound decimal places.</summary>
        public KardexViewModel(short digitForRound)
        {
            // This overrides the initializer value of 3, since property initializers run before
            // the constructor body.
            DigitForRound = digitForRound;
        }

        /// <summary>Decimal places the row's figures are shown with.</summary>
        public short DigitForRound { get; set; } = 3;
        /// <summary>The kind of document of the row's last entry.</summary>
        public Document AsType { get; set; }
        public EnProductType ProductType { get; set; }
        public Guid? ProductV2Guid { get; set; }
        /// <summary>
        /// The variant quantities are decimal, while the period quantities below are double.
        /// </summary>
        public decimal ProductV2Qt { get; set; }
        public string ProductV2Name { get; set; }
        public Guid? ProductV3Guid { get; set; }
        public decimal ProductV3Qt { get; set; }
        public string ProductV3Name { get; set; }
        public Guid? ProductV4Guid { get; set; }
        public decimal ProductV4Qt { get; set; }
        public string ProductV4Name { get; set; }
        public decimal Sell1 { get; set; }
        public decimal Sell2 { get; set; }
        public decimal Sell3 { get; set; }
        public decimal Sell4 { get; set; }
        public decimal Sell5 { get; set; }
        public decimal Sell6 { get; set; }
        public decimal Sell7 { get; set; }
        public decimal Sell8 { get; set; }
        public decimal Buy1 { get; set; }
        public decimal Buy2 { get; set; }
        public decimal Buy3 { get; set; }
        public Guid ProductGroupGuid { get; set; }
        public Guid Guid { get; set; }
        public Guid ProductGuid { get; set; }
        public string ProductCode { get; set; }
        public string ProductName { get; set; }
        public string ProductVahedName { get; set; }
        public double ProductOrderPoint { get; set; }
        public Guid DepotGuid { get; set; }
        public string DepotName { get; set; }
        /// <summary>
        /// Each period has its own flag named RemManfiOnGardesh; nothing in this class sets or
        /// reads them.
        /// </summary>
        public bool PreRemManfiOnGardesh { get; set; }
        public DateTime PreDate { get; set; }
        public decimal PreDiscount { get; set; }
        public double PreVorrodQt { get; set; }
        public decimal PreVorrodSum { get; set; }
        public double PreKhoroojQt { get; set; }
        public decimal PreKhorojSum { get; set; }
        public decimal PreRemUnitPrice { get; set; }
        public double PreRemQt { get; set; }
        public decimal PreTotalSood { get; set; }
        public decimal PreRemTotalPrice { get; set; }
        public decimal PreVisitorPrice { get; set; }
        /// <summary>
        /// Sood per exited unit, rounded with Math.Round to zero decimals with no regard to
        /// DigitForRound. Math.Round on a decimal rounds midpoints to even by default, so 1000 over
        /// 3 gives 333 and 5 over 2 gives 2. When the quantity is zero or negative, or NaN (NaN
        /// &gt; 0 is false), the result is 0 and no division happens. A positive infinity passes
        /// the check, and the cast to decimal then throws OverflowException.
        /// </summary>
        public decimal PreUnitSood
        {
            get
            {
                if (PreKhoroojQt > 0)
                {
                    return Math.Round(PreTotalSood / (decimal)PreKhoroojQt, 0);
                }
                return decimal.Zero;
            }
        }
        public bool BetweenRemManfiOnGardesh { get; set; }
        public DateTime BetweenDate { get; set; }
        public decimal BetweenDiscount { get; set; }
        public double BetweenVorrodQt { get; set; }
        public decimal BetweenVorrodSum { get; set; }
        public double BetweenKhoroojQt { get; set; }
        public decimal BetweenKhorojSum { get; set; }
        public decimal BetweenRemUnitPrice { get; set; }
        public double BetweenRemQt { get; set; }
        public decimal BetweenTotalSood { get; set; }
        public decimal BetweenRemTotalPrice { get; set; }
        public decimal BetweenVisitorPrice { get; set; }
        /// <summary>
        /// Same rule as PreUnitSood, applied to the Between figures: zero when the quantity is not
        /// positive, otherwise rounded to whole units.
        /// </summary>
        public decimal BetweenUnitSood
        {
            get
            {
                if (BetweenKhoroojQt > 0)
                {
                    return Math.Round(BetweenTotalSood / (decimal)BetweenKhoroojQt, 0);
                }
                return decimal.Zero;
            }
        }
        public bool AfterRemManfiOnGardesh { get; set; }
        public DateTime AfterDate { get; set; }
        public decimal AfterDiscount { get; set; }
        public double AfterVorrodQt { get; set; }
        public decimal AfterVorrodSum { get; set; }
        public double AfterKhoroojQt { get; set; }
        public decimal AfterKhorojSum { get; set; }
        public decimal AfterRemUnitPrice { get; set; }
        public double AfterRemQt { get; set; }
        public decimal AfterTotalSood { get; set; }
        public decimal AfterRemTotalPrice { get; set; }
        public decimal AfterVisitorPrice { get; set; }
        /// <summary>
        /// Same rule again for the After figures.
        /// </summary>
        public decimal AfterUnitSood
        {
            get
            {
                if (AfterKhoroojQt > 0)
                {
                    return Math.Round(AfterTotalSood / (decimal)AfterKhoroojQt, 0);
                }
                return decimal.Zero;
            }
        }
        /// <summary>
        /// These totals are plain sums of the three periods: Vorrod quantities of 5, 2 and 0 give
        /// 7.
        /// </summary>
        public double TotalVorodQt
        {
            get { return PreVorrodQt + BetweenVorrodQt + AfterVorrodQt; }
        }

        public decimal TotalVorodSum
        {
            get { return PreVorrodSum + BetweenVorrodSum + AfterVorrodSum; }
        }

        public double TotalKhorojQt
        {
            get { return PreKhoroojQt + BetweenKhoroojQt + AfterKhoroojQt; }
        }

        public decimal TotalKhorojSum
        {
            get { return PreKhorojSum + BetweenKhorojSum + AfterKhorojSum; }
        }

        public double TotalRemQt
        {
            get { return PreRemQt + BetweenRemQt + AfterRemQt; }
        }

        public decimal TotalRemTotalPrice
        {
            get { return PreRemTotalPrice + BetweenRemTotalPrice + AfterRemTotalPrice; }
        }

        /// <summary>
        /// This adds the three unit prices rather than averaging them, so 10, 12 and 11 give 33.
        /// </summary>
        public decimal TotalRemUnitPrice
        {
            get { return PreRemUnitPrice + BetweenRemUnitPrice + AfterRemUnitPrice; }
        }

        /// <summary>
        /// Adds the three stored Sood totals; the rounded per-unit values play no part.
        /// </summary>
        public decimal TotalSood
        {
            get { return PreTotalSood + BetweenTotalSood + AfterTotalSood; }
        }
    }
}
