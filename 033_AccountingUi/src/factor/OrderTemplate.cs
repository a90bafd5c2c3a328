/*
 * Wraps an EnTaxInvoiceTemplate value and exposes its display text, which
 * PacketParser.Utilities.GetDisplay produces from it.
 */
using PacketParser.Entities;
using PacketParser;

namespace AccountingUi.factor
{
    public class OrderTemplate
    {
        public EnTaxInvoiceTemplate Template { get; set; }

        public string TemplateForDisplay
        {
            get
            {
                // The text is computed again on every read, so it follows later changes to
                // Template.
                return PacketParser.Utilities.GetDisplay(Template);
            }
        }
        public OrderTemplate(EnTaxInvoiceTemplate template)
        {
            Template = template;
        }
    }
    
}
