/*
 * Saves the cashier being edited on this form and opens the cashier-group view. On save, text
 * fields, password, scale, cash-box and bank selections, default customer group, depot and access
 * flags are copied into _cashier. The cashier is then validated and saved. After a successful
 * save, the linked user record is reloaded and saved with Normal status, as is the previously
 * linked user if it changed. A shared result object collects every validation, save and exception
 * outcome, and the finally block uses it to decide between showing errors and closing with OK.
 */
using EntityCache.Business;
using EntityCache.Business.Accounting;
using FormCustom;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;
using System;
using System.Windows.Forms;
using static PacketParser.Utilities;
using BankBusiness = EntityCache.Business.Accounting.BankBusiness;
using DepotBusiness = EntityCache.Business.DepotBusiness;

namespace AccountingUi.Cashier {
    public partial class frmCashierNew : AccountingBaseForm {
        private async void btnSabt_OnClick(object sender, EventArgs e) {
            // The button is disabled while the save is awaited, so extra clicks during an
            // in-flight save return here.
            if (!btnSabt.Enabled) {
                return;
            }

            // Holds every outcome gathered below. HasError decides in the finally block whether
            // errors are shown or the form closes.
            ReturnedSaveFuncInfo returnedSaveInfo = new();
            var cancelled = false;

            try {
                btnSabt.Enabled = false;
                _cashier.Name = txtName.Text;
                _cashier.UserName = txtUserName.Text;
                _cashier.Description = txtDescription.Text;
                _cashier.Settings.Sell.WaitForUserAccept = CB_WaitForUserAccept.Checked;


                returnedSaveInfo.AddReturnedValue(await _cashier.CheckValidationAsync());

                returnedSaveInfo.AddReturnedValue(CheckPassWord());

                // Returning here still runs the finally block, which re-enables the button and
                // shows the collected validation errors; nothing has been saved yet.
                if (returnedSaveInfo.HasError) {
                    return;
                }


                // An empty password field keeps the existing HashedPassword. Otherwise the hash is
                // computed from the entered text and the cashier's Guid.
                if (!string.IsNullOrEmpty(txtPass_First.Text)) {
                    _cashier.HashedPassword = CashierBusiness.CalcHashedPassword(txtPass_First.Text, _cashier.Guid);
                }

                // If Current is null, Current?.Id > 0 is false, so a missing scale and a scale
                // with Id 0 both clear the stored scale info.
                if (Current?.Id > 0) {
                    _cashier.Settings.Sell.ScaleInfoForReadWeight = Current.ToMicroScaleInfo();
                }
                else {
                    _cashier.Settings.Sell.ScaleInfoForReadWeight = null;
                }

                _cashier.SandoghGuid = ((SandoghBusiness)SandoghBindingSource.Current)?.Guid;

                // If no bank is selected, ?.Guid gives null, which is unequal to Guid.Empty, so
                // null is stored. A bank whose Guid is Guid.Empty also ends as null. The same
                // holds for banks 2 to 4.
                if (((BankBusiness)BankhesabBindingSource_1.Current)?.Guid != Guid.Empty) {
                    _cashier.BankGuid1 = ((BankBusiness)BankhesabBindingSource_1.Current)?.Guid;
                }
                else {
                    _cashier.BankGuid1 = null;
                }

                if (((BankBusiness)BankhesabBindingSource_2.Current)?.Guid != Guid.Empty) {
                    _cashier.BankGuid2 = ((BankBusiness)BankhesabBindingSource_2.Current)?.Guid;
                }
                else {
                    _cashier.BankGuid2 = null;
                }

                if (((BankBusiness)BankhesabBindingSource_3.Current)?.Guid != Guid.Empty) {
                    _cashier.BankGuid3 = ((BankBusiness)BankhesabBindingSource_3.Current)?.Guid;
                }
                else {
                    _cashier.BankGuid3 = null;
                }

                if (((BankBusiness)BankhesabBindingSource_4.Current)?.Guid != Guid.Empty) {
                    _cashier.BankGuid4 = ((BankBusiness)BankhesabBindingSource_4.Current)?.Guid;
                }
                else {
                    _cashier.BankGuid4 = null;
                }

                _cashier.DefaultCusGroup = ((CusGroupBusiness)CustGroupBindingSource.Current).Guid;
                _cashier.DepotGuid = ((DepotBusiness)ProductsanbarBindingSource.Current)?.Guid;

                // Awaited before SaveAsync, which is called with changesUserLevel: true.
                await ChangeUserLevelAsync();

                _cashier.AllVisitorAccess = CHBDastrasi_ALLVisitors.Checked;
                _cashier.VisitorGuid = _cashier.VisitorGuid;

                _cashier.AllDepotsAccess = CHBDastrasi_ALLDepots.Checked;
                _cashier.AllSandoghsAccess = CHBDastrasi_ALLSandoghs.Checked;
                _cashier.AllBanksAccess = CHBDastrasi_ALLBanks.Checked;
                _cashier.Settings.Sell.WaitForUserAccept = CB_WaitForUserAccept.Checked;


                // Both branches set Normal status and save the same way; only an edit asks for
                // confirmation first.
                if (IsAdd) {
                    _cashier.ServerStatus = ServerStatusForClient.Normal;
                    returnedSaveInfo.AddReturnedValue(await _cashier.SaveAsync(true, null, changesUserLevel: true));
                }
                else {
                    // On edit, choosing No returns with no error, so the finally block re-enables
                    // the button and leaves the form open.
                    if (MessageBox.Show(GetTranslate("آیا برای اعمال تغییرات مطمئن هستید؟"), GetTranslate("هشدار"), MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign) ==
                        DialogResult.No) {
                        cancelled = true;
                        return;
                    }

                    _cashier.ServerStatus = ServerStatusForClient.Normal;
                    returnedSaveInfo.AddReturnedValue(await _cashier.SaveAsync(true, null, changesUserLevel: true));
                }

                if (!returnedSaveInfo.HasError) {
                    // Runs only after the cashier save succeeded. The currently assigned user is
                    // reloaded from the database and saved again with Normal status.
                    var user = await UserAccBusiness.GetFromDatabaseAsync(ContextGuid, _cashier.UserGuid);
                    user.ServerStatus = ServerStatusForClient.Normal;

                    returnedSaveInfo.AddReturnedValue(await user.SaveAsync());

                    // When an edit moved the cashier to a different user, the previously linked
                    // user is reloaded and saved with Normal status as well.
                    if (_originalCashier != null) {
                        if (_originalCashier.UserGuid != Guid.Empty) {
                            if (_originalCashier.UserGuid != _cashier.UserGuid) {
                                var originalUser = await UserAccBusiness.GetFromDatabaseAsync(ContextGuid, _originalCashier.UserGuid);
                                originalUser.ServerStatus = ServerStatusForClient.Normal;

                                returnedSaveInfo.AddReturnedValue(await originalUser.SaveAsync());
                            }
                        }
                    }
                }
            }
            catch (Exception ex) {
                // Exceptions are logged and added to the result, so the finally block reports them
                // instead of closing the form.
                Log.Error(ex, "");
                returnedSaveInfo.AddReturnedValue(ex);
            }
            finally {
                btnSabt.Enabled = true;

                if (returnedSaveInfo.HasError) {
                    await this.ShowReturnedSavedFuncInfoAsync(returnedSaveInfo, GetTranslate("خطا در ثبت کاربر"));
                }
                else if (!cancelled) {
                    _originalCashier = null;
                    DialogResult = DialogResult.OK;
                    Close();
                }
            }
        }

        private async void MVI_View_Groups_onClick(object sender, EventArgs e) {
            // Passes true when there is no cashier or its UserGuid is Guid.Empty, meaning the
            // cashier has no linked user.
            await ViewCashierGroup((_cashier?.UserGuid ?? Guid.Empty) == Guid.Empty);
        }
    }
}
