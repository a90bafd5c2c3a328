/*
 * A product as sent to a scale: its scale code is its Id as text, and its Barcode setter accepts
 * only values that, once cleaned by Text.FixString and Text.RemoveNoNumbers, are at most 13
 * characters.
 */
using PacketParser.Scale.Entities.Interfaces;
using System;

namespace PacketParser.Scale.Entities
{
    public class BaseScaleProduct : IScaleProduct
    {
        #region Properties

        private string barcode;

        public string Barcode
        {
            get => barcode;
            // Null becomes an empty string. A cleaned value longer than 13 characters throws
            // ArgumentException and leaves the old barcode in place; shorter values are kept as
            // they are, with no check digit added.
            set
            {
                var fixedValue = value == null ? null : Text.FixString(value);
                value = (fixedValue == null ? null : Text.RemoveNoNumbers(fixedValue)) ?? "";
                if (value.Length > 13) throw new ArgumentException($"value:{value}" +
                    $" for barcode is not valid");
                barcode = value;
            }
        }

        public string CodeOnScale => Id.ToString();

        public string Description { get; set; }

        public short GroupId { get; set; }

        public Guid Guid { get; set; }

        public int Id { get; set; }

        /// <summary>
        /// Checks the length only, not the check digit.
        /// </summary>
        public bool IsValidEAN13Barcode => !string.IsNullOrEmpty(Barcode) && Barcode.Length == 13;

        public bool IsWeight { get; set; }

        public string Name { get; set; }

        public decimal PriceOriginal { get; set; }

        public bool St { get; set; }

        public short VahedId { get; set; }

        #endregion Properties

        public string Code { get; set; }
    }
}
