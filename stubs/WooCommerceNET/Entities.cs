// Stand-in for WooCommerceNET's shop records (not served): the fields the main server's shop sync reads and
// writes, carried as the shop's JSON names.
using System;
using System.Collections.Generic;
using WooCommerceNET.WooCommerce.v2;

namespace WooCommerceNET.WooCommerce.v3
{
    public class ProductAttribute
    {
        public long? id { get; set; }
        public string name { get; set; }
        public string slug { get; set; }
        public string type { get; set; }
        public string order_by { get; set; }
        public bool? has_archives { get; set; }
    }

    public class ProductCategory
    {
        public long? id { get; set; }
        public string description { get; set; }
        public string name { get; set; }
        public string slug { get; set; }
        public long? parent { get; set; }
        public ProductCategoryImage image { get; set; }
    }

    public class Customer
    {
        public long? id { get; set; }
        public List<CustomerMeta> meta_data { get; set; }
        public string email { get; set; }
        public string username { get; set; }
        public string first_name { get; set; }
        public string last_name { get; set; }
        public string password { get; set; }
        public CustomerBilling billing { get; set; }
        public CustomerShipping shipping { get; set; }
    }

    public class Order : WooCommerceNET.WooCommerce.v2.Order
    {
        public long? id { get; set; }
        public string status { get; set; }
    }

    public class OrderNote
    {
        public long? id { get; set; }
        public string note { get; set; }
    }

    public class Product
    {
        public long? id { get; set; }
        public string slug { get; set; }
        public string status { get; set; }
        public List<ProductImage> images { get; set; }
        public List<ProductMeta> meta_data { get; set; }
        public string name { get; set; }
        public string sku { get; set; }
        public string type { get; set; }
        public string description { get; set; }
        public string short_description { get; set; }
        public bool? manage_stock { get; set; }
        public int? stock_quantity { get; set; }
        public List<ProductAttributeLine> attributes { get; set; }
    }

    public class Variation
    {
        public long? id { get; set; }
        public List<VariationAttribute> attributes { get; set; }
        public string sku { get; set; }
    }

    public class CustomerBilling
    {
        public string email { get; set; }
        public string first_name { get; set; }
        public string last_name { get; set; }
    }

    public class CustomerShipping
    {
        public string first_name { get; set; }
        public string last_name { get; set; }
    }

    public class ProductAttributeLine
    {
        public long? id { get; set; }
        public string name { get; set; }
        public List<string> options { get; set; }
        public bool? variation { get; set; }
        public bool? visible { get; set; }
    }

    public class ProductDefaultAttribute
    {
    }

    public class ProductReview
    {
    }

    public class ProductImage
    {
    }

    public class VariationAttribute
    {
        public string name { get; set; }
        public string option { get; set; }
    }
}

namespace WooCommerceNET.WooCommerce.v2
{
    /// <summary>One meta field (key and value) of a shop record.</summary>
    public class WCMeta
    {
        public string key { get; set; }
        public object value { get; set; }
        public string display_key { get; set; }
        public object display_value { get; set; }
    }

    public class CustomerMeta : WCMeta
    {
    }

    public class ProductMeta : WCMeta
    {
    }

    public class VariationMeta : WCMeta
    {
    }

    public class OrderMeta : WCMeta
    {
    }

    public class Order
    {
    }

    public class OrderLineItem
    {
    }

    public class ProductCategoryImage
    {
        public string alt { get; set; }
        public string name { get; set; }
        public string src { get; set; }
    }

    public class CategoryScheme
    {
    }

    public class PaymentMethod
    {
    }

    public class Tag
    {
    }
}
