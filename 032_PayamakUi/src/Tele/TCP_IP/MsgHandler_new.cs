using System.Threading.Tasks;
using System.Windows.Forms;
using PacketParser.Payamak.Entities;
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
