/*
 * Drives a dashboard container for one cache context. It attaches handlers to the container's
 * labels and cards, loads every card in parallel, and keeps them current by listening to save
 * events on the context's cache bus. The constructor wires only the header labels and the contact
 * picture. InitAsync must run afterwards: it sets the current Persian-month range in
 * UserControl.Date1/Date2, which later refreshes reuse. LoadChequeReportAsync rebuilds the
 * installment report panel and runs again after most row actions (edit, remove, declare payment,
 * show document). UnHandleEvents detaches every handler that the constructor and InitAsync attach.
 */
using AccountingDal.Access.Interfaces;
using AccountingUi.Aghsat;
using AccountingUi.Bank.BankDefenition;
using AccountingUi.Customers.Customers;
using AccountingUi.factor;
using AccountingUi.FrmMainPartials.Dashboard.Cards;
using AccountingUi.Khazane;
using AccountingUi.Note;
using AccountingUi.Properties;
using AccountingUi.Report;
using AccountingUi.Report.Filter_Forms;
using AccountingUi.Sandogh;
using AccountingUi.Setting;
using BackUpDLL;
using EntityCache;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Aghsat;
using EntityCache.Business.Accounting.Cheque;
using EntityCache.Business.Accounting.Note;
using EntityCache.Business.Core;
using EntityCache.Business.Global;
using EntityCache.EventArguments;
using EntityCache.Filters;
using FormCustom.Forms;
using FormCustom.UC;
using JALLEDEX;
using PacketParser;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Events;
using PacketParser.Filters;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using BedehiTalabFilter = PacketParser.Filters.BedehiTalabFilter;
using OrderFilter = PacketParser.Filters.OrderFilter;

namespace AccountingUi.FrmMainPartials.Dashboard
{
    /// <summary>
    /// ContextGuid keys every cache and business lookup made here. The 3000 ms timeOut field delays
    /// both InitAsync and each cache-bus refresh handler before they touch the cards.
    /// </summary>
    public class DashboardManager: IHasContext
    {
        //----------------------------------------------------------------------------------------
        public IDashboardContainer UserControl { get; private set; }
        /// <summary>
        /// Passed on to the khazane, ledger report, order, customer, bank, sandogh and installment
        /// forms opened from this manager.
        /// </summary>
        public IMenuAccess Access { get;private set; }
        //----------------------------------------------------------------------------------------
        int timeOut=3000;
        public DashboardManager(string contextGuid,IDashboardContainer _userControl,IMenuAccess _menu)
        {
            try
            {
                // ContextGuid and Access are assigned before the null check, so a manager built
                // without a container still carries its context. With no container, no handlers
                // are attached, and InitAsync and UnHandleEvents return early as well.
                ContextGuid = contextGuid;
                Access = _menu;
                UserControl = _userControl;

                if (UserControl == null)
                    return;

                // These seven subscriptions are mirrored one for one at the top of UnHandleEvents.
                UserControl.PicContactUs.Click += PicContactUs_Click;
                UserControl.LblNoteHeader.Click += LblNoteHeader_Click;
                UserControl.LblChequeHeader.Click += LblChequeHeader_Click;
                // One enter/leave pair serves both header labels: the hovered label turns red and
                // goes back to DimGray when the pointer leaves.
                UserControl.LblChequeHeader.MouseEnter += LblChequeHeader_MouseEnter;
                UserControl.LblNoteHeader.MouseEnter += LblChequeHeader_MouseEnter;
                UserControl.LblChequeHeader.MouseLeave += LblChequeHeader_MouseLeave;
                UserControl.LblNoteHeader.MouseLeave += LblChequeHeader_MouseLeave;
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
            }
        }
        private void LblChequeHeader_MouseLeave(object sender, EventArgs e)
        {
            try
            {
                // A sender that is not a Label is ignored rather than cast, so attaching these
                // handlers to another control type does nothing.
                var label = sender as Label;
                if (label != null)
                    label.ForeColor = System.Drawing.Color.DimGray;
            }
            catch (Exception ex)
            {
                            Serilog.Log.Error(ex, "");
            }

        }
        private void LblChequeHeader_MouseEnter(object sender, EventArgs e)
        {
            try
            {
                var label = sender as Label;
                if (label != null)
                    label.ForeColor = System.Drawing.Color.Red;
            }
            catch (Exception ex)
            {
                            Serilog.Log.Error(ex, "");
            }

        }
        private void LblChequeHeader_Click(object sender, EventArgs e)
        {
            try
            {
                // Each click raises the row limit by 10 before reloading. ChequeCount is the Take
                // limit in LoadChequeReportAsync, so from the default of 20 one click shows up to
                // 30 rows and two clicks up to 40. The reload runs on the thread pool and is not
                // awaited.
                UserControl.ChequeCount += 10;
                var task = Task.Run(async () => await LoadChequeReportAsync(UserControl.Date1, UserControl.Date2));
            }
            catch (Exception ex)
            {
                            Serilog.Log.Error(ex, "");
            }

        }
        private void LblNoteHeader_Click(object sender, EventArgs e)
        {
            try
            {
                // Same growth as the cheque header: NoteCount goes up by 10 and the note list
                // reloads with that limit over the last three months up to today.
                UserControl.NoteCount += 10;
                var task = Task.Run(async () => await UserControl.UcNoteList.SetContextAsync(ContextGuid, UserControl.NoteCount, Calendar.ThreeMonthsAgo(), Calendar.MiladiToday()));
            }
            catch (Exception ex)
            {
                            Serilog.Log.Error(ex, "");
            }

        }
        public string ContextGuid { get; private set; }
        private void PicContactUs_Click(object sender, EventArgs e)
        {
            try
            {
                // Toggles the contact panel. Showing it swaps the picture to the close image and
                // brings the panel to the front; hiding it restores the other image.
                if (UserControl.UcContactUs.Visible == false)
                {
                    UserControl.PicContactUs.Image = Resources.close_DashBoard;
                    UserControl.UcContactUs.Visible = true;
                    UserControl.UcContactUs.BringToFront();
                }
                else
                {
                    UserControl.PicContactUs.Image = Resources._BackUp;
                    UserControl.UcContactUs.Visible = false;
                }
            }
            catch (Exception ex)
            {
                            Serilog.Log.Error(ex, "");
            }

        }
        //---------------------------------------------------------------------------------
        public async Task InitAsync()
        {
            try
            {
                // This 3000 ms wait comes before anything else, so the cards stay unloaded for at
                // least three seconds after InitAsync is called.
                await Task.Delay(timeOut);

                if (UserControl == null)
                    return;

                // Only the Receptor source gets a filled dashboard. For any other source the
                // method returns before setting dates, loading cards or subscribing to any event.
                var source = ClsCache.GetCache(ContextGuid).Source;

                if (source != ENSource.Receptor)
                    return;

                //--------------------------
                var startDate = Calendar.StartDayOfPersianMonth(DateTime.Now, "00:00:00");
                // Date1 and Date2 cover the current Persian month. They are rebuilt from year,
                // month and day so their time parts are exactly 00:00:00 on the first day and
                // 23:59:59 on the last.
                var endDate = Calendar.EndDayOfPersianMonth(DateTime.Now, "23:59:59");
                UserControl.Date1 = new DateTime(startDate.Year, startDate.Month, startDate.Day, 0, 0, 0);
                UserControl.Date2 = new DateTime(endDate.Year, endDate.Month, endDate.Day, 23, 59, 59);
                // A zero or negative count falls back to 20. A positive count left from an earlier
                // run is kept, so rows added through header clicks survive a repeated InitAsync.
                if (UserControl.NoteCount <= 0)
                    UserControl.NoteCount = 20;
                if (UserControl.ChequeCount <= 0)
                    UserControl.ChequeCount = 20;
                //--------------------------
                List<Task> lstTask = new List<Task>()
                {
                    Task.Run(async () =>await UserControl.UcBankCard.InitAsync(ContextGuid,UserControl.BankCardHeight)),
                    Task.Run(async () =>await UserControl.UcSandoghCard.InitAsync(ContextGuid,UserControl.BankCardHeight)),
                    Task.Run(async () =>await UserControl.UcChequeMCard.InitAsync(ContextGuid,UserControl.Date1,UserControl.Date2)),
                    Task.Run(async () =>await UserControl.UcChequeShCard.InitAsync(ContextGuid,UserControl.Date1,UserControl.Date2)),
                    Task.Run(async () =>await LoadChequeReportAsync(UserControl.Date1,UserControl.Date2)),
                    Task.Run(async () =>await UserControl.UcOrderChart.InitAsync(ContextGuid,Calendar.OneWeekAgo(),Calendar.MiladiToday())),
                    Task.Run(async () =>await UserControl.UcNoteList.SetContextAsync(ContextGuid,UserControl.NoteCount,Calendar.ThreeMonthsAgo(),Calendar.MiladiToday()))
                };

                // The expiry card and the customer summary card are optional on the container and
                // are loaded only when present. The expiry card gets a new LockInformationManager
                // for this context and the Forosh package.
                if (UserControl.UcLkExpire != null)
                    lstTask.Add(Task.Run(async () => await UserControl.UcLkExpire.InitAsync(ContextGuid, new LockInformationManager(ContextGuid), Package.Forosh)));

                if (UserControl.UcCustomerSummary != null)
                    lstTask.Add(Task.Run(async () => await UserControl.UcCustomerSummary.InitAsync(ContextGuid)));

                // The push-notification loop starts here but is not added to lstTask, so WhenAll
                // does not wait for it. It keeps running alongside the dashboard until Uc reports
                // IsDisposed or its own token expires.
                var t1 = Task.Run(async () => await Task.Run(() => SetPushNotificationAsync(source)));

                // Handlers are attached only after every card load has finished, so clicks and
                // cache saves during the first load go unhandled. If any load throws, WhenAll
                // rethrows into the catch below and none of the subscriptions that follow are
                // made.
                await Task.WhenAll(lstTask);

                //--------------------------
                UserControl.UcBankCard.Last30GardeshEvent += UcBankCard_Last30GardeshEvent;
                // The bank and sandogh cards share the same three ledger handlers, because each
                // event delivers only a tafsil Guid and the report opened from it is the same.
                UserControl.UcBankCard.AllGardeshEvent += UcBankCard_AllGardeshEvent;
                UserControl.UcBankCard.TodayGardeshEvent += UcBankCard_TodayGardeshEvent;
                UserControl.UcSandoghCard.Last30GardeshEvent += UcBankCard_Last30GardeshEvent;
                UserControl.UcSandoghCard.AllGardeshEvent += UcBankCard_AllGardeshEvent;
                UserControl.UcSandoghCard.TodayGardeshEvent += UcBankCard_TodayGardeshEvent;
                UserControl.UcChequeMCard.OnDateChanged += UcChequeMCard_OnDateChanged;
                UserControl.UcChequeShCard.OnDateChanged += UcChequeShCard_OnDateChanged;
                UserControl.UcOrderChart.OnDateChanged += UcOrderChart1_OnDateChanged;
                UserControl.UcOrderChart.OnFilterChanged += UcOrderChart1_OnFilterChanged;
                if (UserControl.UcCustomerSummary != null)
                {
                    UserControl.UcCustomerSummary.OnCustomerSelected += UcCustomerSummary1_OnCustomerSelected;
                }
                UserControl.UcNoteList.OnNoteSelected += UcNoteList1_OnNoteSelected;
                UserControl.UcNoteList.OnBindComleted += UcNoteList1_OnBindComleted;
                //------------------------
                var cacheBus = ClsCache.GetCache(ContextGuid).BusinessAggregator.Events;
                cacheBus.Tafsil.AccountSaved += Tafsil_AccountSaved;
                cacheBus.ChequM.OperationSaved += ChequM_OperationSaved;
                cacheBus.ChequeSh.OperationSaved += ChequM_OperationSaved;
                cacheBus.Order.OrderSaved += Order_OrderSaved;
                cacheBus.Note.NoteSaved += Note_NoteSaved;
                cacheBus.AghsatM.GhetstSaved += AghsatM_GhetstSaved;
                cacheBus.AghsatSh.GhetstSaved += AghsatM_GhetstSaved;
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
            }

        }



        //------------------------
        CancellationTokenSource _tokenSource;
        /// <summary>
        /// Rebuilds the report panel for items dated between date1 and date2. The previous load's
        /// token source is cancelled first, so an older run still waiting for the handle or the UI
        /// thread returns at its next check, and only the newest load fills the panel. Each token
        /// also cancels by itself 60 seconds after creation.
        /// </summary>
        async Task LoadChequeReportAsync(DateTime date1, DateTime date2)
        {
            try
            {
                _tokenSource?.Cancel();
                _tokenSource = new CancellationTokenSource(60000); // 60 second timeout
                var token = _tokenSource.Token;
                //--------------------------
                BedehiTalabFilter filter = new BedehiTalabFilter()
                {
                    Date1 = date1,
                    Date2 = date2,
                };

                // The filter carries only the two dates. Ordering and the row limit are applied
                // afterwards, in memory.
                var lst = await BedehiTalabReportBusiness.GetAllAsync(ContextGuid, filter);

                // A null or empty result only resets the header text and leaves the previous rows
                // in the panel. The reset goes through BeginInvoke when called from a worker
                // thread.
                if (lst?.Any() != true)
                {
                    Action resetHeader = () => UserControl.LblChequeHeader.Text = "لیست اسناد دریافتنی و پرداختنی";
                    if (UserControl.Uc.InvokeRequired)
                        UserControl.Uc.BeginInvoke(resetHeader);
                    else
                        resetHeader();
                    return;
                }
                // BeginInvoke needs a created window handle, so this loop polls at random 0–999 ms
                // delays until Uc has one. It gives up if Uc is disposed or a newer load has
                // cancelled this token.
                do
                {
                    int r = new Random().Next(1000);
                    await Task.Delay(r);

                    if (UserControl.Uc.IsDisposed || token.IsCancellationRequested)
                        return;
                } while (!UserControl.Uc.IsHandleCreated);
                // Rows are sorted by DateM ascending and cut to ChequeCount. With the default of
                // 20 and 35 results, the 20 earliest are kept, and the header later shows 20.
                lst = lst?.OrderBy(q => q.DateM)?.Take(UserControl.ChequeCount)?.ToList();
                //----------------------------------
                if (UserControl.ChequeContainerPanel.IsDisposed ||token.IsCancellationRequested)
                    return;
                // Everything that touches controls runs on the UI thread through the panel's
                // BeginInvoke. The disposal and cancellation checks are repeated inside because
                // the delegate may run after a newer load has started.
                UserControl.ChequeContainerPanel.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        if (UserControl.Uc.IsDisposed || token.IsCancellationRequested)
                            return;
                        // Clearing first means each load replaces the whole list. The first
                        // UcCHequeReport is initialised with null and added before the data rows.
                        UserControl.ChequeContainerPanel.Controls.Clear();

                        //loadData
                        UcCHequeReport uc = new UcCHequeReport()
                        {

                            Width = UserControl.ChequeContainerPanel.Width - 25,
                            Dock = DockStyle.Top,
                        };
                        //Load Data
                        uc.Init(ContextGuid, null);

                        UserControl.ChequeContainerPanel.Controls.Add(uc);

                        //loadData
                        foreach (BedehiTalabReportBusiness cls in lst)
                        {
                            uc = new UcCHequeReport()
                            {
                                Width = UserControl.ChequeContainerPanel.Width - 25,
                                Dock = DockStyle.Top,
                            };
                            //Load Data
                            uc.Init(ContextGuid, cls);
                            // Each row forwards its actions back to this manager. The handlers
                            // switch on EnBedehiTalabType and reload the report once the action
                            // finishes.
                            uc.SelectTafsilGuid += Uc_SelectTafsilGuid;
                            uc.OnTafsilSelected += Uc_OnTafsilSelected;
                            uc.OnEdit += Uc_OnEdit;
                            uc.OnElamPardakht += Uc_OnElamPardakht;
                            uc.OnRemove += Uc_OnRemove;
                            uc.OnShowSanad += Uc_OnShowSanad;
                            UserControl.ChequeContainerPanel.Controls.Add(uc);

                        }



                        // The count in the header is lst.Count after Take, so it is the number of
                        // rows shown, not the total returned by the query.
                        UserControl.LblChequeHeader.Text = string.Format("لیست اسناد دریافتنی و پرداختنی ({0})", lst.Count);
                    }
                    catch (Exception e)
                    {
                        Serilog.Log.Error(e, "");
                    }
                    finally
                    {
                        // The finally block runs even when the try returned early. It resumes
                        // layout only while the panel is alive and this load has not been
                        // superseded or timed out.
                        if (UserControl?.ChequeContainerPanel?.IsDisposed == false && token.IsCancellationRequested == false)
                            UserControl.ChequeContainerPanel.ResumeLayout();
                    }
                }));


            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
            }

        }

        /// <summary>
        /// Opens the reception linked to a receivable installment in frmKhazane. A ReceptionGuid
        /// that is null or Guid.Empty is treated alike, as not yet declared paid, and produces an
        /// error message with the installment's Id2 instead. The report reloads only when the form
        /// returns OK.
        /// </summary>
        private async Task ShowAghsatMSanadAsync(Guid guid)
        {
            try
            {

                AghsatMBusiness cls = await AghsatMBusiness.GetAsync(ContextGuid, guid);
                if (cls == null)
                    return;
                if ((cls.ReceptionGuid ?? Guid.Empty) == Guid.Empty)
                {
                    AggregatorExtention.ShowError(UserControl.Uc, string.Format("قسط شماره {0} اعلام پرداخت نشده است \r\n لطفا ابتدا نسبت به اعلام پرداخت قسط جاری اقدام نمایید", cls.Id2), "خطا");
                    return;
                }
                var res = await ReceptionBusiness.GetAsync(ContextGuid, cls.ReceptionGuid.Value, EnSystem.Accounting);
                if (res == null)
                {
                    AggregatorExtention.ShowError(UserControl.Uc, "برگه دریافت مورد نظر یافت نشد", "خطا");
                    return;
                }
                frmKhazane frmKhazane = new frmKhazane(ContextGuid, res, Access, false);

                if (frmKhazane.ShowDialog(UserControl.Uc) == DialogResult.OK)
                {
                    var task = Task.Run(async () => await LoadChequeReportAsync(UserControl.Date1, UserControl.Date2));
                }
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");


            }
        }
        /// <summary>
        /// Same flow for a payable installment: it checks PardakhtGuid and loads the payment
        /// through PardakhtBusiness instead of a reception.
        /// </summary>
        private async Task ShowAghsatShSanadAsync(Guid guid)
        {
            try
            {

                var cls = await AghsatShBusiness.GetAsync(ContextGuid, guid);
                if (cls == null)
                    return;
                if ((cls.PardakhtGuid ?? Guid.Empty) == Guid.Empty)
                {
                    AggregatorExtention.ShowError(UserControl.Uc, string.Format("قسط شماره {0} اعلام پرداخت نشده است \r\n لطفا ابتدا نسبت به اعلام پرداخت قسط جاری اقدام نمایید", cls.ID2), "خطا");
                    return;
                }
                var res=await PardakhtBusiness.GetAsync(ContextGuid, cls.PardakhtGuid.Value, true);

                if (res == null)
                {
                    AggregatorExtention.ShowError(UserControl.Uc, "برگه پرداخت مورد نظر یافت نشد", "خطا");
                    return;
                }
                frmKhazane frmKhazane = new frmKhazane(ContextGuid, res, Access, false);

                if (frmKhazane.ShowDialog(UserControl.Uc) == DialogResult.OK)
                {
                    var task = Task.Run(async () => await LoadChequeReportAsync(UserControl.Date1, UserControl.Date2));
                }
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
            }
        }
        /// <summary>
        /// Cancels a receivable installment after confirmation. The dialog's default button is the
        /// second one (No), so pressing Enter does not remove anything.
        /// </summary>
        private async Task AghsatMRemoveAsync(Guid guid)
        {
            try
            {
                if (guid == Guid.Empty)
                    return;
                DialogResult dialogResult = MessageBox.Show("مایل به ابطال قسط انتخاب شده هستید ؟ ", "هشدار", MessageBoxButtons.YesNo, MessageBoxIcon.Error, MessageBoxDefaultButton.Button2, MessageBoxOptions.RightAlign);
                if (dialogResult == DialogResult.No)
                    return;

                // The installment is loaded and removed in one expression, and then the report
                // reloads in the background.
                await (await AghsatMBusiness.GetAsync(ContextGuid, guid)).RemoveAsync(EnSystem.Accounting);

                var task = Task.Run(async () => await LoadChequeReportAsync(UserControl.Date1, UserControl.Date2));
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
            }
        }
        private async Task AghsatShRemoveAsync(Guid guid)
        {
            try
            {
                if (guid == Guid.Empty)
                    return;
                // The payable installment is loaded before asking, so the question can include its
                // ID2. A missing installment returns without any prompt.
                var cls = await AghsatShBusiness.GetAsync(ContextGuid, guid);

                if (cls == null)
                    return;
                string chequeStr = cls?.ID2.ToString();
                DialogResult dialogResult = MessageBox.Show("مایل به ابطال قسط شماره " + chequeStr + " هستید ؟ ", "هشدار", MessageBoxButtons.YesNo, MessageBoxIcon.Error, MessageBoxDefaultButton.Button2, MessageBoxOptions.RightAlign);

                if (dialogResult == DialogResult.No)
                    return;

                // GetPardakhtAsync is awaited before PardakhtSum is read, because that sum decides
                // whether to offer removing the linked payment. With a sum of zero the second
                // question is skipped and the payment is left in place.
                await cls.GetPardakhtAsync();
                bool removePardakht = false;
                if (cls.PardakhtSum > 0)
                {
                    var m = MessageBox.Show("مایل به حذف برگه پرداخت متصل به این قسط هستید؟", "هشدار", MessageBoxButtons.YesNo, MessageBoxIcon.Error, MessageBoxDefaultButton.Button2, MessageBoxOptions.RightAlign);
                    if (m == DialogResult.Yes)
                        removePardakht = true;
                }
                // The payment lookup runs even when it will not be removed; with no PardakhtGuid
                // it is called with Guid.Empty. When removal was chosen, the payment is removed
                // before the installment is removed with the false flag.
                var res = await PardakhtBusiness.GetAsync(ContextGuid, cls.PardakhtGuid ?? Guid.Empty, true);
                if (removePardakht && res != null)
                    await res.RemoveAsync(EnSystem.Accounting);
                await cls.RemoveAsync(EnSystem.Accounting, false);

                var task = Task.Run(async () => await LoadChequeReportAsync(UserControl.Date1, UserControl.Date2));
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");


            }
        }
        /// <summary>
        /// Declares payment of a receivable installment through a reception form, then spreads the
        /// amount actually received across this installment and the unpaid installments of the same
        /// tafsil account. Any shortfall or remainder is split into a new installment through
        /// AddNewGhestAsync.
        /// </summary>
        private async Task AghsatMElamPardakhtAsync(Guid guid)
        {
            try
            {

                frmKhazane frm = null;
                Guid receptionGuid;
                decimal t;
                var cls = await AghsatMBusiness.GetAsync(ContextGuid, guid);
                if (cls == null || cls.Guid == Guid.Empty)
                    return;
                var amount = cls.GetPrice();
                ReceptionBusiness reception;
                // With no linked reception, a new one is generated for the group's tafsil account,
                // with a description built from Id2, Description and the due date, and the form is
                // prefilled with the installment's price. Otherwise the existing reception opens
                // without a preset amount.
                if (cls.ReceptionGuid == null)
                {
                    reception = await ReceptionBusiness.GenerateNewWithDefaultsAsync(ContextGuid, EnSystem.Accounting, (await cls.GetGroupAsync()).TafsilGuid, string.Format("قسط({0}) - {1} - سررسید:{2}", cls.Id2, cls.Description, cls.DateSarResidSh));
                    frm = new frmKhazane(ContextGuid, reception, Access, false, amount);

                }
                else
                {
                    reception = await ReceptionBusiness.GetAsync(ContextGuid, cls.ReceptionGuid.Value, EnSystem.Accounting);
                    if (reception != null)
                        frm = new frmKhazane(ContextGuid, reception, Access, false);

                }
                // A cancelled dialog returns here, but the finally block below still reloads the
                // report.
                if (frm.ShowDialog(UserControl.Uc) != DialogResult.OK)
                    return;
                receptionGuid = reception.Guid;
                // The reception is loaded again after the dialog, so Sum reflects what the user
                // actually saved, which may differ from the installment price.
                var m = await ReceptionBusiness.GetAsync(ContextGuid, receptionGuid, EnSystem.Accounting);
                var initReceSum = m.Sum;
                //init Aghsat of reception
                var price = cls.GetPrice();
                // The unpaid installments of the same tafsil account form the queue that any
                // surplus flows into, taken in the order the query returns them.
                var lstaghsat = await AghsatMBusiness.GetAllNotPayedAsync(ContextGuid, (await cls.GetGroupAsync()).TafsilGuid);
                Guid selectedGuidAghsat = cls.Guid;
                decimal currentReceivParam = 0;
                // Three cases follow: the received sum is above, below or equal to this
                // installment's price. Example of overpayment: price 100, Sum 250, unpaid queue B
                // (80) then C (120).
                if ((initReceSum - price) > 0)
                {
                    // Trace of the example. Pass 1 links this installment and leaves 250−100=150,
                    // then takes B, so the next price is 80. Because 150>80, pass 2 links B and
                    // leaves 70, then takes C at 120. Because 70 is not greater than 120, the loop
                    // stops with C selected. An empty queue ends the loop with no installment
                    // selected.
                    while (initReceSum > currentReceivParam)
                    {
                        var res = await ElamPardakhtAsync(selectedGuidAghsat, m.Guid, CancellationToken.None);
                        initReceSum = initReceSum - ((await AghsatMBusiness.GetAsync(ContextGuid, selectedGuidAghsat)).GetPrice());
                        var curAghsat = lstaghsat?.Take(1).FirstOrDefault();
                        if (curAghsat == null)
                        {
                            selectedGuidAghsat = Guid.Empty;
                            break;

                        }

                        lstaghsat.Remove(curAghsat);
                        currentReceivParam = curAghsat.GetPrice();
                        selectedGuidAghsat = curAghsat.Guid;
                    }
                    // Continuing the example: C's price becomes the remaining 70 and C is linked.
                    // Then t = price − initReceSum uses this first installment's price, 100−70=30,
                    // and a new installment of 30 is created from C's data.
                    if (initReceSum > 0 && selectedGuidAghsat != Guid.Empty)
                    {
                        var res = await ElamPardakhtGuidAsync(selectedGuidAghsat, m.Guid, initReceSum, CancellationToken.None);
                        t = price - initReceSum;
                        res = await AddNewGhestAsync(selectedGuidAghsat, t, CancellationToken.None);
                    }
                }
                //not payed
                else if ((initReceSum - price) < 0)
                {
                    // Underpayment example: price 100, Sum 60. This installment's price is cut to
                    // 60 and linked to the reception, and a new installment of 100−60=40 carries
                    // the rest.
                    var res = await ElamPardakhtGuidAsync(guid, m.Guid, initReceSum, CancellationToken.None);
                    t = price - initReceSum;
                    res = await AddNewGhestAsync(guid, t, CancellationToken.None);
                }
                //equal
                else
                {
                    // Exact payment: the installment is only linked to the reception and saved,
                    // and no other installment is touched.
                    cls.ReceptionGuid = m.Guid;
                    var res = await cls.SaveAsync(EnSystem.Accounting, CancellationToken.None, Priority.First);
                }



            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");


            }
            finally
            {
                // Runs on every exit, including early returns, a cancelled dialog and logged
                // exceptions, so the report always reloads after this action.
                var task = Task.Run(async () => await LoadChequeReportAsync(UserControl.Date1, UserControl.Date2));
            }
        }

       

        /// <summary>
        /// Declares payment of a payable installment. Unlike the receivable flow, no amount is
        /// redistributed: the chosen payment is linked and the installment is saved.
        /// </summary>
        private async Task AghsatShElamPardakhtAsync(Guid guid)
        {
            try
            {


                var cls = await AghsatShBusiness.GetAsync(ContextGuid, guid);
                if (cls == null)
                    return;
                await cls.GetPardakhtAsync();
                PardakhtBusiness reception;
                frmKhazane frmKhazane;
                // A new payment is generated when none is linked or the linked one sums to zero;
                // it is prefilled with the installment's Price. Otherwise the existing payment is
                // opened as is.
                if (cls.PardakhtGuid == null||cls.PardakhtSum==0)
                {
                    reception = await PardakhtBusiness.GenerateNewWithDefaultsAsync(ContextGuid, EnSystem.Accounting, cls.TafsilGuid, string.Format("قسط شماره {0} - {1} - مورخه:{2}", cls.ID2, cls.Description, cls.DateSarresidSh));

                    frmKhazane = new frmKhazane(ContextGuid, reception, Access, false, cls.Price);

                }
                else
                {
                    reception = await PardakhtBusiness.GetAsync(ContextGuid, cls.PardakhtGuid.Value, true);
                    frmKhazane = new frmKhazane(ContextGuid, reception, Access, false);

                }
                if (frmKhazane.ShowDialog(UserControl.Uc) != DialogResult.OK)
                    return;
                // The link is written only after OK, so a cancelled form leaves the installment
                // unchanged. The finally block still reloads the report.
                cls.PardakhtGuid = reception.Guid;
                var res = await cls.SaveAsync(EnSystem.Accounting);

            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");


            }
            finally
            {
                var task = Task.Run(async () => await LoadChequeReportAsync(UserControl.Date1, UserControl.Date2));
            }


        }

        /// <summary>
        /// Edits a receivable installment in the form built by FRMAghsateM.GetFactoryAsync. An
        /// empty Guid or an installment that is not found returns without opening anything.
        /// </summary>
        private async Task AghsatMEditAsync(Guid guid)
        {
            try
            {
                if (guid == Guid.Empty)
                    return;
                var cls = await AghsatMBusiness.GetAsync(ContextGuid, guid);

                if (cls == null)
                    return;

                FRMAghsateM frm = await FRMAghsateM.GetFactoryAsync(ContextGuid, cls, Access);

                if (frm.ShowDialog(UserControl.Uc) == DialogResult.OK)
                {
                    var task = Task.Run(async () => await LoadChequeReportAsync(UserControl.Date1, UserControl.Date2));
                }
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");


            }
        }
        /// <summary>
        /// Edits a payable installment. The form is constructed directly with whatever GetAsync
        /// returned, and the report reloads on OK.
        /// </summary>
        private async Task AghsatShEditAsync(Guid guid)
        {
            try
            {
                if (guid == Guid.Empty)
                    return;
                var cls = await AghsatShBusiness.GetAsync(ContextGuid, guid);

                FRMAghsateSH frm = new FRMAghsateSH(ContextGuid, cls, Access);

                if (frm.ShowDialog(UserControl.Uc) == DialogResult.OK)
                {
                    var task = Task.Run(async () => await LoadChequeReportAsync(UserControl.Date1, UserControl.Date2));
                }
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");


            }
        }

        /// <summary>
        /// Links one receivable installment to a reception by loading both and saving the
        /// installment with first priority. Exceptions are logged and added to the result instead
        /// of being thrown, so the overpayment loop that calls this carries on to the next
        /// installment.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> ElamPardakhtAsync(Guid guid, Guid recGuid, CancellationToken token)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {

                var cls = await AghsatMBusiness.GetAsync(ContextGuid, guid);
                var rec = await ReceptionBusiness.GetAsync(ContextGuid, recGuid, EnSystem.Accounting);
                cls.ReceptionGuid = rec.Guid;
                res.AddReturnedValue(await cls.SaveAsync(EnSystem.Accounting, token, Priority.First));



            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
                res.AddReturnedValue(e);


            }
            return res;


        }
        /// <summary>
        /// Like ElamPardakhtAsync, but it also overwrites the installment's Price with r. This is
        /// how a partly covered installment is reduced to the amount actually received.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> ElamPardakhtGuidAsync(Guid guid, Guid recGuid, decimal r, CancellationToken token)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {

                var cls = await AghsatMBusiness.GetAsync(ContextGuid, guid);
                cls.ReceptionGuid = recGuid;
                cls.Price = r;
                res.AddReturnedValue(await cls.SaveAsync(EnSystem.Accounting, token, Priority.First));



            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
                res.AddReturnedValue(e);


            }
            return res;


        }
        /// <summary>
        /// Creates a new installment worth p from the one identified by guid. It keeps the group,
        /// due date, month, payment type and Checked flag. It takes the next Id2, today's date and
        /// a description naming the source Id2. Errors end up in the returned result.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> AddNewGhestAsync(Guid guid, decimal p, CancellationToken token)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {

                var cls = await AghsatMBusiness.GetAsync(ContextGuid, guid);
                var newaghsat = new AghsatMBusiness(ContextGuid)
                {
                    Date = DateTime.Now.Date,
                    DateSarResid = cls.DateSarResid,
                    Description = cls.Description + "باقیمانده قسط شماره ی" + cls.Id2.ToString(),
                    Id2 = await AghsatMBusiness.NextId2Async(ContextGuid),
                    GuidGroup = cls.GuidGroup,
                    Mounth = cls.Mounth,
                    Price = p,
                    Guid = Guid.NewGuid(),
                    TypePardakht = cls.TypePardakht,
                    Checked = cls.Checked
                };

                res.AddReturnedValue(await newaghsat.SaveAsync(EnSystem.Accounting, token, Priority.First));



            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
                res.AddReturnedValue(e);


            }
            return res;


        }

        /// <summary>
        /// Only the AghsatM and AghsatSh types are routed; any other EnBedehiTalabType raised by a
        /// row is ignored. The same holds for the remove, payment and edit dispatchers below.
        /// </summary>
        private async Task Uc_OnShowSanad(Guid guid, EnBedehiTalabType type)
        {
            try
            {
                switch (type)
                {
                    case EnBedehiTalabType.AghsatM:
                        await ShowAghsatMSanadAsync(guid);
                        break;
                    case EnBedehiTalabType.AghsatSh:
                        await ShowAghsatShSanadAsync(guid);
                        break;
                }
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
            }
        }

        private async Task Uc_OnRemove(Guid guid, EnBedehiTalabType type)
        {
            try
            {
                switch (type)
                {
                    case EnBedehiTalabType.AghsatM:
                        await AghsatMRemoveAsync(guid);
                        break;
                    case EnBedehiTalabType.AghsatSh:
                        await AghsatShRemoveAsync(guid);
                        break;
                }
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
            }
        }

        private async Task Uc_OnElamPardakht(Guid guid, EnBedehiTalabType type)
        {
            try
            {
                switch (type)
                {
                    case EnBedehiTalabType.AghsatM:
                        await AghsatMElamPardakhtAsync(guid);
                        break;
                    case EnBedehiTalabType.AghsatSh:
                        await AghsatShElamPardakhtAsync(guid);
                        break;
                }
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
            }
        }

        private async Task Uc_OnEdit(Guid guid, EnBedehiTalabType type)
        {
            try
            {
                switch (type)
                {
                    case EnBedehiTalabType.AghsatM:
                        await AghsatMEditAsync(guid);
                        break;
                    case EnBedehiTalabType.AghsatSh:
                        await AghsatShEditAsync(guid);
                        break;
                }
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
            }
        }

        /// <summary>
        /// Opens the ledger report of the chosen tafsil account over ±50 years from now, so in
        /// practice its whole history. An unknown account shows an error instead.
        /// </summary>
        private async void Uc_OnTafsilSelected(Guid tafsilGuid)
        {
            try
            {
                if (tafsilGuid == Guid.Empty)
                    return;


                var tafsilBus = await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Accounting, tafsilGuid);
                if (tafsilBus == null)
                {
                    AggregatorExtention.ShowError(UserControl.Uc, "حساب تفصیلی موردنظر شناسایی نشد", "خطا");
                    return;
                }
                FRMRPTGardeshPerson frm = new FRMRPTGardeshPerson(ContextGuid, Access, tafsilBus, DateTime.Now.AddYears(-50), DateTime.Now.AddYears(50));
                frm.ShowDialog(UserControl.Uc);
            }
            catch (Exception ex)
            {
                            Serilog.Log.Error(ex, "");
            }
        }


        /// <summary>
        /// Fetches the notifications once, then cycles them into the text box, 20 seconds each, on
        /// the UI thread. The token is cancelled 60 seconds after creation, and once it is, the
        /// checks in the loop return, so rotation stops about a minute after the fetch began.
        /// </summary>
        private async Task SetPushNotificationAsync(ENSource source)
        {

            try
            {
                CancellationTokenSource cts = new CancellationTokenSource(60000); // 60 second timeout
                var token = cts.Token;
                PushNotificationManager notif = new PushNotificationManager(ContextGuid, source);
                await notif.UpdatePushNotificationAsync(token);
                // The loop re-reads NotificationList without calling UpdatePushNotificationAsync
                // again. When the list is empty, it only waits 10 minutes and checks the same
                // list.
                while (!UserControl.Uc.IsDisposed)
                {
                    if (notif.NotificationList?.Any() != true)
                    {
                        await Task.Delay(10 * 60000);
                        continue;
                    }
                    foreach (var notifaction in notif.NotificationList)
                    {
                        if (UserControl.Uc.IsDisposed || token.IsCancellationRequested)
                            return;
                        UserControl.Uc.BeginInvoke(new Action(() =>
                        {
                            try
                            {
                                if (UserControl.Uc.IsDisposed || token.IsCancellationRequested)
                                    return;
                                // Success, Program and Information show the title in parentheses
                                // before the message. Error and Warning show the message alone.
                                // Each type has its own colour, and any other type leaves the text
                                // unchanged.
                                switch (notifaction.Type)
                                {
                                    case EnPushNotificationType.Succeess:
                                        UserControl.TxtPushNotification.Text = "(" + notifaction.Title + "):  " + notifaction.Message;
                                        UserControl.TxtPushNotification.ForeColor = System.Drawing.Color.Green;
                                        break;

                                    case EnPushNotificationType.Program:
                                        UserControl.TxtPushNotification.Text = "(" + notifaction.Title + "):  " + notifaction.Message;
                                        UserControl.TxtPushNotification.ForeColor = System.Drawing.Color.FromArgb(65, 81, 220);
                                        break;

                                    case EnPushNotificationType.Information:
                                        UserControl.TxtPushNotification.Text = "(" + notifaction.Title + "):  " + notifaction.Message;
                                        UserControl.TxtPushNotification.ForeColor = System.Drawing.Color.DimGray;
                                        break;
                                    case EnPushNotificationType.Error:
                                        UserControl.TxtPushNotification.Text = notifaction.Message;
                                        UserControl.TxtPushNotification.ForeColor = System.Drawing.Color.Red;

                                        break;
                                    case EnPushNotificationType.Warning:
                                        UserControl.TxtPushNotification.Text = notifaction.Message;
                                        UserControl.TxtPushNotification.ForeColor = System.Drawing.Color.OrangeRed;
                                        break;
                                }

                            }
                            catch (OperationCanceledException) { }
                            catch (Exception e)
                            {
                                Serilog.Log.Error(e, "");
                            }
                        }));
                        // This wait keeps each message visible for 20 seconds before the next one
                        // is posted.
                        await Task.Delay(20000);
                    }
                }
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
            }
        }


        //----------------------بانکـ
        private async void UcBankCard_Last30GardeshEvent(Guid guid)
        {
            try
            {
                // The bank and sandogh cards raise this with a tafsil Guid. Guid.Empty or an
                // unknown account stops before any report opens.
                if (guid == Guid.Empty)
                    return;
                var tafsilBus = await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Accounting, guid);
                if (tafsilBus == null)
                {
                    AggregatorExtention.ShowError(UserControl.Uc, "حساب تفصیلی موردنظر شناسایی نشد", "خطا");
                    return;
                }
                // No dates are passed here; the report gets takhsis: 30 instead, the value that
                // the last-30 event stands for.
                FRMRPTGardeshPerson frm = new FRMRPTGardeshPerson(ContextGuid, Access, tafsilBus, null, null, takhsis: 30);
                frm.ShowDialog(UserControl.Uc);
            }
            catch (Exception ex)
            {
                            Serilog.Log.Error(ex, "");
            }
        }
        private async void UcBankCard_AllGardeshEvent(Guid guid)
        {
            try
            {
                if (guid == Guid.Empty)
                    return;


                var tafsilBus = await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Accounting, guid);
                if (tafsilBus == null)
                {
                    AggregatorExtention.ShowError(UserControl.Uc, "حساب تفصیلی موردنظر شناسایی نشد", "خطا");
                    return;
                }
                // Same ±50-year window as a row's tafsil selection, giving the whole ledger of the
                // account.
                FRMRPTGardeshPerson frm = new FRMRPTGardeshPerson(ContextGuid, Access, tafsilBus, DateTime.Now.AddYears(-50), DateTime.Now.AddYears(50));
                frm.ShowDialog(UserControl.Uc);
            }
            catch (Exception ex)
            {
                            Serilog.Log.Error(ex, "");
            }
        }
        private async void UcBankCard_TodayGardeshEvent(Guid guid)
        {
            try
            {
                if (guid == Guid.Empty)
                    return;


                var tafsilBus = await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Accounting, guid);
                if (tafsilBus == null)
                {
                    AggregatorExtention.ShowError(UserControl.Uc, "حساب تفصیلی موردنظر شناسایی نشد", "خطا");
                    return;
                }
                // Today's range comes from DateManagment, not DateTime.Now, and spans 00:00:00 to
                // 23:59:59 of that day.
                var time1 = new DateTime(DateManagment.Year, DateManagment.Month, DateManagment.Day, 0, 0, 0);
                var time2 = new DateTime(DateManagment.Year, DateManagment.Month, DateManagment.Day, 23, 59, 59);
                FRMRPTGardeshPerson frm = new FRMRPTGardeshPerson(ContextGuid, Access, tafsilBus, time1, time2);
                frm.ShowDialog(UserControl.Uc);
            }
            catch (Exception ex)
            {
                            Serilog.Log.Error(ex, "");
            }
        }

        //-------------------------چک
        private async void UcChequeMCard_OnDateChanged()
        {
            // Asks for a new range and reloads only the receivable cheque card. Dashboard
            // Date1/Date2 and the report panel keep their month range.
            try
            {
                frmFilterDate frm = new frmFilterDate(ContextGuid);
                if (frm.ShowDialog(UserControl.Uc) != DialogResult.OK)
                    return;

                var date1 = frm.Date1;
                var date2 = frm.Date2;

                // The dates are read before the form is disposed. On cancel the method returns
                // before this line, and the form is left undisposed.
                frm.Dispose();

                await UserControl.UcChequeMCard.InitAsync(ContextGuid, date1, date2);
            }
            catch (Exception ex)
            {
                            Serilog.Log.Error(ex, "");
            }
        }
        private async void UcChequeShCard_OnDateChanged()
        {
            try
            {
                frmFilterDate frm = new frmFilterDate(ContextGuid);
                if (frm.ShowDialog(UserControl.Uc) != DialogResult.OK)
                    return;

                var date1 = frm.Date1;
                var date2 = frm.Date2;

                frm.Dispose();

                // Only the payable cheque card is reloaded, again leaving the shared Date1/Date2
                // unchanged.
                await UserControl.UcChequeShCard.InitAsync(ContextGuid, date1, date2);
            }
            catch (Exception ex)
            {
                            Serilog.Log.Error(ex, "");
            }
        }
        private async void UcOrderChart1_OnDateChanged()
        {
            try
            {
                frmFilterDate frm = new frmFilterDate(ContextGuid);
                if (frm.ShowDialog(UserControl.Uc) != DialogResult.OK)
                    return;

                var date1 = frm.Date1;
                var date2 = frm.Date2;

                frm.Dispose();

                string d = Calendar.MiladiToShamsi(DateTime.Now);

                // A range left open in the filter is completed with the current Shamsi month.
                // Date1 defaults to day 01 at 00:00:00, and Date2 to the month's last day (from
                // Calendar.EndDayOfMonth) at 23:59:59, both converted back to Miladi.
                if (!date1.HasValue)
                {
                    var m = Calendar.ShamsiToMiladi(Calendar.GetYearOfDateSh(d) + "/" + Calendar.GetMonthOfDate(d) + "/01");
                    date1 = new DateTime(m.Year, m.Month, m.Day, 0, 0, 0);
                }
                if (!date2.HasValue)
                {
                    var m = Calendar.ShamsiToMiladi(Calendar.GetYearOfDateSh(d) + "/" + Calendar.GetMonthOfDate(d) + "/" + Calendar.EndDayOfMonth());
                    date2 = new DateTime(m.Year, m.Month, m.Day, 23, 59, 59);
                }
                await UserControl.UcOrderChart.InitAsync(ContextGuid, date1.Value, date2.Value);
            }
            catch (Exception ex)
            {
                            Serilog.Log.Error(ex, "");
            }
        }

        private void UcOrderChart1_OnFilterChanged(OrderFilter filter)
        {
            try
            {
                if (filter == null)
                    return;
                // The chart supplies a ready OrderFilter; a null filter opens nothing.
                FRMOrderMain frm = new FRMOrderMain(ContextGuid, filter, false, Access);
                frm.ShowDialog(UserControl.Uc);
            }
            catch (Exception ex)
            {
                            Serilog.Log.Error(ex, "");
            }
        }
        //----------------------

        private void UcCustomerSummary1_OnCustomerSelected(decimal account)
        {
            try
            {
                CustomerCompactFilter filter = new CustomerCompactFilter()
                {
                    Status=true
                };

                // The sign of the summary's account value picks the filter. Zero sets Countless, a
                // positive value such as 500 sets Credit, and a negative value such as −500 sets
                // Debit. Status is always true.
                if (account == 0)
                    filter.Countless = true;
                else if (account > 0)
                    filter.Credit = true;
                else if (account < 0)
                    filter.Debit = true;

                var cls = new FrmCustomerMainNew(ContextGuid, Access, false,filter:filter);

                cls.ShowDialog(UserControl.Uc);
            }
            catch (Exception ex)
            {
                            Serilog.Log.Error(ex, "");
            }
        }
        private async void UcNoteList1_OnNoteSelected(Guid guid)
        {
            try
            {
                // Unknown notes are skipped silently, with no error message, unlike the account
                // handlers above.
                var cls = await NoteBusiness.GetAsync(ContextGuid, guid, CancellationToken.None);

                if (cls == null)
                    return;

                FRMNote frm = new FRMNote(ContextGuid, cls);

                frm.ShowDialog(UserControl.Uc);
            }
            catch (Exception ex)
            {
                            Serilog.Log.Error(ex, "");
            }
        }

        private void UcNoteList1_OnBindComleted(int count)
        {
            try
            {
                // A count of zero or less shows the bare header; otherwise the count appears in
                // parentheses after it.
                if (count <= 0)
                    UserControl.LblNoteHeader.Text = "یادداشت ها";
                else
                    UserControl.LblNoteHeader.Text = string.Format("یادداشت ها ({0})", count);
            }
            catch (Exception ex)
            {
                            Serilog.Log.Error(ex, "");
            }
        }
        //---------------------------------------------------------------برای بروزرسانی
        private async void Tafsil_AccountSaved(object sender, EventArgs e)
        {
            try
            {
                // Waits the shared 3000 ms before refreshing. The bank, sandogh and optional
                // customer cards are started on the thread pool but not awaited, so this handler
                // returns without their results.
                await Task.Delay(timeOut);
                List<Task> lstTask = new List<Task>()
                {
                    Task.Run(async () =>await UserControl.UcBankCard.InitAsync(ContextGuid,UserControl.BankCardHeight)),
                    Task.Run(async () =>await UserControl.UcSandoghCard.InitAsync(ContextGuid,UserControl.BankCardHeight)),
                };
                if (UserControl.UcCustomerSummary != null)
                    lstTask.Add(Task.Run(async () => await UserControl.UcCustomerSummary.InitAsync(ContextGuid)));
            }
            catch (Exception ex)
            {
                            Serilog.Log.Error(ex, "");
            }
        }
        private async void ChequM_OperationSaved(object sender, EventArgs e)
        {
            try
            {
                // A cheque save from either side reloads both cheque cards and the report with the
                // stored Date1/Date2, not with ranges chosen later on a card.
                await Task.Delay(timeOut);
                List<Task> lstTask = new List<Task>();
                lstTask.Add(Task.Run(async () => await UserControl.UcChequeMCard.InitAsync(ContextGuid, UserControl.Date1, UserControl.Date2)));

                lstTask.Add(Task.Run(async () => await UserControl.UcChequeShCard.InitAsync(ContextGuid, UserControl.Date1, UserControl.Date2)));

                lstTask.Add(Task.Run(async () => await LoadChequeReportAsync(UserControl.Date1, UserControl.Date2)));
            }
            catch (Exception ex)
            {
                            Serilog.Log.Error(ex, "");
            }

        }

        private async void Order_OrderSaved(object sender, EventArgs e)
        {
            try
            {
                // The order chart goes back to its one-week default range, replacing any range
                // chosen through OnDateChanged.
                await Task.Delay(timeOut);
                var task = Task.Run(async () => await UserControl.UcOrderChart.InitAsync(ContextGuid, Calendar.OneWeekAgo(), Calendar.MiladiToday()));
            }
            catch (Exception ex)
            {
                            Serilog.Log.Error(ex, "");
            }
        }


        private async void Note_NoteSaved(object sender, EventArgs e)
        {
            try
            {
                // Reloads the note list with the current NoteCount, so rows added through header
                // clicks are kept.
                await Task.Delay(timeOut);
                var task = Task.Run(async () => await UserControl.UcNoteList.SetContextAsync(ContextGuid, UserControl.NoteCount, Calendar.ThreeMonthsAgo(), Calendar.MiladiToday()));
            }
            catch (Exception ex)
            {
                            Serilog.Log.Error(ex, "");
            }
        }





        /// <summary>
        /// Unlike the other refresh handlers, this one reloads right away without the timeOut
        /// delay. Installment saves from both sides arrive here.
        /// </summary>
        void AghsatM_GhetstSaved(object sender, EventArgs e)
        {
            var task = Task.Run(async () => await LoadChequeReportAsync(UserControl.Date1, UserControl.Date2));
        }


        /// <summary>
        /// Runs a row's cheque action. For a Sandogh or Bank type the user first picks the matching
        /// account in a selector, and its Guid is passed as negative; cancelling the selector
        /// aborts. Any other type, or none, leaves negative as null.
        /// </summary>
        private async Task Uc_SelectTafsilGuid(HesabType? hType, BedehiTalabAction action)
        {
            try
            {
                Guid? negative = null;
                #region تفصیلی منفی

                if (hType.HasValue)
                    switch (hType)
                    {
                        case HesabType.Sandogh:
                            //درخواست تفصیلی صندوق منفی
                            FRMSandoghMain frmSandogh = new FRMSandoghMain(ContextGuid, true, Access);
                            if (frmSandogh.ShowDialog(UserControl.Uc) != DialogResult.OK)
                                return;
                            negative = frmSandogh.Guid;
                            break;
                        case HesabType.Bank:
                            //درخواست تفصیلی بانک منفی
                            FrmBankHesabMain frmBank = new FrmBankHesabMain(ContextGuid, Access, true, false);
                            if (frmBank.ShowDialog(UserControl.Uc) != DialogResult.OK)
                                return;
                            negative = frmBank.SelectedGuid;
                            break;
                        default:
                            break;
                    }
                #endregion

                #region border
                // Asks for confirmation with the operation's display name and collects a document
                // number and date, starting from DateManagment.DateM. Cancelling aborts before the
                // action runs.
                FrmSanadNo frmSanadNo = new FrmSanadNo(ContextGuid, "مایل به " + Utilities.GetDisplay(action.Operation) + " چک انتخاب شده هستید ؟", "", "توجه", DateManagment.DateM);
                if (frmSanadNo.ShowDialog(UserControl.Uc) != DialogResult.OK)
                    return;
                #endregion
                // The action receives the document number, date, optional negative Guid and the
                // account type. The report reloads only when the returned result has no error.
                var res = await action.Action?.Invoke(new BedehiTalabEventArgs(frmSanadNo.SanadNo, frmSanadNo.DateM, negative, hType));
                if (!res.HasError)
                {
                    var task = Task.Run(async () => await LoadChequeReportAsync(UserControl.Date1, UserControl.Date2));
                }
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
            }
        }

        /// <summary>
        /// Detaches every handler that the constructor and InitAsync attached, in the same
        /// grouping. Removing a handler that was never added is a no-op for these events, so this
        /// is harmless after an InitAsync that returned early.
        /// </summary>
        public void UnHandleEvents()
        {
            try
            {
                if (UserControl == null)
                    return;

                UserControl.PicContactUs.Click -= PicContactUs_Click;
                UserControl.LblNoteHeader.Click -= LblNoteHeader_Click;
                UserControl.LblChequeHeader.Click -= LblChequeHeader_Click;
                UserControl.LblChequeHeader.MouseEnter -= LblChequeHeader_MouseEnter;
                UserControl.LblNoteHeader.MouseEnter -= LblChequeHeader_MouseEnter;
                UserControl.LblChequeHeader.MouseLeave -= LblChequeHeader_MouseLeave;
                UserControl.LblNoteHeader.MouseLeave -= LblChequeHeader_MouseLeave;
                UserControl.UcBankCard.Last30GardeshEvent -= UcBankCard_Last30GardeshEvent;
                UserControl.UcBankCard.AllGardeshEvent -= UcBankCard_AllGardeshEvent;
                UserControl.UcBankCard.TodayGardeshEvent -= UcBankCard_TodayGardeshEvent;
                UserControl.UcSandoghCard.Last30GardeshEvent -= UcBankCard_Last30GardeshEvent;
                UserControl.UcSandoghCard.AllGardeshEvent -= UcBankCard_AllGardeshEvent;
                UserControl.UcSandoghCard.TodayGardeshEvent -= UcBankCard_TodayGardeshEvent;
                UserControl.UcChequeMCard.OnDateChanged -= UcChequeMCard_OnDateChanged;
                UserControl.UcChequeShCard.OnDateChanged -= UcChequeShCard_OnDateChanged;
                UserControl.UcOrderChart.OnDateChanged -= UcOrderChart1_OnDateChanged;
                UserControl.UcOrderChart.OnFilterChanged -= UcOrderChart1_OnFilterChanged;
                if (UserControl.UcCustomerSummary != null)
                {
                    UserControl.UcCustomerSummary.OnCustomerSelected -= UcCustomerSummary1_OnCustomerSelected;
                }
                UserControl.UcNoteList.OnNoteSelected -= UcNoteList1_OnNoteSelected;
                UserControl.UcNoteList.OnBindComleted -= UcNoteList1_OnBindComleted;
                //-------------
                var cacheBus = ClsCache.GetCache(ContextGuid).BusinessAggregator.Events;
                cacheBus.Tafsil.AccountSaved -= Tafsil_AccountSaved;
                cacheBus.ChequM.OperationSaved -= ChequM_OperationSaved;
                cacheBus.ChequeSh.OperationSaved -= ChequM_OperationSaved;
                cacheBus.Order.OrderSaved -= Order_OrderSaved;
                cacheBus.Note.NoteSaved -= Note_NoteSaved;
                cacheBus.AghsatM.GhetstSaved -= AghsatM_GhetstSaved;
                cacheBus.AghsatSh.GhetstSaved -= AghsatM_GhetstSaved;
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
            }
        }

    }
}
