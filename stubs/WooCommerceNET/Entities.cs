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
        public string role { get; set; }
        public string avatar_url { get; set; }
        public DateTime? date_created { get; set; }
        public long? id { get; set; }
        public List<CustomerMeta> meta_data { get; set; }
        public string email { get; set; }
        public string username { get; set; }
        public string first_name { get; set; }
        public string last_name { get; set; }
        public string password { get; set; }
        public CustomerBilling billing { get; set; }
        public CustomerShipping shipping { get; set; }
        /// <summary>The shipping lines the sync writes on a shop customer (its invoice number as a "dor" line).</summary>
        public List<OrderShippingLine> shipping_lines { get; set; }
    }

    public class Order : WooCommerceNET.WooCommerce.v2.Order
    {
    }

    /// <summary>A product's category as its record lists it.</summary>
    public class ProductCategoryLine
    {
        public long? id { get; set; }
        public string name { get; set; }
        public string slug { get; set; }
    }

    public class OrderNote
    {
        public string author { get; set; }
        public DateTime? date_created { get; set; }
        public bool? customer_note { get; set; }
        public bool? added_by_user { get; set; }
        public long? id { get; set; }
        public string note { get; set; }
    }

    public class Product
    {
        public decimal? price { get; set; }
        public decimal? regular_price { get; set; }
        public decimal? sale_price { get; set; }
        public DateTime? date_on_sale_from { get; set; }
        public DateTime? date_on_sale_to { get; set; }
        public List<ProductCategoryLine> categories { get; set; }
        public List<ProductDefaultAttribute> default_attributes { get; set; }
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
        public string description { get; set; }
        public string status { get; set; }
        public long? menu_order { get; set; }
        public decimal? price { get; set; }
        public decimal? regular_price { get; set; }
        public decimal? sale_price { get; set; }
        public DateTime? date_on_sale_from { get; set; }
        public DateTime? date_on_sale_to { get; set; }
        public bool? on_sale { get; set; }
        public bool? manage_stock { get; set; }
        public int? stock_quantity { get; set; }
        public decimal? weight { get; set; }
        public List<VariationMeta> meta_data { get; set; }
        public long? id { get; set; }
        public List<VariationAttribute> attributes { get; set; }
        public string sku { get; set; }
    }

    public class CustomerBilling
    {
        public string company { get; set; }
        public string address_1 { get; set; }
        public string address_2 { get; set; }
        public string city { get; set; }
        public string state { get; set; }
        public string postcode { get; set; }
        public string country { get; set; }
        public string phone { get; set; }
        public string email { get; set; }
        public string first_name { get; set; }
        public string last_name { get; set; }
    }

    public class CustomerShipping
    {
        public string company { get; set; }
        public string address_1 { get; set; }
        public string address_2 { get; set; }
        public string country { get; set; }
        public string first_name { get; set; }
        public string last_name { get; set; }
    }

    public class ProductAttributeLine
    {
        public int? position { get; set; }
        public long? id { get; set; }
        public string name { get; set; }
        public List<string> options { get; set; }
        public bool? variation { get; set; }
        public bool? visible { get; set; }
    }

    public class ProductDefaultAttribute
    {
        public long? id { get; set; }
        public string name { get; set; }
        public string option { get; set; }
    }

    /// <summary>
    /// An empty record in this stub, unlike WooCommerceNET, whose product review carries fields
    /// such as its id, product, reviewer, review text and rating; a review read into this type
    /// keeps none of them.
    /// </summary>
    public class ProductReview
    {
    }

    public class ProductImage
    {
        public long? id { get; set; }
        public string alt { get; set; }
        public string src { get; set; }
    }

    public class VariationAttribute
    {
        public long? id { get; set; }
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
        public long? id { get; set; }
        public string status { get; set; }
        public string number { get; set; }
        public string order_key { get; set; }
        public long? customer_id { get; set; }
        public string customer_note { get; set; }
        public string payment_method { get; set; }
        public string transaction_id { get; set; }
        public DateTime? date_created { get; set; }
        public DateTime? date_paid { get; set; }
        public decimal? total { get; set; }
        public decimal? cart_tax { get; set; }
        public decimal? discount_total { get; set; }
        public decimal? shipping_total { get; set; }
        public OrderBilling billing { get; set; }
        public OrderShipping shipping { get; set; }
        public List<OrderLineItem> line_items { get; set; }
        public List<OrderTaxLine> tax_lines { get; set; }
    }

    public class OrderLineItem
    {
        public long? id { get; set; }
        public string name { get; set; }
        public string sku { get; set; }
        public long? product_id { get; set; }
        public long? variation_id { get; set; }
        public decimal? quantity { get; set; }
        public decimal? price { get; set; }
        public decimal? total_tax { get; set; }
    }

    public class OrderBilling : WooCommerceNET.WooCommerce.v3.CustomerBilling
    {
    }

    public class OrderShipping : WooCommerceNET.WooCommerce.v3.CustomerShipping
    {
    }

    public class OrderShippingLine
    {
        public string method_id { get; set; }
        public string total { get; set; }
    }

    public class OrderTaxLine
    {
        public string key { get; set; }
        public long amount { get; set; }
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
