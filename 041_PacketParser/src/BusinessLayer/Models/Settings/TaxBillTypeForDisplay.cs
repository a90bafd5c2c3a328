/*
 * Wraps an EnTaxBillType fixed at construction. TypeForDisplay translates the GetDisplay text
 * through GetTranslate on every read.
 */
using System;
using PacketParser.Entities;

namespace PacketParser.BusinessLayer.Models.Settings
{
    public class TaxBillTypeForDisplay
    {
        public EnTaxBillType Type { get; private set; }
        public string TypeForDisplay { get { return Utilities.GetTranslate(Utilities.GetDisplay(Type)); } }

        public TaxBillTypeForDisplay(EnTaxBillType _type)
        {
            Type = _type;
        }
    }
}
