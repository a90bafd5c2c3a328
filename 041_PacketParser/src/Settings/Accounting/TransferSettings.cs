/*
 * Holds a set of on/off flags, one per kind of data, and converts them to and from JSON text
 * through FromString and ToString. Every flag starts false on a new instance. The DefaultValue
 * attributes only record that same false as metadata. Both conversions pass failures to StartLog,
 * but FromString rethrows the exception while ToString swallows it and returns an empty string.
 */
using System;
using System.ComponentModel;
using PacketParser.Entities;

namespace PacketParser.Settings.Accounting
{
    public class TransferSettings 
    {
        /// <summary>
        /// Because this is a const, its value is copied into calling code at compile time. Changing
        /// it requires rebuilding those callers.
        /// </summary>
        public const string KeyName = "Acc_TranferSettings";
        /// <summary>
        /// DefaultValue(false) matches the default of bool, so removing one of these attributes
        /// does not change the flag's initial value.
        /// </summary>
        [DefaultValue(false)]
        public bool CusTitle { get; set; }
        [DefaultValue(false)]
        public bool CusGroup { get; set; }
        [DefaultValue(false)]
        public bool Customers { get; set; }
        [DefaultValue(false)]
        public bool PrdVahed { get; set; }
        [DefaultValue(false)]
        public bool PrdGroup { get; set; }
        [DefaultValue(false)]
        public bool Product { get; set; }
        [DefaultValue(false)]
        public bool AnbarGardani { get; set; }
        [DefaultValue(false)]
        public bool HesabType { get; set; }
        [DefaultValue(false)]
        public bool HesabGroup { get; set; }
        [DefaultValue(false)]
        public bool Kol { get; set; }
        [DefaultValue(false)]
        public bool TafsilGroup { get; set; }
        [DefaultValue(false)]
        public bool Moein { get; set; }
        [DefaultValue(false)]
        public bool Tafsil { get; set; }
        [DefaultValue(false)]
        public bool ServiceGroup { get; set; }
        [DefaultValue(false)]
        public bool ServiceVahed { get; set; }
        [DefaultValue(false)]
        public bool Service { get; set; }
        [DefaultValue(false)]
        public bool Depot { get; set; }
        [DefaultValue(false)]
        public bool User { get; set; }
        [DefaultValue(false)]
        public bool Decimal { get; set; }
        [DefaultValue(false)]
        public bool DecimalUpdate { get; set; }
        [DefaultValue(false)]
        public bool Lottery { get; set; }
        [DefaultValue(false)]
        public bool LotteryScore{get;set; }
        [DefaultValue(false)]
        public bool CustomerMotefareghe{get;set; }
        [DefaultValue(false)]
        public bool Vam{get;set; }
        [DefaultValue(false)]
        public bool CustomerCard { get; set; }
        [DefaultValue(false)]
        public bool ProductList { get; set; }
        [DefaultValue(false)]
        public bool TafsilList { get; set; }
        [DefaultValue(false)]
        public bool DasteCheck { get; set; }
        [DefaultValue(false)]
        public bool MoeinTafsliGroupRelation { get; set; }
        [DefaultValue(false)]
        public bool Desc { get; set; }
        [DefaultValue(false)]
        public bool AghsatM { get; set; }
        [DefaultValue(false)]
        public bool AghsatMGroup { get; set; }
        [DefaultValue(false)]
        public bool AghsatSh { get; set; }

        [DefaultValue(false)]
        public bool CheckedSave { get; set; }
        [DefaultValue(false)]
        public bool Resid { get; set; }
        [DefaultValue(false)]
        public bool DepotTransfer { get; set; }
        [DefaultValue(false)]
        public bool Log { get; set; }
        [DefaultValue(false)]
        public bool Settings { get; set; }
        [DefaultValue(false)]
        public bool OrderService { get; set; }
        [DefaultValue(false)]
        public bool VisitorArea { get; set; }
        [DefaultValue(false)]
        public bool TableRelationShip { get; set; }
        [DefaultValue(false)]
        public bool Sanad { get; set; }
        [DefaultValue(false)]
        public bool Sanads { get; set; }
        [DefaultValue(false)]
        public bool ChequeMOperation { get; set; }
        [DefaultValue(false)]
        public bool ChequeShOperation { get; set; }
        [DefaultValue(false)]
        public bool PrdSerials { get; set; }
        [DefaultValue(false)]
        public bool Tolid { get; set; }
        [DefaultValue(false)]
        public bool TolidFormula { get; set; }
        [DefaultValue(false)]
        public bool OrderSell { get; set; }
        [DefaultValue(false)]
        public bool OrderBuy { get; set; }
        [DefaultValue(false)]
        public bool OrderBackSell { get; set; }
        [DefaultValue(false)]
        public bool OrderBackBuy { get; set; }
        [DefaultValue(false)]
        public bool OrderZayeat { get; set; }
        [DefaultValue(false)]
        public bool PishFactor { get; set; }
        [DefaultValue(false)]
        public bool Reception { get; set; }
        [DefaultValue(false)]
        public bool Pardakht { get; set; }




        /// <summary>
        /// Parses JSON text into a new instance. If parsing throws, the exception is passed to
        /// StartLog and then rethrown by the bare throw, which keeps its original stack trace.
        /// </summary>
        public static TransferSettings FromString(string data)
        {
            try
            {
                return Json.FromJson<TransferSettings>(data);
            }
            catch (Exception exc)
            {
                exc.StartLog();
                throw;
            }
        }

        /// <summary>
        /// Serializes this instance through Json.ToStringJson. Because this overrides ToString,
        /// string conversions and interpolation of the object also produce this JSON. If
        /// serialization throws, the exception goes to StartLog and an empty string is returned, so
        /// an empty result is the only sign of failure.
        /// </summary>
        public override string ToString()
        {
            try
            {
                return Json.ToStringJson(this , false);
            }
            catch (Exception exc)
            {
                exc.StartLog();
                return "";
            }
        }
    }
}
