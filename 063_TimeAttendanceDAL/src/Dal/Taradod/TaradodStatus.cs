/*
 * Keeps one static, shared tally of attendance status types: AddRange rebuilds it from a sequence,
 * Add bumps a type's count, and Lst and ListToString read it back.
 */
using PacketParser;
using PacketParser.Attendance;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TimeAttendanceDAL.Dal.Taradod
{
    public partial class TaradodStatus
    {
        static List<TaradodStatus> _lst = null;
        public StatuseTaradodEnumType Type { get; set; }
        public short Count { get; set; }

        public string ToStr() => $"{Type.GetDisplay()}({Count})";

        public static void Reset() => _lst = null;
        public static void AddRange(IEnumerable<StatuseTaradodEnumType> types)
        {
            try
            {
                // Clearing first makes AddRange replace the tally; a null sequence leaves Lst
                // null.
                Reset();
                if (types == null) return;
                foreach (var item in types)
                {
                    Add(item);
                }
            }
            catch (Exception ex)
            {
                ex.StartLog();
            }
        }
        public static void Add(StatuseTaradodEnumType Type)
        {
            try
            {
                if (_lst == null) _lst = new List<TaradodStatus>();
                // Linear search keyed by Type, so repeats share one entry: adding A, B, A yields
                // A(2) and B(1).
                var p = _lst?.FirstOrDefault(x => x.Type == Type);
                if (p == null)
                {
                    p = new TaradodStatus() { Type = Type };
                    _lst.Add(p);
                }
                p.Count++;
            }
            catch (Exception ex)
            {
                ex.StartLog();
            }
        }
        public static IReadOnlyList<TaradodStatus> Lst => _lst;

        public static string ListToString()
        {
            // Before any Add, Lst is null and the result is an empty string.
            return string.Join("  ,  ", Lst?.Select(p => p.ToStr()) ?? new string[] { "" });
        }
    }

   
}
