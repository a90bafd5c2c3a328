/*
 * Declares one attendance record for display: cell and entry colors, context string, date, device
 * and person numbers, a status list and type, plus read-only flags and time strings.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using PacketParser.Attendance;
using PacketParser.Entities.Attendance;

namespace PacketParser.Entities.Interfaces.Attendance
{
    public interface ICoupleTaradod
    {
        /// <summary>
        /// These System.Drawing.Color members tie implementers to that library.
        /// </summary>
        Color BackColorOfCell { get; set; }
        Color ColorKh { get; set; }
        Color ColorV { get; set; }
        string ContextGuid { get; set; }
        DateTime DateM { get; set; }
        int DeviceId { get; set; }
        /// <summary>
        /// These members have no setter on the interface, so callers can only read them.
        /// </summary>
        bool IsEnteghaliTaradod { get; }
        bool IsTaradodVirtual { get; }
        string KTime { get; }
        int PersonId { get; set; }
        int PersonNo { get; set; }
        /// <summary>
        /// A List, so one record can carry several StatuseTaradodEnumType values at once.
        /// </summary>
        List<StatuseTaradodEnumType> StatuseTaradodLst { get; set; }
        TypeTaradodEnumType TypeTaradod { get; set; }
        string VTime { get; }
    }
}
