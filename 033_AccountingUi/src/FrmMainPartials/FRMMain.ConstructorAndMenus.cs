using AccountingDal;
using AccountingDal.SqlServerMaliYearClass;
using AccountingUi.BarCode;
using AccountingUi.Check.Report;
using AccountingUi.factor;
using AccountingUi.SanadUi;
using AccountingUi.Sell_.Forms;
using EntityCache;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using FormCustom;
using FormCustom.Assistance;
using FormCustom.Cache;
using FormCustom.ManagementPassword;
using FormCustom.Waiting;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Sms;
using PacketParser.Payamak.Entities;
using PacketParser.Settings.Accounting;
using static PacketParser.Utilities;
using static FormCustom.Utilities;
using PayamakUi.Classes;
using PayamakUi.Forms.FRMOthers;
using Serilog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using FRMGetPass = FormCustom.ManagementPassword.frmManagementPass;

namespace AccountingUi.FrmMainPartials
{
    public partial class FRMMain
    {
        /// <summary>
        /// Enabled on creation, so it ticks every 750 ms from the moment the form object exists.
        /// </summary>
        System.Windows.Forms.Timer _visitPriodTimer = new System.Windows.Forms.Timer { Enabled = true, Interval = 750 };
        Dictionary<string, SqlMaliYears> _nameOfContextMenuToMaliYear = new Dictionary<string, SqlMaliYears>();
        /// <summary>
        /// A single slot guards the exit sequence in FRMMain_FormClosed.
        /// </summary>
        SemaphoreSlim _exitFormSemaphotre = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Cancelled and replaced each time the user is refreshed, after settings change or a
        /// restore.
        /// </summary>
        CancellationTokenSource TokenRefreshuser = new CancellationTokenSource();
        CancellationTokenSource _sanadSaveToken = new CancellationTokenSource();
        ENSource _source = ENSource.Accounting;



        #region توزیع چک

        /// <summary>
        /// Sends the cheque reminder to every mobile number of the cheque's party. Returns one log
        /// entry per saved outbox message, and never throws.
        /// </summary>
        async Task<ReturnedSaveFuncInfoWithValue<List<SentSmsLog>>> SendmsForSingleChqueMAsync(AccGlobalSettings setting, ReceptionCheckBusiness receptionCheque, CancellationToken token)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<List<SentSmsLog>> { value = new List<SentSmsLog>() };

            try
            {
                // An empty template or a switched-off setting returns an empty list, so the caller
                // writes no log rows for this cheque.
                if (string.IsNullOrEmpty(setting.Payamak.CheckM_Message) || !setting.Payamak.SendCheckM)
                {
                    return ret;
                }

                _instance = ClientHub.AccountingHubs.PayamakClientHubInstances.GetInstance(ContextGuid);


                var tafsil = await receptionCheque.GetTafsilAsync(EnSystem.Sanad);


                // Only numbers flagged as mobile receive the text. A null result from the lookup
                // falls through to the check below and sends nothing.
                var numbers = (await TafsilNumberBusiness.GetAsync(
                    contextGuid: ContextGuid,
                    tafsilGuid: tafsil.Guid))?.Where(p => p.Mobile)?.ToList();


                if (numbers != null && numbers.Any())
                {
                    var message = setting.Payamak.CheckM_Message;

                    // Placeholders go through GetTranslate, so the tokens must match the
                    // template's language. Every occurrence of each token is replaced.
                    message = message.Replace(GetTranslate("[نام طرف حساب]"), tafsil.Name);
                    message = message.Replace(GetTranslate("[شماره چک]"), receptionCheque.Number);
                    message = message.Replace(GetTranslate("[تاریخ چک]"), receptionCheque.DateSh);
                    message = message.Replace(GetTranslate("[مبلغ چک]"), receptionCheque.PriceString);
                    message = message.Replace(GetTranslate("[عنوان فروشگاه]"), setting.CompanyInfo.CompanyTitle);
                    message = message.Replace(GetTranslate("[تلفن فروشگاه]"), setting.CompanyInfo.Telephone);

                    foreach (var number in numbers)
                    {

                        var smsOutBox = new PayamakUi.Classes.Entities.SmsOutBox(message, number.NumberForDisplay(), 0, null)
                        {
                            AccountId = setting.Payamak.Account_ID
                        };

                        // A failed save throws and leaves the loop. The catch below still returns
                        // ret, holding only the numbers saved before the failure, so the caller
                        // logs exactly those.
                        if ((await _instance.SmsOutBox.SaveAsync(smsOutBox, token)).HasError)
                        {
                            throw new NotImplementedException("error on save !");
                        }
                        ret.value.Add(new SentSmsLog()
                        {
                            SendDate = DateTime.Now,
                            SmsMessage = message,
                            SmsOutBoxId = smsOutBox.ID,
                            SmsMobileNumber = number.CalcedNumber,
                        });

                    }

                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");

            }

            return ret;
        }

#if false // another version: reads the EF layer (SqlServerAccDl, IndexTableTmpDal) that exists in no part; nothing calls it (FRMMain.ChequeSmsPasses.cs holds the business-layer version)
        /// <summary>
        /// Sends reminders for cheques due today that have not been texted yet, logging each sent
        /// message against its cheque.
        /// </summary>
        async Task SendSmsChqueShAsync(AccGlobalSettings setting, CancellationToken token)
        {

            if (IsDisposed)
            {
                return;
            }
            try
            {
                var logs = await SqlServerAccDl.Database.Context.SentSmsLog.Where(p => p.Type == PacketParser.Entities.Sms.EnSmsChqueType.MakeSh && p.ReceptionCheque != null).ToListAsync(token);

                var logsids = logs.Select(p => p.ReceptionCheque.Id).ToList();
                var guids = logs.Select(p => p.ReceptionCheque.Guid).ToList();
                // Picks cheques due today (by date only) that have no earlier "MakeSh" log. A
                // cheque is left out when its Id or its Guid matches any cheque already in those
                // logs.
                var chequesnotsentmsg = await SqlServerAccDl.Database.Context.ReceptionCheque.Where(p => p.DueDateMiladi.Date == DateTime.Now.Date
                && !logsids.Contains(p.Id) && !guids.Contains(p.Guid))
                    .ToListAsync(token);

                IndexTableTmpDal.Default.WriteLog($"{logs.Count()} Sms.have Been Send Before.");

                foreach (var item in chequesnotsentmsg)
                {
                    IndexTableTmpDal.Default.WriteLog($"remaining unsend cheques-->{item.Number},{item.AmountOf},{item.DueDateMiladi}");
                }



                // With nothing due, the SMS hub instance is never fetched.
                if (chequesnotsentmsg == null || chequesnotsentmsg.Count == 0)
                {
                    return;
                }

                _instance = ClientHub.AccountingHubs.PayamakClientHubInstances.GetInstance(ContextGuid);


                foreach (var cheque in chequesnotsentmsg)
                {
                    var chequeBusiness = new ReceptionCheckBusiness(contextGuid: ContextGuid, entity: cheque);
                    var resultMakeSh = await SendmsForSingleChqueMAsync(setting, chequeBusiness, token);


                    foreach (var itemslog in resultMakeSh.value)
                    {
                        // Each log row gets a new Guid and links to the cheque through RelationId.
                        // That cheque is then excluded the next time this runs.
                        await SqlServerAccDl.Database.Context.SentSmsLog.AddAsync(new PacketParser.Entities.Sms.SentSmsLog()
                        {
                            Guid = Guid.NewGuid().ToString(),
                            SmsOutBoxId = itemslog.SmsOutBoxId,
                            SmsMobileNumber = itemslog.SmsMobileNumber,
                            SendDate = DateTime.Now,
                            SmsMessage = itemslog.SmsMessage,
                            RelationId = cheque.Id,
                            Type = PacketParser.Entities.Sms.EnSmsChqueType.MakeSh

                        }, token);

                    }


                    // Saved once per cheque, so logs for cheques already handled stay stored if a
                    // later cheque throws. The catch below then ends the loop.
                    await SqlServerAccDl.Database.Context.SaveChangesAsync(token);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");

            }

        }


#endif
        /// <summary>
        /// Does nothing and completes at once, so callers can await it like the other senders.
        /// </summary>
        Task SendSmsAghsatShAsync(AccGlobalSettings setting, CancellationToken token)
        {
            return Task.CompletedTask;
        }
        #endregion

        Task SendSmsAghsatManagementAsync(AccGlobalSettings setting, CancellationToken token)
        {
            return Task.CompletedTask;
        }

        public FRMMain(string contextGuid, string version, SqlMaliYears maliYear, bool isMaterApp) : base(contextGuid)
        {
            // Both checks sit outside the try below, so a missing or disposed cache throws
            // straight to whoever creates the form.
            if ((ClsCache.GetCache(contextGuid) ?? throw new NullReferenceException("cache is null!!")).IsDisposed)
            {
                throw new ObjectDisposedException("cahce is disposed!");
            }
            try
            {
                UiInvokerInstance.Initialize(this);
                _isMasterApp = isMaterApp;
                var setting = LocalSettingBusiness.GetSetting(contextGuid);
                _version = version;
                _current = maliYear;
                _source = maliYear.TypeApp;
                InitializeComponent();
                Master = new MasterFormBase(contextGuid, this);
                ucCatchTest.ContextGuid = contextGuid;
                FormClosed += FRMMain_FormClosed;
                menuStrip1.Renderer = new ToolStripProfessionalRenderer(new MyColorTableForMainMenu());
                _BarCode = new Input();
                _BarCode.BarCodeDetectEvent += BarcodeDetect;

                // The logo is only loaded when the settings hold logo bytes.
                if (setting.CompanyInfo.CompanyLogo != null)
                {
                    using (var stream = new MemoryStream(setting.CompanyInfo.CompanyLogo))
                    {
                        PICLogo.Image = Image.FromStream(stream);
                    }
                }

                // Started without awaiting, so the constructor returns at once. Errors from these
                // tasks never reach the catch below.
                Task.Run(() => SetMenuAsync(default));

                // Panel visibility follows the checked state of the context-menu options.
                flowLayoutPanel2.Visible = CMFastAccessKeys.Checked;
                LBLTitle.Visible = CMMAliYearTitle.Checked;
                statusPanel.Visible = CMShowStatuseBar.Checked;
                marqueeee1.Visible = CMShowStatuseBar.Checked;
                ucSearchInMenuStrip1.ReleaseFocus();
                picNotification.Visible = false;
                // The licence expiry progress only shows for the Accounting source, matching the
                // start-up call below.
                ucLkExpireProgress1.Visible = _source == ENSource.Accounting;

                Task.Run(() => InitDashboardAsync(_source));
                Task.Run(() => InitVisitPriodAsync(_source, default));
                Task.Run(() => UpdateReportGenerateFromServerAsync(_source));

                if (_source == ENSource.Accounting)
                {
                    Task.Run(() => ucLkExpireProgress1.SetContextGuidAsync(ContextGuid, new JALLEDEX.LockInformationManager(ContextGuid), Package.Accounting));
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        private async void FRMMain_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Records whether the wait below succeeded, so the semaphore is released only when it
            // was actually taken.
            var semaphoreHasBeenTaken = false;
            if (IsDisposed)
            {
                return;
            }
            try
            {
                // Waits up to 60 seconds. On timeout the result is false, and the steps below
                // still run.
                semaphoreHasBeenTaken = await _exitFormSemaphotre.WaitAsync(60000);

                // Dispose runs ten seconds after closing, whether or not the semaphore was taken.
                await Task.Delay(10000);
                Dispose(true);

            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                if (semaphoreHasBeenTaken)
                {
                    _exitFormSemaphotre.Release();
                }
            }
        }

        /// <summary>
        /// The same steps run in timer1_Tick. Show the cheque reminder when the user has that
        /// access, then compare refresh versions.
        /// </summary>
        async void Form1_Load(object sender, EventArgs e)
        {

            try
            {

                Opacity = 1;
                timer_SetFormParameters.Enabled = false;
                // The title, the menus the licence level and the user's rights open (as frmHotelMain loads).
                await Master.LoadAsync(await LocalSettingBusiness.GetSettingAsync(ContextGuid));
                await OnMainInit(_source, Token, null);
                var currentUser = await (await CashierBusiness.GetCurrentCashierAsync(ContextGuid)).GetUserAsync();
                if (currentUser.UserAccess.Check.Check_Yadavari)
                {
                    await Check.Report.CLSYadavariCheck.ShowAsync(ContextGuid, this);
                }

                var refreshversionInDatabase = await AccountingDal.Settings.Refresh.CLSRefresh.GetDbRefreshVerAsync(ContextGuid, ContextGuid.GetSqlConnectionString());
                var refreshversionOfApp = AccountingDal.Settings.Version.VersionManagment.ExeVersion;

                if (refreshversionInDatabase != refreshversionOfApp)
                {
                    // Any difference between the database and the executable, older or newer,
                    // triggers the rebuild menu item.
                    CMBazsazi.PerformClick();
                }


            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        private async void timer1_Tick(object sender, EventArgs e)
        {
            try
            {
                Opacity = 1;
                timer_SetFormParameters.Enabled = false;

                var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);
                var user = await cashier.GetUserAsync();
                if (user.UserAccess.Check.Check_Yadavari)
                {
                    await Check.Report.CLSYadavariCheck.ShowAsync(ContextGuid, this);
                }

                var dbRefreshVersion = await AccountingDal.Settings.Refresh.CLSRefresh.GetDbRefreshVerAsync(ContextGuid, ContextGuid.GetSqlConnectionString());
                // Matching versions end here. Otherwise the rebuild item is clicked below.
                if (dbRefreshVersion == AccountingDal.Settings.Version.VersionManagment.ExeVersion)
                {
                    return;
                }

                CMBazsazi.PerformClick();
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }
        #region Menu
        private void CMProductsVahed_Click(object sender, EventArgs e)
        {
            Master.DisplayFrm(new Products.Product.ProductsVahed.FRMProductsVahedMain(ContextGuid, false));
        }

        private void CMDepot_Click(object sender, EventArgs e)
        {
            Master.DisplayFrm(new Products.Depot.FRMAnbarMain(ContextGuid, false, Access));
        }


        /// <summary>
        /// A new sell-return order with defaults is built for the current cashier before the
        /// invoice form opens.
        /// </summary>
        private async void CMSellBackInsert_Click(object sender, EventArgs e)
        {
            Master.DisplayFrm(new FRM_Factor((await CashierBusiness.GetCurrentCashierAsync(ContextGuid)), ContextGuid, await OrderBusiness.GenerateNewWithDefaultsAsync(ContextGuid, EnSystem.Sell, PacketParser.Entities.Document.ReturnSell, ClsCache.GetCache(ContextGuid).Source), Access, false));
        }

        private void CMReportReception_Click(object sender, EventArgs e)
        {
            Master.DisplayFrm(new Report.Filter_Forms.FRMFilterReceptionPardakht(ContextGuid, true, Access));
        }

        private void CMReportSandogh_Click(object sender, EventArgs e)
        {
            // A direct call to this handler stops here when the item is disabled, just as a
            // disabled menu click would.
            if (!CMReportSandogh.Enabled)
                return;

            try
            {
                var f = new Report.Filter_Forms.FRMFilterForms(ContextGuid, ENFilterType.Sandogh);
                Master.DisplayFrm(f);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");

            }
        }

        private void CMReportBank_Click(object sender, EventArgs e)
        {
            // Same Enabled guard as the cash report, for the bank report.
            if (!CMReportBank.Enabled)
                return;

            try
            {
                var f = new Report.Filter_Forms.FRMFilterForms(ContextGuid, PacketParser.Entities.ENFilterType.Bank);
                Master.DisplayFrm(f);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");

            }
        }

        private async void CMSettings_Click(object sender, EventArgs e)
        {
            try
            {
                var frm = new AccountingUi.Setting.FrmSettings(ContextGuid, AccountingUi.Setting.FrmSettings.Part.Accounting, Access);
                CheckVisibility(this);
                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    // Any refresh still running is cancelled first. The new source cancels itself
                    // after 60 seconds.
                    TokenRefreshuser.Cancel();
                    TokenRefreshuser = new CancellationTokenSource(60000);
                    var token = TokenRefreshuser.Token;
                    await RefreshUserAsync(token);
                    var siteSettingOutPut = await LocalSettingBusiness.GetSettingAsync(ContextGuid);

                    // The SMS service is only restarted when its setting asks to run after
                    // start-up.
                    if (siteSettingOutPut.Payamak.RunAfterInitializeProgram)
                        await PayamakUi.Classes.PayamakServiceContainter.InitializeServiceAsync(ContextGuid);
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");

            }
        }

        private async void FRMMain_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Keys typed in the menu search box are not treated as shortcuts, so letters there
                // open no forms.
                if (this.ActiveControl?.Name == ucSearchInMenuStrip1.Name)
                    return;
                // e is passed by ref, so the switch below acts on whatever the barcode input
                // leaves in it.
                _BarCode.KeyDown(ref e);
                Cursor = Cursors.Default;

                // Letter keys fire without any modifier. Only F checks Control and End checks
                // Shift. Several keys share one action: Insert/T, L/H, OemPipe/Oemtilde,
                // Add/Oemplus.
                switch (e.KeyCode)
                {
                    #region کلیدهای عملیاتی
                    case Keys.Insert:
                        UcSell.PerformClick();
                        break;

                    case Keys.T:
                        UcSell.PerformClick();
                        break;
                    case Keys.O:
                        CMBuyInsert.PerformClick();
                        break;
                    case Keys.W:
                        CMSandogh.PerformClick();
                        break;
                    case Keys.F:
                        // Ctrl+F moves focus to the menu search. A plain F opens the bank form.
                        if (e.Control)
                            ucSearchInMenuStrip1.Focus();
                        else
                            CMBank.PerformClick();
                        break;
                    case Keys.L:
                        CMCustomers.PerformClick();
                        break;
                    case Keys.H:
                        CMCustomers.PerformClick();
                        break;
                    case Keys.OemSemicolon:
                        CMProducts.PerformClick();
                        break;

                    case Keys.N:
                        CMReceptionInsert.PerformClick();
                        break;
                    case Keys.OemPipe:
                        CMPardakhtInsert.PerformClick();
                        break;
                    case Keys.Oemtilde:
                        CMPardakhtInsert.PerformClick();
                        break;
                    case Keys.V:
                        // Calls the handler directly instead of PerformClick, so it runs whatever
                        // the item's Enabled state is.
                        UcResid_OnClick(new object(), EventArgs.Empty);
                        break;
                    case Keys.J:
                        CMAADDTolid.PerformClick();
                        break;
                    case Keys.OemQuotes:
                        CMRPTCustomerTafsil.PerformClick();
                        break;

                    case Keys.OemCloseBrackets:
                        CMCheck.PerformClick();
                        break;
                    case Keys.F3:
                        CMBuyBackInsert.PerformClick();
                        break;
                    case Keys.F2:
                        CMSellBackInsert.PerformClick();
                        break;

                    case Keys.S:
                        // Like V, this goes straight to the handler rather than through
                        // PerformClick.
                        CMASanadSimpleInsert_Click(sender, EventArgs.Empty);
                        break;
                    case Keys.Add:
                        mnuOrderReport.PerformClick();
                        break;
                    case Keys.Oemplus:
                        mnuOrderReport.PerformClick();
                        break;
                    case Keys.End:

                        // End without Shift does nothing.
                        if (e.Shift)
                        {
                            (await frmInvoiceOrder.GetFactoryAsync(ContextGuid, Access)).ShowDialog(this);
                        }
                        break;
                        #endregion

                }

            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");


            }

        }

        private void CMBardasht_Click(object sender, EventArgs e)
        {
            Master.DisplayFrm(new Bardasht.FRMBardashtMain(ContextGuid, false, Access));
        }

        private void CMHazine_Click(object sender, EventArgs e)
        {
            Master.DisplayFrm(new Hazine.FRMHazineMain(ContextGuid, Access));
        }

        private async void CMBuyBackInsert_Click(object sender, EventArgs e)
        {
            Master.DisplayFrm(new FRM_Factor((await CashierBusiness.GetCurrentCashierAsync(ContextGuid)), ContextGuid, await OrderBusiness.GenerateNewWithDefaultsAsync(ContextGuid, EnSystem.Sell, PacketParser.Entities.Document.ReturnBuy, ClsCache.GetCache(ContextGuid).Source), Access, false));
        }
        #endregion




        private async void CMBackup_Click(object sender, EventArgs e)
        {
            await Master.CreateBackUpAsync();
        }



        private void اسناددریافتنیوپرداختنیابتدایدورهToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Master.DisplayFrm(new AccountingUi.Check.A2re.FRMCheckAval2re(ContextGuid, Access));
        }

        private void دفترروزنامهToolStripMenuItem_Click(object sender, EventArgs e)
        {

            Master.DisplayFrm(new Report.Filter_Forms.FRMFilterForms(ContextGuid, ENFilterType.Rozname));



        }

        private void دفترمعینToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Master.DisplayFrm(new Report.Filter_Forms.FRMFilterMoein(ContextGuid, Guid.Empty, Access));

        }

        private void ترازآزمایشیToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                var dateFrm = new Report.Sorthaye_Mali.TarazTest.FRMFilterTarazTest(ContextGuid);
                CheckVisibility(this);

                // The trial balance opens only after the date filter returns OK, using its DateM.
                if (dateFrm.ShowDialog(this) == DialogResult.OK)
                {
                    var frm = new Report.Sorthaye_Mali.TarazTest.FRMTarazTest(ContextGuid, dateFrm.DateM);
                    frm.ShowDialog(this);
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");

            }
        }


        private void صورتسودوزیانToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            Report.Sorthaye_Mali.SoodZian.FRMFilterSoodZian frmf;
            try
            {
                frmf = new Report.Sorthaye_Mali.SoodZian.FRMFilterSoodZian(ContextGuid);
                CheckVisibility(this);

                // Cancelling the date filter leaves without building the report.
                if (frmf.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }

                // The report is built on a worker task while Waiter shows the progress message,
                // using the date chosen in the filter.
                var waiter = new Waiter(GetTranslate("درحال ایجاد گزارش ..."), this, Task.Run(() => Report.Sorthaye_Mali.SoodZian.CLSSoodZian.DisplayAsync(ContextGuid, frmf.DateM, this)));
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        private async void ترازنامهToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            try
            {
                await Report.Sorthaye_Mali.TarazName.CLSTaraz.DisplayAsync(ContextGuid, this);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");

            }
        }



        private async void بدهیوطلبToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // The debt/credit form takes its day count from the current cashier's cheque
                // settings.
                Master.DisplayFrm(new Check.Report.frmBedehiTalabNew(ContextGuid, (await CashierBusiness.GetCurrentCashierAsync(ContextGuid)).Settings.Checks.DaysCount, Access));

            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        private async void صدورسندحسابداریToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Master.DisplayFrm(new frmSanadNew(ContextGuid, await SanadBusiness.GenerateNewWithDefaultsAsync(ContextGuid), Access));
        }

        private void CMReportPardakht_Click(object sender, EventArgs e)
        {

            try
            {
                Master.DisplayFrm(new Report.Filter_Forms.FRMFilterReceptionPardakht(ContextGuid, false, Access));
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");

            }
        }


        private void CMAbout_Click_1(object sender, EventArgs e)
        {
            try
            {
                var frm = new FRMAbout();
                Master.DisplayFrm(frm);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");

            }
        }

        private void CMSoftWareDescription_Click(object sender, EventArgs e)
        {
            try
            {
                var frm = new FRMDescription(ContextGuid);
                Master.DisplayFrm(frm);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");

            }

        }

        private async void بازگردانیاطلاعاتToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The using declaration disposes the waiter when the method exits, including the early
            // return below.
            using var waiter = new Waiter(GetTranslate("درحال بازیابی اطلاعات ..."), this);
            try
            {
                var siteInfo = new FRMGetPass(ContextGuid);
                CheckVisibility(this);
                // Restore only runs after the password dialog returns OK.
                if (siteInfo.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }

                await AccountingUi.Setting.Database.Restore.RestoreAsync(ContextGuid.GetSqlConnectionString(), ContextGuid, this, true, null);

                // After restore, the user change runs first, then the user refresh with a fresh
                // 60-second token.
                this.CMChangeUser.PerformClick();

                TokenRefreshuser.Cancel();
                TokenRefreshuser = new CancellationTokenSource(60000);
                var token = TokenRefreshuser.Token;
                await RefreshUserAsync(token);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");

            }
        }

        private void تنظیمتاریخوساعتسیستمToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                var frm = new Setting.DateTime.FRMSetDatetime(ContextGuid);
                CheckVisibility(this);
                frm.ShowDialog(this);
            }
            catch (Exception ex)
            {

                Serilog.Log.Error(ex, "");
            }
        }
    }
}
