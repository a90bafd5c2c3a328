using System.Threading.Tasks;
using System.Windows.Forms;
using PacketParser.GsmModem.Entities;
using PacketParser.Payamak.Entities;
using PacketParser.Payamak.EntityMapper;
using PacketParser.ResultMessage;
using PacketParser.ResultMessage.ResultCodeEntities;
using PacketParser.Serializer;
using PacketParser.Websocket;
using PayamakDAL.Code.Crypto;
using PayamakDAL.Code.Entities;
using PayamakUi.Classes;
using PayamakUi.Forms;
using PayamakUi.Forms.Reports;
using Serilog;
using Task = System.Threading.Tasks.Task;

namespace PayamakUi.Tele.TCP_IP
{
    partial class MsgHandler
    {

    }
}
