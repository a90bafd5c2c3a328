/*
 * Maps one line of a PrdAnbarGardani, tied to its header by MasterGuid and Master. Each line names
 * a product and a depot, with QtKasr and QtEzafe quantities, a unit price, the KasrSum and
 * EzafeSum amounts and an optional real amount. Modified gets the same twenty-year floor as the
 * header.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting;

#nullable enable
namespace JallaLio.Entities.Accounting;

[Table("Acc_PrdAnbarGardaniDet")]
public class PrdAnbarGardaniDet : IPrdAnbarGardaniDet
{
    [NotMapped] private DateTime _modified;

    #region Implementation of IHasGuid

    [Key] public Guid Guid { get; set; }

    #endregion

    #region Implementation of IHasMasterGuid

    public Guid MasterGuid { get; set; }

    #endregion

    #region Implementation of IPrdAnbarGardaniDet

    public Guid PrdGuid { get; set; }
    public Guid DptGuid { get; set; }

    public decimal QtKasr { get; set; }

    public decimal QtEzafe { get; set; }

    public decimal UnitPrice { get; set; }

    #endregion

    #region Implementation of IHasModified

    /// <summary>
    /// An unset or older date is raised to twenty years before the current local time; any later
    /// value is kept as given.
    /// </summary>
    public DateTime Modified
    {
        get => _modified;
        set =>
            // ReSharper disable once IntroduceOptionalParameters.Global
            _modified = value < DateTime.Now.AddYears(-20) ? DateTime.Now.AddYears(-20) : value;
    }

    #endregion

    #region Implementation of IHasStatus

    /// <summary>
    /// Get-only, never assigned and excluded from the table, so Status always reads false for this
    /// type.
    /// </summary>
    [NotMapped] public bool Status { get; }

    #endregion

    #region Implementation of IPrdAnbarGardaniDet

    public decimal KasrSum { get; set; }

    public decimal EzafeSum { get; set; }


    /// <summary>
    /// [Column] stores QtRealAmount under the column name RealAmount, so queries against the table
    /// must use that name; the value may be null.
    /// </summary>
    [Column("RealAmount")] public decimal? QtRealAmount { get; set; }

    #endregion

    #region Navigation

    public PrdAnbarGardani Master { get; set; }

    public Product Product { get; set; }
    public Depot Depot { get; set; }

    #endregion

    #region Implementation of IHasMetaData

    public string? MetaData { get; set; }

    #endregion
}
