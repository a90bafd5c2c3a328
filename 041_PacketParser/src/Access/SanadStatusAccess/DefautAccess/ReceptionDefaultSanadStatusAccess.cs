/*
 * Declares an empty subclass that inherits the SMS-parser status plus all the sync and base
 * defaults.
 */
using PacketParser.Access.SanadStatusAccess.DefautAccess.BaseClasses;

namespace PacketParser.Access.SanadStatusAccess.DefautAccess
{
    public class ReceptionDefaultSanadStatusAccess : BaseKhazaneDefaultSanadStatusAccess
    {
    }
}
