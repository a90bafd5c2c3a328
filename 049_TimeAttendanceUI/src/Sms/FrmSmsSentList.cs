/*
 * Shows the messages sent by the SMS hub of the form's context in a read-only grid. The list is
 * fetched once when the form loads, sorted newest first and kept in _lstSmsSent. Every change to
 * the search box runs Search again over that kept list, so typing never calls the service.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using ClientHub.AccountingHubs;
using FormCustom;
using PacketParser.Entities;
using PacketParser.Payamak.Entities;
using Serilog;

namespace TimeAttendanceUI.Sms
{
    /// <summary>
    /// The sent SMS list (the main window's sent-messages button): the messages the SMS service sent, newest first,
    /// narrowed by the words typed in the search box (number, receiver or text).
    /// </summary>
    public class FrmSmsSentList : BaseForm
    {
        private readonly TextBox TxtSearch = new TextBox { Name = "TxtSearch", Dock = DockStyle.Top };
        private readonly DataGridView DGrid = new DataGridView
        {
            Name = "DGrid", Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, AutoGenerateColumns = false,
            SelectionMode = DataGridViewSelectionMode.FullRowSelect, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill
        };
        /// <summary>
        /// Holds the full sorted list from the last successful load. It is empty until then and
        /// keeps its old contents when a load fails.
        /// </summary>
        private List<BaseSmsSent> _lstSmsSent = new List<BaseSmsSent>();

        public FrmSmsSentList(string contextGuid, Font font) : base(contextGuid)
        {
            Name = nameof(FrmSmsSentList);
            Text = "لیست پیامک های ارسال شده";
            RightToLeft = RightToLeft.Yes;
            ClientSize = new Size(820, 560);
            DGrid.Font = font;
            AddColumn(nameof(BaseSmsSent.Number), "شماره");
            AddColumn(nameof(BaseSmsSent.CustomerName), "گیرنده");
            AddColumn(nameof(BaseSmsSent.FixedMessage), "متن پیام");
            AddColumn(nameof(BaseSmsSent.SendDateSh), "تاریخ ارسال");
            AddColumn(nameof(BaseSmsSent.SendTime), "ساعت ارسال");
            // The grid is added before the box so that the Fill-docked grid takes the space left
            // under the Top-docked box.
            Controls.Add(DGrid);
            Controls.Add(TxtSearch);
            TxtSearch.TextChanged += (s, e) => Search();
            // Loading waits for the Load event, so the service is called when the form is shown
            // rather than when it is built.
            Load += async (s, e) => await LoadDataAsync();
        }

        private void AddColumn(string property, string header) =>
            DGrid.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = property, HeaderText = header, Name = property });

        private async Task LoadDataAsync()
        {
            try
            {
                // With no hub for this context, the result stays null and the code takes the same
                // logged error branch as a failed call.
                var sent = PayamakClientHubInstances.GetInstance(ContextGuid)?.SmsSent;
                var result = sent == null ? null : await sent.GetAllAsync();
                if (result == null || result.HasError)
                {
                    Log.Error("سرویس پیامک در این لحظه پاسخگو نبود " + result?.ErrorMessage);
                    return;
                }
                _lstSmsSent = result.value?.OrderByDescending(q => q.SendDateM).ToList() ?? new List<BaseSmsSent>();
                Search();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>Each search word must appear in the number, the receiver's name or the text.</summary>
        private void Search()
        {
            // With an empty box there are no words, so All is true for every row and the whole
            // list shows. For "0912 ali", a row needs "0912" in one field and "ali" in any field,
            // not necessarily the same one. Null fields count as empty text.
            var words = PacketParser.Text.FixString(TxtSearch.Text).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            DGrid.DataSource = _lstSmsSent.Where(q => words.All(w =>
                (q.Number ?? "").Contains(w) || (q.CustomerName ?? "").Contains(w) || (q.FixedMessage ?? "").Contains(w))).ToList();
        }
    }
}
