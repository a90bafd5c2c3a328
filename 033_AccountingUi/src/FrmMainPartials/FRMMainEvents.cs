using System;
using System.IO;
using EntityCache.Business;
using AccountingUi.Hesab;
using AccountingUi.Moghayerat;
using AccountingUi.EntitiesForDisplay;
using PacketParser.Entities;
using FormCustom.ExtendedControls.Notification;
using PacketParser.BusinessLayer.Models;
using FormCustom.Properties;
using EntityCache.Business.Accounting.Cheque;
using AccountingUi.SanadUi;
using AccountingDal.Fendador;
using AccountingUi.Hesab.ErrorForms;
using EntityCache.Business.Accounting;
using PacketParser.BusinessLayer;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Threading;
using Serilog;
using Modem.Dal;
using PacketParser.EventArgs.TaxService;
using static AccountingUi.FrmMainPartials.Dashboard.DashboardManager;
using AccountingUi.FrmMainPartials.Dashboard;
using System.Linq;
using System.Drawing.Printing;
using System.Drawing;
using ControlExtensions = FormCustom.ControlExtensions;
using PacketParser.Settings.Accounting;
using CheckPrint;
using PrintV6;
using AccountingUi.Bazsazi;

namespace AccountingUi.FrmMainPartials
{
    public partial class FRMMain
    {
        #region Event
        /// <summary>
        /// Fills the title, logo and user label, then starts the caller-ID status refresh. Each
        /// part has its own try block, so a failure in the title does not stop the modem refresh.
        /// </summary>
        private async Task OnMainInit(ENSource source, CancellationToken token, Func<Task> initFunc)
        {
            try
            {
                #region Title
                try
                {
                    token.ThrowIfCancellationRequested();
                    if (!string.IsNullOrEmpty(setting.CompanyInfo.CompanyTitle))
                    {
                        // The year is appended only when the title does not already contain it.
                        // This keeps a title such as "Co/1402" from becoming "Co/1402/1402".
                        if (!setting.CompanyInfo.CompanyTitle.Contains(year.ToString()))
                        {
                            LBLTitle.Text = string.Format("{0}/{1}", setting.CompanyInfo.CompanyTitle, year);
                        }
                        else
                            LBLTitle.Text = setting.CompanyInfo.CompanyTitle;
                    }
                    else
                        LBLTitle.Text = year.ToString();

                    token.ThrowIfCancellationRequested();
                    if (setting.CompanyInfo.CompanyLogo != null)
                    {
                        // The image is decoded from the stored logo bytes. A byte array that is
                        // not a valid image throws, and the exception is logged by the catch
                        // below.
                        using (var ms = new MemoryStream(setting.CompanyInfo.CompanyLogo))
                        {
                            PICLogo.Image = Image.FromStream(ms);
                        }
                    }
                    else
                        PICLogo.Image = null;
                    // A null cashier leaves only the prefix, because the null-conditional yields
                    // null and concatenation treats it as empty.
                    lblUser.Text = "کاربر: " + cashier?.Name;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
                #endregion

                #region CallerId
                try
                {
                    // Cancels any earlier refresh before replacing its source, so only the latest
                    // refresh holds a live token.
                    _refreshModemToken?.Cancel();
                    // The token cancels itself after 60 seconds.
                    _refreshModemToken = new CancellationTokenSource(60000);
                    var token_initForm2 = _refreshModemToken.Token;
                    // The method is async void and is not awaited. Its own try block logs errors,
                    // because nothing here can observe them.
                    RefreshModemAsync(AccountingUi.Setting.EntityCachConfigBaje.GetCacheInstance(ContextGuid).Context, token_initForm2);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
                #endregion
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Builds the dashboard for a Normal start. Every early return unhooks the previous
        /// dashboard's events first, so a stale manager never keeps receiving them.
        /// </summary>
        protected void onOwnInit(ENSource source, CancellationToken token, Func<Task> initFunc)
        {

            try
            {
                // Drawing stays suspended while the panel is cleared and refilled. The finally
                // block resumes it only if the form still exists and the token was not cancelled,
                // so a cancelled start leaves drawing suspended.
                ControlExtensions.SuspendDrawing(this);

                #region Dashboard
                if (source == ENSource.Normal)
                {
                    // A dashboard needs both a cashier and a user. A disposed form must not be
                    // rebuilt.
                    if (currentcashier == null || currentUser == null || IsDisposed)
                    {
                        _dashboard?.UnHandleEvents();
                        return;
                    }
                    IDashboardContainer container = null;
                    var resolution = new ResolutionManager();
                    // The panel is cleared before the access check, so a user without dashboard
                    // access ends up with an empty panel rather than an old dashboard.
                    pnlMaster.Controls.Clear();
                    if (!currentUser.UserAccess.DashboardAccess)
                    {
                        _dashboard?.UnHandleEvents();
                        return;
                    }
                    // Only VGA, HD and FULLHD produce a container. Any other resolution leaves it
                    // null and hides the panel below.
                    switch (resolution.Type)
                    {
                        case EnResolution.VGA:
                            container = new UcDashboardVga
                            {
                                Dock = DockStyle.Fill
                            };
                            break;
                        case EnResolution.HD:
                            container = new UcDashboardHd
                            {
                                Dock = DockStyle.Fill
                            };
                            break;
                        case EnResolution.FULLHD:
                            container = new UcDashboardFullHd
                            {
                                Dock = DockStyle.Fill
                            };
                            break;
                    }

                    if (container != null)
                    {
                        pnlMaster.Controls.Add(container.Uc);
                    }
                    else
                    {
                        pnlMaster.Visible = false;
                        _dashboard?.UnHandleEvents();
                        return;
                    }

                    // The new manager replaces the field without unhooking the previous one's
                    // events at this point.
                    _dashboard = new DashboardManager(ContextGuid, container, Access);

                    // Loading runs on a thread-pool thread so the UI thread is not held up. The
                    // task is not awaited, so its failures are not caught by this method.
                    Task.Run(() => InitAsync(_dashboard));

                }
                else
                {
                    _dashboard?.UnHandleEvents();
                    return;
                }
                #endregion
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            finally
            {
                try
                {
                    if (!IsDisposed && !token.IsCancellationRequested)
                        ControlExtensions.ResumeDrawing(this);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }
        }
        /// <summary>
        /// Sets the caller-ID label from the modem's current status. Anything other than Listen or
        /// CouldNotLiasten is shown as inactive.
        /// </summary>
        private async void RefreshModemAsync(PacketParser.Entities.WebContextHolder contexts, CancellationToken token)
        {
            #region Execute Modem
            try
            {
                token.ThrowIfCancellationRequested();
                if (Dal.Instance.Status == ModemStatus.Listen)
                {
                    lblCallerId.Text = PacketParser.Utilities.GetTranslate("ارتباط با کالر آی دی با موفقیت برقرار شد");
                }
                else if (Dal.Instance.Status == ModemStatus.CouldNotLiasten)
                {
                    lblCallerId.Text = PacketParser.Utilities.GetTranslate("مودم کالر آی دی پیدا نشد");
                }
                else
                    lblCallerId.Text = PacketParser.Utilities.GetTranslate("ارتباط با کالر آی دی غیر فعال است");
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }


            #endregion
        }
#if false // another version: its report dependencies (OperationsClass.ReportDependence) and the Baje checks exist in no part, and nothing calls these two
        /// <summary>
        /// Prepares the report dependencies with a 90-second token of its own. The incoming token
        /// is only checked once before the call. On an exception it returns an unsuccessful result
        /// instead of throwing.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> OnBaseInitForm(CancellationToken token)
        {
            try
            {
                token.ThrowIfCancellationRequested();
                var prd = await PacketParser.BusinessLayer.OperationsClass.ReportDependence
                    .CreateReportDependance(ContextGuid,
                    system,
                    true,
                    true,
                    false,
                    false,
                    false,
                    new CancellationTokenSource(90000).Token);


                return prd;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return new ReturnedSaveFuncInfo()
                {
                    IsSuccess = false,
                };
            }


        }
        /// <summary>
        /// Updates the schema first, then runs the Moein, Tafsil and Anbar checks and the two
        /// cheque fixes in sequence, each with its own 90-second timeout. The first exception stops
        /// the remaining steps and returns IsSuccess false. The schema update's own result is not
        /// inspected.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> UpdateStructAsync()
        {
            try
            {

                var prd = await BazsaziDataAccounting.GetBazsaziInstance(ContextGuid).UpdateDatabaseSchemaAsync(true, true, true, system, false);

                await PacketParser.Baje.MoeinBaje.CheckMoeinValid(ContextGuid, system,
                                    new CancellationTokenSource(90000).Token);
                await PacketParser.Baje.TafsilBaje.CheckTafsilValidType(ContextGuid, system,
                                     new CancellationTokenSource(90000).Token);
                await PacketParser.Baje.AnbarBaje.CheckAnbarValidGCode(ContextGuid, system,
                                     new CancellationTokenSource(90000).Token);

                await ChequeMOperationBusiness.FixDataAsync(ContextGuid, system, new CancellationTokenSource(90000).Token);

                await ChequeShOperationBusiness.FixDataAsync(ContextGuid, system, new CancellationTokenSource(90000).Token);

                return new ReturnedSaveFuncInfo()
                {
                    IsSuccess = true,
                };
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return new ReturnedSaveFuncInfo()
                {
                    IsSuccess = false,
                };
            }


        }
#endif
        /// <summary>
        /// Runs every discrepancy query in sequence. The results are not inspected, so true means
        /// only that none of the queries threw.
        /// </summary>
        private async Task<bool> CheckQueryResultAsync(CancellationToken token)
        {
            try
            {
                ReturnedSaveFuncInfoWithValue<List<KolErrorView>> kol = await KolErrorView.KolErrorViewAsync(ContextGuid, system, token);
                ReturnedSaveFuncInfoWithValue<List<MoeinErrorView>> mowein = await MoeinErrorView.MoeinErrorViewAsync(ContextGuid, system, token);
                ReturnedSaveFuncInfoWithValue<List<TafsilErrorView>> tafresult = await TafsilErrorView.TafsilErrorViewAsync(ContextGuid, token);
                ReturnedSaveFuncInfoWithValue<List<TafsilGroupErrorView>> tafGrresult = await TafsilGroupErrorView.TafsilGroupErrorViewAsync(ContextGuid, system, token);
                List<DocumentWithoutSanadViewModel> documentWithoutSanads = await DocumentWithoutSanadViewModel.GetAllAsync(ContextGuid);
                List<AccountingDal.Fendador.SanadWithoutDocumentViewModel> sanadWithoutDocuments = await AccountingDal.Fendador.SanadWithoutDocumentViewModel.GetAllAsync(ContextGuid);
                bool hasFendador21 = await clsMoghayerat21.HasMoghayeratAsync(ContextGuid);
                List<clsMoghayerat22> ms = await clsMoghayerat22.GetAllAsync(ContextGuid);
                List<clsMoghayerat23> ms1 = await clsMoghayerat23.GetAllAsync(ContextGuid);
                List<clsMoghayerat24> ms2 = await clsMoghayerat24.GetAllAsync(ContextGuid);
                List<clsMoghayerat25> ms3 = await clsMoghayerat25.GetAllAsync(ContextGuid);
                List<clsMoghayerat27> ms5 = await clsMoghayerat27.GetAllAsync(ContextGuid);
                List<clsMoghayerat28> ms6 = await clsMoghayerat28.GetAllAsync(ContextGuid);
                List<MoghayeratChequeAvalDoreModel> avalDore = await ChequeMOperationBusiness.GetAllAvalDoreMoghyerat(ContextGuid, new CancellationTokenSource(90000).Token);
                // Passes an uncancellable token, so this query ignores the caller's token.
                var sanadOutOftime = await ViewSanadDetailBusiness.GetAllSanadOutOfFinancialPeriodAsync(ContextGuid, default(CancellationToken));
                List<clsMoghayeratOrder> ms7 = await clsMoghayeratOrder.GetAllAsync(ContextGuid);
            
                List<clsMoghayerat32> ms9 = await clsMoghayerat32.GetAllAsync(ContextGuid);
                var anbarChargeInZeroMoghayerat = await PrdAnbarGardaniBusiness.GetAllMoghayeratInTypeAsync(ContextGuid, token);
                List<clsMoghayerat35> ms10 = await clsMoghayerat35.GetAllAsync(ContextGuid);
                List<clsMoghayerat36> ms11 = await clsMoghayerat36.GetAllAsync(ContextGuid);
                List<clsMoghayerat37> ms12 = await clsMoghayerat37.GetAllAsync(ContextGuid);
                List<clsMoghayerat38> ms13 = await clsMoghayerat38.GetAllAsync(ContextGuid);
                List<clsMoghayerat39> ms14 = await clsMoghayerat39.GetAllAsync(ContextGuid);
                List<clsMoghayerat40> ms15 = await clsMoghayerat40.GetAllAsync(ContextGuid);
                List<clsMoghayerat41> ms16 = await clsMoghayerat41.GetAllAsync(ContextGuid);
                List<clsMoghayerat42> ms17 = await clsMoghayerat42.GetAllAsync(ContextGuid);
                List<ProductCompactBusiness> safe = await ProductCompactBusiness.GetAllAttributeConflictAsync(ContextGuid, new CancellationTokenSource(90000).Token);
                List<clsMoghayerat44> ms19 = await clsMoghayerat44.GetAllAsync(ContextGuid);
                List<ProductCompactBusiness> safeRelation = await ProductCompactBusiness.GetAllAttributeRelationConflictAsync(ContextGuid, new CancellationTokenSource(90000).Token);
                List<ChequeMOperationBusiness> mavAvalSanad = await ChequeMOperationBusiness.GetAllMoghayeratInSequenceOrderAsync(ContextGuid, new CancellationTokenSource(90000).Token);

                return true;
            }

            catch (Exception ex)
            {
                Log.Error(ex, "");
                return false;
            }
        }
        /// <summary>
        /// Shows the success form inside the aggregator, owned by this form. The report info
        /// argument is not read.
        /// </summary>
        private void ShowIsSiInvacibleForm(ReturnedSaveFuncInfo? reportInfo)
        {
            var list = new List<Tuple<Form, short, ReturnedState>>();

            try
            {
                // Nothing is shown once the form is disposed or its token is cancelled.
                if (IsDisposed || token.IsCancellationRequested)
                    return;

                list.Add(new Tuple<Form, short, ReturnedState>(
                                   new FrmSucess(ContextGuid), (short)CrudMarge.AccountValidation, ReturnedState.Success));



                var concreteSanadForm = new frmParentAggregator(ContextGuid, list);
                concreteSanadForm.Show(this);

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

        }

        /// <summary>
        /// Runs the schema update with the implementation that matches the document calculation
        /// method. Any method other than HesabdariSchool uses the same factory path as
        /// IranianSchool.
        /// </summary>
        private async Task ShowIsSiInvacibleFormWithoutLoginAsync()
        {
            try
            {
                if (IsDisposed || token.IsCancellationRequested)
                    return;


                switch (setting.Sanads.Method)
                {
                    case CalculationMethod.IranianSchool:
                        AccountingUi.Bazsazi.BazsaziDataBaje.BazsaziFactoryBaje factory;

                        factory = AccountingUi.Bazsazi.BazsaziDataBaje.BazsaziFactoryBaje.GetInstance();

                        await factory.Get(ContextGuid, token).UpdateDatabaseSchemaAsync(true, true, true, system, false);

                        break;
                    case CalculationMethod.HesabdariSchool:
                        await BazsaziDataAccounting.GetBazsaziInstance(ContextGuid).UpdateDatabaseSchemaAsync(true, true, true, system, false);

                        break;
                    default:
                        AccountingUi.Bazsazi.BazsaziDataBaje.BazsaziFactoryBaje factory2;

                        factory2 = AccountingUi.Bazsazi.BazsaziDataBaje.BazsaziFactoryBaje.GetInstance();

                        await factory2.Get(ContextGuid, token).UpdateDatabaseSchemaAsync(true, true, true, system, false);
                        break;
                }


            }
            catch (Exception ex)
            {
                Log.Error(ex, "");


            }

        }

        /// <summary>
        /// async void, so an exception from loading or opening the report is not observed by any
        /// caller.
        /// </summary>
        private async void Open(string reportName)
        {
            var ob = await GetReport(reportName, false);
            OpenReportVeiwer(ob);
        }

        #region Sanad
        /// <summary>
        /// Returns frmSanadKolNew when clsMoghayerat32 reports discrepancies, otherwise the
        /// standard dialog. The return type implies frmSanadKolNew derives from UcSanadDlg.
        /// </summary>
        private async Task<UcSanadDlg> GetSanadForm()
        {
            bool hasMoghyarat = await clsMoghayerat32.HasMoghayeratAsync(ContextGuid);
            if (hasMoghyarat)
            {
                var form = new frmSanadKolNew(ContextGuid);
                return form;

            }
            else
            {
                var form = new UcSanadDlg(ContextGuid);
                return form;
            }

        }

        /// <summary>
        /// The uid reaches only the standard dialog. When discrepancies exist, the returned form
        /// does not receive the uid.
        /// </summary>
        private async Task<UcSanadDlg> GetSanadFormWithUId(Guid uid)
        {
            bool hasMoghyarat = await clsMoghayerat32.HasMoghayeratAsync(ContextGuid);
            if (hasMoghyarat)
            {
                var form = new frmSanadKolNew(ContextGuid);
                return form;

            }
            else
            {
                var form = new UcSanadDlg(ContextGuid, uid);
                return form;
            }
        }
        #endregion

        #region Factor Forosh
        /// <summary>
        /// Contains no await, so it completes synchronously after showing the form.
        /// </summary>
        private async Task OpenValidFactorFrosh(short moadianProcess)
        {
            #region Moadian factor
            var frmf = new AccountingUi.factor.FrmFactorForoshLimited(ContextGuid, moadianProcess);
            frmf.Show(this);
            #endregion
        }
        #endregion

        #region Tax Login
        private void ShowTaxLoginError(TaxLoginEventArgs response)
        {
            // Falls back to a generic connection error text when the response or its message is
            // null or empty.
            NotificationManager.MessageBoxShowByNotif(true, EnNotification.Error,
                string.IsNullOrEmpty(response?.Message) ? PacketParser.Utilities.GetTranslate("خطا در برقراری ارتباط") : response.Message,
                PacketParser.Utilities.GetTranslate("اتصال به سامانه مودیان"), 3);
        }

        private void ShowTaxLoginSuccess(string time)
        {
            // The expiry time is inserted as given, and this text is not passed through
            // translation, unlike the title.
            NotificationManager.MessageBoxShowByNotif(true, EnNotification.Success,
                "ارتباط با موفقیت برقرار شد \r\n توکن در ساعت " + time + " منقضی خواهد شد",
                PacketParser.Utilities.GetTranslate("اتصال به سامانه مودیان"), 3);
        }
        #endregion

        #region Report Backup

        /// <summary>
        /// Tries successive report names until one yields a report, wraps it in a folder viewer and
        /// commits the transaction. Returns null when the form is disposed, the token is cancelled,
        /// the retry limit is hit or an error occurs.
        /// </summary>
        private async Task<Tuple<Form, short, ReturnedState>> backupReport(int counter, List<string> names, CancellationToken token, Guid directoryUid)
        {
            int max = 0;
            Tuple<Form, short, ReturnedState> result = null;
            if (IsDisposed || token.IsCancellationRequested)
                return null;
            sanadCrudPrm crudprm = null;
            try
            {
                crudprm = new sanadCrudPrm(ContextGuid, system)
                {
                    changeState = false,
                    CrudName = "backupReport"
                };

                do
                {
                    // The retry count is checked before any work, so the loop body runs at most
                    // TransactionRepeatCount + 1 times even though the while condition stops one
                    // pass earlier.
                    if (IsDisposed || max > PacketParser.Utilities.TransactionRepeatCount || token.IsCancellationRequested)
                        return null;

                    // Blocks until pending finalizers have run before each attempt loads another
                    // report.
                    GC.WaitForPendingFinalizers();

                    // The counter moves one place per pass, so a counter of -1 reads names[0] on
                    // the first pass and names[1] on the second.
                    counter++;

                    max++;

                    // Indexing with the advanced counter throws when it passes the end of the
                    // list. That exception is caught below, logged and rolled back, so the method
                    // returns null.
                    var ob = await GetReport(names[counter], true);
                    if (ob.report != null)
                    {
                        var frm = new UCRptFolderViewer(ContextGuid, ob.report, currentcashier?.Name, currentcashier?.Name,
                                       ob.rpmrow.RptReportManagMenuUid,
                                  AccessType.R, directoryUid, false, ob.rpmrow.Report
                            );

                        // The short code comes from the report name through BaseServiceType, so
                        // the tuple carries the same service type as the name that produced the
                        // form.
                        result = new Tuple<Form, short, ReturnedState>(frm, (short)names[counter].BaseServiceType(), ReturnedState.Success);
                        // The transaction is committed only when a report was found. Passes that
                        // find no report commit nothing.
                        await Crud.SaveChangesTransaction(crudprm, token);
                        return result;
                    }
                    continue;

                } while (!IsDisposed && max < PacketParser.Utilities.TransactionRepeatCount && !token.IsCancellationRequested);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");

                // Rollback runs only once the crud parameters exist. A failure while building them
                // leaves nothing to roll back.
                if (crudprm != null)
                    await Crud.RollBackTransaction(crudprm, token);
            }

            return null;
        }

        #endregion


        #region ShowReportMain

#if false // another version: opens an EF AccountingDbContext (with the cache's Fiscal and Company) that exists in no part; nothing calls it
        /// <summary>
        /// Builds the fixed list of report names and passes it to the user access check along with
        /// the cashier and user. The returned list is created empty and nothing is added to it
        /// here, so callers get an empty list.
        /// </summary>
        private async Task<List<Tuple<Form, short, ReturnedState>>> BackUpReportAnali(CancellationToken token)
        {
            List<Tuple<Form, short, ReturnedState>> list = new List<Tuple<Form, short, ReturnedState>>();
            // Starts at -1 so that an increment lands on the first index.
            int counter = -1;
            List<string> names =
                    [
                            RptCodingNames.FendadorKolAccCode,
                RptCodingNames.FendadorMoeinAccCode,
                RptCodingNames.FendadorTafsilAccCode,
                RptCodingNames.FendadorTafsilGrpAccCode,
                                RptCodingNames.RptNoghASanadxBalance,
                RptCodingNames.RptNoghABalanceSanadx,
                RptCodingNames.RptNoghASanadInSequenceOrder,
                RptCodingNames.RptNoghANSanadAbdRastedEz,
                FormInvDataText.Prm_KhataFactorForosh,
                FormInvDataText.Prm_KhataFactor_Foroush,
                FormInvDataText.Prm_KhataNegativeExitInv,
                FormInvDataText.Prm_KhataProcessTaskInvoices,
                RptCodingNames.RptEghtesadBadReportCode,
                RptCodingNames.RptAsnadManfi,
                RptCodingNames.RptAsnadGhatCheGhaibAzUserAccess,
                RptCodingNames.RptPersonGhatCheGhaibAzUserAccess,
                RptCodingNames.RptAsnadAdamTatbigSanadAmalkardMali,
                RptCodingNames.RptMoadianSh_Daryaft_Pardakht_Dashboard,
                RptCodingNames.RptMoadianSh_Bedehkar_Bestankar_Dashboard,
                RptCodingNames.RptMoadianSh_BedehkarBestankar_SatheReport,
                RptCodingNames.RptMoadianSh_KhataDarBazeTashilat_Dashboard,
                RptCodingNames.RptMoadianSh_MojodiBazeTashilatFendador_Dashboard,
                RptCodingNames.RptMoadianSh_MojodiBazeTashilatTafsil_Report,
                RptCodingNames.RptMoadianSh_MojodiBazeTashilatMoein_Report,
                RptCodingNames.RptMoadianSh_MojodiBazeTashilatKol_Report,
                RptCodingNames.RptMoadianSh_TarazNaghdiMoein_Report,
                RptCodingNames.RptMoadianSh_TarazNaghdiTafsil_Report,
                RptCodingNames.RptMoadianSh_TarazNaghdiKol_Report,
                RptCodingNames.RptMoadianSh_PardakhtDaryaft_Report,
                RptCodingNames.RptMoadianSh_BedehkarBestankar_Report,
                RptCodingNames.RptMoadian1_10_SanadBedonFactor,
                RptCodingNames.RptMoadian1_11_FactorBedonSanad,
                RptCodingNames.RptMoadian1_12_SanadNazerTelrRetKharid,
                RptCodingNames.RptMoadian1_13_SanadTelrRetKharidbedonSanad,
                RptCodingNames.RptMoadian1_1_AsnadManfi,
                RptCodingNames.RptMoadian1_2_AsnadVared_Shode,
                RptCodingNames.RptMoadian1_3_AsnadNooeSanadNamoshakhas,
                RptCodingNames.RptMoadian1_4_AsnadTarkhise,
                RptCodingNames.RptMoadian1_5_AsnadBadoKhate,
                RptCodingNames.RptMoadian1_6_AsnadBedonFactor,
                RptCodingNames.RptMoadian1_7_FactorBedonSanad,
                RptCodingNames.RptMoadian1_8_SanadTolid,
                RptCodingNames.RptMoadian1_9_SanadTolidbedonAnbar,
                RptCodingNames.RptAnDashboardRptBederBestankar,
                RptCodingNames.RptAnDashboardRptBederBestankarWithTafsil,
                RptCodingNames.RptAnDashboardRptBederBestankarWithSubject,
                RptCodingNames.RptAnDashboardRptCard,
                RptCodingNames.RptAnDashboardRptCardWithSubjectDetail,
                RptCodingNames.RptAnDashboardRptCardWithMotadawelKol,
                RptCodingNames.RptAnDashboardRptCardWithMotadawelMoein,
                RptCodingNames.RptAnDashboardRptCardWithMotadawelTafsil,
                RptCodingNames.RptAnDashboardRptCardWithSubjectDetailMotadawelKol,
                RptCodingNames.RptAnDashboardRptCardWithSubjectDetailMotadawel,
                RptCodingNames.RptAnDashboardRptCardWithSubjectDetailMotadawelTafsil,
                RptCodingNames.RptBalanceIn2Column3Level,
                RptCodingNames.RptBalanceIn2ColumnKol,
                RptCodingNames.RptBalanceIn2ColumnMoein,
                RptCodingNames.RptBalanceIn2Column,
                RptCodingNames.RptBalanceInNColumnKol12,
                RptCodingNames.RptBalanceInNColumnMoein12,
                RptCodingNames.RptBalanceInNColumn12,
                RptCodingNames.RptBalanceIn4Column3Level,
                RptCodingNames.RptBalanceTarazAzmayeshiMoein,
                RptCodingNames.RptBalanceTarazAzmayeshiMoein1,
                RptCodingNames.RptBalanceTarazAzmayeshiKol,
                RptCodingNames.RptBalanceTarazAzmayeshiKol1,
                RptCodingNames.RptBalanceTarazAzmayeshiTafsil,
                RptCodingNames.RptBalanceTarazAzmayeshiTafsil1,
                RptCodingNames.RptBalanceTarazAzmayeshi_BedBesNoEffect,
                RptCodingNames.RptBalanceTarazAzmayeshi_BedBesNoEffect1,
                RptCodingNames.RptModReportKolAfzayeshiKahesheiPivot,
                RptCodingNames.RptModReportLastMonthKol,
                RptCodingNames.RptModKartableKol,
                RptCodingNames.RptModKartableMoein,
                RptCodingNames.RptModKartableTafsil,
                RptCodingNames.RptModTaadodiEntegheddatTafsil,
                RptCodingNames.RptModTaadodiEntegheddatKol,
                RptCodingNames.RptModTaadodiEntegheddatMoein,
                RptCodingNames.RptModeBalanceKol4ColumnPivot,
                RptCodingNames.RptModeBalanceMoein4ColumnPivot,
                RptCodingNames.RptModeBalanceTafsil4ColumnPivot,
                RptCodingNames.RptModeBalanceKol2ColumnPivot,
                RptCodingNames.RptModeBalanceMoein2ColumnPivot,
                RptCodingNames.RptModeBalanceTafsil2ColumnPivot,
                FormInvDataText.Prm_KhataElePom,
                FormInvDataText.Prm_KhataJam_StockInRec_StockOutRec,
                FormInvDataText.Prm_KhataTolidDataNotValid,
                FormInvDataText.Prm_KhataTolidNonImportant,
                FormInvDataText.Prm_KhataStockDataNotValid,
                FormInvDataText.Prm_KhataRwhID,
                FormInvDataText.Prm_KhataDelInThisPerd,
                FormInvDataText.Prm_KhataDocFromFuture,
                FormInvDataText.Prm_KhataAz_NoExistPrd,
                FormInvDataText.Prm_KhataAzLastPrd,
                FormInvDataText.Prm_KhataAzLastPrdtoT,
                FormInvDataText.Prm_KhataMinus,
                FormInvDataText.Prm_KhataTahvilType,
                FormInvDataText.Prm_KhataAnbarType,
                FormInvDataText.Prm_KhataExpireDate,
                FormInvDataText.Prm_DocFromFuture,
                FormInvDataText.Prm_DocFromFutureDescript,
                FormInvDataText.Prm_DocFromFutureWorkBook,
                FormInvDataText.Prm_DocFromFutureWorkBook_Kol,
                FormInvDataText.Prm_DocFromFutureWorkBook_Moein,
                FormInvDataText.Prm_DocFromFutureWorkBook_Tafsil,
                FormInvDataText.Prm_DocFromFutureWorkBookNoVal,
                FormInvDataText.Prm_DocFromFutureWorkBookNoVal_Kol,
                FormInvDataText.Prm_DocFromFutureWorkBookNoVal_Moein,
                FormInvDataText.Prm_DocFromFutureWorkBookNoVal_Tafsil,
                FormInvDataText.Prm_DocFromFutureDM,
                FormInvDataText.Prm_DocFromFutureDM_Kol,
                FormInvDataText.Prm_DocFromFutureDM_Moein,
                FormInvDataText.Prm_DocFromFutureDM_Tafsil,
                FormInvDataText.Prm_DocFromFutureDMNoVal,
                FormInvDataText.Prm_DocFromFutureDMNoVal_Kol,
                FormInvDataText.Prm_DocFromFutureDMNoVal_Moein,
                FormInvDataText.Prm_DocFromFutureDMNoVal_Tafsil,
                FormInvDataText.RdfReportIllegalDocumentAccess1,
                FormInvDataText.RdfReportIllegalDocumentAccess2,
                FormInvDataText.RdfReportIllegalDocumentAccess3,
                RptCodingNames.FendadorMoeinAccCode2,
                RptCodingNames.FendadorTafsilAccCode2,
                RptCodingNames.FendadorTafsilGrpAccCode2,
                RptCodingNames.RptNoghASanadxBalance2,
                RptCodingNames.RptNoghABalanceSanadx2,
                RptCodingNames.RptNoghASanadInSequenceOrder2,
                RptCodingNames.RptNoghANSanadAbdRastedEz2,
                FormInvDataText.Prm_KhataFactorForosh2,
                FormInvDataText.Prm_KhataFactor_Foroush2,
                FormInvDataText.Prm_KhataNegativeExitInv2,
                FormInvDataText.Prm_KhataProcessTaskInvoices2,
                RptCodingNames.RptEghtesadBadReportCode2,
                RptCodingNames.RptAsnadManfi2,
                RptCodingNames.RptAsnadGhatCheGhaibAzUserAccess2,
                RptCodingNames.RptPersonGhatCheGhaibAzUserAccess2,
                RptCodingNames.RptAsnadAdamTatbigSanadAmalkardMali2,
                RptCodingNames.RptMoadianSh_Daryaft_Pardakht_Dashboard2,
                RptCodingNames.RptMoadianSh_Bedehkar_Bestankar_Dashboard2,
                RptCodingNames.RptMoadianSh_BedehkarBestankar_SatheReport2,
                RptCodingNames.RptMoadianSh_KhataDarBazeTashilat_Dashboard2,
                RptCodingNames.RptMoadianSh_MojodiBazeTashilatFendador_Dashboard2,
                RptCodingNames.RptMoadianSh_MojodiBazeTashilatTafsil_Report2,
                RptCodingNames.RptMoadianSh_MojodiBazeTashilatMoein_Report2,
                RptCodingNames.RptMoadianSh_MojodiBazeTashilatKol_Report2,
                RptCodingNames.RptMoadianSh_TarazNaghdiMoein_Report2,
                RptCodingNames.RptMoadianSh_TarazNaghdiTafsil_Report2,
                RptCodingNames.RptMoadianSh_TarazNaghdiKol_Report2,
                RptCodingNames.RptMoadianSh_PardakhtDaryaft_Report2,
                RptCodingNames.RptMoadianSh_BedehkarBestankar_Report2,
                RptCodingNames.RptMoadian1_10_SanadBedonFactor2,
                RptCodingNames.RptMoadian1_11_FactorBedonSanad2,
                RptCodingNames.RptMoadian1_12_SanadNazerTelrRetKharid2,
                RptCodingNames.RptMoadian1_13_SanadTelrRetKharidbedonSanad2,
                RptCodingNames.RptMoadian1_1_AsnadManfi2,
                RptCodingNames.RptMoadian1_2_AsnadVared_Shode2,
                RptCodingNames.RptMoadian1_3_AsnadNooeSanadNamoshakhas2,
                RptCodingNames.RptMoadian1_4_AsnadTarkhise2,
                RptCodingNames.RptMoadian1_5_AsnadBadoKhate2,
                RptCodingNames.RptMoadian1_6_AsnadBedonFactor2,
                RptCodingNames.RptMoadian1_7_FactorBedonSanad2,
                RptCodingNames.RptMoadian1_8_SanadTolid2,
                RptCodingNames.RptMoadian1_9_SanadTolidbedonAnbar2,
                RptCodingNames.RptAnDashboardRptBederBestankar2,
                RptCodingNames.RptAnDashboardRptBederBestankarWithTafsil2,
                RptCodingNames.RptAnDashboardRptBederBestankarWithSubject2,
                RptCodingNames.RptAnDashboardRptCard2,
                RptCodingNames.RptAnDashboardRptCardWithSubjectDetail2,
                RptCodingNames.RptAnDashboardRptCardWithMotadawelKol2,
                RptCodingNames.RptAnDashboardRptCardWithMotadawelMoein2,
                RptCodingNames.RptAnDashboardRptCardWithMotadawelTafsil2,
                RptCodingNames.RptAnDashboardRptCardWithSubjectDetailMotadawelKol2,
                RptCodingNames.RptAnDashboardRptCardWithSubjectDetailMotadawel2,
                RptCodingNames.RptAnDashboardRptCardWithSubjectDetailMotadawelTafsil2,
                RptCodingNames.RptBalanceIn2Column3Level2,
                RptCodingNames.RptBalanceIn2ColumnKol2,
                RptCodingNames.RptBalanceIn2ColumnMoein2,
                RptCodingNames.RptBalanceIn2Column2,
                RptCodingNames.RptBalanceInNColumnKol122,
                RptCodingNames.RptBalanceInNColumnMoein122,
                RptCodingNames.RptBalanceInNColumn122,
                RptCodingNames.RptBalanceIn4Column3Level2,
                RptCodingNames.RptBalanceTarazAzmayeshiMoein2,
                RptCodingNames.RptBalanceTarazAzmayeshiMoein12,
                RptCodingNames.RptBalanceTarazAzmayeshiKol2,
                RptCodingNames.RptBalanceTarazAzmayeshiKol12,
                RptCodingNames.RptBalanceTarazAzmayeshiTafsil2,
                RptCodingNames.RptBalanceTarazAzmayeshiTafsil12,
                RptCodingNames.RptBalanceTarazAzmayeshi_BedBesNoEffect2,
                RptCodingNames.RptBalanceTarazAzmayeshi_BedBesNoEffect12,
                RptCodingNames.RptModReportKolAfzayeshiKahesheiPivot2,
                RptCodingNames.RptModReportLastMonthKol2,
                RptCodingNames.RptModKartableKol2,
                RptCodingNames.RptModKartableMoein2,
                RptCodingNames.RptModKartableTafsil2,
                RptCodingNames.RptModTaadodiEntegheddatTafsil2,
                RptCodingNames.RptModTaadodiEntegheddatKol2,
                RptCodingNames.RptModTaadodiEntegheddatMoein2,
                RptCodingNames.RptModeBalanceKol4ColumnPivot2,
                RptCodingNames.RptModeBalanceMoein4ColumnPivot2,
                RptCodingNames.RptModeBalanceTafsil4ColumnPivot2,
                RptCodingNames.RptModeBalanceKol2ColumnPivot2,
                RptCodingNames.RptModeBalanceMoein2ColumnPivot2,
                RptCodingNames.RptModeBalanceTafsil2ColumnPivot2,
                FormInvDataText.Prm_KhataElePom2,
                FormInvDataText.Prm_KhataJam_StockInRec_StockOutRec2,
                FormInvDataText.Prm_KhataTolidDataNotValid2,
                FormInvDataText.Prm_KhataTolidNonImportant2,
                FormInvDataText.Prm_KhataStockDataNotValid2,
                FormInvDataText.Prm_KhataRwhID2,
                FormInvDataText.Prm_KhataDelInThisPerd2,
                FormInvDataText.Prm_KhataDocFromFuture2,
                FormInvDataText.Prm_KhataAz_NoExistPrd2,
                FormInvDataText.Prm_KhataAzLastPrd2,
                FormInvDataText.Prm_KhataAzLastPrdtoT2,
                FormInvDataText.Prm_KhataMinus2,
                FormInvDataText.Prm_KhataTahvilType2,
                FormInvDataText.Prm_KhataAnbarType2,
                FormInvDataText.Prm_KhataExpireDate2,
                FormInvDataText.Prm_DocFromFuture2,
                FormInvDataText.Prm_DocFromFutureDescript2,
                FormInvDataText.Prm_DocFromFutureWorkBook2,
                FormInvDataText.Prm_DocFromFutureWorkBook_Kol2,
                FormInvDataText.Prm_DocFromFutureWorkBook_Moein2,
                FormInvDataText.Prm_DocFromFutureWorkBook_Tafsil2,
                FormInvDataText.Prm_DocFromFutureWorkBookNoVal2,
                FormInvDataText.Prm_DocFromFutureWorkBookNoVal_Kol2,
                FormInvDataText.Prm_DocFromFutureWorkBookNoVal_Moein2,
                FormInvDataText.Prm_DocFromFutureWorkBookNoVal_Tafsil2,
                FormInvDataText.Prm_DocFromFutureDM2,
                FormInvDataText.Prm_DocFromFutureDM_Kol2,
                FormInvDataText.Prm_DocFromFutureDM_Moein2,
                FormInvDataText.Prm_DocFromFutureDM_Tafsil2,
                FormInvDataText.Prm_DocFromFutureDMNoVal2,
                FormInvDataText.Prm_DocFromFutureDMNoVal_Kol2,
                FormInvDataText.Prm_DocFromFutureDMNoVal_Moein2,
                FormInvDataText.Prm_DocFromFutureDMNoVal_Tafsil2,
                FormInvDataText.RdfReportIllegalDocumentAccess12,
                FormInvDataText.RdfReportIllegalDocumentAccess22,
                FormInvDataText.RdfReportIllegalDocumentAccess32,
                    ];

            // A short-lived context is built from the cached connection, fiscal year id and
            // company id for this form's ContextGuid. It is disposed as soon as the access check
            // finishes.
            using (var context = new AccountingDbContext(
        AccountingUi.Setting.EntityCachConfigBaje.GetCacheInstance(ContextGuid).Context,
        AccountingUi.Setting.EntityCachConfigBaje.GetCacheInstance(ContextGuid).Fiscal.Id,
        AccountingUi.Setting.EntityCachConfigBaje.GetCacheInstance(ContextGuid).Company.Id))
            {

                await UserAccessController.GetCashierUserAccess(ContextGuid, context, counter, false,
                          currentcashier, currentUser, names);
            }

            return list;
        }
#endif

        #endregion



        #endregion
    }
}
