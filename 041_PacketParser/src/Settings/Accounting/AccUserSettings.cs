/*
 * Declares no members of its own; everything comes from its Serializable base.
 */
using PacketParser.Entities;

namespace PacketParser.Settings.Accounting
{
    public class AccUserSettings : Serializable<AccUserSettings>
    {
    }
}
