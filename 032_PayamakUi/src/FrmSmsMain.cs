/*
 * Builds the SMS main window and sends every menu item, tree node and key down one of two paths.
 * ShowBox or ShowView puts a view into the shared box panel and starts its load, while Open and
 * FrmPayamakMain show other windows over it. The field shown records the box in the panel so that
 * F5 can run ShowBox again for it; ShowView clears it, and the boxes that open as separate windows
 * leave it unchanged. The composer and number box feed OpenSend, and the phone book writes the
 * numbers picked in it into the number box. Menu actions go through Item, which logs any exception
 * instead of letting it reach the message loop.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Forms;
using FormCustom.Cache;
using PayamakMain.Ui.UC;
using PayamakUi.Forms.FRMOprate;
using PayamakUi.Forms.FRMPhoneBook;
using PayamakUi.UC.Others;
using PayamakUi.UC.UCPhoneBook;
using PayamakUi.UC.UCSMS;
using Serilog;

namespace PayamakUi
{
    /// <summary>
    /// PayamakUi's main window (Program.Main opens it with the context id): the box tree on the side, the box chosen in
    /// it (the inbox UCInbox, the templates UCTemplateList, the phone book UCPhoneBook_Main; the sent and outbox boxes
    /// open in FrmPayamakMain), the message composer UCMessage with its numbers below, and the status bar UCStatuseBar
    /// with the modem signal UCSignal. Its menus open the windows of 032: send, templates, phone book, groups, titles,
    /// black list, the Excel imports, the sent report and the sent-Excel export. F5 reloads the box shown.
    /// Settings opens FrmSetting, the SMS service's address window, the users and the operations log. As it opens, it
    /// sets the web engine going (WebEngine: PayamakWeb.exe from the PayamakWeb folder beside the program).
    /// </summary>
    public class FrmSmsMain : CacheBaseForm
    {
        /// <summary>
        /// The box views are created once and reused: ShowBox and ShowView only move them in and
        /// out of boxPanel, so each keeps its state between visits.
        /// </summary>
        private readonly UCBoxTree boxTree = new UCBoxTree { Dock = DockStyle.Right, Width = 190 };
        private readonly Panel boxPanel = new Panel { Dock = DockStyle.Fill };
        private readonly UCInbox inbox = new UCInbox { Dock = DockStyle.Fill };
        private readonly UCTemplateList templates = new UCTemplateList { Dock = DockStyle.Fill };
        private readonly UCPhoneBook_Main phoneBook = new UCPhoneBook_Main { Dock = DockStyle.Fill };
        private readonly UCLog log = new UCLog { Dock = DockStyle.Fill };
        private readonly UCUser users = new UCUser { Dock = DockStyle.Fill };
        private readonly UCMessage composer = new UCMessage { Dock = DockStyle.Fill };
        private readonly TextBox mobiles = new TextBox { Dock = DockStyle.Top };
        private readonly UCStatuseBar statusBar = new UCStatuseBar { Dock = DockStyle.Bottom };
        /// <summary>
        /// The box now in boxPanel. It is None before the first ShowBox and after ShowView, and
        /// then F5 does nothing, because ShowBox returns on its default branch.
        /// </summary>
        private UCBoxTree.ENSelectedNode shown = UCBoxTree.ENSelectedNode.None;

        public FrmSmsMain(string contextGuid) : base(contextGuid)
        {
            Text = PacketParser.Utilities.GetTranslate("سامانه پیامک");
            RightToLeft = RightToLeft.Yes;
            RightToLeftLayout = true;
            // Lets the form's KeyDown see F5 before the focused child control does.
            KeyPreview = true;
            Size = new System.Drawing.Size(1000, 650);
            StartPosition = FormStartPosition.CenterScreen;
            // Every child view gets the same context id as the form before any of them loads data.
            boxTree.ContextGuid = inbox.ContextGuid = templates.ContextGuid = phoneBook.ContextGuid = contextGuid;
            log.ContextGuid = users.ContextGuid = contextGuid;
            composer.ContextGuid = statusBar.ContextGuid = contextGuid;

            var send = new Button { Text = PacketParser.Utilities.GetTranslate("ارسال (F5)"), Dock = DockStyle.Bottom, Height = 30 };
            send.Click += (s, e) => OpenSend();
            var pickNumbers = new Button { Text = PacketParser.Utilities.GetTranslate("دفترچه تلفن"), Dock = DockStyle.Bottom, Height = 30 };
            pickNumbers.Click += (s, e) => ShowBox(UCBoxTree.ENSelectedNode.PhoneBoox);
            var compose = new GroupBox { Text = PacketParser.Utilities.GetTranslate("پیام جدید"), Dock = DockStyle.Left, Width = 330 };
            compose.Controls.Add(composer);
            compose.Controls.Add(new Label { Text = PacketParser.Utilities.GetTranslate("شماره ها (با ; جدا شوند)"), Dock = DockStyle.Top, Height = 20 });
            compose.Controls.Add(mobiles);
            compose.Controls.Add(pickNumbers);
            compose.Controls.Add(send);
            // Docking is laid out from the back of the z-order forward. After these two calls the
            // order is composer, number box, label, then the two buttons. So the buttons sit at
            // the bottom, the label sits above the number box at the top, and the composer fills
            // what is left.
            mobiles.BringToFront();
            composer.BringToFront();

            // Picking numbers in the phone book replaces whatever is typed in the number box
            // rather than adding to it.
            phoneBook.SelectionFinished += () => mobiles.Text = phoneBook.Mobiles;
            boxTree.NodeSelectionChanged += () => ShowBox(boxTree.SelectedAction);

            // The Fill panel is added first, so it is docked last and takes only the space the
            // menu, status bar, tree and composer leave.
            Controls.Add(boxPanel);
            Controls.Add(compose);
            Controls.Add(boxTree);
            Controls.Add(statusBar);
            Controls.Add(BuildMenu());

            Load += async (s, e) =>
            {
                new Classes.Web.WebEngine();
                // The inbox is shown and starts loading before the tree's own data is awaited.
                ShowBox(UCBoxTree.ENSelectedNode.Inbox);
                await boxTree.LoadData();
            };
            KeyDown += (s, e) =>
            {
                // While the composer is the form's active control, F5 is left to it. Elsewhere F5
                // reruns ShowBox for the shown box, which reloads it without rebuilding the panel.
                if (e.KeyCode == Keys.F5 && ActiveControl != composer)
                {
                    e.Handled = true;
                    ShowBox(shown);
                }
            };
        }

        private MenuStrip BuildMenu()
        {
            var menu = new MenuStrip { RightToLeft = RightToLeft.Yes };
            var sms = new ToolStripMenuItem(PacketParser.Utilities.GetTranslate("پیامک"));
            // Lambdas that return void and method groups such as OpenSend and Close bind to the
            // Action overload of Item. The async lambdas below bind to the Func<Task> overload.
            sms.DropDownItems.Add(Item("ارسال پیامک", OpenSend));
            sms.DropDownItems.Add(Item("صندوق دریافت", () => ShowBox(UCBoxTree.ENSelectedNode.Inbox)));
            sms.DropDownItems.Add(Item("صندوق ارسال", () => ShowBox(UCBoxTree.ENSelectedNode.OutBox)));
            sms.DropDownItems.Add(Item("پیام های ارسال شده", () => ShowBox(UCBoxTree.ENSelectedNode.SendItems)));
            sms.DropDownItems.Add(Item("الگوهای پیام", () => ShowBox(UCBoxTree.ENSelectedNode.Templates)));
            sms.DropDownItems.Add(Item("الگوی جدید", () => Open(new FRMTemplate(ContextGuid, new PayamakDAL.Business.SMSTemplate("")))));
            sms.DropDownItems.Add(Item("خروجی اکسل ارسال شده ها", () => Open(new FRMSTSentExcel(ContextGuid))));
            // The sent list is fetched first, and the report opens only once it arrives; with no
            // hub the report opens on an empty list.
            sms.DropDownItems.Add(Item("گزارش پیام های ارسال شده", async () => Open(new Forms.Reports.frmReportSentNew(ContextGuid, await SentAsync(), Font))));
            sms.DropDownItems.Add(Item("گزارش عملیات", () => ShowView(log, log.LoadData)));
            sms.DropDownItems.Add(new ToolStripSeparator());
            sms.DropDownItems.Add(Item("خروج", Close));
            var book = new ToolStripMenuItem(PacketParser.Utilities.GetTranslate("دفترچه تلفن"));
            book.DropDownItems.Add(Item("دفترچه تلفن", () => ShowBox(UCBoxTree.ENSelectedNode.PhoneBoox)));
            book.DropDownItems.Add(Item("شماره جدید", () => Open(new FRMPhoneBook(ContextGuid))));
            book.DropDownItems.Add(Item("گروه ها", () => Open(new FRMPersonGroupMain(ContextGuid))));
            book.DropDownItems.Add(Item("گروه جدید", () => Open(new FRMGroup(ContextGuid))));
            book.DropDownItems.Add(Item("عناوین", () => Open(new FRMPersonTitleMain(ContextGuid))));
            book.DropDownItems.Add(Item("لیست شماره ها", () => Open(new FRMPhonebookList(ContextGuid))));
            book.DropDownItems.Add(Item("افزودن از اکسل", () => Open(new FRMPhoneBook_AddExcel(ContextGuid, Font))));
            book.DropDownItems.Add(Item("افزودن لیست", () => Open(new FRMPhoneBook_AddList(ContextGuid))));
            book.DropDownItems.Add(Item("لیست سیاه", () => ShowBox(UCBoxTree.ENSelectedNode.BlackList)));
            var settings = new ToolStripMenuItem(PacketParser.Utilities.GetTranslate("تنظیمات"));
            settings.DropDownItems.Add(Item("تنظیمات", () => Open(new FrmSetting(ContextGuid))));
            settings.DropDownItems.Add(Item("تنظیمات سرویس پیامک", async () =>
            {
                var setting = (await EntityCache.Business.LocalSettingBusiness.GetSettingAsync(ContextGuid))?.Payamak;
                // With no saved setting, the window opens with empty address fields and port 0.
                Open(new Forms.FRMOthers.frmPayamakSignalRSetting(ContextGuid, setting?.BaseHubIp, setting?.BaseHubPort ?? 0, setting?.ServerConnectionString));
            }));
            settings.DropDownItems.Add(Item("کاربران", () => ShowView(users, users.LoadDataAsync)));
            settings.DropDownItems.Add(Item("کاربر جدید", () => Open(new Users.FRMUser(ContextGuid))));
            menu.Items.Add(sms);
            menu.Items.Add(book);
            menu.Items.Add(settings);
            return menu;
        }

        /// <summary>
        /// Wraps an action as a menu item whose click logs and swallows any exception, so one
        /// failing item leaves the window running.
        /// </summary>
        private static ToolStripMenuItem Item(string text, Action action)
        {
            var item = new ToolStripMenuItem(PacketParser.Utilities.GetTranslate(text));
            item.Click += (s, e) =>
            {
                try
                {
                    action();
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            };
            return item;
        }

        private static ToolStripMenuItem Item(string text, Func<Task> action)
        {
            // An async lambda passed as an Action does not throw back into the click handler of
            // Item(string, Action). So this inner try is the one that catches failures of the
            // awaited task and logs them.
            Action run = async () =>
            {
                try
                {
                    await action();
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            };
            return Item(text, run);
        }

        /// <summary>
        /// The dialog is modal and owned by this window, so the caller waits until it closes.
        /// </summary>
        private void Open(Form form) => form.ShowDialog(this);

        /// <summary>The sent messages as the SMS service's hub gives them (none when the service is not set up).</summary>
        private async Task<System.Collections.Generic.IEnumerable<PacketParser.Payamak.Entities.BaseSmsSent>> SentAsync()
        {
            var hubs = ClientHub.AccountingHubs.PayamakClientHubInstances.GetInstance(ContextGuid);
            // Each step is null-checked: a missing hub instance, a missing SmsSent client or a
            // null reply all end in the empty list below.
            var sent = hubs?.SmsSent == null ? null : (await hubs.SmsSent.GetAllAsync())?.value;
            return sent ?? new System.Collections.Generic.List<PacketParser.Payamak.Entities.BaseSmsSent>();
        }

        /// <summary>The box views not shown at the time are not among the form's controls: they go with the form too.</summary>
        protected override void Dispose(bool disposing)
        {
            // The views are disposed only on the disposing path; on the finalizer path the
            // controls are not touched.
            if (disposing)
                foreach (var view in new Control[] { inbox, templates, phoneBook, log, users })
                    view.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>Shows a control of the menus (the log, the users) in the box area and loads it.</summary>
        private void ShowView(Control view, Func<Task> load)
        {
            // Clearing shown makes F5 do nothing while the log or users view is up.
            shown = UCBoxTree.ENSelectedNode.None;
            boxPanel.Controls.Clear();
            view.Visible = true;
            boxPanel.Controls.Add(view);
            // The load is started but not awaited, so the view appears first and fills in when the
            // load completes.
            _ = load();
        }

        private void OpenSend()
        {
            var frm = new FRMSend(ContextGuid) { Message = composer.Text, Mobiles = mobiles.Text };
            // The composer and numbers are cleared only when the send window closes with OK; on
            // cancel they are kept for another try.
            if (frm.ShowDialog(this) == DialogResult.OK)
            {
                composer.Text = "";
                mobiles.Text = "";
            }
        }

        /// <summary>Shows the box chosen in the tree or the menus and loads it.</summary>
        private void ShowBox(UCBoxTree.ENSelectedNode box)
        {
            try
            {
                // view stays null only on the branches that return early.
                Control view = null;
                switch (box)
                {
                    case UCBoxTree.ENSelectedNode.Inbox:
                        view = inbox;
                        // Each load runs on every call, which is how F5 reloads. The inbox load is
                        // queued on the thread pool, the templates load runs synchronously, and
                        // the phone book load is started without awaiting.
                        Task.Run(inbox.LoadDataAsync);
                        break;
                    case UCBoxTree.ENSelectedNode.Templates:
                        view = templates;
                        templates.LoadData();
                        break;
                    case UCBoxTree.ENSelectedNode.PhoneBoox:
                        view = phoneBook;
                        // The phone book is always opened in select mode here, whether it comes
                        // from the tree, the menu or the numbers button.
                        phoneBook.SelectMode = true;
                        _ = phoneBook.LoadDataAsync();
                        break;
                    case UCBoxTree.ENSelectedNode.OutBox:
                        // The outbox and sent boxes open as separate non-modal windows, a new one
                        // per call. They return before shown is touched, so F5 still reloads the
                        // box left in the panel.
                        new FrmPayamakMain(ContextGuid, FrmPayamakMain.Enuc.OutBox).Show(this);
                        return;
                    case UCBoxTree.ENSelectedNode.SendItems:
                        new FrmPayamakMain(ContextGuid, FrmPayamakMain.Enuc.Sent).Show(this);
                        return;
                    case UCBoxTree.ENSelectedNode.BlackList:
                        // The black list opens as a modal dialog, and shown is left as it was.
                        Open(new FRMBlackListNumbers(ContextGuid, ""));
                        return;
                    default:
                        return;
                }

                shown = box;
                // Example: F5 with the inbox shown calls ShowBox(Inbox), which starts a new load
                // and returns here, leaving the panel as it is.
                if (boxPanel.Controls.Contains(view))
                    return;
                boxPanel.Controls.Clear();
                view.Visible = true;
                boxPanel.Controls.Add(view);
            }
            catch (Exception ex)
            {
                // Only failures raised before this method returns land here. The inbox and phone
                // book loads carry on after it returns, so this block does not catch their
                // failures.
                Log.Error(ex, "");
            }
        }
    }
}
