/*
 * Date entry implementing IHoliday; with no access modifier the class is internal and cannot be
 * used outside its assembly.
 */
using System;
using PacketParser.Attendance.InterFaces;

namespace PacketParser.Entities.Attendance
{
    class WebAttHoliday:IHoliday
    {
        
        public DateTime DateM { get; set; }

        public string Monasebat { get; set; }

        public string Description { get; set; }
        public string Day { get; }
        public string DateCalture { get; }
        public bool StRasmi { get; set; }
    }
}
