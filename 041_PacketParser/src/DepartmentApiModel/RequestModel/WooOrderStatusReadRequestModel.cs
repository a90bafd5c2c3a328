/*
 * Holds optional department id, status flag and order type plus a status name, deriving from
 * Serializable parameterised with itself.
 */
using PacketParser.Entities;

namespace PacketParser.DepartmentApiModel.RequestModel;

public class WooOrderStatusReadRequestModel : Serializable<WooOrderStatusReadRequestModel>
{
    public short? DepId { get; set; }
    public bool? Status { get; set; }
    public WooOrderType? type { get; set; }
    public string WooStatusName { get; set; }
}
