using System.Collections.Generic;
using System.Text;
using System.Web;
using WooCommerceNET.WooCommerce.v3;

namespace SharedWpApi
{
    public partial class CustomWCObject
    {
        /// <summary>The category as the shop sent it and as FixProductCategory left it (name and slug of each), for the log.</summary>
        private static string Category_discomfirt_out(ProductCategory original, ProductCategory fixedCategory) =>
            $"{original?.name}/{original?.slug} => {fixedCategory?.name}/{fixedCategory?.slug}";

        /// <summary>Each category of a list read from the shop, mended as FixProductCategory mends one.</summary>
        private List<ProductCategory> FixProductCategory(List<ProductCategory> categories)
        {
            categories?.ForEach(c => FixProductCategory(c));
            return categories;
        }

        /// <summary>Whether the category's slug is still URL-encoded, so that the shop's copy needs mending; noted in the log.</summary>
        private static bool FixCategoryInWordPressIfNeed(string caller, StringBuilder sb, ProductCategory category)
        {
            var needed = category?.slug != null && category.slug != HttpUtility.UrlDecode(category.slug);
            sb?.AppendLine($"[{caller}] category {category?.id}: slug to mend: {needed}");
            return needed;
        }
    }
}
