/*
 * Pairs a ServerStatusForClient value with its display text, so the status combo box shows
 * ServerStatusString and uses ServerStatus as the selected value.
 */
using System.Windows.Forms;
using PacketParser.Entities;
using static PacketParser.Utilities;

namespace AccountingUi.Report.UC
{
    public partial class UCServerStatus
    {
    }

    public class ServerStatusForDisplay
    {
        public ServerStatusForClient ServerStatus { get; private set; }


        public string ServerStatusString => GetDisplay(ServerStatus);

        public ServerStatusForDisplay(ServerStatusForClient _st)
        {
            ServerStatus = _st;
        }
    }
}
