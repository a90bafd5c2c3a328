/*
 * Three SEO text fields for a product: title, description and main keyword.
 */
namespace PacketParser.BusinessLayer.Models.Product
{
    public class ProductSeoModel
    {
        public string SeoTitle { get; set; }
        public string SeoDescription { get; set; }
        public string SeoMainKeyWord { get; set; }
    }
}
