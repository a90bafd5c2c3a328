/*
 * Abad describes an item by three dimensions X, Y and Z, the count bought or sold, and its shape
 * type and shape details. It also carries a Guid and a Modified time as members of IAbadDet.
 */
using PacketParser.Entities.Interfaces;
using System;

namespace PacketParser.Entities
{
    public class Abad : IAbadDet
    {
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }
        /// <summary>
        /// تعداد
        /// Buy Or Sell Count
        /// </summary>
        public double Count { get; set; }
        public Shape ShapeType { get; set; }
        public ShapeInfo ShapeInformation { get; set; }
        #region IBinAccessore
        public System.Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        #endregion
    }
}
