/*
 * Maps the Acc_RasGiri table: a titled record with dates, day and record counts, several decimal
 * totals, ten free Reserve strings and links through TafsilGuid and SanadGuid, plus a Details
 * collection of RasGiriDet rows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using JallaLio.Entities.Accounting;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Sanad;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;

namespace JallaLio.Entities;

[Table("Acc_RasGiri")]
public class RasGiri : IRasGiri
{
    #region database properties

    [Key]
    public Guid Guid { get; set; }

    [Required]
    public string Title { get; set; }

    [Required]
    public string Description { get; set; }

    public DateTime DateM { get; set; }

    public DateTime BaseDateM { get; set; }

    public string BaseDateSh { get; }

    public int DayCount { get; set; }

    public int RecordCount { get; set; }

    /// <summary>
    /// The Sood and Total_Sum decimals are stored as set; this class computes none of them from
    /// DayCount, RecordCount or Details.
    /// </summary>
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
    /// Defaults to true, so a new record starts with Status true unless it is changed.
    /// </summary>
    public bool Status { get; set; } = true;

    public Guid TafsilGuid { get; set; }
    public Guid SanadGuid { get; set; }

    public SanadSt SanadType { get; set; }

    public DateTime Modified { get; set; }
    #endregion

    #region navigation

    /// <summary>
    /// No initializer, so Details is null until loaded or assigned.
    /// </summary>
    public ICollection<RasGiriDet> Details { get; set; }

    #endregion
}
