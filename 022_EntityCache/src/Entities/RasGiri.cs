/*
 * Stored summary keyed by Guid. Two Shamsi date strings are recomputed on read through
 * Calendar.MiladiToShamsi: DateSh from DateM and BaseDateSh from BaseDateM. It also holds day and
 * record counts, Sood figures, Total_Sum, and links by TafsilGuid and SanadGuid. Status defaults
 * to true.
 */
using System;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using SQLite;

namespace EntityCache.Entities
{
    public class RasGiri : IRasGiri
    {
		[PrimaryKey]
		public System.Guid Guid { get; set; }

		public string Title { get; set; }

		public string Description { get; set; }

		public DateTime DateM { get; set; }

		public string DateSh => PacketParser.Calendar.MiladiToShamsi(DateM);

		public DateTime BaseDateM { get; set; }

		public string BaseDateSh => PacketParser.Calendar.MiladiToShamsi(BaseDateM);

		public int DayCount { get; set; }

		public int RecordCount { get; set; }

		public decimal Sood_Mounthly { get; set; }

		public decimal Sood_Total { get; set; }

		public decimal Sood_Percent { get; set; }

		public decimal Total_Sum { get; set; }

		public Guid TafsilGuid { get; set; }

		public Guid SanadGuid { get; set; }

		public SanadSt SanadType { get; set; }

		public bool Status { get; set; } = true;
		public DateTime Modified { get; set; }
    }
}
