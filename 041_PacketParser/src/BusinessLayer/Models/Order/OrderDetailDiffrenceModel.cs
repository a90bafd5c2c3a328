/*
 * Compares a product's old and new quantity, along with its code, name and VahedName.
 */
using System;

namespace PacketParser.BusinessLayer.Models.Order
{
    public class OrderDetailDiffrenceModel
    {
        public Guid ProductGuid { get; set; }
        public string ProductCode { get; set; }
        public string ProductName { get; set; }
        public string ProductVahedName { get; set; }
        public decimal OldQuantity { get; set; }
        public decimal NewQuantity { get; set; }
        /// <summary>
        /// Old minus new: 10 before and 7 after gives 3, while a rise from 7 to 10 gives -3.
        /// </summary>
        public decimal Diffrence => OldQuantity - NewQuantity;
    }
}
