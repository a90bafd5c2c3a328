/*
 * Supplies a fixed lookup list of attendance-entry kinds. Each entry pairs the short value of a
 * TypeTaradodEnumType member with its display text from Utilities.GetDisplay. The result can feed
 * selection lists that show Name and store ID.
 */
using System;
using System.Collections.Generic;
using PacketParser;
using PacketParser.Entities.Attendance;
using SmartAssembly.Attributes;

namespace TimeAttendanceDAL
{
    /// <summary>
    /// Serializable marks instances as eligible for runtime serialization.
    /// </summary>
    [Serializable]
    [DoNotPruneType]
    public class LstTypeTaradod
    {
        /// <summary>
        /// pid becomes ID and xstr becomes Name as given, with no validation.
        /// </summary>
        public LstTypeTaradod(short pid, string xstr)
        {
            ID = pid;
            Name = xstr;
        }

        public short ID { get; set; }
        public string Name { get; set; }

        /// <summary>
        /// Builds a new list on every call, so a caller that edits the result does not affect other
        /// callers. It holds ten entries in a fixed order, starting with Traffic and ending with
        /// Device. Each ID is the enum value cast to short, so Traffic gets whatever number that
        /// enum member has. Adding a kind means adding both the value and its display text here.
        /// </summary>
        public static List<LstTypeTaradod> GetAll()
        {
            var dd = new List<LstTypeTaradod>
            {
                new LstTypeTaradod(
                    (short)TypeTaradodEnumType.Traffic,
                    Utilities.GetDisplay(TypeTaradodEnumType.Traffic)
                ),
                new LstTypeTaradod(
                    (short)TypeTaradodEnumType.IntegratedTraffic,
                    Utilities.GetDisplay(TypeTaradodEnumType.IntegratedTraffic)
                ),
                new LstTypeTaradod(
                    (short)TypeTaradodEnumType.Mission,
                    Utilities.GetDisplay(TypeTaradodEnumType.Mission)
                ),
                new LstTypeTaradod(
                    (short)TypeTaradodEnumType.Vacation,
                    Utilities.GetDisplay(TypeTaradodEnumType.Vacation)
                ),
                new LstTypeTaradod(
                    (short)TypeTaradodEnumType.VacationHourly,
                    Utilities.GetDisplay(TypeTaradodEnumType.VacationHourly)
                ),
                new LstTypeTaradod(
                    (short)TypeTaradodEnumType.VacationFree,
                    Utilities.GetDisplay(TypeTaradodEnumType.VacationFree)
                ),
                new LstTypeTaradod(
                    (short)TypeTaradodEnumType.VacationKarOutMorakhasi,
                    Utilities.GetDisplay(TypeTaradodEnumType.VacationKarOutMorakhasi)
                ),
                new LstTypeTaradod(
                    (short)TypeTaradodEnumType.VacationKarOutMorakhasiFree,
                    Utilities.GetDisplay(TypeTaradodEnumType.VacationKarOutMorakhasiFree)
                ),
                new LstTypeTaradod(
                    (short)TypeTaradodEnumType.VacationKarOutMorakhasiHourly,
                    Utilities.GetDisplay(TypeTaradodEnumType.VacationKarOutMorakhasiHourly)
                ),
                new LstTypeTaradod(
                    (short)TypeTaradodEnumType.Device,
                    Utilities.GetDisplay(TypeTaradodEnumType.Device)
                ),
            };
            // Returned unsorted, in the order written above.
            return dd;
        }
    }
}
