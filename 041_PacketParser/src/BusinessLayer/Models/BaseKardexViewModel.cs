/*
 * Holds one row of stock-movement figures for a product in a depot, split into three date segments
 * (Pre, Between, After), plus totals derived from those segments. Each figure is exposed twice: a
 * raw value set by the caller, and a ForDisplay value that returns null when the attached
 * clsKardexAccess denies that column. The gating switches on AsType cast to the Document enum. It
 * picks a quantity (Qt_) or amount (Rialy_) flag per document kind, and incoming and outgoing
 * columns choose their flags separately. With Access null nothing is hidden, quantities are
 * rounded to DigitForRound, and amounts come back exactly as stored.
 */
using Newtonsoft.Json;
using PacketParser.Access;
using PacketParser.Entities;
using System;

namespace PacketParser.BusinessLayer.Models {
    /// <summary>
    /// Usage order: construct with a digit count, fill the raw values and AsType, then assign
    /// Access before reading or serializing display values. Reads made before Access is assigned
    /// return every figure ungated. No member caches anything, so each display getter re-evaluates
    /// the flags and the raw values on every read.
    /// </summary>
    public class BaseKardexViewModel {
        /// <summary>
        /// The identity and descriptive fields from here down to ProductOrderPoint are plain
        /// carriers. No getter in this class reads them.
        /// </summary>
        public Guid ProductGroupGuid { get; set; }
        public Guid ProductGuid { get; set; }
        public string ProductCode { get; set; }
        public string ProductName { get; set; }
        public string ProductVahedName { get; set; }
        public decimal ProductOrderPoint { get; set; }
        /// <summary>
        /// Depot identity and name are carried as set. The figures below are not filtered by depot
        /// inside this class.
        /// </summary>
        public Guid DepotGuid { get; set; }
        public string DepotName { get; set; }
        /// <summary>
        /// Stored as a short and cast to Document in every gated getter. A value that matches no
        /// case in a given switch leaves that figure visible, because the switch then exits without
        /// returning null and the value after it is returned.
        /// </summary>
        public short AsType { get; set; }
        /// <summary>
        /// The V2, V3 and V4 groups each pair a nullable Guid with a quantity and a name. Nothing
        /// here reads them, and a null Guid is the only marker of an empty group, since the
        /// quantity defaults to 0.
        /// </summary>
        public Guid? ProductV2Guid { get; set; }
        public decimal ProductV2Qt { get; set; }
        public string ProductV2Name { get; set; }
        public Guid? ProductV3Guid { get; set; }
        public decimal ProductV3Qt { get; set; }
        public string ProductV3Name { get; set; }
        public Guid? ProductV4Guid { get; set; }
        public decimal ProductV4Qt { get; set; }
        public string ProductV4Name { get; set; }
        /// <summary>
        /// Eight Sell and three Buy decimals are carried as set. No getter uses them, and no access
        /// flag is applied to them.
        /// </summary>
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
        /// <summary>
        /// Each segment has its own flag, date and discount. The bool and the DateTime are never
        /// read inside this class.
        /// </summary>
        public bool PreRemManfiOnGardesh { get; set; }
        public DateTime PreDate { get; set; }
        public decimal PreDiscount { get; set; }
        /// <summary>
        /// Returns null only when Access exists and Rialy_Takhfif is false. AsType is not
        /// consulted, so one discount permission covers every document kind.
        /// </summary>
        public decimal? PreDiscountForDisplay {
            get {
                if (Access != null && !Access.Rialy_Takhfif) {
                    return null;
                }
                return PreDiscount;
            }
        }

        /// <summary>
        /// Quantities are double while amounts are decimal. Quantity getters therefore round
        /// through the double overload of Math.Round, so a stored 2.675 at two digits comes out as
        /// 2.67, because its binary value sits just below the midpoint.
        /// </summary>
        public double PreVorrodQt { get; set; }
        /// <summary>
        /// Incoming-quantity gate: each listed document kind maps to one Qt_ flag, and a false flag
        /// hides the value. For most kinds the outgoing getter checks the same flag, so one
        /// permission covers both columns. AnbarGardani (Ezafat here, Kasr outgoing), Tolid (Mahsol
        /// here, Mavad outgoing) and EnteghalBeyneAnbar (Vorod here, Khoroj outgoing) split them.
        /// </summary>
        public double? PreVorrodQtForDisplay {
            get {
                // A null Access skips the whole switch and shows the figure. This is the state
                // straight after construction.
                if (Access != null) {
                    // Every case either returns null or breaks. The visible value is produced
                    // once, after the switch, so a new document kind needs a case of the same
                    // shape.
                    switch ((Document)AsType) {
                        case Document.OrderBuy:
                            if (!Access.Qt_Buy_Vorod)
                                return null;
                            break;
                        // An OrderSell row's incoming column is gated by Qt_Sell_Khoroj, the same
                        // flag its outgoing column checks.
                        case Document.OrderSell:
                            if (!Access.Qt_Sell_Khoroj)
                                return null;
                            break;
                        case Document.DepotReceipt:
                            if (!Access.Qt_Receipt_Vorod)
                                return null;
                            break;
                        case Document.DepotHavale:
                            if (!Access.Qt_Havale_Khoroj)
                                return null;
                            break;
                        case Document.OrderBackSell:
                            if (!Access.Qt_BackSell_Vorod)
                                return null;
                            break;
                        case Document.OrderBackBuy:
                            if (!Access.Qt_BackBuy_Khoroj)
                                return null;
                            break;
                        // AnbarGardani's incoming side reads the Ezafat flag. Denying it hides
                        // only this column, not the outgoing one.
                        case Document.AnbarGardani:
                            if (!Access.Qt_Anbargardani_Ezafat_Vorod)
                                return null;
                            break;
                        case Document.AmaniVorod:
                            if (!Access.Qt_AmaniVorod)
                                return null;
                            break;
                        case Document.AmaniKhoroj:
                            if (!Access.Qt_AmaniKhoroj)
                                return null;
                            break;
                        // Tolid and Tolid_Mahsul share this case. Tolid_Mavad has no case on the
                        // incoming side, so with Access set it falls through and stays visible
                        // whatever its flags are.
                        case Document.Tolid:
                        case Document.Tolid_Mahsul:
                            if (!Access.Qt_Tolid_Mahsol_Vorod)
                                return null;
                            break;
                        case Document.EnteghalBeyneAnbar:
                            if (!Access.Qt_Enteghal_Vorod)
                                return null;
                            break;
                        // Zayeat's incoming column checks Qt_Zayeat_Khoroj, the same flag its
                        // outgoing column uses.
                        case Document.Zayeat:
                            if (!Access.Qt_Zayeat_Khoroj)
                                return null;
                            break;
                    }
                }
                // Uses Math.Round(double, int) with its default to-even midpoint rule: at
                // DigitForRound 0, 2.5 becomes 2 and 3.5 becomes 4. A DigitForRound below 0 or
                // above 15 makes this throw ArgumentOutOfRangeException at read time.
                return Math.Round(PreVorrodQt, DigitForRound);
            }
        }

        /// <summary>
        /// No member of this class rounds an amount. Sums leave their display getters exactly as
        /// stored.
        /// </summary>
        public decimal PreVorrodSum { get; set; }
        /// <summary>
        /// Amount counterpart of the incoming quantity gate, with the same case list and grouping
        /// but Rialy_ flags. A user can therefore see quantities yet be denied amounts for the same
        /// document kind, or the reverse.
        /// </summary>
        public decimal? PreVorrodSumForDisplay {
            get {
                if (Access != null) {
                    switch ((Document)AsType) {
                        case Document.OrderBuy:
                            if (!Access.Rialy_Buy_Vorod)
                                return null;
                            break;
                        case Document.OrderSell:
                            if (!Access.Rialy_Sell_Khoroj)
                                return null;
                            break;
                        case Document.DepotReceipt:
                            if (!Access.Rialy_Receipt_Vorod)
                                return null;
                            break;
                        case Document.DepotHavale:
                            if (!Access.Rialy_Havale_Khoroj)
                                return null;
                            break;
                        case Document.OrderBackSell:
                            if (!Access.Rialy_BackSell_Vorod)
                                return null;
                            break;
                        case Document.OrderBackBuy:
                            if (!Access.Rialy_BackBuy_Khoroj)
                                return null;
                            break;
                        // Incoming amounts for AnbarGardani read the Ezafat flag, whereas the
                        // outgoing amount getters read Rialy_Anbargardani_Kasr_khoroj.
                        case Document.AnbarGardani:
                            if (!Access.Rialy_Anbargardani_Ezafat_Vorod)
                                return null;
                            break;
                        case Document.AmaniVorod:
                            if (!Access.Rialy_AmaniVorod)
                                return null;
                            break;
                        case Document.AmaniKhoroj:
                            if (!Access.Rialy_AmaniKhoroj)
                                return null;
                            break;
                        // As with quantities, Tolid_Mavad is absent from this incoming amount
                        // switch and is never nulled by it.
                        case Document.Tolid:
                        case Document.Tolid_Mahsul:
                            if (!Access.Rialy_Tolid_Mahsol_Vorod)
                                return null;
                            break;
                        case Document.EnteghalBeyneAnbar:
                            if (!Access.Rialy_Enteghal_Vorod)
                                return null;
                            break;
                        case Document.Zayeat:
                            if (!Access.Rialy_Zayeat_Khoroj)
                                return null;
                            break;
                    }
                }
                // Returned unrounded, unlike the quantity getters above, which round to
                // DigitForRound.
                return PreVorrodSum;
            }
        }

        /// <summary>
        /// Besides its display getter, this value is the divisor in PreUnitSood and one of the
        /// three terms of TotalKhorojQt.
        /// </summary>
        public double PreKhoroojQt { get; set; }
        /// <summary>
        /// Outgoing-quantity gate. The cases appear in a different order from the incoming getter,
        /// which does not affect a switch, and three kinds read different flags from the incoming
        /// side.
        /// </summary>
        public double? PreKhoroojQtForDisplay {
            get {
                if (Access != null) {
                    switch ((Document)AsType) {
                        case Document.OrderSell:
                            if (!Access.Qt_Sell_Khoroj)
                                return null;
                            break;
                        case Document.OrderBuy:
                            if (!Access.Qt_Buy_Vorod)
                                return null;
                            break;
                        case Document.DepotHavale:
                            if (!Access.Qt_Havale_Khoroj)
                                return null;
                            break;
                        case Document.DepotReceipt:
                            if (!Access.Qt_Receipt_Vorod)
                                return null;
                            break;
                        case Document.OrderBackBuy:
                            if (!Access.Qt_BackBuy_Khoroj)
                                return null;
                            break;
                        case Document.OrderBackSell:
                            if (!Access.Qt_BackSell_Vorod)
                                return null;
                            break;
                        // Here AnbarGardani is gated by Qt_Anbargardani_Kasr_Khoroj, so its
                        // outgoing quantity can be hidden while its incoming one shows.
                        case Document.AnbarGardani:
                            if (!Access.Qt_Anbargardani_Kasr_Khoroj)
                                return null;
                            break;
                        case Document.AmaniVorod:
                            if (!Access.Qt_AmaniVorod)
                                return null;
                            break;
                        case Document.AmaniKhoroj:
                            if (!Access.Qt_AmaniKhoroj)
                                return null;
                            break;
                        // Tolid and Tolid_Mavad share this case. Tolid_Mahsul has no outgoing
                        // case, so this getter never hides it when Access is set.
                        case Document.Tolid:
                        case Document.Tolid_Mavad:
                            if (!Access.Qt_Tolid_Mavad_Khoroj)
                                return null;
                            break;
                        // EnteghalBeyneAnbar reads the Khoroj flag here and the Vorod flag on the
                        // incoming side, so each side of a transfer is permitted separately.
                        case Document.EnteghalBeyneAnbar:
                            if (!Access.Qt_Enteghal_Khoroj)
                                return null;
                            break;
                        case Document.Zayeat:
                            if (!Access.Qt_Zayeat_Khoroj)
                                return null;
                            break;
                    }
                }
                // Only this segment value is rounded here. PreUnitSood divides by the raw
                // PreKhoroojQt, not by this displayed figure.
                return Math.Round(PreKhoroojQt, DigitForRound);
            }
        }

        /// <summary>
        /// Pre segment outgoing amount, and one term of TotalKhorojSum.
        /// </summary>
        public decimal PreKhorojSum { get; set; }
        /// <summary>
        /// Outgoing amount gate. It mirrors the outgoing quantity getter case for case, reading
        /// Rialy_ flags instead of Qt_ flags.
        /// </summary>
        public decimal? PreKhorojSumForDisplay {
            get {
                if (Access != null) {
                    switch ((Document)AsType) {
                        case Document.OrderSell:
                            if (!Access.Rialy_Sell_Khoroj)
                                return null;
                            break;
                        case Document.OrderBuy:
                            if (!Access.Rialy_Buy_Vorod)
                                return null;
                            break;
                        case Document.DepotHavale:
                            if (!Access.Rialy_Havale_Khoroj)
                                return null;
                            break;
                        case Document.DepotReceipt:
                            if (!Access.Rialy_Receipt_Vorod)
                                return null;
                            break;
                        case Document.OrderBackBuy:
                            if (!Access.Rialy_BackBuy_Khoroj)
                                return null;
                            break;
                        case Document.OrderBackSell:
                            if (!Access.Rialy_BackSell_Vorod)
                                return null;
                            break;
                        // The flag name ends in a lowercase "khoroj", unlike its Qt_ counterpart.
                        case Document.AnbarGardani:
                            if (!Access.Rialy_Anbargardani_Kasr_khoroj)
                                return null;
                            break;
                        case Document.AmaniVorod:
                            if (!Access.Rialy_AmaniVorod)
                                return null;
                            break;
                        case Document.AmaniKhoroj:
                            if (!Access.Rialy_AmaniKhoroj)
                                return null;
                            break;
                        case Document.Tolid:
                        case Document.Tolid_Mavad:
                            if (!Access.Rialy_Tolid_Mavad_Khoroj)
                                return null;
                            break;
                        case Document.EnteghalBeyneAnbar:
                            if (!Access.Rialy_Enteghal_Khoroj)
                                return null;
                            break;
                        case Document.Zayeat:
                            if (!Access.Rialy_Zayeat_Khoroj)
                                return null;
                            break;
                    }
                }
                // Amount returned as stored, with no rounding.
                return PreKhorojSum;
            }
        }

        /// <summary>
        /// Read by no member of this class, and the Pre segment has no gated display variant of it.
        /// </summary>
        public decimal PreRemUnitPrice { get; set; }
        /// <summary>
        /// Numerator of PreUnitSood, and what PreTotalSoodForDisplay exposes.
        /// </summary>
        public decimal PreTotalSood { get; set; }
        /// <summary>
        /// Gated by Rialy_TotalSood alone, whatever AsType holds.
        /// </summary>
        public decimal? PreTotalSoodForDisplay {
            get {
                if (Access != null && !Access.Rialy_TotalSood) {
                    return null;
                }
                return PreTotalSood;
            }
        }
        public decimal PreRemTotalPrice { get; set; }
        /// <summary>
        /// Rialy_Baha_Finished gates the remaining-total amount in every segment and does not
        /// depend on document kind.
        /// </summary>
        public decimal? PreRemTotalPriceForDisplay {
            get {
                if (Access != null && !Access.Rialy_Baha_Finished) {
                    return null;
                }
                return PreRemTotalPrice;
            }
        }
        /// <summary>
        /// Carried as set. No getter reads the visitor price of any segment.
        /// </summary>
        public decimal PreVisitorPrice { get; set; }
        /// <summary>
        /// Per-unit figure: PreTotalSood divided by PreKhoroojQt, rounded with the decimal overload
        /// of Math.Round. For example, TotalSood 1000 and KhoroojQt 3 at DigitForRound 2 give
        /// 333.33. It has no access gate, so it is readable even when PreTotalSoodForDisplay is
        /// null.
        /// </summary>
        public decimal PreUnitSood {
            get {
                // The negated test also catches 0, negative quantities and NaN, all of which
                // return 0 instead of dividing. A plain "<= 0" test would let NaN reach the
                // decimal cast, which throws OverflowException.
                if (!(PreKhoroojQt > 0)) {
                    return 0;
                }
                // Converting the double to decimal throws OverflowException beyond decimal range.
                // The decimal Math.Round accepts 0 to 28 digits, so here DigitForRound may exceed
                // the 15 that the quantity getters allow.
                return Math.Round(PreTotalSood / (decimal)PreKhoroojQt, DigitForRound);
            }
        }
        /// <summary>
        /// Start of the Between segment, which has the same field layout as Pre and its own stored
        /// values.
        /// </summary>
        public bool BetweenRemManfiOnGardesh { get; set; }
        public DateTime BetweenDate { get; set; }
        public decimal BetweenDiscount { get; set; }
        /// <summary>
        /// Uses the same Rialy_Takhfif gate as the other segments' discounts, so all three discount
        /// columns appear or vanish together.
        /// </summary>
        public decimal? BetweenDiscountForDisplay {
            get {
                if (Access != null && !Access.Rialy_Takhfif) {
                    return null;
                }
                return BetweenDiscount;
            }
        }
        /// <summary>
        /// Between segment incoming quantity; it feeds TotalVorodQt unrounded.
        /// </summary>
        public double BetweenVorrodQt { get; set; }
        /// <summary>
        /// Unlike its Pre and After siblings, this returns decimal?. The double is rounded first
        /// and then converted, so rounding follows double rules: 1.25 at one digit rounds to 1.2
        /// (to even) and becomes 1.2m.
        /// </summary>
        public decimal? BetweenVorrodQtForDisplay {
            get {
                if (Access != null) {
                    switch ((Document)AsType) {
                        case Document.OrderBuy:
                            if (!Access.Qt_Buy_Vorod)
                                return null;
                            break;
                        case Document.OrderSell:
                            if (!Access.Qt_Sell_Khoroj)
                                return null;
                            break;
                        case Document.DepotReceipt:
                            if (!Access.Qt_Receipt_Vorod)
                                return null;
                            break;
                        case Document.DepotHavale:
                            if (!Access.Qt_Havale_Khoroj)
                                return null;
                            break;
                        case Document.OrderBackSell:
                            if (!Access.Qt_BackSell_Vorod)
                                return null;
                            break;
                        case Document.OrderBackBuy:
                            if (!Access.Qt_BackBuy_Khoroj)
                                return null;
                            break;
                        case Document.AnbarGardani:
                            if (!Access.Qt_Anbargardani_Ezafat_Vorod)
                                return null;
                            break;
                        case Document.AmaniVorod:
                            if (!Access.Qt_AmaniVorod)
                                return null;
                            break;
                        case Document.AmaniKhoroj:
                            if (!Access.Qt_AmaniKhoroj)
                                return null;
                            break;
                        case Document.Tolid:
                        case Document.Tolid_Mahsul:
                            if (!Access.Qt_Tolid_Mahsol_Vorod)
                                return null;
                            break;
                        case Document.EnteghalBeyneAnbar:
                            if (!Access.Qt_Enteghal_Vorod)
                                return null;
                            break;
                        case Document.Zayeat:
                            if (!Access.Qt_Zayeat_Khoroj)
                                return null;
                            break;
                    }
                }
                // The explicit double-to-decimal conversion throws OverflowException for NaN,
                // infinities or magnitudes beyond decimal range. The double-returning siblings
                // pass such values through instead.
                return (decimal)Math.Round(BetweenVorrodQt, DigitForRound);
            }
        }

        /// <summary>
        /// Between segment incoming amount; it is summed into TotalVorodSum.
        /// </summary>
        public decimal BetweenVorrodSum { get; set; }
        /// <summary>
        /// Uses the same case-to-flag mapping as the Pre, After and Total incoming amount getters.
        /// A flag change in one needs copying to the other three for the columns to agree.
        /// </summary>
        public decimal? BetweenVorrodSumForDisplay {
            get {
                if (Access != null) {
                    switch ((Document)AsType) {
                        case Document.OrderBuy:
                            if (!Access.Rialy_Buy_Vorod)
                                return null;
                            break;
                        case Document.OrderSell:
                            if (!Access.Rialy_Sell_Khoroj)
                                return null;
                            break;
                        case Document.DepotReceipt:
                            if (!Access.Rialy_Receipt_Vorod)
                                return null;
                            break;
                        case Document.DepotHavale:
                            if (!Access.Rialy_Havale_Khoroj)
                                return null;
                            break;
                        case Document.OrderBackSell:
                            if (!Access.Rialy_BackSell_Vorod)
                                return null;
                            break;
                        case Document.OrderBackBuy:
                            if (!Access.Rialy_BackBuy_Khoroj)
                                return null;
                            break;
                        case Document.AnbarGardani:
                            if (!Access.Rialy_Anbargardani_Ezafat_Vorod)
                                return null;
                            break;
                        case Document.AmaniVorod:
                            if (!Access.Rialy_AmaniVorod)
                                return null;
                            break;
                        case Document.AmaniKhoroj:
                            if (!Access.Rialy_AmaniKhoroj)
                                return null;
                            break;
                        case Document.Tolid:
                        // Tolid_Mahsul joins Tolid under the Mahsol flag on this incoming side as
                        // well.
                        case Document.Tolid_Mahsul:
                            if (!Access.Rialy_Tolid_Mahsol_Vorod)
                                return null;
                            break;
                        case Document.EnteghalBeyneAnbar:
                            if (!Access.Rialy_Enteghal_Vorod)
                                return null;
                            break;
                        case Document.Zayeat:
                            if (!Access.Rialy_Zayeat_Khoroj)
                                return null;
                            break;
                    }
                }
                return BetweenVorrodSum;
            }
        }

        /// <summary>
        /// Between outgoing quantity: the divisor of BetweenUnitSood and a term of TotalKhorojQt.
        /// </summary>
        public double BetweenKhoroojQt { get; set; }
        /// <summary>
        /// Outgoing quantity gate for the Between segment, with the same flags as
        /// PreKhoroojQtForDisplay.
        /// </summary>
        public double? BetweenKhoroojQtForDisplay {
            get {
                if (Access != null) {
                    switch ((Document)AsType) {
                        case Document.OrderSell:
                            if (!Access.Qt_Sell_Khoroj)
                                return null;
                            break;
                        case Document.OrderBuy:
                            if (!Access.Qt_Buy_Vorod)
                                return null;
                            break;
                        case Document.DepotHavale:
                            if (!Access.Qt_Havale_Khoroj)
                                return null;
                            break;
                        case Document.DepotReceipt:
                            if (!Access.Qt_Receipt_Vorod)
                                return null;
                            break;
                        case Document.OrderBackBuy:
                            if (!Access.Qt_BackBuy_Khoroj)
                                return null;
                            break;
                        case Document.OrderBackSell:
                            if (!Access.Qt_BackSell_Vorod)
                                return null;
                            break;
                        // The Kasr flag again, matching the other outgoing quantity getters.
                        case Document.AnbarGardani:
                            if (!Access.Qt_Anbargardani_Kasr_Khoroj)
                                return null;
                            break;
                        case Document.AmaniVorod:
                            if (!Access.Qt_AmaniVorod)
                                return null;
                            break;
                        case Document.AmaniKhoroj:
                            if (!Access.Qt_AmaniKhoroj)
                                return null;
                            break;
                        // On this outgoing side Tolid_Mavad, not Tolid_Mahsul, is grouped with
                        // Tolid.
                        case Document.Tolid:
                        case Document.Tolid_Mavad:
                            if (!Access.Qt_Tolid_Mavad_Khoroj)
                                return null;
                            break;
                        case Document.EnteghalBeyneAnbar:
                            if (!Access.Qt_Enteghal_Khoroj)
                                return null;
                            break;
                        case Document.Zayeat:
                            if (!Access.Qt_Zayeat_Khoroj)
                                return null;
                            break;
                    }
                }
                // Returns double? after rounding, whereas the incoming Between getter returns
                // decimal?. Callers comparing the two columns get different numeric types.
                return Math.Round(BetweenKhoroojQt, DigitForRound);
            }
        }

        /// <summary>
        /// Between outgoing amount, summed into TotalKhorojSum.
        /// </summary>
        public decimal BetweenKhorojSum { get; set; }
        /// <summary>
        /// Mirrors the other outgoing amount gates, with Rialy_ flags chosen by document kind.
        /// </summary>
        public decimal? BetweenKhorojSumForDisplay {
            get {
                if (Access != null) {
                    switch ((Document)AsType) {
                        case Document.OrderSell:
                            if (!Access.Rialy_Sell_Khoroj)
                                return null;
                            break;
                        case Document.OrderBuy:
                            if (!Access.Rialy_Buy_Vorod)
                                return null;
                            break;
                        case Document.DepotHavale:
                            if (!Access.Rialy_Havale_Khoroj)
                                return null;
                            break;
                        case Document.DepotReceipt:
                            if (!Access.Rialy_Receipt_Vorod)
                                return null;
                            break;
                        case Document.OrderBackBuy:
                            if (!Access.Rialy_BackBuy_Khoroj)
                                return null;
                            break;
                        case Document.OrderBackSell:
                            if (!Access.Rialy_BackSell_Vorod)
                                return null;
                            break;
                        // The Kasr flag gates AnbarGardani outgoing amounts here as in the other
                        // segments.
                        case Document.AnbarGardani:
                            if (!Access.Rialy_Anbargardani_Kasr_khoroj)
                                return null;
                            break;
                        case Document.AmaniVorod:
                            if (!Access.Rialy_AmaniVorod)
                                return null;
                            break;
                        case Document.AmaniKhoroj:
                            if (!Access.Rialy_AmaniKhoroj)
                                return null;
                            break;
                        case Document.Tolid:
                        case Document.Tolid_Mavad:
                            if (!Access.Rialy_Tolid_Mavad_Khoroj)
                                return null;
                            break;
                        case Document.EnteghalBeyneAnbar:
                            if (!Access.Rialy_Enteghal_Khoroj)
                                return null;
                            break;
                        case Document.Zayeat:
                            if (!Access.Rialy_Zayeat_Khoroj)
                                return null;
                            break;
                    }
                }
                // Stored amount, unrounded.
                return BetweenKhorojSum;
            }
        }

        /// <summary>
        /// Between unit price, exposed raw and through a Rialy_Fi_Kardex gate.
        /// </summary>
        public decimal BetweenRemUnitPrice { get; set; }
        /// <summary>
        /// Gated by Rialy_Fi_Kardex, with no reference to AsType. The After segment uses the same
        /// flag for its unit price.
        /// </summary>
        public decimal? BetweenRemUnitPriceForDisplay {
            get {
                if (Access != null && !Access.Rialy_Fi_Kardex) {
                    return null;
                }
                return BetweenRemUnitPrice;
            }
        }
        /// <summary>
        /// Numerator of BetweenUnitSood.
        /// </summary>
        public decimal BetweenTotalSood { get; set; }
        /// <summary>
        /// Shares the Rialy_TotalSood gate with the other profit columns.
        /// </summary>
        public decimal? BetweenTotalSoodForDisplay {
            get {
                if (Access != null && !Access.Rialy_TotalSood) {
                    return null;
                }
                return BetweenTotalSood;
            }
        }
        /// <summary>
        /// Between remaining total. TotalRemTotalPrice does not include it.
        /// </summary>
        public decimal BetweenRemTotalPrice { get; set; }
        /// <summary>
        /// Rialy_Baha_Finished gate, identical in form to the Pre and After remaining-total
        /// getters.
        /// </summary>
        public decimal? BetweenRemTotalPriceForDisplay {
            get {
                if (Access != null && !Access.Rialy_Baha_Finished) {
                    return null;
                }
                return BetweenRemTotalPrice;
            }
        }
        /// <summary>
        /// Carried only; not read here.
        /// </summary>
        public decimal BetweenVisitorPrice { get; set; }
        /// <summary>
        /// Same rule as PreUnitSood, applied to the Between figures. With BetweenTotalSood 50 and
        /// BetweenKhoroojQt 4 at DigitForRound 1, 12.5 is returned. With BetweenKhoroojQt 0 the
        /// result is 0, with no division.
        /// </summary>
        public decimal BetweenUnitSood {
            get {
                if (!(BetweenKhoroojQt > 0))
                    return 0;
                return Math.Round(BetweenTotalSood / (decimal)BetweenKhoroojQt, DigitForRound);
            }
        }
        /// <summary>
        /// Start of the After segment. Three of its values also serve as the row totals further
        /// down.
        /// </summary>
        public bool AfterRemManfiOnGardesh { get; set; }
        public DateTime AfterDate { get; set; }
        public decimal AfterDiscount { get; set; }
        /// <summary>
        /// Rialy_Takhfif gate for the After discount. No total discount property exists, so the
        /// three segment discounts are never added together here.
        /// </summary>
        public decimal? AfterDiscountForDisplay {
            get {
                if (Access != null && !Access.Rialy_Takhfif) {
                    return null;
                }
                return AfterDiscount;
            }
        }
        /// <summary>
        /// After incoming quantity, the last term of TotalVorodQt.
        /// </summary>
        public double AfterVorrodQt { get; set; }
        /// <summary>
        /// Incoming quantity gate for the After segment, with the same flag mapping as the Pre and
        /// Between incoming quantities.
        /// </summary>
        public double? AfterVorrodQtForDisplay {
            get {
                if (Access != null) {
                    switch ((Document)AsType) {
                        case Document.OrderBuy:
                            if (!Access.Qt_Buy_Vorod)
                                return null;
                            break;
                        case Document.OrderSell:
                            if (!Access.Qt_Sell_Khoroj)
                                return null;
                            break;
                        case Document.DepotReceipt:
                            if (!Access.Qt_Receipt_Vorod)
                                return null;
                            break;
                        case Document.DepotHavale:
                            if (!Access.Qt_Havale_Khoroj)
                                return null;
                            break;
                        case Document.OrderBackSell:
                            if (!Access.Qt_BackSell_Vorod)
                                return null;
                            break;
                        case Document.OrderBackBuy:
                            if (!Access.Qt_BackBuy_Khoroj)
                                return null;
                            break;
                        case Document.AnbarGardani:
                            if (!Access.Qt_Anbargardani_Ezafat_Vorod)
                                return null;
                            break;
                        case Document.AmaniVorod:
                            if (!Access.Qt_AmaniVorod)
                                return null;
                            break;
                        case Document.AmaniKhoroj:
                            if (!Access.Qt_AmaniKhoroj)
                                return null;
                            break;
                        case Document.Tolid:
                        // Tolid_Mahsul counts as incoming for permission purposes, so it shares
                        // the Mahsol flag with Tolid.
                        case Document.Tolid_Mahsul:
                            if (!Access.Qt_Tolid_Mahsol_Vorod)
                                return null;
                            break;
                        case Document.EnteghalBeyneAnbar:
                            if (!Access.Qt_Enteghal_Vorod)
                                return null;
                            break;
                        case Document.Zayeat:
                            if (!Access.Qt_Zayeat_Khoroj)
                                return null;
                            break;
                    }
                }
                // Rounded for display only. TotalVorodQt adds the unrounded AfterVorrodQt.
                return Math.Round(AfterVorrodQt, DigitForRound);
            }
        }

        /// <summary>
        /// After incoming amount, the last term of TotalVorodSum.
        /// </summary>
        public decimal AfterVorrodSum { get; set; }
        /// <summary>
        /// Incoming amount gate for the After segment, reading the same Rialy_ flags as the earlier
        /// incoming amount getters.
        /// </summary>
        public decimal? AfterVorrodSumForDisplay {
            get {
                if (Access != null) {
                    switch ((Document)AsType) {
                        case Document.OrderBuy:
                            if (!Access.Rialy_Buy_Vorod)
                                return null;
                            break;
                        case Document.OrderSell:
                            if (!Access.Rialy_Sell_Khoroj)
                                return null;
                            break;
                        case Document.DepotReceipt:
                            if (!Access.Rialy_Receipt_Vorod)
                                return null;
                            break;
                        case Document.DepotHavale:
                            if (!Access.Rialy_Havale_Khoroj)
                                return null;
                            break;
                        case Document.OrderBackSell:
                            if (!Access.Rialy_BackSell_Vorod)
                                return null;
                            break;
                        case Document.OrderBackBuy:
                            if (!Access.Rialy_BackBuy_Khoroj)
                                return null;
                            break;
                        case Document.AnbarGardani:
                            if (!Access.Rialy_Anbargardani_Ezafat_Vorod)
                                return null;
                            break;
                        case Document.AmaniVorod:
                            if (!Access.Rialy_AmaniVorod)
                                return null;
                            break;
                        case Document.AmaniKhoroj:
                            if (!Access.Rialy_AmaniKhoroj)
                                return null;
                            break;
                        case Document.Tolid:
                        case Document.Tolid_Mahsul:
                            if (!Access.Rialy_Tolid_Mahsol_Vorod)
                                return null;
                            break;
                        case Document.EnteghalBeyneAnbar:
                            if (!Access.Rialy_Enteghal_Vorod)
                                return null;
                            break;
                        case Document.Zayeat:
                            if (!Access.Rialy_Zayeat_Khoroj)
                                return null;
                            break;
                    }
                }
                // Returned as stored.
                return AfterVorrodSum;
            }
        }

        /// <summary>
        /// After outgoing quantity: the divisor of AfterUnitSood and a term of TotalKhorojQt.
        /// </summary>
        public double AfterKhoroojQt { get; set; }
        /// <summary>
        /// Outgoing quantity gate for the After segment.
        /// </summary>
        public double? AfterKhoroojQtForDisplay {
            get {
                if (Access != null) {
                    switch ((Document)AsType) {
                        case Document.OrderSell:
                            if (!Access.Qt_Sell_Khoroj)
                                return null;
                            break;
                        case Document.OrderBuy:
                            if (!Access.Qt_Buy_Vorod)
                                return null;
                            break;
                        case Document.DepotHavale:
                            if (!Access.Qt_Havale_Khoroj)
                                return null;
                            break;
                        case Document.DepotReceipt:
                            if (!Access.Qt_Receipt_Vorod)
                                return null;
                            break;
                        case Document.OrderBackBuy:
                            if (!Access.Qt_BackBuy_Khoroj)
                                return null;
                            break;
                        case Document.OrderBackSell:
                            if (!Access.Qt_BackSell_Vorod)
                                return null;
                            break;
                        // AnbarGardani outgoing quantity is gated by the Kasr flag, separately
                        // from its incoming Ezafat flag.
                        case Document.AnbarGardani:
                            if (!Access.Qt_Anbargardani_Kasr_Khoroj)
                                return null;
                            break;
                        case Document.AmaniVorod:
                            if (!Access.Qt_AmaniVorod)
                                return null;
                            break;
                        case Document.AmaniKhoroj:
                            if (!Access.Qt_AmaniKhoroj)
                                return null;
                            break;
                        // Tolid_Mavad is grouped with Tolid on the outgoing side, as in every
                        // outgoing getter.
                        case Document.Tolid:
                        case Document.Tolid_Mavad:
                            if (!Access.Qt_Tolid_Mavad_Khoroj)
                                return null;
                            break;
                        case Document.EnteghalBeyneAnbar:
                            if (!Access.Qt_Enteghal_Khoroj)
                                return null;
                            break;
                        case Document.Zayeat:
                            if (!Access.Qt_Zayeat_Khoroj)
                                return null;
                            break;
                    }
                }
                // Math.Round(double, int) again, so a DigitForRound outside 0 to 15 throws here on
                // read.
                return Math.Round(AfterKhoroojQt, DigitForRound);
            }
        }

        /// <summary>
        /// After outgoing amount, the last term of TotalKhorojSum.
        /// </summary>
        public decimal AfterKhorojSum { get; set; }
        /// <summary>
        /// Outgoing amount gate for the After segment.
        /// </summary>
        public decimal? AfterKhorojSumForDisplay {
            get {
                if (Access != null) {
                    switch ((Document)AsType) {
                        case Document.OrderSell:
                            if (!Access.Rialy_Sell_Khoroj)
                                return null;
                            break;
                        case Document.OrderBuy:
                            if (!Access.Rialy_Buy_Vorod)
                                return null;
                            break;
                        case Document.DepotHavale:
                            if (!Access.Rialy_Havale_Khoroj)
                                return null;
                            break;
                        case Document.DepotReceipt:
                            if (!Access.Rialy_Receipt_Vorod)
                                return null;
                            break;
                        case Document.OrderBackBuy:
                            if (!Access.Rialy_BackBuy_Khoroj)
                                return null;
                            break;
                        case Document.OrderBackSell:
                            if (!Access.Rialy_BackSell_Vorod)
                                return null;
                            break;
                        // Rialy_Anbargardani_Kasr_khoroj, with its lowercase k, gates outgoing
                        // AnbarGardani amounts.
                        case Document.AnbarGardani:
                            if (!Access.Rialy_Anbargardani_Kasr_khoroj)
                                return null;
                            break;
                        case Document.AmaniVorod:
                            if (!Access.Rialy_AmaniVorod)
                                return null;
                            break;
                        case Document.AmaniKhoroj:
                            if (!Access.Rialy_AmaniKhoroj)
                                return null;
                            break;
                        case Document.Tolid:
                        case Document.Tolid_Mavad:
                            if (!Access.Rialy_Tolid_Mavad_Khoroj)
                                return null;
                            break;
                        case Document.EnteghalBeyneAnbar:
                            if (!Access.Rialy_Enteghal_Khoroj)
                                return null;
                            break;
                        case Document.Zayeat:
                            if (!Access.Rialy_Zayeat_Khoroj)
                                return null;
                            break;
                    }
                }
                // Stored amount, unrounded.
                return AfterKhorojSum;
            }
        }

        /// <summary>
        /// The After unit price is also what TotalRemUnitPrice returns.
        /// </summary>
        public decimal AfterRemUnitPrice { get; set; }
        /// <summary>
        /// Same Rialy_Fi_Kardex gate as the Between unit price. TotalRemUnitPrice has no gated
        /// variant, so it exposes this value even when this getter returns null.
        /// </summary>
        public decimal? AfterRemUnitPriceForDisplay {
            get {
                if (Access != null && !Access.Rialy_Fi_Kardex) {
                    return null;
                }
                return AfterRemUnitPrice;
            }
        }

        /// <summary>
        /// The After profit also serves as TotalSood.
        /// </summary>
        public decimal AfterTotalSood { get; set; }
        /// <summary>
        /// Rialy_TotalSood gate, the same one TotalSoodForDisplay applies to the same value.
        /// </summary>
        public decimal? AfterTotalSoodForDisplay {
            get {
                if (Access != null && !Access.Rialy_TotalSood) {
                    return null;
                }
                return AfterTotalSood;
            }
        }
        /// <summary>
        /// The After remaining total also serves as TotalRemTotalPrice.
        /// </summary>
        public decimal AfterRemTotalPrice { get; set; }
        /// <summary>
        /// Rialy_Baha_Finished gate. TotalRemTotalPrice itself has no gated variant.
        /// </summary>
        public decimal? AfterRemTotalPriceForDisplay {
            get {
                if (Access != null && !Access.Rialy_Baha_Finished) {
                    return null;
                }
                return AfterRemTotalPrice;
            }
        }
        /// <summary>
        /// Read by no member of this class.
        /// </summary>
        public decimal AfterVisitorPrice { get; set; }
        /// <summary>
        /// Same divide-or-zero rule as the other unit profits. AfterTotalSood 90 over
        /// AfterKhoroojQt 0.5 is 180, rounded to DigitForRound. NaN or zero quantity gives 0.
        /// </summary>
        public decimal AfterUnitSood {
            get {
                if (!(AfterKhoroojQt > 0))
                    return 0;
                return Math.Round(AfterTotalSood / (decimal)AfterKhoroojQt, DigitForRound);
            }
        }
        /// <summary>
        /// Sums the unrounded segment quantities in double, recomputed on each read. For example,
        /// Pre 10, Between 5.5 and After 0 give 15.5.
        /// </summary>
        public double TotalVorodQt { get => PreVorrodQt + BetweenVorrodQt + AfterVorrodQt; }
        /// <summary>
        /// Gated like the segment incoming quantities, using the incoming flag set with Ezafat,
        /// Mahsol and Vorod. The sum is then rounded once.
        /// </summary>
        public double? TotalVorodQtForDisplay {
            get {
                if (Access != null) {
                    switch ((Document)AsType) {
                        case Document.OrderBuy:
                            if (!Access.Qt_Buy_Vorod)
                                return null;
                            break;
                        case Document.OrderSell:
                            if (!Access.Qt_Sell_Khoroj)
                                return null;
                            break;
                        case Document.DepotReceipt:
                            if (!Access.Qt_Receipt_Vorod)
                                return null;
                            break;
                        case Document.DepotHavale:
                            if (!Access.Qt_Havale_Khoroj)
                                return null;
                            break;
                        case Document.OrderBackSell:
                            if (!Access.Qt_BackSell_Vorod)
                                return null;
                            break;
                        case Document.OrderBackBuy:
                            if (!Access.Qt_BackBuy_Khoroj)
                                return null;
                            break;
                        case Document.AnbarGardani:
                            if (!Access.Qt_Anbargardani_Ezafat_Vorod)
                                return null;
                            break;
                        case Document.AmaniVorod:
                            if (!Access.Qt_AmaniVorod)
                                return null;
                            break;
                        case Document.AmaniKhoroj:
                            if (!Access.Qt_AmaniKhoroj)
                                return null;
                            break;
                        case Document.Tolid:
                        case Document.Tolid_Mahsul:
                            if (!Access.Qt_Tolid_Mahsol_Vorod)
                                return null;
                            break;
                        case Document.EnteghalBeyneAnbar:
                            if (!Access.Qt_Enteghal_Vorod)
                                return null;
                            break;
                        case Document.Zayeat:
                            if (!Access.Qt_Zayeat_Khoroj)
                                return null;
                            break;
                    }
                }
                // Rounding the sum rather than the parts means the total need not equal the sum of
                // the displayed segment values.
                return Math.Round(TotalVorodQt, DigitForRound);
            }
        }

        /// <summary>
        /// Decimal sum of the three incoming amounts. Decimal addition throws OverflowException if
        /// the result exceeds decimal range.
        /// </summary>
        public decimal TotalVorodSum { get => PreVorrodSum + BetweenVorrodSum + AfterVorrodSum; }
        /// <summary>
        /// Incoming amount gate applied to the total.
        /// </summary>
        public decimal? TotalVorodSumForDisplay {
            get {
                if (Access != null) {
                    switch ((Document)AsType) {
                        case Document.OrderBuy:
                            if (!Access.Rialy_Buy_Vorod)
                                return null;
                            break;
                        case Document.OrderSell:
                            if (!Access.Rialy_Sell_Khoroj)
                                return null;
                            break;
                        case Document.DepotReceipt:
                            if (!Access.Rialy_Receipt_Vorod)
                                return null;
                            break;
                        case Document.DepotHavale:
                            if (!Access.Rialy_Havale_Khoroj)
                                return null;
                            break;
                        case Document.OrderBackSell:
                            if (!Access.Rialy_BackSell_Vorod)
                                return null;
                            break;
                        case Document.OrderBackBuy:
                            if (!Access.Rialy_BackBuy_Khoroj)
                                return null;
                            break;
                        case Document.AnbarGardani:
                            if (!Access.Rialy_Anbargardani_Ezafat_Vorod)
                                return null;
                            break;
                        case Document.AmaniVorod:
                            if (!Access.Rialy_AmaniVorod)
                                return null;
                            break;
                        case Document.AmaniKhoroj:
                            if (!Access.Rialy_AmaniKhoroj)
                                return null;
                            break;
                        case Document.Tolid:
                        case Document.Tolid_Mahsul:
                            if (!Access.Rialy_Tolid_Mahsol_Vorod)
                                return null;
                            break;
                        case Document.EnteghalBeyneAnbar:
                            if (!Access.Rialy_Enteghal_Vorod)
                                return null;
                            break;
                        case Document.Zayeat:
                            if (!Access.Rialy_Zayeat_Khoroj)
                                return null;
                            break;
                    }
                }
                // The total amount is returned unrounded, like the segment amounts.
                return TotalVorodSum;
            }
        }

        /// <summary>
        /// Unrounded double sum of the three outgoing quantities. Example: 4 + 2 + 1 = 7.
        /// </summary>
        public double TotalKhorojQt { get => PreKhoroojQt + BetweenKhoroojQt + AfterKhoroojQt; }
        /// <summary>
        /// Outgoing quantity gate for the total, using the Kasr, Mavad and Khoroj flags.
        /// </summary>
        public double? TotalKhorojQtForDisplay {
            get {
                if (Access != null) {
                    switch ((Document)AsType) {
                        case Document.OrderSell:
                            if (!Access.Qt_Sell_Khoroj)
                                return null;
                            break;
                        case Document.OrderBuy:
                            if (!Access.Qt_Buy_Vorod)
                                return null;
                            break;
                        case Document.DepotHavale:
                            if (!Access.Qt_Havale_Khoroj)
                                return null;
                            break;
                        case Document.DepotReceipt:
                            if (!Access.Qt_Receipt_Vorod)
                                return null;
                            break;
                        case Document.OrderBackBuy:
                            if (!Access.Qt_BackBuy_Khoroj)
                                return null;
                            break;
                        case Document.OrderBackSell:
                            if (!Access.Qt_BackSell_Vorod)
                                return null;
                            break;
                        case Document.AnbarGardani:
                            if (!Access.Qt_Anbargardani_Kasr_Khoroj)
                                return null;
                            break;
                        case Document.AmaniVorod:
                            if (!Access.Qt_AmaniVorod)
                                return null;
                            break;
                        case Document.AmaniKhoroj:
                            if (!Access.Qt_AmaniKhoroj)
                                return null;
                            break;
                        case Document.Tolid:
                        case Document.Tolid_Mavad:
                            if (!Access.Qt_Tolid_Mavad_Khoroj)
                                return null;
                            break;
                        case Document.EnteghalBeyneAnbar:
                            if (!Access.Qt_Enteghal_Khoroj)
                                return null;
                            break;
                        case Document.Zayeat:
                            if (!Access.Qt_Zayeat_Khoroj)
                                return null;
                            break;
                    }
                }
                // Rounded once after summing, so at DigitForRound 0 three segments of 0.4 each
                // display as 0, 0 and 0, while the total shows 1 (1.2 rounds to 1).
                return Math.Round(TotalKhorojQt, DigitForRound);
            }
        }

        /// <summary>
        /// Decimal sum of the three outgoing amounts, computed on each read.
        /// </summary>
        public decimal TotalKhorojSum { get => PreKhorojSum + BetweenKhorojSum + AfterKhorojSum; }
        /// <summary>
        /// Outgoing amount gate applied to the total.
        /// </summary>
        public decimal? TotalKhorojSumForDisplay {
            get {
                if (Access != null) {
                    switch ((Document)AsType) {
                        case Document.OrderSell:
                            if (!Access.Rialy_Sell_Khoroj)
                                return null;
                            break;
                        case Document.OrderBuy:
                            if (!Access.Rialy_Buy_Vorod)
                                return null;
                            break;
                        case Document.DepotHavale:
                            if (!Access.Rialy_Havale_Khoroj)
                                return null;
                            break;
                        case Document.DepotReceipt:
                            if (!Access.Rialy_Receipt_Vorod)
                                return null;
                            break;
                        case Document.OrderBackBuy:
                            if (!Access.Rialy_BackBuy_Khoroj)
                                return null;
                            break;
                        case Document.OrderBackSell:
                            if (!Access.Rialy_BackSell_Vorod)
                                return null;
                            break;
                        case Document.AnbarGardani:
                            if (!Access.Rialy_Anbargardani_Kasr_khoroj)
                                return null;
                            break;
                        case Document.AmaniVorod:
                            if (!Access.Rialy_AmaniVorod)
                                return null;
                            break;
                        case Document.AmaniKhoroj:
                            if (!Access.Rialy_AmaniKhoroj)
                                return null;
                            break;
                        case Document.Tolid:
                        case Document.Tolid_Mavad:
                            if (!Access.Rialy_Tolid_Mavad_Khoroj)
                                return null;
                            break;
                        case Document.EnteghalBeyneAnbar:
                            if (!Access.Rialy_Enteghal_Khoroj)
                                return null;
                            break;
                        case Document.Zayeat:
                            if (!Access.Rialy_Zayeat_Khoroj)
                                return null;
                            break;
                    }
                }
                // Returned as computed, with no rounding.
                return TotalKhorojSum;
            }
        }

        /// <summary>
        /// Incoming minus outgoing across all three segments. With in 15.5 and out 7 the result is
        /// 8.5; a negative result is returned as is.
        /// </summary>
        public double TotalRemQt { get => TotalVorodQt - TotalKhorojQt; }
        /// <summary>
        /// Gated only by Qt_Mande, not by document kind. The balance can show even while the in and
        /// out columns it is computed from are hidden.
        /// </summary>
        public double? TotalRemQtForDisplay {
            get {
                if (Access != null && !Access.Qt_Mande) {
                    return null;
                }
                return Math.Round(TotalRemQt, DigitForRound);
            }
        }
        /// <summary>
        /// These three totals are not sums: they return the After segment's values unchanged, so
        /// Pre and Between remaining prices and profits do not contribute.
        /// </summary>
        public decimal TotalRemTotalPrice { get => AfterRemTotalPrice; }
        public decimal TotalRemUnitPrice { get => AfterRemUnitPrice; }
        public decimal TotalSood { get => AfterTotalSood; }
        /// <summary>
        /// Same gate and same value as AfterTotalSoodForDisplay, so the two always agree.
        /// </summary>
        public decimal? TotalSoodForDisplay {
            get {
                if (Access != null && !Access.Rialy_TotalSood) {
                    return null;
                }
                return TotalSood;
            }
        }

        /// <summary>
        /// Left out of Newtonsoft.Json output. Serialized rows carry the rounded display values but
        /// not the digit count that produced them.
        /// </summary>
        [JsonIgnore]
        public short DigitForRound { get; }
        /// <summary>
        /// Not serialized itself. Permissions reach the output only through the ForDisplay getters,
        /// which Newtonsoft.Json reads like any public property, so Access must be assigned before
        /// serializing for hidden columns to come out null.
        /// </summary>
        [JsonIgnore]
        public clsKardexAccess Access { get; set; }
        /// <summary>
        /// The only constructor. DigitForRound has no setter, so the rounding precision is fixed
        /// for the object's life. Out-of-range values are not checked here and surface only when a
        /// rounding getter is read.
        /// </summary>
        public BaseKardexViewModel(short digitForRound) {
            DigitForRound = digitForRound;
        }
    }
}
