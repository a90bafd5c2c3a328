/*
 * Loads the cashier form's lookup data off the UI thread and hands it to the UI thread for
 * display. LoadComboData fetches four compact customer records, the scales, depots, cash boxes and
 * banks, waits for the window handle, then loads levels and customer groups, starts a
 * fire-and-forget fare-colour load and queues ShowData through BeginInvoke.
 * LoadFareOrderCreditAsync uses the same handle wait to tint btnToFactor. LoadOperatorAsync checks
 * the current cashier user's rights, can let the operator pick a user in a dialog, and shows that
 * user's name. All three log exceptions and swallow them.
 */
using AccountingDal;
using AccountingUi.Accounting.Cheque.Recieve;
using AccountingUi.BalanceSanad.Recieve;
using AccountingUi.CashRpt;
using AccountingUi.Doc;
using AccountingUi.DocRpt.CustomerRpt;
using AccountingUi.DocRpt.ProductRpt;
using AccountingUi.Help;
using AccountingUi.Notification;
using AccountingUi.Product;
using AccountingUi.WareHouse;
using ActivationPacketParserStandard;
using CheckRPT;
using DevComponents.DotNetBar;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using Microsoft.EntityFrameworkCore;
using MyPacket;
using PacketParser.BusinessLayer;
using PacketParser.Entities.Web;
using PayamakUi.ucManageService;
using PayamakUi.ucSendMain;
using PrintV6;
using Serilog;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using FormCustom;
using PacketParser.DataAccessLayer.EFCore;
using static EntityCache.Business.BusinessHelpers.SettingHelpers;
using static EntityCache.Uitls.PacketsString;
using static EntityCache.Business.Statiques;
using static PacketParser.Utilities;
using PacketParser.Client;
using AccountingUi.User;
using Microsoft.VisualBasic;
using PacketParser.Entities;
using PacketParser.SignalR;

namespace AccountingUi.Cashier
{
    public partial class frmCashierNew
    {
        private async Task LoadComboData(CancellationToken token)
        {
            try
            {
                // Each of these four lookups passes Guid.Empty when the matching cashier Guid is
                // null.
                var cusCompactByVisitorGuid = await CusCompactBusiness.GetAsync(ContextGuid, system, _cashier.VisitorGuid ?? Guid.Empty);
                var cusCompactByUserGuid = await CusCompactBusiness.GetAsync(ContextGuid, system, await _cashier.GetCusGuidAsync(system) ?? Guid.Empty);
                var cusCompactByReceptionGuid = await CusCompactBusiness.GetAsync(ContextGuid, system, _cashier.ReceptionSmsCustomerGuid ?? Guid.Empty);
                var cusCompactByPardakhtGuid = await CusCompactBusiness.GetAsync(ContextGuid, system, _cashier.PardakhtSmsCustomerGuid ?? Guid.Empty);

                var listScale = await scaleInfoService.GetAllAsync();
                // The fetched scales replace _scales, and an empty list is used when the service
                // returns nothing.
                _scales = listScale?.value?.ToList() ?? new List<ScaleUi_CSharp.Entities.ScaleInfo>();
                // Unlike the lists below, the placeholder is appended last, so with no scales
                // fetched the list holds only this entry.
                _scales.Add(new ScaleUi_CSharp.Entities.ScaleInfo() { Name = GetTranslate("<عدم انتخاب>") });

                // Each of the depot, cash box and bank lists starts with a placeholder whose Guid
                // is Guid.Empty, so index 0 stands for no selection.
                var lstDepot = new List<DepotBusiness>();
                DepotBusiness depotDefault = new DepotBusiness(ContextGuid)
                {
                    Name = GetTranslate("<انتخاب انبار>"),
                    Guid = Guid.Empty
                };
                lstDepot.Add(depotDefault);
                
                var lstSandogh = new List<SandoghBusiness>();
                var sandoghDefault = await SandoghBusiness.GetFactoryAsync(new TafsilBusiness(ContextGuid)
                {
                    Name = GetTranslate("<انتخاب صندوق>"),
                    Guid = Guid.Empty
                });
                
                var lstData = await DepotBusiness.GetAllAsync(ContextGuid, system, true);
                if (lstData != null && lstData.Any())
                {
                    lstDepot.AddRange(lstData);
                }
                // The placeholder is added before the fetched cash boxes, so it stays first like
                // the depot placeholder.
                lstSandogh.Add(sandoghDefault);
                
                var lstDataSandogh = await SandoghBusiness.GetAllAsync(ContextGuid, system, onlyActive: true);
                if (lstDataSandogh != null && lstDataSandogh.Any())
                {
                    lstSandogh.AddRange(lstDataSandogh);
                }

                var lstBank = new List<BankBusiness>();
                var bankDefault = await BankBusiness.GetFactoryAsync(new TafsilBusiness(ContextGuid)
                {
                    Name = GetTranslate("<انتخاب بانک>"),
                    Guid = Guid.Empty
                });
                lstBank.Add(bankDefault);
                var lstDataBank = await BankBusiness.GetAllAsync(ContextGuid, system, loadTafsilTat: true);
                if (lstDataBank != null && lstDataBank.Any())
                {
                    lstBank.AddRange(lstDataBank);
                }

                // BeginInvoke throws when the control has no window handle, so this polls every
                // 100 ms until one exists. If the token is cancelled or the form is disposed, it
                // returns without ever calling ShowData.
                while (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (token.IsCancellationRequested || IsDisposed)
                        return;
                }

                // These two loads are awaited in turn, and both finish before ShowData is queued.
                await LoadLevelsAsync();
                await LoadCustomerGroupAsync(token);

                // This runs unawaited on the thread pool and catches its own errors, so the button
                // colour may be set before or after ShowData runs.
                _ = Task.Run(() => LoadFareOrderCreditAsync(token));
                // BeginInvoke queues ShowData and returns at once, so LoadComboData completes
                // before the controls are filled.
                BeginInvoke(new Action(() =>
                {
                    ShowData(
                        cusCompactByVisitorGuid,
                        cusCompactByUserGuid,
                        cusCompactByReceptionGuid,
                        cusCompactByPardakhtGuid,
                        lstDepot,
                        lstSandogh,
                        lstBank);
                }));
            }
            catch (Exception exception)
            {
                // Failures end here with only a log entry, so the caller never sees them and no
                // partial data is shown.
                Log.Error(exception,"");
            }
        }

        private async Task LoadFareOrderCreditAsync(CancellationToken token)
        {
            try
            {
                // Nothing happens when there is no cashier or its FareTafsilGuid is null or empty.
                if ((_cashier?.FareTafsilGuid ?? Guid.Empty) != Guid.Empty)
                {
                    var tafsil = await EntityCache.Business.Accounting.TafsilBusiness.GetAsync(ContextGuid, system, _cashier.FareTafsilGuid.Value);
                    // The form may be disposed while the fetch is awaited, so this is checked
                    // again afterwards.
                    if (tafsil is null || IsDisposed || token.IsCancellationRequested)
                        return;

                    while (!IsHandleCreated)
                    {
                        await Task.Delay(100);
                        if (IsDisposed || token.IsCancellationRequested)
                            return;
                    }

                    BeginInvoke(new Action(() =>
                    {
                        // The current colour is kept when the tafsil has no colour.
                        btnToFactor.BackColor = tafsil.Color ?? btnToFactor.BackColor;
                    }));
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private async Task LoadOperatorAsync(bool isShowFrmusermain)
        {
            try
            {
                // The rights checked belong to the current cashier's user, not to _cashier's user,
                // and all four User flags must be true.
                UserAccBusiness user = await (await CashierBusiness.GetCurrentCashierAsync(ContextGuid, default)).GetUserAsync();
                if (!user.UserAccess.User.User_Update || !user.UserAccess.User.User_Access || !user.UserAccess.User.User_See || !user.UserAccess.User.User_Insert)
                {
                    // This exception is caught by the catch below, so a denial is only logged and
                    // txtUser is left unchanged.
                    throw new AccessViolationException(GetTranslate("عدم دسترسی کاربر به این بخش"));
                }

                user = await UserAccBusiness.GetAsync(ContextGuid, _cashier?.UserGuid ?? Guid.Empty);
                if (isShowFrmusermain)
                {
                    // The title changes before the dialog opens and stays changed even if the
                    // dialog is cancelled.
                    Text = IsAdd ? GetTranslate("افزودن کاربر جدید") : GetTranslate("ویرایش کاربر");
                    User.frmUserMainNew frm = new User.frmUserMainNew(ContextGuid, true, _version, _current, Access);
                    // On cancel the method returns before txtUser is touched, so the earlier name
                    // stays.
                    if (frm.ShowDialog(this) != DialogResult.OK)
                        return;

                    _cashier.UserGuid = frm.SelectedGuid;
                    user = await UserAccBusiness.GetAsync(ContextGuid, _cashier?.UserGuid ?? Guid.Empty);
                    txtUser.Text = user.Name;
                }

                // This falls back to an empty string when no user is found, and after the dialog
                // path it writes the same name again.
                txtUser.Text = user?.Name ?? "";
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
    }
}
