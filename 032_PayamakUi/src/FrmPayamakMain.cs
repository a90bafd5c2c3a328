/*
 * Shows three SMS boxes as tabs of one form. Sent messages and the outbox come from the SMS
 * service's hub clients for this form's context, while the received box is the UCInbox control,
 * which loads its own data. Opening the form, switching tabs and pressing F5 all go through
 * LoadDataAsync, which reads only the selected tab. Sent and outbox rows are ordered newest first
 * and projected into small row classes, whose DisplayName attributes become the grid's column
 * headers.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using ClientHub;
using ClientHub.AccountingHubs;
using FormCustom.Cache;
using Serilog;

namespace PayamakUi
{
    /// <summary>
    /// The SMS boxes of the accounting desktop's SMS menu: sent messages and the outbox, read from the SMS service
    /// through its hub clients (PayamakServiceContainter sets them up), newest first, and the received box, the inbox
    /// control UCInbox (which reads the SMS database's inbox itself). The box given opens first (the sent box by
    /// default); F5 reloads it.
    /// </summary>
    public class FrmPayamakMain : CacheBaseForm
    {
        /// <summary>
        /// The values double as tab indexes, because the pages are added in this order and
        /// SelectedIndex is cast to and from this enum; reordering either one breaks the mapping.
        /// </summary>
        public enum Enuc : short
        {
            Sent = 0,
            OutBox = 1,
            Inbox = 2
        }

        private readonly TabControl tabs = new TabControl { Dock = DockStyle.Fill, RightToLeftLayout = true };
        private readonly DataGridView gridSent = NewGrid();
        private readonly DataGridView gridOutBox = NewGrid();
        /// <summary>
        /// The inbox reads data for the context it is given, so the constructor sets ContextGuid on
        /// it before anything else.
        /// </summary>
        private readonly UC.UCSMS.UCInbox inbox = new UC.UCSMS.UCInbox { Dock = DockStyle.Fill };

        public FrmPayamakMain(string contextGuid) : this(contextGuid, Enuc.Sent)
        {
        }

        public FrmPayamakMain(string contextGuid, Enuc box) : base(contextGuid)
        {
            inbox.ContextGuid = contextGuid;
            Text = PacketParser.Utilities.GetTranslate("پیامک");
            RightToLeft = RightToLeft.Yes;
            RightToLeftLayout = true;
            KeyPreview = true;
            Size = new System.Drawing.Size(900, 520);
            tabs.TabPages.Add(NewPage("پیام های ارسال شده", gridSent));
            tabs.TabPages.Add(NewPage("صندوق ارسال", gridOutBox));
            tabs.TabPages.Add(NewPage("صندوق دریافت", inbox));
            Controls.Add(tabs);
            // The opening box is selected before the SelectedIndexChanged handler is attached, so
            // this does not start a load; the Load event does the first one.
            tabs.SelectedIndex = (int)box;
            tabs.SelectedIndexChanged += async (s, e) => await LoadDataAsync();
            Load += async (s, e) => await LoadDataAsync();
            KeyDown += async (s, e) =>
            {
                if (e.KeyCode == Keys.F5)
                    await LoadDataAsync();
                else if (e.KeyCode == Keys.Escape)
                    Close();
            };
        }

        private static DataGridView NewGrid() => new DataGridView
        {
            Dock = DockStyle.Fill,
            ReadOnly = true,
            AllowUserToAddRows = false,
            AllowUserToDeleteRows = false,
            AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
            SelectionMode = DataGridViewSelectionMode.FullRowSelect,
            RightToLeft = RightToLeft.Yes
        };

        private static TabPage NewPage(string title, Control content)
        {
            var page = new TabPage(PacketParser.Utilities.GetTranslate(title));
            page.Controls.Add(content);
            return page;
        }

        private async Task LoadDataAsync()
        {
            try
            {
                if ((Enuc)tabs.SelectedIndex == Enuc.Inbox)
                {
                    await inbox.LoadDataAsync();
                    return;
                }

                // Hub clients are kept per context. When there are none, the method returns
                // without binding, and the grids keep whatever they last showed.
                var hubs = PayamakClientHubInstances.GetInstance(ContextGuid);
                if (hubs == null)
                {
                    Log.Warning("The SMS service's hub clients are not set up for {ContextGuid}", ContextGuid);
                    return;
                }

                IList rows = null;
                DataGridView grid = null;
                switch ((Enuc)tabs.SelectedIndex)
                {
                    // The when guards mean that a null sent hub, or an outbox hub that is not a
                    // SmsOutBoxClientHub, matches no case; grid then stays null and nothing is
                    // bound.
                    case Enuc.Sent when hubs.SmsSent != null:
                        grid = gridSent;
                        // If the call returns null or its value is null, rows becomes null, and
                        // binding null empties the grid.
                        rows = (await hubs.SmsSent.GetAllAsync())?.value?.OrderByDescending(q => q.SendDateM)
                            .Select(q => new SentRow { Number = q.Number, Name = q.CustomerName, Message = q.FixedMessage, Date = q.SendDateSh, Time = q.SendTime, Sender = q.SenderNumber, Delivery = PacketParser.Utilities.GetDisplay(q.DeliverySt) })
                            .ToList();
                        break;
                    case Enuc.OutBox when hubs.SmsOutBox is SmsOutBoxClientHub outBox:
                        grid = gridOutBox;
                        // The outbox is queried from a fixed early start to ten years after now,
                        // so entries scheduled far ahead are still listed.
                        rows = (await outBox.GetAllAsync(Token, new DateTime(2000, 1, 1), DateTime.Now.AddYears(10)))?.value?
                            .OrderByDescending(q => q.SchadulingM)
                            .Select(q => new OutBoxRow { Number = q.Number, Name = q.CustomerName, Message = q.FixedMessage, Date = q.DateSH, SendDate = q.SchadulingSh, Priority = q.Priority })
                            .ToList();
                        break;
                }

                // The form can close while a call is awaited, so binding is skipped once it is
                // disposed.
                if (grid != null && !IsDisposed)
                    grid.DataSource = rows;
            }
            catch (Exception ex)
            {
                // A failed load is only logged, and the grid keeps its previous rows.
                Log.Error(ex, "");
            }
        }

        private sealed class SentRow
        {
            [DisplayName("شماره")] public string Number { get; set; }
            [DisplayName("نام")] public string Name { get; set; }
            [DisplayName("متن پیام")] public string Message { get; set; }
            [DisplayName("تاریخ ارسال")] public string Date { get; set; }
            [DisplayName("ساعت")] public string Time { get; set; }
            [DisplayName("شماره فرستنده")] public string Sender { get; set; }
            [DisplayName("وضعیت تحویل")] public string Delivery { get; set; }
        }

        private sealed class OutBoxRow
        {
            [DisplayName("شماره")] public string Number { get; set; }
            [DisplayName("نام")] public string Name { get; set; }
            [DisplayName("متن پیام")] public string Message { get; set; }
            [DisplayName("تاریخ ثبت")] public string Date { get; set; }
            [DisplayName("زمان ارسال")] public string SendDate { get; set; }
            [DisplayName("اولویت")] public short Priority { get; set; }
        }
    }
}
