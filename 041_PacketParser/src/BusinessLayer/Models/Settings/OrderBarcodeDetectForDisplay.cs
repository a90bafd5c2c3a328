/*
 * Wraps an EnOrderBarcodeDetect fixed at construction. TypeForDisplay is recomputed on each read
 * by translating the GetDisplay text with GetTranslate.
 */
using System;
using PacketParser.Entities;

namespace PacketParser.BusinessLayer.Models.Settings
{
    public class OrderBarcodeDetectForDisplay
    {
        public EnOrderBarcodeDetect Type { get; private set; }
        public string TypeForDisplay { get { return Utilities.GetTranslate(Utilities.GetDisplay(Type)); } }

        public OrderBarcodeDetectForDisplay(EnOrderBarcodeDetect _type)
        {
            Type = _type;
        }
    }
}
