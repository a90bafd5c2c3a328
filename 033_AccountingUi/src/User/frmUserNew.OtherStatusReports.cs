/*
 * Provides the editing form for a user group. The constructor picks the group to edit: the one
 * passed in, or a new one with a fresh Guid in add mode. It prepares the grids and starts the data
 * load in the background. The Init*StatusReportAsync methods read the group's per-document access
 * settings into the form's access properties, keyed by _user.Key. On save, btnSabt_OnClick copies
 * the form's controls into _user, including the default statuses written by SaveSanadStatusRepost,
 * then saves and closes with OK. Label handlers switch which settings panel is visible. Nearly
 * every method logs and swallows its own exceptions.
 */
using AccountingDal.Access.Interfaces;
using AccountingDal.CacheData;
using AccountingDal.Utility;
using AccountingUi.BaseCode.CacheData;
using AccountingUi.BaseForm;
using AccountingUi.Calculator;
using AccountingUi.CasherTable.CashTable;
using AccountingUi.CentralPos.CentralPosSetting;
using AccountingUi.CentralPos.TerminalUi;
using AccountingUi.Cheque;
using AccountingUi.CodeingProduct;
using AccountingUi.FillingForms;
using AccountingUi.Login;
using AccountingUi.MainReport;
using AccountingUi.MessagePackage;
using AccountingUi.Notification;
using AccountingUi.OnlineServices.Hesabfa;
using AccountingUi.OnlineServices.LinkMaker;
using AccountingUi.OnlineServices.Tadbir.ParsTadbir;
using AccountingUi.OnlineServices.Tadbir.ParsTadbir.Coding;
using AccountingUi.OnlineServices.Tadbir.ParsTadbir.Ui;
using AccountingUi.OnlineServices.Tejarat;
using AccountingUi.PnlKarbordModir;
using AccountingUi.Product;
using AccountingUi.Setting;
using AccountingUi.Storage;
using AccountingUi.Task;
using AccountingUi.Task.DashboardForms;
using AccountingUi.TaxService;
using AccountingUi.Tedarokat;
using AccountingUi.User;
using AccountingUi.User.UserSettingPages;
using AccountingUi.UserControl;
using AccountingUi.UserControl.RelatedToProductBom;
using AccountingUi.UserControl.RelatedToProductBom.OrderBomUI;
using AccountingUi.UserControl.RelatedToProductBom.OrderBomUI.OrderBomItemRead;
using AccountingUi.UserControl.UserControlAccounting;
using AccountingUi.UserControl.UserControlSanad;
using AccountingUi.UserControl.UserWork;
using AccountingUi.YearEnd;
using DevComponents.DotNetBar;
using EntityCache.Business.Accounting;
using EntityCache.Business.Report;
using EntityCache.Cache;
using EntityCache.Cache.EventManagerCls;
using EntityCache.CacheCollection.Accounting;
using EntityCache.CacheCollection.Cash;
using EntityCache.CacheCollection.Customer;
using EntityCache.ContextGuidManagement;
using EntityCache.Mapping.BusinessMappers.Accounting;
using FormCustom.Cache;
using FormCustom.Print;
using FormCustom.Waiting;
using WeltaTix;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Master;
using PayamakDAL.PayamakService.LetterClasses;
using Serilog;
using Softgroup.NetCalculator;
using Stimulsoft.Report;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using static AccountingDal.Access.Interfaces.AccessPropertyNames;
using static AccountingDal.CacheData.Tafsil.TafsilEnum;
using static AccountingUi.CentralPos.TerminalUi.TerminalUiClasses;
using static AccountingUi.HelperClasses.Export.ExportToAdmin;
using static PacketParser.Entities.Accounting.Payment.PaymentEnums;
using static PacketParser.Entities.Accounting.ProductEnums.EnProductNatures;
using static PacketParser.Entities.Accounting.RelatedToSanad.SanadEnums.EnSanadType;
using static PacketParser.Entities.EnSystem;
using static PacketParser.Entities.ServicesEnum;
using static System.Windows.Forms.DialogResult;
using static System.Windows.Forms.VisualStyles.VisualStyleElement.Window;
using BQ = EntityCache.Business.Accounting.BankAccountSetting.BankQRCodeTransfer;
using BR = EntityCache.Business.Accounting.BankAccountSetting.BankRequest;
using Convert = System.Convert;
using CResource = WeltaTix.CResource;

namespace AccountingUi.User;

public partial class frmUserNew : CacheBaseForm
{
    private CancellationTokenSource _loadCashierToken = new CancellationTokenSource();

    /// <summary>
    /// Loads PardakhtAccess for the edited group through a lookup keyed by _user.Key in this form's
    /// ContextGuid, passing the form's Token member. A failed lookup is only logged, so
    /// PardakhtAccess keeps the value it had before.
    /// </summary>
    private async Task InitPardakhtStatusReportAsync(IEnumerable<SanadStatusReportBusiness> listStatus,CancellationToken token)
    {
        try
        {
            PardakhtAccess = await EntityCache.Business.Accounting.UserGroupPardakhtSetting.GetByUserGuidAsync(ContextGuid, _user.Key, Token);



        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }


    }


    /// <summary>
    /// Loads the Sanad, AnbarGardani, Resid and Reception access settings one awaited lookup after
    /// another. Because all four share one try, a failure in the second lookup leaves SanadAccess
    /// assigned and the last three untouched, and the error is only logged.
    /// </summary>
    private async Task InitSanadsStatusReportAsync(IEnumerable<SanadStatusReportBusiness> listStatus,CancellationToken token)
    {
        try
        {
            SanadAccess = await EntityCache.Business.Accounting.UserGroupSanadSetting.GetByUserGuidAsync(ContextGuid, _user.Key, Token);
            AnbarGardaniAccess = await EntityCache.Business.Accounting.UserGroupAnbarGardaniSetting.GetByUserGuidAsync(ContextGuid, _user.Key, Token);
            ResidAccess = await EntityCache.Business.Accounting.UserGroupResidSetting.GetByUserGuidAsync(ContextGuid, _user.Key, Token);
            ReceptionAccess = await EntityCache.Business.Accounting.UserGroupReceptionSetting.GetByUserGuidAsync(ContextGuid, _user.Key, Token);




        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }


    }

    /// <summary>
    /// Same pattern for nine document kinds: Sell, Buy, BackSell, BackBuy, PishFacotr, Zayeat,
    /// PreBuy, AmaneVarede and AmaneSadere. The lookups run strictly in sequence, so the total wait
    /// is the sum of nine calls. An exception stops the chain at that point, keeps the earlier
    /// results and is logged.
    /// </summary>
    private async Task InitDepotsStatusReportAsync(IEnumerable<SanadStatusReportBusiness> listStatus,CancellationToken token)
    {
        try
        {
            SellAccess = await EntityCache.Business.Accounting.UserGroupSellSetting.GetByUserGuidAsync(ContextGuid, _user.Key, Token);
            BuyAccess = await EntityCache.Business.Accounting.UserGroupBuySetting.GetByUserGuidAsync(ContextGuid, _user.Key, Token);
            BackSellAccess = await EntityCache.Business.Accounting.UserGroupBackSellSetting.GetByUserGuidAsync(ContextGuid, _user.Key, Token);
            BackBuyAccess = await EntityCache.Business.Accounting.UserGroupBackBuySetting.GetByUserGuidAsync(ContextGuid, _user.Key, Token);
            PishFacotrAccess = await EntityCache.Business.Accounting.UserGroupPishFacotrSetting.GetByUserGuidAsync(ContextGuid, _user.Key, Token);
            ZayeatAccess = await EntityCache.Business.Accounting.UserGroupZayeatSetting.GetByUserGuidAsync(ContextGuid, _user.Key, Token);
            PreBuyAccess = await EntityCache.Business.Accounting.UserGroupPreBuySetting.GetByUserGuidAsync(ContextGuid, _user.Key, Token);
            AmaneVaredeAccess = await EntityCache.Business.Accounting.UserGroupAmaneVaredeSetting.GetByUserGuidAsync(ContextGuid, _user.Key, Token);
            AmaneSadereAccess = await EntityCache.Business.Accounting.UserGroupAmaneSadereSetting.GetByUserGuidAsync(ContextGuid, _user.Key, Token);



        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }


    }

    /// <summary>
    /// Copies the StatusId chosen in each status picker into the matching SanadStatusDefaultAccess
    /// object under _user.UserAccess; nothing is persisted here, and btnSabt_OnClick calls this
    /// before SaveAsync. Sections fill different slots: only Sell sets the three tax statuses, only
    /// Reception and Pardakht set StatusFromSmsParser, ManualSanad, AnbarGardani and Resid have no
    /// InsertFromClients, and Check sets only InsertFromAccounting.
    /// </summary>
    private void SaveSanadStatusRepost()
    {
        // One try covers every section. If some UserAccess member is null, the exception stops the
        // copy there: earlier sections keep their new values and later ones keep their old ones.
        // The caller is not told and goes on to save.
        try
        {

            #region [0] فروش
            // Each section first creates its default object when there is none yet, so the
            // assignments that follow have a target instead of throwing.
            if (_user.UserAccess.Sell.SanadStatusDefaultAccess == null)
            {
                _user.UserAccess.Sell.SanadStatusDefaultAccess = new PacketParser.Access.SanadStatusAccess.DefautAccess.OrderSellDefaultSanadStatusAccess();
            }
            _user.UserAccess.Sell.SanadStatusDefaultAccess.InsertFromAccounting = ucSellFromAccounting.StatusId;
            _user.UserAccess.Sell.SanadStatusDefaultAccess.InsertFromClients = ucSellFromClients.StatusId;
            _user.UserAccess.Sell.SanadStatusDefaultAccess.StatusAfterEdit = ucSellAfterEdit.StatusId;
            _user.UserAccess.Sell.SanadStatusDefaultAccess.TaxStatusAfterSuccess = ucSellTaxAccepted.StatusId;
            _user.UserAccess.Sell.SanadStatusDefaultAccess.TaxStatusAfterFailed = ucSellTaxFailed.StatusId;
            _user.UserAccess.Sell.SanadStatusDefaultAccess.TaxStatusAfterSend = ucSellSendToTax.StatusId;
            #endregion

            #region [0] خرید
            if (_user.UserAccess.Buy.SanadStatusDefaultAccess == null)
            {
                _user.UserAccess.Buy.SanadStatusDefaultAccess = new PacketParser.Access.SanadStatusAccess.DefautAccess.OrderBuyDefaultSanadStatusAccess();
            }
            _user.UserAccess.Buy.SanadStatusDefaultAccess.InsertFromAccounting = ucBuyFromAccounting.StatusId;
            _user.UserAccess.Buy.SanadStatusDefaultAccess.InsertFromClients = ucBuyFromClients.StatusId;
            _user.UserAccess.Buy.SanadStatusDefaultAccess.StatusAfterEdit = ucBuyAfterEdit.StatusId;
            #endregion

            #region [0] برگشت فروش
            if (_user.UserAccess.BackSell.SanadStatusDefaultAccess == null)
            {
                _user.UserAccess.BackSell.SanadStatusDefaultAccess = new PacketParser.Access.SanadStatusAccess.DefautAccess.OrderBackSellDefaultSanadStatusAccess();
            }
            _user.UserAccess.BackSell.SanadStatusDefaultAccess.InsertFromAccounting = ucBackSellFromAccounting.StatusId;
            _user.UserAccess.BackSell.SanadStatusDefaultAccess.InsertFromClients = ucBackSellFromClients.StatusId;
            _user.UserAccess.BackSell.SanadStatusDefaultAccess.StatusAfterEdit = ucBackSellAfterEdit.StatusId;
            #endregion

            #region [0] برگشت خرید
            if (_user.UserAccess.BackBuy.SanadStatusDefaultAccess == null)
            {
                _user.UserAccess.BackBuy.SanadStatusDefaultAccess = new PacketParser.Access.SanadStatusAccess.DefautAccess.OrderBackBuyDefaultSanadStatusAccess();
            }
            _user.UserAccess.BackBuy.SanadStatusDefaultAccess.InsertFromAccounting = ucBackBuyFromAccounting.StatusId;
            _user.UserAccess.BackBuy.SanadStatusDefaultAccess.InsertFromClients = ucBackBuyFromClients.StatusId;
            _user.UserAccess.BackBuy.SanadStatusDefaultAccess.StatusAfterEdit = ucBackBuyAfterEdit.StatusId;
            #endregion

            #region [0] پیش فاکتور
            if (_user.UserAccess.PishFacotr.SanadStatusDefaultAccess == null)
            {
                _user.UserAccess.PishFacotr.SanadStatusDefaultAccess = new PacketParser.Access.SanadStatusAccess.DefautAccess.OrderPreSellDefaultSanadStatusAccess();
            }
            _user.UserAccess.PishFacotr.SanadStatusDefaultAccess.InsertFromAccounting = ucPishFactorFromAccounting.StatusId;
            _user.UserAccess.PishFacotr.SanadStatusDefaultAccess.InsertFromClients = ucPishFactorFromClients.StatusId;
            _user.UserAccess.PishFacotr.SanadStatusDefaultAccess.StatusAfterEdit = ucPishFactorAfterEdit.StatusId;

            #endregion
            #region [0] پیش خرید
            if (_user.UserAccess.PreBuy.SanadStatusDefaultAccess == null)
            {
                _user.UserAccess.PreBuy.SanadStatusDefaultAccess = new PacketParser.Access.SanadStatusAccess.DefautAccess.OrderPreBuyDefaultSanadStatusAccess();
            }
            _user.UserAccess.PreBuy.SanadStatusDefaultAccess.InsertFromAccounting = ucPreBuyFromAccounting.StatusId;
            _user.UserAccess.PreBuy.SanadStatusDefaultAccess.InsertFromClients = ucPreBuyFromClients.StatusId;
            _user.UserAccess.PreBuy.SanadStatusDefaultAccess.StatusAfterEdit = ucPreBuyAfterEdit.StatusId;

            #endregion
            #region [0] ذایعات
            if (_user.UserAccess.Zayeat.SanadStatusDefaultAccess == null)
            {
                _user.UserAccess.Zayeat.SanadStatusDefaultAccess = new PacketParser.Access.SanadStatusAccess.DefautAccess.OrderZayeatDefaultSanadStatusAccess();
            }
            _user.UserAccess.Zayeat.SanadStatusDefaultAccess.InsertFromAccounting = ucZayeatFromAccounting.StatusId;
            _user.UserAccess.Zayeat.SanadStatusDefaultAccess.InsertFromClients = ucZayeatFromClients.StatusId;
            _user.UserAccess.Zayeat.SanadStatusDefaultAccess.StatusAfterEdit = ucZayeatAfterEdit.StatusId;

            #endregion
            #region [0] امانی ورود
            if (_user.UserAccess.AmaniVarede.SanadStatusDefaultAccess == null)
            {
                _user.UserAccess.AmaniVarede.SanadStatusDefaultAccess = new PacketParser.Access.SanadStatusAccess.DefautAccess.OrderAmaniVorodDefaultSanadStatusAccess();
            }
            _user.UserAccess.AmaniVarede.SanadStatusDefaultAccess.InsertFromAccounting = ucAmaniVorodFromAccounting.StatusId;
            _user.UserAccess.AmaniVarede.SanadStatusDefaultAccess.InsertFromClients = ucAmaniVorodFromClients.StatusId;
            _user.UserAccess.AmaniVarede.SanadStatusDefaultAccess.StatusAfterEdit = ucAmaniVorodAfterEdit.StatusId;

            #endregion
            #region [0] امانی خروج
            if (_user.UserAccess.AmaniSadere.SanadStatusDefaultAccess == null)
            {
                _user.UserAccess.AmaniSadere.SanadStatusDefaultAccess = new PacketParser.Access.SanadStatusAccess.DefautAccess.OrderAmaniKhorojDefaultSanadStatusAccess();
            }
            _user.UserAccess.AmaniSadere.SanadStatusDefaultAccess.InsertFromAccounting = ucAmaniKhorojFromAccounting.StatusId;
            _user.UserAccess.AmaniSadere.SanadStatusDefaultAccess.InsertFromClients = ucAmaniKhorojFromClients.StatusId;
            _user.UserAccess.AmaniSadere.SanadStatusDefaultAccess.StatusAfterEdit = ucAmaniKhorojAfterEdit.StatusId;

            #endregion
            #region [0] دریافت
            if (_user.UserAccess.Reception.SanadStatusDefaultAccess == null)
            {
                _user.UserAccess.Reception.SanadStatusDefaultAccess = new PacketParser.Access.SanadStatusAccess.DefautAccess.ReceptionDefaultSanadStatusAccess();
            }
            _user.UserAccess.Reception.SanadStatusDefaultAccess.InsertFromAccounting = ucReceptionFromAccounting.StatusId;
            _user.UserAccess.Reception.SanadStatusDefaultAccess.InsertFromClients = ucReceptionFromClients.StatusId;
            _user.UserAccess.Reception.SanadStatusDefaultAccess.StatusAfterEdit = ucReceptionAfterEdit.StatusId;
            // Reception, like Pardakht below, takes a fourth value, StatusFromSmsParser, from its
            // own picker.
            _user.UserAccess.Reception.SanadStatusDefaultAccess.StatusFromSmsParser = ucReceptionSmsParser.StatusId;

            #endregion
            #region [0] پرداخت
            if (_user.UserAccess.Pardakht.SanadStatusDefaultAccess == null)
            {
                _user.UserAccess.Pardakht.SanadStatusDefaultAccess = new PacketParser.Access.SanadStatusAccess.DefautAccess.PardakhtDefaultSanadStatusAccess();
            }
            _user.UserAccess.Pardakht.SanadStatusDefaultAccess.InsertFromAccounting = ucPardakhtFromAccounting.StatusId;
            _user.UserAccess.Pardakht.SanadStatusDefaultAccess.InsertFromClients = ucPardakhtFromClients.StatusId;
            _user.UserAccess.Pardakht.SanadStatusDefaultAccess.StatusAfterEdit = ucPardakhtAfterEdit.StatusId;
            _user.UserAccess.Pardakht.SanadStatusDefaultAccess.StatusFromSmsParser = ucPardakhtSmsParser.StatusId;
            #endregion
            #region سند دستی
            if (_user.UserAccess.ManualSanad.SanadStatusDefaultAccess == null)
            {
                _user.UserAccess.ManualSanad.SanadStatusDefaultAccess = new PacketParser.Access.SanadStatusAccess.DefautAccess.SanadDefaultSanadStatusAccess();
            }
            _user.UserAccess.ManualSanad.SanadStatusDefaultAccess.InsertFromAccounting = ucSanadInsert.StatusId;
            _user.UserAccess.ManualSanad.SanadStatusDefaultAccess.StatusAfterEdit = ucSanadAfterEdit.StatusId;
            #endregion

            #region چکس
            if (_user.UserAccess.Check.SanadStatusDefaultAccess == null)
            {
                _user.UserAccess.Check.SanadStatusDefaultAccess = new PacketParser.Access.SanadStatusAccess.DefautAccess.SanadChequeDefaultSanadStatusAccess();
            }
            // Only InsertFromAccounting is written for Check; any other values on its default
            // object are left as they were.
            _user.UserAccess.Check.SanadStatusDefaultAccess.InsertFromAccounting = ucSanadChequeInsert.StatusId;

            #endregion
            #region انبارگردانی
            if (_user.UserAccess.AnbarGardani.SanadStatusDefaultAccess == null)
            {
                _user.UserAccess.AnbarGardani.SanadStatusDefaultAccess = new PacketParser.Access.SanadStatusAccess.DefautAccess.AnbarGardaniDefaultSanadStatusAccess();
            }
            _user.UserAccess.AnbarGardani.SanadStatusDefaultAccess.InsertFromAccounting = ucAnbarGardaniInsert.StatusId;
            _user.UserAccess.AnbarGardani.SanadStatusDefaultAccess.StatusAfterEdit = ucAnbarGardaniAfterEdit.StatusId;
            #endregion
            #region رسید
            if (_user.UserAccess.Resid.SanadStatusDefaultAccess == null)
            {
                _user.UserAccess.Resid.SanadStatusDefaultAccess = new PacketParser.Access.SanadStatusAccess.DefautAccess.ResidDefaultSanadStatusAccess();
            }
            _user.UserAccess.Resid.SanadStatusDefaultAccess.InsertFromAccounting = ucResidInsert.StatusId;
            _user.UserAccess.Resid.SanadStatusDefaultAccess.StatusAfterEdit = ucResidAfterEdit.StatusId;
            #endregion
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }

    }

    /// <summary>
    /// Builds the form in add or edit mode. InitializeComponent has to run first, because every
    /// later step touches designer controls. _user must already be final, either the passed group
    /// or the fresh one, before it is mapped into _originalObject.
    /// </summary>
    public frmUserNew(string contextGuid, UserAccBusiness user, bool isAdd, string version, AccountingDal.SqlServerMaliYearClass.SqlMaliYears maliYear, IMenuAccess menu)
    : base(contextGuid)
    {
        try
        {
            InitializeComponent();

            _current = maliYear;
            Access = menu;
            _version = version;

            _user = user;

            // Both grids are initialised with the application-wide font from the settings before
            // the background load is started.
            DGrid.Initialize(AccountingDal.Settings.ApllicationSettings.APPSettings.Font);
            DGTafsilLevel.Initialize(AccountingDal.Settings.ApllicationSettings.APPSettings.Font);

            // In add mode the user passed in is discarded and replaced by a new group with a fresh
            // Guid. The main grid and the two cashier buttons are disabled in this mode, and the
            // title text marks which mode the form is in.
            if (isAdd)
            {
                _user = new UserAccBusiness(contextGuid, Guid.NewGuid());
                DGrid.Enabled = btnAddCashier.Enabled = btnSelectCashier.Enabled = false;
                this.Text = "تعریف گروه کاربری";
            }
            else
            {
                this.Text = "ویرایش گروه کاربری";
            }
            // The grouping control is bound to this context and to EnSystem.AccountingGroup before
            // the load starts.
            UC_Groupping.SetContextGuid(contextGuid, EnSystem.AccountingGroup);
            // A fresh _originalObject is filled from _user by UserAccMapper. A mapping failure
            // that surfaces here is logged, and construction carries on.
            _originalObject = new UserAccBusiness(contextGuid);
            try
            {
                UserAccMapper.Instance.MapAsync(ContextGuid, _user, _originalObject);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

            // Task.Run starts FillDataAsync on a thread-pool thread at once. The resulting task is
            // handed to a Waiter created with a loading message and this form.
            new Waiter("در حال بارگذاری اطلاعات...", this, Task.Run(() => FillDataAsync())).Start();
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// Panel switching: this handler and the two below each show their own panel and hide the other
    /// seven of the eight settings panels they list, so at most one of those eight is visible. A
    /// new panel must be added to every hide list, or it would stay visible alongside the others.
    /// </summary>
    private void lblPublicInfo_Click(object sender, EventArgs e)
    {
        try
        {
            pnlPublicInfo.Visible = true;
            pnlProductInfo.Visible = pnlHesabInfo.Visible = false;
            pnlOrderSetting.Visible = pnlKhazaneSetting.Visible = pnlSanadSetting.Visible = false;
            pnlDepotSetting.Visible = pnlSanadStatusAccess.Visible = false;
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// Same switch with pnlProductInfo as the visible panel.
    /// </summary>
    private void lblProductInfo_Click(object sender, EventArgs e)
    {
        try
        {
            pnlProductInfo.Visible = true;
            pnlPublicInfo.Visible = pnlHesabInfo.Visible = false;
            pnlOrderSetting.Visible = pnlKhazaneSetting.Visible = pnlSanadSetting.Visible = false;
            pnlDepotSetting.Visible = pnlSanadStatusAccess.Visible = false;
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// Same switch with pnlHesabInfo as the visible panel.
    /// </summary>
    private void lblHesabInfo_Click(object sender, EventArgs e)
    {
        try
        {
            pnlHesabInfo.Visible = true;
            pnlProductInfo.Visible = pnlPublicInfo.Visible = false;
            pnlOrderSetting.Visible = pnlKhazaneSetting.Visible = pnlSanadSetting.Visible = false;
            pnlDepotSetting.Visible = pnlSanadStatusAccess.Visible = false;
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// Works on sender rather than a fixed label, so several labels can share this handler. It sets
    /// the text to one fixed highlight colour given as RGB components.
    /// </summary>
    private void lblPublicInfo_MouseEnter(object sender, EventArgs e)
    {
        ((Label)sender).ForeColor = System.Drawing.Color.FromArgb(65, 81, 220);
    }

    /// <summary>
    /// Saves the group. Name and description are copied in first and validated. Only when
    /// CheckValidationAsync reports no error are the remaining control values written into _user.
    /// So validation sees the new name and description but the previously loaded access settings.
    /// ret gathers validation results, save results and exceptions, and the finally block reports
    /// them in one dialog.
    /// </summary>
    private async void btnSabt_OnClick(object sender, EventArgs e)
    {
        // Saving is disabled for the whole run, so a second click or F5 during the awaits
        // below is ignored. The finally block turns it back on on every later path.
        if (!btnSabt.Enabled) return;
        ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
        try
        {
            if (btnSabt.Enabled)
            {
                btnSabt.Enabled = false;

                // A missing _user becomes an exception, so it goes through the same log-and-report
                // path as any other failure.
                if (_user == null) throw new NullReferenceException("_user is null!!");

                _user.Name = txt_name.Text;
                _user.Description = txt_description.Text;
                ret.AddReturnedValue(await _user.CheckValidationAsync(system));
                // Returning here still runs the finally block, which re-enables the button and
                // shows the validation messages. None of the access settings below has been copied
                // into _user at this point.
                if (ret.HasError) return;

                _user.UserAccess.PrdGroupListGuid = UC_Groupping.SelectedGroupGuids;
                _user.UserAccess.KardexAccessList = ucKardexAccessList1.GetListData();
                _user.UserAccess.DashboardAccess = chbDashboard.Checked;
                _user.UserAccess.MainNotificationAccess = chbMainNotinf.Checked;

                // The two radio buttons map to three states: Error, Warning, or None when neither
                // is checked.
                if (rbtnDisableProduct_Error.Checked)
                {
                    _user.UserAccess.DisableProductInOrderSell = ReturnedState.Error;
                }
                else if (rbtnDisableProduct_Warning.Checked)
                {
                    _user.UserAccess.DisableProductInOrderSell = ReturnedState.Warning;
                }
                else
                {
                    _user.UserAccess.DisableProductInOrderSell = ReturnedState.None;
                }

                // These steps write tafsil levels, default statuses and status access before
                // SaveAsync. SaveSanadStatusRepost swallows its own failures, so the save still
                // goes ahead with whatever it managed to copy.
                SaveListTafsilLevel();

                SaveSanadStatusRepost();
                ucSanadStatusAccess1.SetData();

                // ServerStatus is set to SendToServerChalange immediately before SaveAsync, so the
                // saved group carries that status.
                _user.ServerStatus = ServerStatusForClient.SendToServerChalange;
                ret.AddReturnedValue(await _user.SaveAsync(true, system, Priority.High, true, false, 10));
            }
        }
        catch (Exception ex)
        {
            // The exception is both logged and added to ret, so the user sees it in the same
            // dialog as a validation error.
            Log.Error(ex, "");
            ret.AddReturnedValue(ex);
        }
        finally
        {
            // Runs on every path inside the try, including the validation return and exceptions,
            // so this handler always leaves the button enabled. The error dialog and the close are
            // both skipped if the form was disposed during the awaits.
            btnSabt.Enabled = true;
            if (ret.HasError && !IsDisposed)
                await this.ShowReturnedSavedFuncInfoAsync(ret, "خطا در ذخیره سازی گروه کاربری");

            if (!IsDisposed && !ret.HasError)
            {
                // Setting DialogResult to OK lets a caller using ShowDialog tell a saved group
                // from a cancelled one. Close then ends the form in either display mode.
                DialogResult = DialogResult.OK;
                Close();
            }
        }

    }

    /// <summary>
    /// Form-level shortcuts. Escape closes without saving. F5 goes through btnSabt.PerformClick, so
    /// it takes the same path and guard as a mouse click. The two checks are independent.
    /// </summary>
    private void frmUserNew_KeyDown(object sender, KeyEventArgs e)
    {
        try
        {
            if (e.KeyCode == Keys.Escape)
            {
                Close();
            }
            if (e.KeyCode == Keys.F5)
            {
                btnSabt.PerformClick();
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// Enter and Down move focus forward, and Up moves it back; the + in the SendKeys string means
    /// Shift. The key is not marked as handled, so the text box still receives it.
    /// </summary>
    private void txt_name_KeyDown(object sender, KeyEventArgs e)
    {
        try
        {
            if (e.KeyCode == Keys.Return)
            {
                SendKeys.Send("{Tab}");
            }
            if (e.KeyCode == Keys.Down)
            {
                SendKeys.Send("{Tab}");
            }
            if (e.KeyCode == Keys.Up)
            {
                SendKeys.Send("+{Tab}");
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// Keeps a row's two check columns consistent; clicks on the header row (RowIndex -1) are
    /// ignored. Trace from both unchecked: clicking Checked makes it true and forces JustList true.
    /// Clicking JustList then turns it false and leaves Checked true. Clicking JustList again turns
    /// it true and clears Checked. Turning either one off changes nothing else.
    /// </summary>
    private void DGTafsilLevel_CellClick(object sender, DataGridViewCellEventArgs e)
    {
        try
        {
            if (e.RowIndex < 0) return;

            if (e.ColumnIndex == DGTafsil_JustList_Checked.Index)
            {
                // Each click toggles the cell value directly. A null cell value makes the bool
                // cast throw before anything is assigned, so the row stays unchanged and the
                // exception is logged.
                DGTafsilLevel[DGTafsil_JustList_Checked.Index, e.RowIndex].Value = !(bool)DGTafsilLevel[DGTafsil_JustList_Checked.Index, e.RowIndex].Value;
                if ((bool)DGTafsilLevel[DGTafsil_JustList_Checked.Index, e.RowIndex].Value)
                {
                    DGTafsilLevel[DGTafsil_Checked.Index, e.RowIndex].Value = false;
                }
            }
            else if (e.ColumnIndex == DGTafsil_Checked.Index)
            {
                DGTafsilLevel[DGTafsil_Checked.Index, e.RowIndex].Value = !(bool)DGTafsilLevel[DGTafsil_Checked.Index, e.RowIndex].Value;
                if ((bool)DGTafsilLevel[DGTafsil_Checked.Index, e.RowIndex].Value)
                {
                    DGTafsilLevel[DGTafsil_JustList_Checked.Index, e.RowIndex].Value = true;
                }
            }
            // The highlight is recomputed after any click on a data row, including clicks on
            // columns other than the two checkboxes.
            HighLightGrid_TafsilLevel();
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }
}
