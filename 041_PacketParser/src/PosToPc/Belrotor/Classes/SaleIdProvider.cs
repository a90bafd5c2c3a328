/*
 * Encodes a list of sale-id rows into the digit string sent to a terminal. Each SaleIdData renders
 * a two-digit row type, then either its IBAN or a four-digit index, then its sale id wrapped in a
 * TLV with a two-digit length, then a twelve-digit amount. SaleIdProvider joins the rows behind a
 * two-digit count and, for the BCD form, a leading format-type digit.
 */
using System;
using System.Collections.Generic;
using System.Text;
using PacketParser.Entities;

namespace PacketParser.PosToPc.Belrotor.Classes
{
    public class SaleIdData
    {
        #region Properties

        public decimal Amount { get; set; }
        public string IBAN { get; set; }
        public int Index { get; set; }
        public EnBelrotorRowType RowType { get; set; }
        public string SaleId { get; set; }
        internal TLV SaleIdTlv { get; set; }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// The TLV uses "D2", so a sale id "ABC123" becomes "06ABC123".
        /// </summary>
        public SaleIdData(int index, string iban, string saleId, decimal amount,
            EnBelrotorRowType rowType = EnBelrotorRowType.Private)
        {
            RowType = rowType;
            Index = index;
            IBAN = iban;
            SaleIdTlv = new TLV(saleId, "D2");
            SaleId = saleId;
            Amount = amount;
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Example with a row type value of 1, index 3, sale id "12345" and amount 1500.75: "01" +
        /// "0003" + "0512345" + "000000001500". The long cast drops the fraction. A non-empty IBAN
        /// takes the place of the index.
        /// </summary>
        public string ToBcdString()
        {
            if (!string.IsNullOrEmpty(IBAN))
            {
                return
                    $"{((int) RowType).ToString("D2")}{IBAN}{SaleIdTlv.ToBcdString()}{((long) Amount).ToString("D12")}";
            }
            return
                $"{((int) RowType).ToString("D2")}{Index.ToString("D4")}{SaleIdTlv.ToBcdString()}{((long) Amount).ToString("D12")}";
        }

        /// <summary>
        /// Same layout as ToBcdString, but takes the sale id from TLV.Data.
        /// </summary>
        public override string ToString()
        {
            if (!string.IsNullOrEmpty(IBAN))
            {
                return
                    $"{((int) RowType).ToString("D2")}{IBAN}{SaleIdTlv.Data}{((long) Amount).ToString("D12")}";
            }
            return
                $"{((int) RowType).ToString("D2")}{Index.ToString("D4")}{SaleIdTlv.Data}{((long) Amount).ToString("D12")}";
        }

        #endregion Methods
    }

    public class SaleIdProvider
    {
        #region Property
        public List<SaleIdData> SaleIds { get; set; } = new List<SaleIdData>();

        internal int Count => SaleIds?.Count ?? 0;
        internal EnBelrotorFormatType FormatType { get; set; }

        #endregion Property

        #region Constructor

        /// <summary>
        /// Only this constructor sets the Ascii format; the list constructor leaves FormatType at
        /// the enum's default value.
        /// </summary>
        public SaleIdProvider()
        {
            FormatType = EnBelrotorFormatType.Ascii;
        }

        public SaleIdProvider(List<SaleIdData> saleIds)
        {
            SaleIds = saleIds;
        }

        #endregion Constructor

        #region Methods
        /// <summary>
        /// Packs the digit string from ToBcdString into bytes through Utility.
        /// </summary>
        public byte[] ToBcd()
        {
            return Utility.ConvertToBinaryCodedDecimal(false, ToBcdString());
        }

        public string ToBcdString()
        {
            var sb = new StringBuilder(100000);
            SaleIds.ForEach(s => sb.Append(s.ToBcdString()));
            // Example: two rows with FormatType Ascii give the enum's numeric value, then "02",
            // then both rows in order. A count above 99 prints all of its digits.
            return $"{(int) FormatType}{Count.ToString("D2")}{sb.ToString()}";
        }

        public override string ToString()
        {
            var sb = new StringBuilder(100000);
            SaleIds.ForEach(s => sb.Append(s.ToString()));
            // Unlike ToBcdString, the plain form has no format-type prefix.
            return $"{Count.ToString("D2")}{sb.ToString()}";
        }
        #endregion Methods
    }
}
