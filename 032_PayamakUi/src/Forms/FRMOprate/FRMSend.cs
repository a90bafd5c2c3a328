using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using ClientHub.AccountingHubs;
using FormCustom.Cache;
using PayamakSettings.Hesabdari;
using PacketParser.Payamak.Entities;
using Serilog;

namespace PayamakUi.Forms.FRMOprate
{
    /// <summary>
    /// The send-SMS window (ارسال پیامک): the text in the message composer UCMessage (it counts the parts), the numbers
    /// as the caller fills them (separated by ";" as the inbox and the phone book build them, or by commas, spaces or
    /// lines), and the sending account chosen from the SMS accounts. Send queues one outbox row for the numbers on the
    /// SMS hub of this context, the way the forms that send on their own queue theirs ("a;b", which the outbox splits
    /// into one message a number); the window closes with OK once it is queued.
    /// </summary>
    public class FRMSend : CacheBaseForm
    {
        private readonly PayamakMain.Ui.UC.UCMessage TXTMessage;
        private readonly TextBox TXTMobiles;
        private readonly ComboBox CMBAccount;

        public string Message
        {
            get => TXTMessage.Text;
            set => TXTMessage.Text = value ?? "";
        }

        public string Mobiles
        {
            get => TXTMobiles.Text;
            set => TXTMobiles.Text = value ?? "";
        }

        /// <summary>The recipients in Mobiles, each once, in the order typed.</summary>
        public System.Collections.Generic.List<string> Numbers =>
            Mobiles.Split(new[] { ';', ',', '،', ' ', '\r', '\n', '\t' }, StringSplitOptions.RemoveEmptyEntries).Distinct().ToList();

        public FRMSend(string contextGuid) : base(contextGuid)
        {
            var table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, RowCount = 3 };
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 90));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            table.RowStyles.Add(new RowStyle(SizeType.Absolute, 30));
            table.RowStyles.Add(new RowStyle(SizeType.Absolute, 60));
            table.RowStyles.Add(new RowStyle(SizeType.Percent, 100));
            CMBAccount = new ComboBox { Dock = DockStyle.Fill, DropDownStyle = ComboBoxStyle.DropDownList, DisplayMember = nameof(BaseSmsNetAccount.Title) };
            TXTMobiles = new TextBox { Dock = DockStyle.Fill, Multiline = true };
            TXTMessage = new PayamakMain.Ui.UC.UCMessage { Dock = DockStyle.Fill, ContextGuid = contextGuid };
            AddRow(table, "خط ارسال", CMBAccount, 0);
            AddRow(table, "شماره ها", TXTMobiles, 1);
            AddRow(table, "متن پیام", TXTMessage, 2);
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 40, FlowDirection = FlowDirection.RightToLeft };
            var send = new Button { Text = PacketParser.Utilities.GetTranslate("ارسال (F5)"), Width = 100 };
            send.Click += async (s, e) => await SendAsync();
            buttons.Controls.Add(send);
            Controls.Add(table);
            Controls.Add(buttons);
            Text = PacketParser.Utilities.GetTranslate("ارسال پیامک");
            RightToLeft = RightToLeft.Yes;
            RightToLeftLayout = true;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            Size = new System.Drawing.Size(520, 460);
            KeyPreview = true;
            KeyDown += async (s, e) =>
            {
                if (e.KeyCode == Keys.F5)
                {
                    e.Handled = true;
                    await SendAsync();
                }
                else if (e.KeyCode == Keys.Escape)
                    Close();
            };
        }

        /// <summary>
        /// The accounting reminders (cheques and instalments, 056 Hesabdari) handed over as a list: each is queued with its
        /// own text to its own numbers; the window shows them all and Send queues them on the chosen line.
        /// </summary>
        public FRMSend(string contextGuid, List<object> items) : this(contextGuid)
        {
            _items = (items ?? new List<object>()).Select(Item).Where(q => !string.IsNullOrWhiteSpace(q.Mobiles)).ToList();
            Mobiles = string.Join(";", _items.Select(q => q.Mobiles));
            Message = string.Join("\r\n\r\n", _items.Select(q => q.Message));
            TXTMobiles.ReadOnly = true;
            TXTMessage.Enabled = false;
        }

        private readonly List<(string Mobiles, string Message)> _items;

        private static (string Mobiles, string Message) Item(object item) => item switch
        {
            CheckItem q => (q.Mobiles, q.MessageCalced),
            CheckItemSh q => (q.Mobiles, q.MessageCalced),
            GhestMItem q => (q.Mobiles, q.MessageCalced),
            GhestShItem q => (q.Mobiles, q.MessageCalced),
            _ => ("", ""),
        };

        private static void AddRow(TableLayoutPanel table, string caption, Control control, int row)
        {
            table.Controls.Add(new Label { Text = PacketParser.Utilities.GetTranslate(caption), Dock = DockStyle.Fill, TextAlign = System.Drawing.ContentAlignment.MiddleRight }, 0, row);
            table.Controls.Add(control, 1, row);
        }

        protected override async void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            try
            {
                var hub = PayamakClientHubInstances.GetInstance(ContextGuid);
                if (hub == null)
                    return;
                var accounts = await hub.SmsNetAccount.GetAllAsync(Token);
                if (IsDisposed)
                    return;
                foreach (var account in accounts?.value ?? Enumerable.Empty<BaseSmsNetAccount>())
                    CMBAccount.Items.Add(account);
                if (CMBAccount.Items.Count > 0)
                    CMBAccount.SelectedIndex = 0;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async Task SendAsync()
        {
            try
            {
                var hub = PayamakClientHubInstances.GetInstance(ContextGuid);
                if (hub == null || !(CMBAccount.SelectedItem is BaseSmsNetAccount account))
                {
                    MessageBox.Show(this, PacketParser.Utilities.GetTranslate("خط ارسال پیامک در دسترس نیست"), Text);
                    return;
                }
                if (Numbers.Count == 0 || string.IsNullOrWhiteSpace(Message))
                    return;
                foreach (var (mobiles, message) in _items ?? new List<(string, string)> { (string.Join(";", Numbers), Message) })
                {
                    var item = new BaseSmsOutBox { Message = message, Number = mobiles, SenderNumber = account.SenderNumber, AccountId = account.Id };
                    var res = await hub.SmsOutBox.SaveAsync(item, Token);
                    if (res.HasError)
                    {
                        MessageBox.Show(this, res.ErrorMessage, Text);
                        return;
                    }
                }
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
