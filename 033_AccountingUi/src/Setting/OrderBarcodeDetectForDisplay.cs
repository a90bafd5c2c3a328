/*
 * Pairs one order barcode detection value with readable text so the choice can be shown.
 */
using PacketParser;
using PacketParser.Entities;

namespace AccountingUi.Setting
{
    public class OrderBarcodeDetectForDisplay
    {
        public EnOrderBarcodeDetect Type { get; private set; }
        /// <summary>
        /// Computed again on each read; Type is only set in the constructor.
        /// </summary>
        public string TypeForDisplay => Type.GetDisplay();

        public OrderBarcodeDetectForDisplay(EnOrderBarcodeDetect _type)
        {
            Type = _type;
        }
    }
}
