/*
 * Drives a dashboard container's widgets within the cache context named by ContextGuid. The
 * constructor attaches the header and contact-icon handlers. InitAsync waits a fixed delay and
 * then acts only for the NpRecycle source: it sets Date1..Date2 to the current Persian month and
 * loads the cards, chart, note list and BedehiTalab report in parallel. Only after that does it
 * subscribe to widget events and to the context's business save events, so later saves refresh the
 * matching widget. LoadChequeReportAsync is the shared rebuild path for the report panel, and
 * _tokenSource lets a newer load cancel an older one. UnHandleEvents detaches what the constructor
 * and InitAsync attached.
 */
using AccountingDal.Access.Interfaces;
using DevComponents.AdvTree;
using EntityCache;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Aghsat;
using EntityCache.Business.Accounting.Cheque;
using EntityCache.Business.Accounting.Note;
using EntityCache.Business.Global;
using EntityCache.EventArguments;
using EntityCache.Events;
using FormCustom.Forms;
using FormCustom.UC;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Events;
using PacketParser.Filters;
using PacketParser.Filters.Customer;
using PacketParser.Listeners;
using PacketParser.Map;
using PacketParser.Ini;
using PacketParser.Telegram;
using PacketParser.Telegram.Dashboard;
using PayamakDAL.Dashboard;
using Serilog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.Sandogh;
using AccountingUi.Factor;
using AccountingUi.Customers.Customers;
using AccountingUi.Transactions.frmChequeSayadiShDeal;
using AccountingUi.Transactions.frmChequeSayadiMDeal;
using PacketParser.BusinessLayer;
using AccountingUi.Aghsat.AghsatM;
using AccountingUi.Aghsat.AghsatSh;
using AccountingUi.Reception.Send;
using EntityCache.Business.Processing;
using AccountingUi.Note;
using System.Threading;
using AccountingUi.Setting.Assistance;
using AccountingUi.Cheque.ChequeM;
using AccountingUi.Cheque.ChequeSh;
using AccountingUi.Processing;
using EntityCache.Business.Core;
using AccountingUi.Report.Filter_Forms;
using AccountingUi.Khazane;
using AccountingUi.Kharid;
using AccountingUi.Bank.BankDefenition;

namespace AccountingUi.FrmMainPartials.Dashboard
{
    /// <summary>
    /// Holds the context GUID, the container whose child widgets it fills, and the menu access
    /// passed to the edit, payment and report dialogs it opens.
    /// </summary>
    public class DashboardManager : IHasContext
    {
        /// <summary>
        /// Cancellation source of the latest LoadChequeReportAsync run. Each new run cancels the
        /// previous source before replacing it, so an older run stops at its next token check
        /// instead of repopulating the panel. Runs start on pool threads via Task.Run, so this
        /// field is read and replaced from more than one thread.
        /// </summary>
        private CancellationTokenSource _tokenSource;
        /// <summary>
        /// Delay in milliseconds (3000 = 3 s) awaited at the start of InitAsync and of the delayed
        /// save-event refresh handlers.
        /// </summary>
        private int timeOut = 3000;

        public string ContextGuid { get; private set; }
        public IDashboardContainer UserControl { get; private set; }
        public IMenuAccess Access { get; private set; }

        /// <summary>
        /// Stores the context, access and container first. With a null container it stops there,
        /// and InitAsync and UnHandleEvents both return early on a null UserControl to match.
        /// </summary>
        public DashboardManager(string contextGuid, IDashboardContainer _userControl, IMenuAccess _menu)
        {
            try
            {
                this.ContextGuid = contextGuid;
                this.Access = _menu;
                this.UserControl = _userControl;
                if (UserControl == null) return;

                // Delegates compare by target and method, so each -= here matches only a handler
                // this same instance attached. When none is attached, -= does nothing.
                UserControl.PicContactUs.Click -= new EventHandler(PicContactUs_Click);
                UserControl.LblNoteHeader.Click -= new EventHandler(LblNoteHeader_Click);
                UserControl.LblChequeHeader.Click -= new EventHandler(LblChequeHeader_Click);
                UserControl.LblChequeHeader.MouseEnter -= new EventHandler(LblChequeHeader_MouseEnter);
                // The note header reuses the cheque header's hover handlers; both only recolor
                // whichever Label raised the event.
                UserControl.LblNoteHeader.MouseEnter -= new EventHandler(LblChequeHeader_MouseEnter);
                UserControl.LblChequeHeader.MouseLeave -= new EventHandler(LblChequeHeader_MouseLeave);
                UserControl.LblNoteHeader.MouseLeave -= new EventHandler(LblChequeHeader_MouseLeave);

                UserControl.PicContactUs.Click += new EventHandler(PicContactUs_Click);
                UserControl.LblNoteHeader.Click += new EventHandler(LblNoteHeader_Click);
                UserControl.LblChequeHeader.Click += new EventHandler(LblChequeHeader_Click);
                UserControl.LblChequeHeader.MouseEnter += new EventHandler(LblChequeHeader_MouseEnter);
                UserControl.LblNoteHeader.MouseEnter += new EventHandler(LblChequeHeader_MouseEnter);
                UserControl.LblChequeHeader.MouseLeave += new EventHandler(LblChequeHeader_MouseLeave);
                UserControl.LblNoteHeader.MouseLeave += new EventHandler(LblChequeHeader_MouseLeave);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Restores DimGray when the pointer leaves. A sender that is not a Label makes the cast
        /// yield null and the handler returns without change.
        /// </summary>
        private void LblChequeHeader_MouseLeave(object sender, EventArgs e)
        {
            try
            {
                Label lbl = sender as Label;
                if (lbl == null) return;

                lbl.ForeColor = Color.DimGray;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Turns the hovered label red; paired with the MouseLeave handler that sets it back to
        /// DimGray.
        /// </summary>
        private void LblChequeHeader_MouseEnter(object sender, EventArgs e)
        {
            try
            {
                Label lbl = sender as Label;
                if (lbl == null) return;

                lbl.ForeColor = Color.Red;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Each click raises ChequeCount by 10 and reloads the report for the stored Date1..Date2.
        /// Because the load keeps only the first ChequeCount rows by DateM, the panel grows by up
        /// to ten rows; for example, 20 after InitAsync becomes 30.
        /// </summary>
        private void LblChequeHeader_Click(object sender, EventArgs e)
        {
            try
            {
                UserControl.ChequeCount += 10;
                // Started on a pool thread; LoadChequeReportAsync marshals its panel changes back
                // with BeginInvoke.
                Task.Run(() => LoadChequeReportAsync(UserControl.Date1, UserControl.Date2));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Same growth pattern for notes: NoteCount rises by 10, then the note list reloads over
        /// Calendar.ThreeMonthsAgo()..MiladiToday() with the larger count.
        /// </summary>
        private void LblNoteHeader_Click(object sender, EventArgs e)
        {
            try
            {
                UserControl.NoteCount += 10;
                Task.Run(() => UserControl.UcNoteList.SetContextAsync(ContextGuid, UserControl.NoteCount, Calendar.ThreeMonthsAgo(), Calendar.MiladiToday()));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Toggles the contact panel. When it is hidden, the panel is shown, brought to the front
        /// and the icon becomes close_DashBoard; otherwise the panel is hidden and the icon becomes
        /// _BackUp.
        /// </summary>
        private void PicContactUs_Click(object sender, EventArgs e)
        {
            try
            {
                if (UserControl.UcContactUs.Visible == false)
                {
                    UserControl.PicContactUs.Image = Properties.Resources.close_DashBoard;
                    UserControl.UcContactUs.Visible = true;
                    UserControl.UcContactUs.BringToFront();
                }
                else
                {
                    UserControl.PicContactUs.Image = Properties.Resources._BackUp;
                    UserControl.UcContactUs.Visible = false;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Loads the dashboard and then subscribes. Awaited loads run inside the try, so if any of
        /// them throws, Task.WhenAll rethrows and the catch logs it. In that case none of the
        /// widget or business-event subscriptions below are made. The exception is not rethrown to
        /// the caller.
        /// </summary>
        public async Task InitAsync()
        {
            try
            {
                // Waits timeOut milliseconds before reading the cache or the container.
                await Task.Delay(timeOut);
                if (UserControl == null) return;

                var source = ClsCache.GetCache(ContextGuid).Source;
                // Any source other than NpRecycle returns here with nothing loaded and no handler
                // subscribed.
                if (source != ENSource.NpRecycle) return;

                // Date1 and Date2 span the current Persian month. They are rebuilt from year,
                // month and day so the times are fixed at 00:00:00 and 23:59:59 here, whatever
                // time part the Calendar helpers returned.
                DateTime firstDayOfMonth = Calendar.StartDayOfPersianMonth(DateTime.Now, "00:00:00");
                DateTime lastDayOfMonth = Calendar.EndDayOfPersianMonth(DateTime.Now, "23:59:59");
                UserControl.Date1 = new DateTime(firstDayOfMonth.Year, firstDayOfMonth.Month, firstDayOfMonth.Day, 0, 0, 0);
                UserControl.Date2 = new DateTime(lastDayOfMonth.Year, lastDayOfMonth.Month, lastDayOfMonth.Day, 23, 59, 59);
                // Zero or negative counts default to 20 rows; positive counts from earlier header
                // clicks are kept.
                if (UserControl.NoteCount <= 0) UserControl.NoteCount = 20;
                if (UserControl.ChequeCount <= 0) UserControl.ChequeCount = 20;

                // All loads run concurrently on the thread pool. The two cheque cards and the
                // report share Date1..Date2, while the order chart and the note list use their own
                // Calendar ranges.
                List<Task> tasks = new List<Task>
                {
                    Task.Run(() => UserControl.UcBankCard.InitAsync(ContextGuid, UserControl.BankCardHeight)),
                    Task.Run(() => UserControl.UcSandoghCard.InitAsync(ContextGuid, UserControl.BankCardHeight)),
                    Task.Run(()=> UserControl.UcChequeMCard.InitAsync(ContextGuid , UserControl.Date1 , UserControl.Date2)),
                    Task.Run(()=> UserControl.UcChequeShCard.InitAsync(ContextGuid , UserControl.Date1 , UserControl.Date2)),
                    Task.Run(()=> LoadChequeReportAsync(UserControl.Date1,UserControl.Date2)),
                    Task.Run(()=> UserControl.UcOrderChart.InitAsync(ContextGuid , Calendar.OneWeekAgo() , Calendar.MiladiToday())),
                    Task.Run(()=> UserControl.UcNoteList.SetContextAsync(ContextGuid , UserControl.NoteCount , Calendar.ThreeMonthsAgo() , Calendar.MiladiToday()))
                };

                // The expiry and customer-summary widgets are optional on the container and are
                // loaded only when present.
                if (UserControl.UcLkExpire != null)
                {
                    tasks.Add(Task.Run(() => UserControl.UcLkExpire.InitAsync(ContextGuid, Package.Payamak)));
                }

                if (UserControl.UcCustomerSummary != null)
                {
                    tasks.Add(Task.Run(() => UserControl.UcCustomerSummary.InitAsync(ContextGuid)));
                }

                // Started without being awaited or added to tasks, so WhenAll does not wait on the
                // notification loop.
                Task.Run(() => SetPushNotificationAsync(source));

                await Task.WhenAll(tasks.ToArray());

                // UcBankCard and UcSandoghCard share the same four handlers; each event passes the
                // selected account Guid.
                UserControl.UcBankCard.Last30GardeshEvent += new Action<Guid>(UcBankCard_Last30GardeshEvent);
                UserControl.UcBankCard.AllGardeshEvent += new Action<Guid>(UcBankCard_AllGardeshEvent);
                UserControl.UcBankCard.TodayGardeshEvent += new Action<Guid>(UcBankCard_TodayGardeshEvent);
                UserControl.UcBankCard.MoreGardeshEvent += new Action<Guid>(UcBankCard_MoreGardeshEvent);

                UserControl.UcSandoghCard.Last30GardeshEvent += new Action<Guid>(UcBankCard_Last30GardeshEvent);
                UserControl.UcSandoghCard.AllGardeshEvent += new Action<Guid>(UcBankCard_AllGardeshEvent);
                UserControl.UcSandoghCard.TodayGardeshEvent += new Action<Guid>(UcBankCard_TodayGardeshEvent);
                UserControl.UcSandoghCard.MoreGardeshEvent += new Action<Guid>(UcBankCard_MoreGardeshEvent);

                // The two cheque cards get separate date handlers, each re-initialising only its
                // own card.
                UserControl.UcChequeMCard.OnDateChanged += new Action(UcChequeMCard_OnDateChanged);
                UserControl.UcChequeShCard.OnDateChanged += new Action(UcChequeShCard_OnDateChanged);

                UserControl.UcOrderChart.OnDateChanged += new Action(UcOrderChart1_OnDateChanged);
                UserControl.UcOrderChart.OnFilterChanged += new Action<OrderFilter>(UcOrderChart1_OnFilterChanged);

                // Subscribed only when the optional summary exists, mirroring the null check in
                // UnHandleEvents.
                if (UserControl.UcCustomerSummary != null)
                    UserControl.UcCustomerSummary.OnCustomerSelected += new Action<decimal>(UcCustomerSummary1_OnCustomerSelected);

                UserControl.UcNoteList.OnNoteSelected += new Action<Guid>(UcNoteList1_OnNoteSelected);
                UserControl.UcNoteList.OnBindComleted += new Action<int>(UcNoteList1_OnBindComleted);

                // Save events of this context drive later refreshes. ChequM and ChequeSh share one
                // handler, as do AghsatM and AghsatSh. UnHandleEvents removes exactly these seven
                // subscriptions.
                var evnt = ClsCache.GetCache(ContextGuid).BusinessAggregator.Events;
                evnt.Tafsil.AccountSaved += Tafsil_AccountSaved;
                evnt.ChequM.OperationSaved += ChequM_OperationSaved;
                evnt.ChequeSh.OperationSaved += ChequM_OperationSaved;
                evnt.Order.OrderSaved += Order_OrderSaved;
                evnt.Note.NoteSaved += Note_NoteSaved;
                evnt.AghsatM.GhetstSaved += AghsatM_GhetstSaved;
                evnt.AghsatSh.GhetstSaved += AghsatM_GhetstSaved;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Rebuilds UserControl.ChequeContainerPanel for date1..date2. It fetches through
        /// BedehiTalabReportBusiness, waits until UserControl.Uc has a handle, and keeps
        /// ChequeCount rows ordered by DateM. On the panel's thread it then clears the panel and
        /// adds an initial row plus one UcCHequeReport per item, wiring each row's events to the
        /// handlers below.
        /// </summary>
        private async Task LoadChequeReportAsync(DateTime date1, DateTime date2)
        {
            try
            {
                // Cancels the previous run first. The new source also cancels itself after 1 * 60
                // * 1000 = 60000 ms, so a handle wait lasting a minute ends this run.
                _tokenSource?.Cancel();
                _tokenSource = new CancellationTokenSource(1 * 60 * 1000);
                var token = _tokenSource.Token;

                BedehiTalabFilter filter = new BedehiTalabFilter();
                filter.Date1 = date1;
                filter.Date2 = date2;

                var list = await BedehiTalabReportBusiness.GetAllAsync(ContextGuid, filter);
                // A null or empty result only resets the header text, posted through BeginInvoke
                // when called from a pool thread. The rows already in the panel are left in place.
                if (list?.Any() != true)
                {
                    Action resetHeader = () => UserControl.LblChequeHeader.Text = "لیست اسناد دریافتنی و پرداختنی";
                    if (UserControl.Uc.InvokeRequired)
                        UserControl.Uc.BeginInvoke(resetHeader);
                    else
                        resetHeader();
                    return;
                }

                #region wait for gui change
                // Polls with a random 0–999 ms delay (Random.Next(1000)) until UserControl.Uc has
                // a handle, so the BeginInvoke below has one to post to. A disposed Uc or a
                // cancelled token ends the run.
                while (true)
                {
                    await Task.Delay(new Random().Next(1000));
                    if (UserControl.Uc.IsDisposed || token.IsCancellationRequested) return;

                    if (UserControl.Uc.IsHandleCreated)
                        break;
                }
                #endregion

                // Example: with 45 items and ChequeCount 30, the 30 with the smallest DateM are
                // kept, and list.Count (30) later goes into the header text.
                list = list?.OrderBy(p => p.DateM)?.Take(UserControl.ChequeCount)?.ToList();

                // Checked again after the wait, because the panel may have been disposed or a
                // newer load may have cancelled this token meanwhile.
                if (UserControl.ChequeContainerPanel.IsDisposed || token.IsCancellationRequested)
                {
                    return;
                }

                UserControl.ChequeContainerPanel.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        // Checked once more inside the callback, since it runs later on the UI
                        // thread, possibly after another load has started and cancelled this one.
                        if (UserControl.Uc.IsDisposed || token.IsCancellationRequested) return;

                        UserControl.ChequeContainerPanel.Controls.Clear();

                        // The first row is initialised with a null item and added before the data
                        // rows. Its width and every data row's width are the panel width minus 25.
                        var top = new UcCHequeReport
                        {
                            Width = UserControl.ChequeContainerPanel.Width - 25,
                            Dock = DockStyle.Top
                        };
                        top.Init(ContextGuid, null);
                        UserControl.ChequeContainerPanel.Controls.Add(top);

                        foreach (var item in list)
                        {
                            var uc = new UcCHequeReport
                            {
                                Width = UserControl.ChequeContainerPanel.Width - 25,
                                Dock = DockStyle.Top
                            };
                            uc.Init(ContextGuid, item);
                            // Each row forwards six events to the handlers below; all but
                            // OnTafsilSelected carry an EnBedehiTalabType or an action to dispatch
                            // on.
                            uc.SelectTafsilGuid += Uc_SelectTafsilGuid;
                            uc.OnTafsilSelected += Uc_OnTafsilSelected;
                            uc.OnEdit += Uc_OnEdit;
                            uc.OnElamPardakht += Uc_OnElamPardakht;
                            uc.OnRemove += Uc_OnRemove;
                            uc.OnShowSanad += Uc_OnShowSanad;
                            UserControl.ChequeContainerPanel.Controls.Add(uc);
                        }

                        // The header shows the number of rows actually added, not the total number
                        // of items returned by the fetch.
                        UserControl.LblChequeHeader.Text = string.Format("لیست اسناد دریافتنی و پرداختنی ({0})", list.Count);
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                    finally
                    {
                        // Resumes layout only when the panel still exists and this run was not
                        // superseded, so a cancelled run leaves the panel to the newer one.
                        if (UserControl?.ChequeContainerPanel?.IsDisposed == false && !token.IsCancellationRequested)
                        {
                            UserControl.ChequeContainerPanel.ResumeLayout();
                        }
                    }
                }));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Opens in frmKhazane the ReceptionBusiness record linked to an AghsatM installment. An
        /// unknown installment returns silently. A null or empty ReceptionGuid shows an error
        /// naming its Id2, and a missing reception record shows another error. The report reloads
        /// only when the dialog returns OK.
        /// </summary>
        private async Task ShowAghsatMSanadAsync(Guid guid)
        {
            try
            {
                var target = await AghsatMBusiness.GetAsync(ContextGuid, guid);
                if (target == null) return;

                var sanadGuid1 = target?.ReceptionGuid;
                if (sanadGuid1 == null || sanadGuid1 == Guid.Empty)
                {
                    AggregatorExtention.ShowError(UserControl.Uc, $"قسط شماره {target.Id2} اعلام پرداخت نشده است \r\n لطفا ابتدا نسبت به اعلام پرداخت قسط جاری اقدام نمایید", "خطا");
                    return;
                }

                var cls = await ReceptionBusiness.GetAsync(ContextGuid, sanadGuid1.Value, EnSystem.Accounting);

                if (cls == null)
                {
                    AggregatorExtention.ShowError(UserControl.Uc, "برگه دریافت مورد نظر یافت نشد", "خطا");
                    return;
                }

                var frm = new Khazane.frmKhazane(ContextGuid, cls, Access);

                if (frm.ShowDialog(UserControl.Uc) != DialogResult.OK) return;

                Task.Run(() => LoadChequeReportAsync(UserControl.Date1, UserControl.Date2));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Same flow as ShowAghsatMSanadAsync for AghsatSh. Here the link is PardakhtGuid, the
        /// record comes from PardakhtBusiness, and the error message names ID2.
        /// </summary>
        private async Task ShowAghsatShSanadAsync(Guid guid)
        {
            try
            {
                var target = await AghsatShBusiness.GetAsync(ContextGuid, guid);
                if (target == null) return;

                var sanadGuid1 = target?.PardakhtGuid;
                if (sanadGuid1 == null || sanadGuid1 == Guid.Empty)
                {
                    AggregatorExtention.ShowError(UserControl.Uc, $"قسط شماره {target.ID2} اعلام پرداخت نشده است \r\n لطفا ابتدا نسبت به اعلام پرداخت قسط جاری اقدام نمایید", "خطا");
                    return;
                }

                var cls = await PardakhtBusiness.GetAsync(ContextGuid, sanadGuid1.Value, true);

                if (cls == null)
                {
                    AggregatorExtention.ShowError(UserControl.Uc, "برگه پرداخت مورد نظر یافت نشد", "خطا");
                    return;
                }

                var frm = new Khazane.frmKhazane(ContextGuid, cls, Access);

                if (frm.ShowDialog(UserControl.Uc) != DialogResult.OK) return;

                Task.Run(() => LoadChequeReportAsync(UserControl.Date1, UserControl.Date2));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Asks Yes/No with No as the default button, and loads the installment only after a Yes.
        /// The report reloads whatever RemoveAsync returns.
        /// </summary>
        private async Task AghsatMRemoveAsync(Guid guid)
        {
            try
            {
                if (guid == Guid.Empty) return;

                if (MessageBox.Show("مایل به ابطال قسط انتخاب شده هستید ؟ ", "هشدار", MessageBoxButtons.YesNo, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button2, MessageBoxOptions.RightAlign) == DialogResult.No)
                    return;

                var target = await AghsatMBusiness.GetAsync(ContextGuid, guid);
                var result = await target.RemoveAsync(EnSystem.Accounting);

                Task.Run(() => LoadChequeReportAsync(UserControl.Date1, UserControl.Date2));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Loads the installment before asking, so the confirmation can show its ID2.
        /// GetPardakhtAsync fills PardakhtSum; only when that is above zero does a second question
        /// ask whether to also remove the linked payment record. removePardakht stays false
        /// otherwise, including when the second question gets No.
        /// </summary>
        private async Task AghsatShRemoveAsync(Guid guid)
        {
            try
            {
                if (guid == Guid.Empty) return;

                var removePardakht = false;
                var target = await AghsatShBusiness.GetAsync(ContextGuid, guid);

                if (target == null) return;

                if (MessageBox.Show($"مایل به ابطال قسط شماره {target?.ID2} هستید ؟ ", "هشدار", MessageBoxButtons.YesNo, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button2, MessageBoxOptions.RightAlign) == DialogResult.No)
                    return;

                await target.GetPardakhtAsync();
                if (target.PardakhtSum > 0 && MessageBox.Show("مایل به حذف برگه پرداخت متصل به این قسط هستید؟", "هشدار", MessageBoxButtons.YesNo, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button2, MessageBoxOptions.RightAlign) == DialogResult.Yes)
                {
                    removePardakht = true;
                }

                var result = await target.RemoveAsync(EnSystem.Accounting, removePardakht);

                Task.Run(() => LoadChequeReportAsync(UserControl.Date1, UserControl.Date2));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Opens or creates the PardakhtBusiness record for an AghsatSh installment and links it
        /// after an OK.
        /// </summary>
        private async Task AghsatShElamPardakhtAsync(Guid guid)
        {
            try
            {
                AghsatShBusiness cls = await AghsatShBusiness.GetAsync(ContextGuid , guid);
                if (cls == null) return;

                await cls.GetPardakhtAsync();
                PardakhtBusiness pardakht;
                Khazane.frmKhazane frm;

                // A null PardakhtGuid, or a non-null one whose PardakhtSum is 0, creates a new
                // record with defaults for the installment's TafsilGuid. Its description is built
                // from ID2, Description and DateSarresidSh, and the dialog is given cls.Price.
                // Otherwise the existing record is opened.
                if (cls.PardakhtGuid == null || cls.PardakhtSum == 0)
                {
                    pardakht = await PardakhtBusiness.GenerateNewWithDefaultsAsync(ContextGuid, EnSystem.Accounting, cls.TafsilGuid, $"قسط شماره {cls.ID2} - {cls.Description} - مورخه:{cls.DateSarresidSh}", null);
                    frm = new frmKhazane(ContextGuid , pardakht , Access , false , cls.Price);
                }
                else
                {
                    pardakht = await PardakhtBusiness.GetAsync( ContextGuid , cls.PardakhtGuid.Value , true);
                    frm = new frmKhazane(ContextGuid, pardakht , Access);
                }

                if (frm.ShowDialog(UserControl.Uc) != DialogResult.OK) return;

                // On OK the installment is pointed at the dialog's record and saved, which links a
                // newly generated payment to it.
                cls.PardakhtGuid = pardakht.Guid;
                await cls.SaveAsync(EnSystem.Accounting);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            finally
            {
                // Runs on every exit, including a cancelled dialog, an unknown installment and a
                // logged exception, so the report always reloads after this method.
                Task.Run(() => LoadChequeReportAsync(UserControl.Date1, UserControl.Date2));
            }
        }
        /// <summary>
        /// Empty or unknown Guids return. Otherwise frmInstallment is opened, and the report
        /// reloads only when it returns OK.
        /// </summary>
        private async Task AghsatMEditAsync(Guid guid)
        {
            try
            {
                if (guid == Guid.Empty) return;

                var target = await AghsatMBusiness.GetAsync(ContextGuid, guid);
                if (target == null) return;

                var frm = new frmInstallment(ContextGuid, target, Access);
                if (frm.ShowDialog(UserControl.Uc) == DialogResult.OK)
                {
                    Task.Run(() => LoadChequeReportAsync(UserControl.Date1, UserControl.Date2));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Opens frmPersonalInstallment for the loaded AghsatSh installment; the report reloads
        /// only when it returns OK.
        /// </summary>
        private async Task AghsatShEditAsync(Guid guid)
        {
            try
            {
                if (guid == Guid.Empty) return;

                var target = await AghsatShBusiness.GetAsync(ContextGuid, guid);
                var frm = new AccountingUi.Aghsat.AghsatSh.frmPersonalInstallment(ContextGuid, target, Access);
                if (frm.ShowDialog(UserControl.Uc) == DialogResult.OK)
                {
                    Task.Run(() => LoadChequeReportAsync(UserControl.Date1, UserControl.Date2));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Dispatches on the row's type; types other than AghsatM and AghsatSh do nothing. The
        /// row-event handlers below follow the same pattern.
        /// </summary>
        private async Task Uc_OnShowSanad(Guid guid, EnBedehiTalabType type)
        {
            try
            {
                switch (type)
                {
                    case EnBedehiTalabType.AghsatM: await ShowAghsatMSanadAsync(guid); break;
                    case EnBedehiTalabType.AghsatSh: await ShowAghsatShSanadAsync(guid); break;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Routes removal to the type-specific method, which asks for confirmation and then
        /// reloads.
        /// </summary>
        private async Task Uc_OnRemove(Guid guid, EnBedehiTalabType type)
        {
            try
            {
                switch (type)
                {
                    case EnBedehiTalabType.AghsatM: await AghsatMRemoveAsync(guid); break;
                    case EnBedehiTalabType.AghsatSh: await AghsatShRemoveAsync(guid); break;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// For AghsatM, the single installment goes to clsAghsatM.PardakhtAsync in a one-item list.
        /// For AghsatSh, the local method handles creating and linking the payment.
        /// </summary>
        private async Task Uc_OnElamPardakht(Guid guid, EnBedehiTalabType type)
        {
            try
            {
                switch (type)
                {
                    case EnBedehiTalabType.AghsatM:
                        var aghM = await AghsatMBusiness.GetAsync(ContextGuid, guid);
                        await AccountingUi.Aghsat.clsAghsatM.PardakhtAsync(ContextGuid , new List<AghsatMBusiness>() { aghM } , Access:Access);
                        break;
                    case EnBedehiTalabType.AghsatSh: 
                        await AghsatShElamPardakhtAsync(guid); 
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Routes editing to the type-specific dialog method.
        /// </summary>
        private async Task Uc_OnEdit(Guid guid, EnBedehiTalabType type)
        {
            try
            {
                switch (type)
                {
                    case EnBedehiTalabType.AghsatM: await AghsatMEditAsync(guid); break;
                    case EnBedehiTalabType.AghsatSh: await AghsatShEditAsync(guid); break;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Declared async void to match the row event, so its exceptions end in the catch here. It
        /// opens FRMRPTGardeshPerson for the account over a window from 50 years before now to 50
        /// years after.
        /// </summary>
        private async void Uc_OnTafsilSelected(Guid tafsilGuid)
        {
            try
            {
                if (tafsilGuid == Guid.Empty) return;

                TafsilBusiness tafsil = await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Accounting, tafsilGuid: tafsilGuid);
                if (tafsil == null)
                {
                    AggregatorExtention.ShowError(UserControl.Uc, "حساب تفصیلی موردنظر شناسایی نشد", "خطا");
                    return;
                }

                var frm = new Report.FRMRPTGardeshPerson(ContextGuid, Access, tafsil, date1: DateTime.Now.AddYears(-50), date2: DateTime.Now.AddYears(50));

                frm.ShowDialog(UserControl.Uc);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Fetches notifications once, then loops while UserControl.Uc is not disposed. With no
        /// notifications it waits 600000 ms (10 minutes) and checks the same manager's list again.
        /// Otherwise it posts each one to TxtPushNotification in turn, 20000 ms (20 s) apart.
        /// </summary>
        private async Task SetPushNotificationAsync(ENSource source)
        {
            try
            {
                // The 60-second token limits only the display loop. The fetch gets
                // CancellationToken.None. After 60 s, the next check in the foreach or in a posted
                // callback returns.
                var token = new CancellationTokenSource(60 * 1000).Token;
                PushNotificationManager notif = new PushNotificationManager(ContextGuid, source);
                await notif.UpdatePushNotificationAsync(CancellationToken.None);

                while (!UserControl.Uc.IsDisposed)
                {
                    if (notif.NotificationList?.Any() != true)
                    {
                        await Task.Delay(600000);
                        continue;
                    }

                    foreach (var notifaction in notif.NotificationList)
                    {
                        if (UserControl.Uc.IsDisposed || token.IsCancellationRequested) return;

                        UserControl.Uc.BeginInvoke(new Action(() =>
                        {
                            try
                            {
                                if (UserControl.Uc.IsDisposed || token.IsCancellationRequested) return;

                                // The notification type picks the format and color. Updates,
                                // AniMessage and MasterMessaage show "(Title):  Message" in Green,
                                // RGB(65, 81, 220) and DimGray. PayamakModeMessage and
                                // ActivationMessage show Message alone in Red and OrangeRed. Other
                                // types leave the text unchanged.
                                switch (notifaction.Type)
                                {
                                    case EnPushNotificationType.Updates:
                                        UserControl.TxtPushNotification.Text = "(" + notifaction.Title + "):  " + notifaction.Message;
                                        UserControl.TxtPushNotification.ForeColor = Color.Green;
                                        break;
                                    case EnPushNotificationType.AniMessage:
                                        UserControl.TxtPushNotification.Text = "(" + notifaction.Title + "):  " + notifaction.Message;
                                        UserControl.TxtPushNotification.ForeColor = Color.FromArgb(65, 81, 220);
                                        break;
                                    case EnPushNotificationType.MasterMessaage:
                                        UserControl.TxtPushNotification.Text = "(" + notifaction.Title + "):  " + notifaction.Message;
                                        UserControl.TxtPushNotification.ForeColor = Color.DimGray;
                                        break;
                                    case EnPushNotificationType.PayamakModeMessage:
                                        UserControl.TxtPushNotification.Text = notifaction.Message;
                                        UserControl.TxtPushNotification.ForeColor = Color.Red;
                                        break;
                                    case EnPushNotificationType.ActivationMessage:
                                        UserControl.TxtPushNotification.Text = notifaction.Message;
                                        UserControl.TxtPushNotification.ForeColor = Color.OrangeRed;
                                        break;
                                }
                            }
                            catch (OperationCanceledException)
                            {
                            }
                            catch (Exception ex)
                            {
                                Log.Error(ex, "");
                            }
                        }));

                        // Waits 20 s before showing the next notification; the posted callback
                        // itself may run before or after this delay starts.
                        await Task.Delay(20000);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// The four card handlers share one pattern: ignore an empty Guid, look up the account, and
        /// show an error when it is missing. Last30 then opens FRMRPTGardeshPerson with dayCount
        /// 30.
        /// </summary>
        private async void UcBankCard_Last30GardeshEvent(Guid guid)
        {
            try
            {
                if (guid == Guid.Empty) return;

                var tafsil = await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Accounting, tafsilGuid: guid);

                if (tafsil == null)
                {
                    AggregatorExtention.ShowError(UserControl.Uc, "حساب تفصیلی موردنظر شناسایی نشد", "خطا");
                    return;
                }

                var frm = new Report.FRMRPTGardeshPerson(ContextGuid, Access, tafsil, dayCount: 30);

                frm.ShowDialog(UserControl.Uc);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Opens FRMRPTGardeshPerson over the same 100-year window around now as
        /// Uc_OnTafsilSelected.
        /// </summary>
        private async void UcBankCard_AllGardeshEvent(Guid guid)
        {
            try
            {
                if (guid == Guid.Empty) return;

                var tafsil = await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Accounting, tafsilGuid: guid);
                if (tafsil == null)
                {
                    AggregatorExtention.ShowError(UserControl.Uc, "حساب تفصیلی موردنظر شناسایی نشد", "خطا");
                    return;
                }

                var frm = new Report.FRMRPTGardeshPerson(ContextGuid, Access, tafsil, date1: DateTime.Now.AddYears(-50), date2: DateTime.Now.AddYears(50));
                frm.ShowDialog(UserControl.Uc);

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Opens FRMRPTGardeshPerson for the single day given by DateManagment's Year, Month and
        /// Day.
        /// </summary>
        private async void UcBankCard_TodayGardeshEvent(Guid guid)
        {
            try
            {
                if (guid == Guid.Empty) return;

                var tafsil = await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Accounting, tafsilGuid: guid);
                if (tafsil == null)
                {
                    AggregatorExtention.ShowError(UserControl.Uc, "حساب تفصیلی موردنظر شناسایی نشد", "خطا");
                    return;
                }

                // Bounds run from 00:00:00 to 23:59:59 of that day, so the whole day is included.
                DateTime date1 = new DateTime(DateManagment.Year, DateManagment.Month, DateManagment.Day, 0, 0, 0);
                DateTime date2 = new DateTime(DateManagment.Year, DateManagment.Month, DateManagment.Day, 23, 59, 59);

                var frm = new Report.FRMRPTGardeshPerson(ContextGuid, Access, tafsil, date1: date1, date2: date2);
                frm.ShowDialog(UserControl.Uc);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// The account lookup here only validates the Guid; frmBankSandouqFilter receives the raw
        /// guid, not the loaded record.
        /// </summary>
        private async void UcBankCard_MoreGardeshEvent(Guid guid)
        {
            try
            {
                if (guid == Guid.Empty) return;

                var tafsil = await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Accounting, tafsilGuid: guid);
                if (tafsil == null)
                {
                    AggregatorExtention.ShowError(UserControl.Uc, "حساب تفصیلی موردنظر شناسایی نشد", "خطا");
                    return;
                }

                var frm = new Report.TarazeHesab.frmBankSandouqFilter(ContextGuid, guid, Access);
                frm.ShowDialog(UserControl.Uc);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Asks for a range with frmFilterDate; a result other than OK leaves the card unchanged.
        /// </summary>
        private async void UcChequeMCard_OnDateChanged()
        {
            try
            {
                frmFilterDate frm = new frmFilterDate(ContextGuid);
                if (frm.ShowDialog(UserControl.Uc) != DialogResult.OK) return;

                // The dates are read before Dispose and then applied to UcChequeMCard only.
                // UserControl.Date1 and Date2 keep their values, so the report and the other card
                // still use the month range.
                var date1 = frm.Date1;
                var date2 = frm.Date2;
                frm.Dispose();

                await UserControl.UcChequeMCard.InitAsync(ContextGuid, date1, date2);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Same as the UcChequeMCard date handler, but re-initialises only UcChequeShCard.
        /// </summary>
        private async void UcChequeShCard_OnDateChanged()
        {
            try
            {
                frmFilterDate frm = new frmFilterDate(ContextGuid);
                if (frm.ShowDialog(UserControl.Uc) != DialogResult.OK) return;

                var date1 = frm.Date1;
                var date2 = frm.Date2;
                frm.Dispose();

                await UserControl.UcChequeShCard.InitAsync(ContextGuid, date1, date2);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Lets the user choose a range for the order chart. If the form leaves either date null,
        /// that date falls back to a bound of the current Persian month.
        /// </summary>
        private async void UcOrderChart1_OnDateChanged()
        {
            try
            {
                frmFilterDate frm = new frmFilterDate(ContextGuid);
                if (frm.ShowDialog(UserControl.Uc) != DialogResult.OK) return;

                var date1 = frm.Date1;
                var date2 = frm.Date2;
                frm.Dispose();

                var dateSh = Calendar.MiladiToShamsi(DateTime.Now);
                // A missing start becomes the first day of today's Shamsi month at 00:00:00. For
                // example, if today's Shamsi date is in month 7, date1 is the Miladi equivalent of
                // year/7/01.
                if (date1 == null)
                {
                    var _d = Calendar.ShamsiToMiladi(Calendar.GetYearOfDateSh(dateSh) + "/" + Calendar.GetMonthOfDate(dateSh) + "/01");
                    date1 = new DateTime(_d.Year, _d.Month, _d.Day, 0, 0, 0);
                }


                // A missing end uses the same Shamsi year and month with Calendar.EndDayOfMonth()
                // as the day, set to 23:59:59.
                if (date2 == null)
                {
                    var _d = Calendar.ShamsiToMiladi(Calendar.GetYearOfDateSh(dateSh) + "/" + Calendar.GetMonthOfDate(dateSh) + "/" + Calendar.EndDayOfMonth());
                    date2 = new DateTime(_d.Year, _d.Month, _d.Day, 23, 59, 59);
                }

                await UserControl.UcOrderChart.InitAsync(ContextGuid, date1.Value, date2.Value);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// A null filter opens nothing. Otherwise the chart's filter is passed straight to
        /// FRMOrderMain with false as its third argument.
        /// </summary>
        private void UcOrderChart1_OnFilterChanged(OrderFilter filter)
        {
            try
            {
                if (filter == null) return;

                var frm = new factor.FRMOrderMain(ContextGuid, filter, false, Access);
                frm.ShowDialog(UserControl.Uc);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// The sign of account picks one flag: 0 sets Countless, a positive value sets Credit and a
        /// negative value sets Debit. For example, -1500 sets Debit. Status is set to true in every
        /// case.
        /// </summary>
        private void UcCustomerSummary1_OnCustomerSelected(decimal account)
        {
            try
            {
                CustomerCompactFilter filter = new CustomerCompactFilter
                {
                    Status = true
                };

                if (account == 0)
                {
                    filter.Countless = true;
                }
                else if (account > 0)
                {
                    filter.Credit = true;
                }
                else if (account < 0)
                {
                    filter.Debit = true;
                }

                var frm = new FrmCustomerMainNew(ContextGuid, Access, filter: filter);
                frm.ShowDialog(UserControl.Uc);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Unknown note Guids return without opening anything; otherwise the loaded note opens in
        /// frmNoteNew.
        /// </summary>
        private async void UcNoteList1_OnNoteSelected(Guid guid)
        {
            try
            {
                var note = await NoteBusiness.GetAsync(ContextGuid, guid);
                if (note == null) return;

                var frm = new Note.frmNoteNew(ContextGuid, note);
                frm.ShowDialog(UserControl.Uc);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Zero or a negative count shows the plain note header. A positive count is appended in
        /// parentheses, so 7 gives "(7)" after the title.
        /// </summary>
        private void UcNoteList1_OnBindComleted(int count)
        {
            try
            {
                if (count <= 0)
                    UserControl.LblNoteHeader.Text = "یادداشت ها";
                else
                    UserControl.LblNoteHeader.Text = string.Format("یادداشت ها ({0})", count);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        #region event
        /// <summary>
        /// After timeOut, starts reloads of both balance cards and of the customer summary when
        /// present. The task list is built but not awaited, so these reloads run in the background.
        /// </summary>
        private async void Tafsil_AccountSaved(object sender, EventArgs e)
        {
            try
            {
                await Task.Delay(timeOut);
                var tasks = new List<Task>
                {
                    Task.Run(() => UserControl.UcBankCard.InitAsync(ContextGuid, UserControl.BankCardHeight)),
                    Task.Run(() => UserControl.UcSandoghCard.InitAsync(ContextGuid, UserControl.BankCardHeight))
                };

                if (UserControl.UcCustomerSummary != null)
                {
                    tasks.Add(Task.Run(() => UserControl.UcCustomerSummary.InitAsync(ContextGuid)));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// After timeOut, starts reloads of both cheque cards and the report with the stored
        /// Date1..Date2, without awaiting them.
        /// </summary>
        private async void ChequM_OperationSaved(object sender, EventArgs e)
        {
            try
            {
                await Task.Delay(timeOut);

                var tasks = new List<Task>();
                tasks.Add(Task.Run(() => UserControl.UcChequeMCard.InitAsync(ContextGuid, UserControl.Date1, UserControl.Date2)));
                tasks.Add(Task.Run(() => UserControl.UcChequeShCard.InitAsync(ContextGuid, UserControl.Date1, UserControl.Date2)));
                tasks.Add(Task.Run(() => LoadChequeReportAsync(UserControl.Date1, UserControl.Date2)));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Reloads the order chart over Calendar.OneWeekAgo()..MiladiToday(), the same range
        /// InitAsync uses, not a range picked through its date dialog.
        /// </summary>
        private async void Order_OrderSaved(object sender, EventArgs e)
        {
            try
            {
                await Task.Delay(timeOut);
                Task.Run(() => UserControl.UcOrderChart.InitAsync(ContextGuid, Calendar.OneWeekAgo(), Calendar.MiladiToday()));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Reloads the note list with the current NoteCount, so rows added by header clicks stay
        /// visible.
        /// </summary>
        private async void Note_NoteSaved(object sender, EventArgs e)
        {
            try
            {
                await Task.Delay(timeOut);
                Task.Run(() => UserControl.UcNoteList.SetContextAsync(ContextGuid, UserControl.NoteCount, Calendar.ThreeMonthsAgo(), Calendar.MiladiToday()));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Handles both installment save events. Unlike the other save handlers it has no timeOut
        /// delay, so the reload starts at once.
        /// </summary>
        private void AghsatM_GhetstSaved(object sender, EventArgs e)
        {
            Task.Run(() => LoadChequeReportAsync(UserControl.Date1, UserControl.Date2));
        }

        /// <summary>
        /// Runs a row's BedehiTalabAction.
        /// </summary>
        private async Task Uc_SelectTafsilGuid(HesabType? hType , BedehiTalabAction action)
        {
            try
            {
                Guid? tafsilParent = null;

                // For HesabType Sandouq or Bank, the user first picks the parent account, and a
                // non-OK result aborts. A null or other HesabType leaves tafsilParent null.
                if (hType != null)
                {
                    if (hType == HesabType.Sandouq)
                    {
                        var frm = new Sandogh.FRMSandoghMain(ContextGuid, true, Access);
                        if (frm.ShowDialog(UserControl.Uc) != DialogResult.OK) return;
                        tafsilParent = frm.Guid;
                    }
                    else if (hType == HesabType.Bank)
                    {
                        var frm = new Bank.BankDefenition.frmBankMain(ContextGuid, Access, true);
                        if (frm.ShowDialog(UserControl.Uc) != DialogResult.OK) return;
                        tafsilParent = frm.Current.Guid;
                    }
                }

                // frmSanadNoNew asks for a document number and date, with a confirmation text
                // built from the operation's display name. A non-OK result aborts.
                var frmSanad = new Setting.Assistance.frmSanadNoNew(ContextGuid, $"مایل به {action.Operation.GetDisplay()} چک انتخاب شده هستید ؟", "", "توجه", DateManagment.DateM, true);
                if (frmSanad.ShowDialog(UserControl.Uc) != DialogResult.OK) return;

                // The chosen number, date, parent Guid and HesabType go to action.Action. The
                // report reloads only when the returned result reports no error.
                var errors = await action.Action?.Invoke(new BedehiTalabEventArgs(frmSanad.SanadNo, frmSanad.DateM, tafsilParent, hType));
                if (!errors.HasError) Task.Run(() => LoadChequeReportAsync(UserControl.Date1, UserControl.Date2));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        #endregion

        /// <summary>
        /// Detaches every handler the constructor and InitAsync attach. Until it runs, the cache
        /// context's business events hold delegates to this instance and keep it reachable.
        /// </summary>
        public void UnHandleEvents()
        {
            try
            {
                if (UserControl == null) return;

                UserControl.PicContactUs.Click -= new EventHandler(PicContactUs_Click);
                UserControl.LblNoteHeader.Click -= new EventHandler(LblNoteHeader_Click);
                UserControl.LblChequeHeader.Click -= new EventHandler(LblChequeHeader_Click);
                UserControl.LblChequeHeader.MouseEnter -= new EventHandler(LblChequeHeader_MouseEnter);
                UserControl.LblNoteHeader.MouseEnter -= new EventHandler(LblChequeHeader_MouseEnter);
                UserControl.LblChequeHeader.MouseLeave -= new EventHandler(LblChequeHeader_MouseLeave);
                UserControl.LblNoteHeader.MouseLeave -= new EventHandler(LblChequeHeader_MouseLeave);

                UserControl.UcBankCard.Last30GardeshEvent -= new Action<Guid>(UcBankCard_Last30GardeshEvent);
                UserControl.UcBankCard.AllGardeshEvent -= new Action<Guid>(UcBankCard_AllGardeshEvent);
                UserControl.UcBankCard.TodayGardeshEvent -= new Action<Guid>(UcBankCard_TodayGardeshEvent);
                UserControl.UcBankCard.MoreGardeshEvent -= new Action<Guid>(UcBankCard_MoreGardeshEvent);

                UserControl.UcSandoghCard.Last30GardeshEvent -= new Action<Guid>(UcBankCard_Last30GardeshEvent);
                UserControl.UcSandoghCard.AllGardeshEvent -= new Action<Guid>(UcBankCard_AllGardeshEvent);
                UserControl.UcSandoghCard.TodayGardeshEvent -= new Action<Guid>(UcBankCard_TodayGardeshEvent);
                UserControl.UcSandoghCard.MoreGardeshEvent -= new Action<Guid>(UcBankCard_MoreGardeshEvent);

                UserControl.UcChequeMCard.OnDateChanged -= new Action(UcChequeMCard_OnDateChanged);
                UserControl.UcChequeShCard.OnDateChanged -= new Action(UcChequeShCard_OnDateChanged);

                UserControl.UcOrderChart.OnDateChanged -= new Action(UcOrderChart1_OnDateChanged);
                UserControl.UcOrderChart.OnFilterChanged -= new Action<OrderFilter>(UcOrderChart1_OnFilterChanged);

                // Mirrors the conditional subscription in InitAsync; the optional summary is only
                // touched when present.
                if (UserControl.UcCustomerSummary != null)
                    UserControl.UcCustomerSummary.OnCustomerSelected -= new Action<decimal>(UcCustomerSummary1_OnCustomerSelected);

                UserControl.UcNoteList.OnNoteSelected -= new Action<Guid>(UcNoteList1_OnNoteSelected);
                UserControl.UcNoteList.OnBindComleted -= new Action<int>(UcNoteList1_OnBindComleted);

                // If InitAsync returned before subscribing, these -= calls match nothing and
                // change nothing.
                var evnt = ClsCache.GetCache(ContextGuid).BusinessAggregator.Events;
                evnt.Tafsil.AccountSaved -= Tafsil_AccountSaved;
                evnt.ChequM.OperationSaved -= ChequM_OperationSaved;
                evnt.ChequeSh.OperationSaved -= ChequM_OperationSaved;
                evnt.Order.OrderSaved -= Order_OrderSaved;
                evnt.Note.NoteSaved -= Note_NoteSaved;
                evnt.AghsatM.GhetstSaved -= AghsatM_GhetstSaved;
                evnt.AghsatSh.GhetstSaved -= AghsatM_GhetstSaved;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
