/*
 * Maps table Acc_AccountBallance, holding a raw byte array for each MoeinGuid and TafsilGuid pair.
 * The private _modified field is not stored.
 */
using System.ComponentModel.DataAnnotations.Schema;
using System.Text.Json.Serialization;

namespace SharedAccEntityFramworkPersistence.Entities.Accounting.Coding;

[Table("Acc_AccountBallance")]
public class AccountBallance
{
    [NotMapped]
    private DateTime _modified;

    public Guid MoeinGuid { get; set; }
    public Guid TafsilGuid { get; set; }
    public byte[] GardeshHesab { get; set; }
}
