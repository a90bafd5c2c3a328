/*
 * Saves the cashier being added or edited on this form. The save handler copies the inputs onto
 * `_cashier` and collects validation and password-check results. It stores the password hash,
 * scale, fund, bank, customer-group and depot selections, then saves the cashier, its linked user
 * and any previously linked user. All outcomes gather in one `ReturnedSaveFuncInfo`, which the
 * `finally` block either shows as errors or turns into closing the form with OK. Changing the
 * customer-group selection refreshes the group view, based on whether the cashier has a linked
 * user.
 */
using BehComponents;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using FormCustom;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Scale;
using PacketParser.Settings.Accounting;
using Serilog;
using System;
using System.Windows.Forms;
using Utilities = PacketParser.Utilities;

namespace AccountingUi.Cashier
{
    public partial class frmCashierNew : AccountingBaseForm
    {
        private async void btnSabt_OnClick(object sender, EventArgs e)
        {
            // Stops a second click from starting another save while this one is still awaiting,
            // because the button stays disabled from here until the `finally` block.
            if (!btnSabt.Enabled) return;

            ReturnedSaveFuncInfo returnedSaveFuncInfo = new ReturnedSaveFuncInfo();
            var isCanceled = false;
            try
            {
                btnSabt.Enabled = false;
                _cashier.Name = txtName.Text;
                _cashier.UserName = txtUserName.Text;
                _cashier.Description = txtDescription.Text;
                _cashier.Settings.Sell.WaitForUserAccept = CB_WaitForUserAccept.Checked;

                // Validation and the password check are both added before the error test, so the
                // user sees every problem from both at once.
                var l = await _cashier.CheckValidationAsync(system);
                returnedSaveFuncInfo.AddReturnedValue(l);

                returnedSaveFuncInfo.AddReturnedValue(CheckPassWord());
                if (returnedSaveFuncInfo.HasError) return;

                // With an empty password box the stored hash is left as it is, so an edit without
                // retyping keeps the old password; the hash is computed from the password together
                // with the cashier's `Guid`.
                if (!string.IsNullOrEmpty(txtPass_First.Password))
                {
                    _cashier.HashedPassword = CashierBusiness.CalcHashedPassword(txtPass_First.Password, _cashier.Guid);
                }

                // A null `Current` makes the lifted comparison false, so having no scale, or one
                // with `Id` 0, clears the setting.
                if (Current?.Id > 0)
                {
                    _cashier.Settings.Sell.ScaleInfoForReadWeight = Current.ToMicroScaleInfo();
                }
                else
                {
                    _cashier.Settings.Sell.ScaleInfoForReadWeight = null;
                }

                _cashier.SandoghGuid = ((SandoghBusiness)SandoghBindingSource.Current)?.Guid;

                // A bank slot with no selection, or with a selection whose `Guid` is `Guid.Empty`,
                // is stored as null rather than as an empty guid; the same rule applies to all
                // four slots.
                if ((((BankBusiness)BankhesabBindingSource_1.Current)?.Guid ?? Guid.Empty) != Guid.Empty)
                {
                    _cashier.BankGuid1 = ((BankBusiness)BankhesabBindingSource_1.Current)?.Guid;
                }
                else
                {
                    _cashier.BankGuid1 = null;
                }
                if ((((BankBusiness)BankhesabBindingSource_2.Current)?.Guid ?? Guid.Empty) != Guid.Empty)
                {
                    _cashier.BankGuid2 = ((BankBusiness)BankhesabBindingSource_2.Current)?.Guid;
                }
                else
                {
                    _cashier.BankGuid2 = null;
                }
                if ((((BankBusiness)BankhesabBindingSource_3.Current)?.Guid ?? Guid.Empty) != Guid.Empty)
                {
                    _cashier.BankGuid3 = ((BankBusiness)BankhesabBindingSource_3.Current)?.Guid;
                }
                else
                {
                    _cashier.BankGuid3 = null;
                }
                if ((((BankBusiness)BankhesabBindingSource_4.Current)?.Guid ?? Guid.Empty) != Guid.Empty)
                {
                    _cashier.BankGuid4 = ((BankBusiness)BankhesabBindingSource_4.Current)?.Guid;
                }
                else
                {
                    _cashier.BankGuid4 = null;
                }

                _cashier.DefaultCusGroup = ((CusGroupBusiness)CustGroupBindingSource.Current).Guid;
                _cashier.DepotGuid = ((DepotBusiness)ProductsanbarBindingSource.Current)?.Guid;
                // These two calls finish before the confirmation prompt below.
                await ChangeUserLevelAsync();
                await SAZAndUpdateLogin();

                _cashier.AllVisitorAccess = CHBDastrasi_ALLVisitors.Checked;
                _cashier.VisitorGuid = _cashier.VisitorGuid;
                _cashier.AllDepotsAccess = CHBDastrasi_ALLDepots.Checked;
                _cashier.AllSandoghsAccess = CHBDastrasi_ALLSandoghs.Checked;
                _cashier.AllBanksAccess = CHBDastrasi_ALLBanks.Checked;
                _cashier.Settings.Sell.WaitForUserAccept = CB_WaitForUserAccept.Checked;


                // A new cashier is saved without asking. An edit needs a Yes answer; No sets
                // `isCanceled`, so the `finally` block neither reports an error nor closes the
                // form.
                if (IsAdd)
                {
                    // no action
                }
                else
                {
                    if (MessageBox.Show(Utilities.GetTranslate("آیا برای اعمال تغییرات مطمئن هستید؟"), Utilities.GetTranslate("هشدار"), MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign) == DialogResult.No)
                    {
                        isCanceled = true;
                        return;
                    }
                }

                // ذخیره اطلاعات
                _cashier.ServerStatus = PacketParser.Entities.ServerStatusForClient.CreateNew;
                // The linked users below are only touched once the cashier itself has saved
                // without error.
                returnedSaveFuncInfo.AddReturnedValue(await _cashier.SaveAsync(true, null, 0, system));
                if (returnedSaveFuncInfo.HasError) return;

                // The user is reloaded by the cashier's `UserGuid` and saved again with
                // `CreateNew` status. An error here is recorded, but it does not stop the
                // previous-user step.
                var _User = await UserAccBusiness.GetFromDatabaseAsync(ContextGuid, _cashier.UserGuid);
                _User.ServerStatus = PacketParser.Entities.ServerStatusForClient.CreateNew;
                returnedSaveFuncInfo.AddReturnedValue(await _User.SaveAsync(true, system));

                // When an edit has moved the cashier to a different user, the previously linked
                // user is reloaded and saved again as well.
                if (_originalCashier != null && _originalCashier.UserGuid != Guid.Empty && _originalCashier.UserGuid != _cashier.UserGuid)
                {
                    var _OldUser = await UserAccBusiness.GetFromDatabaseAsync(ContextGuid, _originalCashier.UserGuid);
                    _OldUser.ServerStatus = PacketParser.Entities.ServerStatusForClient.CreateNew;
                    returnedSaveFuncInfo.AddReturnedValue(await _OldUser.SaveAsync(true, system));
                    if (returnedSaveFuncInfo.HasError) return;
                }

            }
            catch (Exception ex)
            {
                // The exception is added to the result, so the `finally` block shows it instead of
                // closing the form.
                Log.Error(ex, "");
                returnedSaveFuncInfo.AddReturnedValue(ex);
            }
            finally
            {
                // This also runs on every early return. Any exit without a recorded error or a
                // declined confirmation closes the form with OK.
                btnSabt.Enabled = true;

                if (returnedSaveFuncInfo.HasError)
                {
                    await this.ShowReturnedSavedFuncInfoAsync(returnedSaveFuncInfo, Utilities.GetTranslate("خطا در ثبت کاربر"));
                }
                else if (!isCanceled)
                {
                    // `_originalCashier` is cleared only on a successful, confirmed save.
                    _originalCashier = null;
                    this.DialogResult = DialogResult.OK;
                    this.Close();
                }
            }
        }

        private async void CustGroupBindingSource_CurrentItemChanged(object sender, EventArgs e)
        {
            // Passes true when there is no cashier or its `UserGuid` is `Guid.Empty`, meaning no
            // user is linked yet.
            await ViewCashierGroup((_cashier?.UserGuid ?? Guid.Empty) == Guid.Empty);
        }
    }
}
