/*
 * One grid row: a row attribute value plus its cells. ColumnValues has no initializer and is null
 * until assigned.
 */
using System.Collections.Generic;
using PacketParser.Entities;

namespace PacketParser.BusinessLayer.Models.Product
{
    public class ProductAttributeAmountModel
    {
        public string RowAttributeValue { get; set; }
        public List<ProductAttributeAmountDetailModel> ColumnValues { get; set; }
    }
}
