/*
 * Maps one accounting row of Acc_GardeshTafsil, keyed by Guid. It holds amounts, quantities and
 * discounts plus optional Guid links to related entities, with matching navigation properties.
 * Modified is clamped when set, and RowIndex lives only in memory.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using JallaLio.Entities.Accounting;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;

namespace JallaLio.Entities;

[Table("Acc_GardeshTafsil")]
public class GardeshTafsil : Serializable<IGardeshTafsil>, IGardeshTafsil
{
    [Key]
    public Guid Guid { get; set; }


    [NotMapped]
    private DateTime _modified;

    public DateTime Modified 
    { 
        get => _modified;
        // Any value earlier than 20 years before the current local time is replaced by that bound,
        // so default(DateTime), year 1, becomes now minus 20 years. The bound is recomputed on
        // each set, so the same input stores different values on different days.
        set  =>     _modified = value < DateTime.Now.AddYears(-20) ? DateTime.Now.AddYears(-20) : value; 
    }

    public DateTime Date { get; set; }

    public Guid? DepotGuid { get; set; }
    /// <summary>
    /// Required strings with no default must be set before saving; a null violates the non-nullable
    /// column.
    /// </summary>
    [Required]
    public string Description { get; set; } 

    public Guid? AsGuid { get; set; }
    /// <summary>
    /// Starts as true for objects created in code.
    /// </summary>
    public bool Status { get; set; } = true;
    public short AsType { get; set; }
    public Document EnAsType { get; set; } 
    public DocumentDet AsTypeEnum  { get; set; } 

    public decimal Debit { get; set; }
    public decimal Credit { get; set; }
    public int SanadNO { get; set; }

    public int SanadSt { get; set; }
    public string Serial { get; set; }

    public decimal Price { get; set; }

    public decimal Discount { get; set; }

    public decimal DiscountPercent { get; set; }

    public int Id2 { get; set; }

    public decimal QT { get; set; }
    public decimal QT2 { get; set; }

    public decimal Bazaryab { get; set; }

    public Guid? VGuid { get; set; }

    public Guid? PrdGuid { get; set; }

    /// <summary>
    /// Like Description, no default is given, so a null fails the non-nullable column on insert.
    /// </summary>
    [Required]
    public string SanadDesc { get; set; }

    public DateTime DateMoaser { get; set; }

    public decimal Rem { get; set; }

    public Guid? DecimalGuid { get; set; }

    [Required]
    public string RowDesc { get; set; } 


    public Guid? TafsilGuid { get; set; }

    public Guid MoeinGuid { get; set; }

    public Guid KolGuid { get; set; }
    public Guid UGuid { get; set; }
    public decimal DecimalPrice { get; set; }
    public decimal DecimalQt { get; set; }
    public Guid DetailGuid { get; set; }


    /// <summary>
    /// Navigation objects are not virtual, so they are filled only when the query loads them or the
    /// context already tracks them.
    /// </summary>
    public Depot Depot { get; set; }

    public ProductVahed ProductVahed { get; set; }

    public Product Product { get; set; }

    public JallaLio.Entities.Accounting.DecimalEntity DecimalEntity { get; set; }

    public Tafsil Tafsil { get; set; }

    public Moein Moein { get; set; }

    public Kol Kol { get; set; }

    public Cashier Cashier { get; set; }

    /// <summary>
    /// Not stored; the index lasts only on the in-memory object.
    /// </summary>
    [NotMapped]
    public int RowIndex { get; set; }
}
