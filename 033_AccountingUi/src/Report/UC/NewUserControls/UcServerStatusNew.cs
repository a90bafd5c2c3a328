/*
 * Lists server statuses except None and Unknown as combo choices and reads an empty selection as
 * None.
 */
using PacketParser.Entities;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace AccountingUi.Report.UC.NewUserControls
{
    /// <summary>
    /// The server-status box of the report filters (sent, delivered, not sent...); None when nothing is chosen.
    /// </summary>
    public class UcServerStatusNew : UcComboFilterNew
    {
        public UcServerStatusNew() : base("[وضعیت سرور]")
            => SetItems(Enum.GetValues(typeof(ServerStatusForClient)).Cast<ServerStatusForClient>()
                .Where(q => q != ServerStatusForClient.None && q != ServerStatusForClient.Unknown), null);

        public ServerStatusForClient ServerStatus
        {
            // No selection reads as None, which is never offered as an item.
            get => (ServerStatusForClient?)SelectedValue ?? ServerStatusForClient.None;
            set => SelectedValue = value;
        }

        public Task InitAsync(string contextGuid, ServerStatusForClient? status, CancellationToken token = default)
        {
            // Null or None leaves the box as is; otherwise the status is posted via BeginInvoke,
            // so it applies after this completed task returns.
            if (status != null && status != ServerStatusForClient.None)
                BeginInvoke(new Action(() => ServerStatus = status.Value));
            return Task.CompletedTask;
        }
    }
}
