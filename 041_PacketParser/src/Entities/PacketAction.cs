/*
 * Save is 0 and Delivery takes 1 implicitly; both values fit the int default.
 */
namespace PacketParser.Entities;

public enum PacketAction
{
    Save = 0,
    Delivery
}
