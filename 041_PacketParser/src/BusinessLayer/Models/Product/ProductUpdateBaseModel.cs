/*
 * An update request for one product: ProductGuid plus a list of key/value details. DetailList is
 * null until assigned.
 */
using System;
using System.Collections.Generic;
using PacketParser.Entities;

namespace PacketParser.BusinessLayer.Models.Product
{
    public class ProductUpdateBaseModel
    {
        public Guid ProductGuid { get; set; }
        public List<ProductUpdateDetailModel> DetailList{ get; set; }
    }

    public class ProductUpdateDetailModel : IHasProductUpdateDetailModel
    {
        public EnProductUpdateKeys Key { get; set; }
        /// <summary>
        /// The value is typed as object, so readers must cast it to whatever type the Key needs.
        /// </summary>
        public object Value { get; set; }
    }
}
