/*
 * Maps the Acc_OrderAbad table: one record keyed by Guid that holds a collection of AbadDet rows,
 * with Modified kept no older than twenty years before now.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;

namespace JallaLio.Entities;

[Table("Acc_OrderAbad")]
public class OrderAbad : IHasGuid, IHasMetaData
{
    [NotMapped]
    private DateTime _modified;

    #region database properties

    [Key]
    public Guid Guid { get; set; }

    public Document OrderType { get; set; }

    public Guid DetailGuid { get; set; }

    /// <summary>
    ///     این آبادی سفارشی بوجود آمده از آبادی کدام سفارش است
    /// </summary>
    public Guid RefrencedGuid { get; set; }
    public ShapeInfo ShapeInfo { get; set; }

    public DateTime Modified
    {
        get => _modified;
        // Any earlier value is raised to that floor: setting DateTime.MinValue stores now minus
        // twenty years, while a recent date passes unchanged.
        set => _modified = value < DateTime.Now.AddYears(-20) ? DateTime.Now.AddYears(-20) : value;
    }

    [NotMapped]
    public bool Status { get; }

    public string MetaData { get; set; }

    #endregion

    #region navigation

    public ICollection<AbadDet> OrderAbads { get; set; }

    #endregion navigation
}
