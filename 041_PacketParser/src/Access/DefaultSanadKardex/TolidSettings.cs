/*
 * Adds no members; it inherits the flags of OrderDefaultSettingBase unchanged.
 */
namespace PacketParser.Access.DefaultSanadKardex
{
    public class TolidSettings : OrderDefaultSettingBase
    {
    }
}
