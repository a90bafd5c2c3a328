/*
 * Implements IAbadDet with three dimensions, a count, a shape type with its details, and identity
 * and modification stamps.
 */
using PacketParser.Entities.Interfaces;

namespace PacketParser.Entities
{
    public class WebAbad : IAbadDet
    {
        public double X { get; set; }

        public double Y { get; set; }

        public double Z { get; set; }

        public double Count { get; set; }

        public Shape ShapeType { get; set; }

        public ShapeInfo ShapeInformation { get; set; }

        public System.Guid Guid { get; set; }

        public System.DateTime Modified { get; set; }

        /// <summary>
        /// Marked obsolete with no message, so any use raises a compiler warning.
        /// </summary>
        [System.Obsolete()]
        public int DetailID { get; set; }
    }
}
