/*
 * Per-person attendance report for the range Date1 to Date2, with one JsonTaradodFullDet row per
 * day. Each row gathers that day's logs, shift, contract, leave, holiday and computed minute
 * totals.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using TimeAttendanceDAL.Dal.DALNENORGharardad;
using TimeAttendanceDAL.Dal.DALNENORShift;
using TimeAttendanceDAL.Dal.Other;
using TimeAttendanceDAL.Dal.Taradod;
using TimeAttendanceDAL.View.Taradod;

namespace TimeAttendanceDAL.JsonConverter
{
    public class JsonTaradodFull
    {
        /// <summary>
        /// No initializer, so clsPerson is null until assigned. List starts as an empty list.
        /// </summary>
        public JsonPerson clsPerson { get; set; }

        public DateTime Date1 { get; set; } = DateTime.Now;
        public DateTime Date2 { get; set; } = DateTime.Now;
        public List<JsonTaradodFullDet> List { get; set; } = new();
    }

    public class JsonTaradodFullDet
    {
        public string ContextGuid { get; set; }

        /// <summary>
        /// DateM and ColorEk have private setters that nothing shown assigns, so they keep
        /// default(DateTime) and default(Color).
        /// </summary>
        public DateTime DateM { get; private set; }

        public ATT_TaradodDet AttTaradodDet;
        public Color ColorEk { get; private set; }

        public Color ColorKk;
        public Morakhasidaily Morakhasi;
        public GharardadNew Gharadad;
        public Holiday Holiday;

        public List<ShiftDet> ShiftDets;
        public List<LogOnPersonel> List;

        public CoupleTaradod[] CoupleTaradod;

        public short DayofShMonth;

        /// <summary>
        /// These totals are nullable, so "not computed" (null) stays distinct from zero minutes.
        /// </summary>
        public int? KasrKar;

        public int? EzafeKar;

        public int? Karkard;

        public int? SumShiftMinuts;
    }
}
