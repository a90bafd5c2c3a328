/*
 * Entity for table Acc_AbadDet, keyed by Guid and tied to an OrderAbad Master through MasterGuid,
 * holding X, Y, Z, Count and shape data; Status is not mapped and has no setter.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
namespace JallaLio.Entities;

[Table("Acc_AbadDet")]
public class AbadDet: IAbadDet, IHasMasterGuid
{
    [Key]
    public Guid Guid { get; set; }

    [NotMapped]
    private DateTime _modified;
    public DateTime Modified
    {
        get => _modified;
        set
        {
            // Any date earlier than twenty years before now is raised to that bound. Example:
            // DateTime.MinValue becomes now minus 20 years, while later values pass unchanged.
            var valTmp = value < DateTime.Now.AddYears(-20) ? DateTime.Now.AddYears(-20) : value;
            _modified = valTmp;
        }
    }

    public Guid MasterGuid { get; set; }
    public decimal X { get; set; }
    public decimal Y { get; set; }
    public decimal Z { get; set; }
    public decimal Count { get; set; }
    public Shape ShapeType { get; set; }
    public ShapeInfo ShapeInformation { get; set; }
    [NotMapped]
    public bool Status { get; }
    public OrderAbad Master { get; set; }
}
