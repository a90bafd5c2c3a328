/*
 * Wraps an EnTaxTasvieMethod value and exposes display text that Utilities.GetDisplay derives from
 * it.
 */
using PacketParser;
using PacketParser.Entities;

namespace AccountingUi.factor
{
    public class TaxTasvieMethod
    {
        public EnTaxTasvieMethod Method { get; set; }

        public string MethodForDisplay
        {
            get
            {
                // The text is not cached, so a new Method shows on the next read.
                return Utilities.GetDisplay(Method);
            }
        }
        public TaxTasvieMethod(EnTaxTasvieMethod method)
        {
            Method = method;
        }
    }
}
