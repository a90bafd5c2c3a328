/*
 * Declares an empty public class named Net1.
 */
using PacketParser.Assistance;
using PacketParser.Assistance.MultiLingual;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PayamakUi.Classes.Web;
using System.Net.Mail;

namespace PayamakUi.Classes
{
    public class Net1
    {
    }
}
