/*
 * Maps the Acc_RasGiri table: a titled calculation with a base date, day and record counts,
 * decimal totals, ten spare string columns, links to Tafsil and Sanad by Guid, and a collection of
 * RasGiriDet rows. Each detail points back through its Master reference, so the detail rows form a
 * one-to-many collection under this record.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using JallaLio.Entities.Accounting.Aghsat;
using Microsoft.EntityFrameworkCore;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;

namespace JallaLio.Entities
{
    [Table("Acc_RasGiri")]
    public class RasGiri : IRasGiri
    {
        [Key]
        public Guid Guid { get; set; }
        [Required]
        public string Title { get; set; }
        [Required]
        public string Description { get; set; }
        public DateTime DateM { get; set; }
        public DateTime BaseDateM { get; set; }

        /// <summary>
        /// Getter-only with no initializer, so it reads null unless a constructor sets it. EF Core
        /// does not map properties without a setter by convention.
        /// </summary>
        public string BaseDateSh { get; }

        public int DayCount { get; set; }
        public int RecordCount { get; set; }

        public decimal Sood_Mounthly { get; set; }

        public decimal Sood_Total { get; set; }
        public decimal Sood_Percent { get; set; }
        public decimal Total_Sum { get; set; }

        public string Reserve1 { get; set; }
        public string Reserve2 { get; set; }
        public string Reserve3 { get; set; }
        public string Reserve4 { get; set; }
        public string Reserve5 { get; set; }
        public string Reserve6 { get; set; }
        public string Reserve7 { get; set; }
        public string Reserve8 { get; set; }
        public string Reserve9 { get; set; }
        public string Reserve10 { get; set; }

        /// <summary>
        /// Plain Guid values with no navigation here, so nothing in this class ties them to rows in
        /// other tables.
        /// </summary>
        public Guid TafsilGuid { get; set; }
        public Guid SanadGuid { get; set; }
        public SanadSt SanadType { get; set; }

        public DateTime Modified { get; set; }

        /// <summary>
        /// Filled from RasGiriDet rows whose MasterGuid equals this Guid when loaded or included.
        /// </summary>
        public  ICollection<RasGiriDet> Details { get; set; }

        /// <summary>
        /// New records start with Status true.
        /// </summary>
        public bool Status { get; set; } = true;
    }
}
