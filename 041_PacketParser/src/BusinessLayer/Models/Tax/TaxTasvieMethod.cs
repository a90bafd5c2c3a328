/*
 * Wraps an EnTaxTasvieMethod. MethodForDisplay translates its GetDisplay text through GetTranslate
 * on every read.
 */
using PacketParser.Entities;

namespace PacketParser.BusinessLayer.Models.Tax
{
    public class TaxTasvieMethod
    {
        public EnTaxTasvieMethod Method { get; set; }
        public string MethodForDisplay { get { return Utilities.GetTranslate(Utilities.GetDisplay(Method)); } }
        public TaxTasvieMethod(EnTaxTasvieMethod method)
        {
            Method = method;
        }
    }
}
