/*
 * Wraps an EnTaxInvoiceTemplate. Template has a public setter, and TemplateForDisplay is
 * recomputed from it through GetDisplay and GetTranslate on every read.
 */
using PacketParser.Entities;

namespace PacketParser.BusinessLayer.Models.Tax
{
    public class OrderTemplate
    {
        public EnTaxInvoiceTemplate Template { get; set; }
        public string TemplateForDisplay
        {
            get { return Utilities.GetTranslate(Utilities.GetDisplay(Template)); }
        }

        public OrderTemplate(EnTaxInvoiceTemplate template)
        {
            Template = template;
        }
    }
}
