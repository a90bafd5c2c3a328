/*
 * Links one Moein to one TafsilGroup at an EnMoeinTafsilRelationLevel. It stores the two Guids and
 * the level, with optional references to both ends.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Accounting;

#nullable enable
namespace JallaLio.Entities.Accounting;

[Table("Acc_MoeinTafsilLevelRelations")]
public class MoeinTafsilGroupRelations : IMoeinTafsilGroupRelations
{
    #region Implementation of IMoeinTafsilGroupRelations

    public Guid MoeinGuid { get; set; }

    public Guid TafsilGroupGuid { get; set; }

    #endregion


    #region Navigation

    public Moein? MoeinItem { get; set; }

    /// <summary>
    /// Level sits in the Navigation region but is a plain stored enum value, not a reference.
    /// </summary>
    public EnMoeinTafsilRelationLevel Level { get; set; }

    public TafsilGroup? TafsilLevelItem { get; set; }

    #endregion
}
