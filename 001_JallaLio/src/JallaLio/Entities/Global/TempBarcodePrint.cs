/*
 * Maps an Acc_TempBarcodePrint row for one product barcode entry. A row holds barcode and guaranty
 * codes, master and detail descriptions, a master date and an optional guaranty period. It links
 * to a Product and an optional Tafsil, and Status is not stored.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using JallaLio.Entities.Accounting;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Global;

namespace JallaLio.Entities.Global;

[Table("Acc_TempBarcodePrint")]
public class TempBarcodePrint : ITempBarcodePrint
{
    [Key] public Guid Guid { get; set; }

    [NotMapped]
    private DateTime _modified;

    public DateTime Modified
    {
        get => _modified;
        set
        {
            // Values before now minus 20 years are raised to that bound, so the stored value
            // depends on when it is assigned.
            var v1 = value < DateTime.Now.AddYears(-20) ? DateTime.Now.AddYears(-20) : value;
            _modified = v1;
        }
    }

    [NotMapped] public bool Status { get; set; }
    public Guid ProductGuid { get; set; }
    /// <summary>
    /// Nullable, unlike ProductGuid, so a row may carry no Tafsil id.
    /// </summary>
    public Guid? TafsilGuid { get; set; }
    public Guid MasterGuid { get; set; }
    public Guid DetailGuid { get; set; }
    [MaxLength(500)] public string Barcode { get; set; }
    [MaxLength(500)] public string GuarantyCode { get; set; }
    [MaxLength(500)] public string TempDescription { get; set; }
    public Document AsType { get; set; }
    public string MasterDescription { get; set; }
    public string DetailDescription { get; set; }
    public DateTime MasterDate { get; set; }
    public DateTime? GuarantyStartDate { get; set; }
    public DateTime? GuarantyEndDate { get; set; }

    public Product ProductItem { get; set; }
    public Tafsil TafsilItem { get; set; }
}
