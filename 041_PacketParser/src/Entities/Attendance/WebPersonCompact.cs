/*
 * Minimal person record whose FullName is rebuilt on each read from Name and Family joined by a
 * space. A null part gives an empty string, so Name "A" with a null Family yields "A ".
 */
using PacketParser.Attendance.InterFaces;

namespace PacketParser.Entities.Attendance
{
    public class WebPersonCompact : IPersonCompact
    {
        public string Name { get; set; }

        public string Family { get; set; }

        public string FullName
        {
            get
            {
                return $"{Name} {Family}";
            }
        }

        public System.Guid Guid { get; set; }
    }
}
