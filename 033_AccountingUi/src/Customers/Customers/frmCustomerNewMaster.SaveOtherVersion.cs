/*
 * Handles the save button of the customer form. It copies the form controls into the customer
 * object Str, validates them, saves the customer, and then sets the Tedadi and Peygiri flags on
 * the Moein account reached through the customer group's tafsil group. Errors from every step
 * collect in one ReturnedSaveFuncInfo, and each early return falls through to the finally block.
 * That block re-enables the button and either shows the collected errors or closes the form with
 * DialogResult.OK. The isOkPressed flag marks returns where the user backed out of a dialog, so
 * the form then stays open and shows no errors.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using AccountingUi.Customers.MasterController;
using AccountingUi.View;
using DevComponents.DotNetBar;
using EntityCache;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Centers;
using EntityCache.Business.CounterParts;
using EntityCache.Business.SaleRetail;
using EntityCache.Business.ShareHolder;
using EntityCache.DataGate;
using FormCustom;
using PacketParser;
using PacketParser.ApplicationConfig;
using PacketParser.Assistance.MultiLingual;
using PacketParser.BusinessLayer; 
using PacketParser.Entities;
using PacketParser.Main.Customer;
using PacketParser.Service;
using PacketParser.Settings.Accounting;
using PacketParser.Settings.Accounting.Sales;
using PacketParser.Settings.System;
using Serilog;
using Utilities = PacketParser.Utilities;

namespace AccountingUi.Customers.Customers
{
    public partial class frmCustomerNewMaster : AccountingBaseForm
    {
#pragma warning disable 0618
        /// <summary>
        /// Every exception thrown inside the try is logged and added to the result, so the finally
        /// block reports it instead of the handler failing silently.
        /// </summary>
        private async void btn_sabt_OnClick(object sender, EventArgs e)
        {
            ReturnedSaveFuncInfo returnedSaveFuncInfo = new ReturnedSaveFuncInfo();
            // When true, the user declined a dialog: nothing was saved, and the finally block
            // neither closes the form nor shows an error.
            bool isOkPressed = false;
            try
            {
                // This returns before the button is disabled; the finally block still runs but
                // does nothing, because IsDisposed is true.
                if (IsDisposed)
                    return;

                AccGlobalSettings accGlobalSetting = await EntityCache.Business.LocalSettingBusiness.GetSettingAsync(ContextGuid);

                // The button is disabled so repeated clicks do not start a second save while this
                // one awaits; the finally block re-enables it whenever the form still exists.
                btn_sabt.Enabled = false;
                CusBusiness existCusBusiness = await CusBusiness.GetByNameAsync(ContextGuid, txt_name.Text.Trim(), TXTFamily.Text.Trim(), Str.Guid);
                if (existCusBusiness != null)
                {
                    string messageWarning = Utilities.GetTranslate("حساب دیگر با این نام وجود دارد ، مایل به ادامه هستید ؟");
                            
                    using FrmShowErrorMessage frmShowErrorMessage = new FrmShowErrorMessage(ContextGuid, messageWarning, Utilities.GetTranslate("هشدار سیستم"), MessageBoxButtons.YesNo, true);
                    // Only "No" cancels the save; any other result from the duplicate-name warning
                    // lets it continue.
                    if (frmShowErrorMessage.ShowDialog(this) == DialogResult.No)
                    {
                        txt_name.Focus();
                        isOkPressed = true;
                        return;
                    }
                }

                // A next code is suggested only when the setting allows it and the code box is
                // empty, so a typed code is kept.
                if (accGlobalSetting.Customers.SuggestNextCode && string.IsNullOrEmpty(TxtCode.Text))
                    await SetCodeAsync();

                // For a plain customer, the chosen visitor is linked and any supervisor is
                // cleared.
                if (RBCust.Checked && CMBVisitor.SelectedValue != null)
                {
                    Str.SetVisitorGuid((Guid)CMBVisitor.SelectedValue);
                    Str.SupervisorGuid = Guid.Empty;
                }
                    

                if (RBVisitor.Checked)
                {
                    // A visitor needs a supervisor. The error added here is shown by the finally
                    // block, and the form stays open.
                    if (CMBSuperViser.SelectedValue == null || (Guid)CMBSuperViser.SelectedValue == Guid.Empty)
                    {
                        returnedSaveFuncInfo.AddError(Utilities.GetTranslate("لطفا سوپروایزر را انتخاب نمایید"));
                        return;
                    }
                    Str.SetVisitorGuid(Guid.Empty);
                    Str.SupervisorGuid = (Guid)CMBSuperViser.SelectedValue;
                    // A percent of 100 or more is stored as 0. For example, "120" gives 0 and "15"
                    // gives 15.
                    Str.BPercent = Utilities.ParseToDecimal(TXTVisitorPercent.Text) >= 100 ? 0 : Utilities.ParseToDecimal(TXTVisitorPercent.Text);
                }

                if (RBSUP.Checked)
                {
                    Str.BPercent = Utilities.ParseToDecimal(TXTVisitorPercent.Text) >= 100 ? 0 : Utilities.ParseToDecimal(TXTVisitorPercent.Text);
                }

                Str.Family = PacketParser.Text.FixString(TXTFamily.Text.Trim());
                Str.Name = PacketParser.Text.FixString(txt_name.Text.Trim());
                Str.Date = FarsiDate1.MiladiDate;
                // The code box is parsed here, after SetCodeAsync may have filled it.
                await Str.SetCodeAsync(EnSystem.Accounting, Utilities.ParseToLong(TxtCode.Text), "");
                
                if (CMBTitle?.SelectedValue != null)
                    Str.TitleGuid = (Guid)CMBTitle.SelectedValue;

                Str.AreaGuid = AreaBusiness?.Guid;
                Str.Address1 = PacketParser.Text.FixString(txt_address_work.Text.Trim());
                Str.Address2 = PacketParser.Text.FixString(txt_address_house.Text.Trim());
                Str.Description = PacketParser.Text.FixString(txt_desciption.Text.Trim());
                Str.Zip = PacketParser.Text.FixString(txt_zip.Text.Trim());
                Str.EtebarCheck = New_EtebarCheck.Value;
                Str.IsEtebari = CHEtebari.Checked;
                Str.User = PacketParser.Text.FixString(TXTUserName.Text);
                Str.Password = TXTPass.Text;
                Str.Job = TXTJob.Text;
                Str.Company = TXTCompany.Text;
                Str.CodeMeli = TXTCodeMeli.Text;
                Str.EghtesadiNo = TXTEghtesadiNO.Text;
                Str.Email = New_RSTR9.Text;
                Str.Etebar = New_Etebar.Value;
                // A missing group adds an error, but the remaining fields are still copied, so it
                // is reported together with the family-name check at the HasError test below.
                if (cmb_group.SelectedValue != null && Guid.Parse(cmb_group.SelectedValue.ToString()) != Guid.Empty)
                    Str.GroupGuid = (Guid)cmb_group.SelectedValue;
                else
                    returnedSaveFuncInfo.AddError(Utilities.GetTranslate("انتخاب گروه الزامی است"));

                if (cmbRole.SelectedValue!=null)
                    Str.RoleGuid = (Guid)cmbRole.SelectedValue;

                if(CmbTax.SelectedIndex>=0)
                    Str.TaxType = (TypeTax)CmbTax.SelectedIndex;
                
                // If no type radio button is checked, the customer falls back to OnlyPerson.
                if (RBHaghighi.Checked)
                    Str.CustType = CustomerType.OnlyPerson;
                else if (RBHoghoghi_NODolati.Checked)
                    Str.CustType = CustomerType.LegalNoGov;
                else if (RBHoghoghi_Dolati.Checked)
                    Str.CustType = CustomerType.LegalGov;
                else
                    Str.CustType = CustomerType.OnlyPerson;

                Str.IsSupervisor = RBSUP.Checked;
                Str.IsBazaryab = RBVisitor.Checked;
                Str.IsEtebari = CHEtebari.Checked;
                Str.DeliveryDate = DateTime.Now;
                Str.Modified = DateTime.Now;
                
                if (TXTFamily.Text.Trim() == "")
                    returnedSaveFuncInfo.AddError(Utilities.GetTranslate("وارد کردن نام خانوادگی الزامی است"));

                if (returnedSaveFuncInfo.HasError)
                    return;

                // This replaces the AreaGuid taken from AreaBusiness above, so the area combo box
                // decides the stored value; no selection stores Guid.Empty.
                if (CmbArea.SelectedValue == null)
                {
                    Str.AreaGuid = Guid.Empty;
                }
                else
                {
                    Str.AreaGuid = (Guid)CmbArea.SelectedValue;
                }

                if (returnedSaveFuncInfo.HasError)
                    return;

                SetMetaData();
                // The customer's ledger record gets the full name, status, description and special
                // flag; this method makes no separate save call for it.
                TafsilBusiness tafsilBusiness = await Str.GetTafsilAsync(system);
                tafsilBusiness.Name = Str.FullName;
                tafsilBusiness.Status = Str.Status;
                tafsilBusiness.Description = Str.Description;
                tafsilBusiness.IsSpecial = CHBSpecial.Checked;
                if (rbtChequeBargashti_Error.Checked)
                    Str.ChequeBargashtiValidation = ReturnedState.Error;
                else if (rbtChequeBargashti_Warning.Checked)
                    Str.ChequeBargashtiValidation = ReturnedState.Warning;
                else
                    Str.ChequeBargashtiValidation = ReturnedState.Ok;

                if (rbtOrderTime_Error.Checked)
                    Str.OrderTasvieTimeValidation = ReturnedState.Error;
                else if (rbtOrderTime_Warning.Checked)
                    Str.OrderTasvieTimeValidation = ReturnedState.Warning;
                else
                    Str.OrderTasvieTimeValidation = ReturnedState.Ok;

                // The group's tafsil group is copied onto the customer, and an unknown group gives
                // Guid.Empty. The same group object is used again after the save to find the Moein
                // account.
                CusGroupBusiness cusGroupBusiness = await EntityCache.Business.CusGroupBusiness.GetAsync(ContextGuid, Str.GroupGuid);

                if (cusGroupBusiness != null)
                    Str.TafsilGroupGuid = cusGroupBusiness.TafsilGroupGuid;
                else
                    Str.TafsilGroupGuid = Guid.Empty;

                // Validation results join the same collector. Errors stop the save here, and
                // warnings or information lead to the confirmation dialog below.
                returnedSaveFuncInfo.AddReturnedValue(await Str.CheckValidationAsync(EnSystem.Accounting, ucNumbers.List), ReturnedState.Ok);

                if (returnedSaveFuncInfo.HasError)
                    return;

                if (returnedSaveFuncInfo.HasWarning || returnedSaveFuncInfo.HasInformation)
                {
                    using FrmShowErrorMessage msg2 = new FrmShowErrorMessage(ContextGuid, returnedSaveFuncInfo, Utilities.GetTranslate("هشدار در ثبت شخص"), MessageBoxButtons.OKCancel);
                    // Only DialogResult.Ignore continues the save. Any other result keeps the form
                    // open with nothing saved.
                    if (msg2.ShowDialog(this) != DialogResult.Ignore)
                    {
                        isOkPressed = true;
                        return;
                    }
                }

                
                if (_isAdd)
                {
                    // A new customer is saved with Normal priority, and isServer reflects whether
                    // the cache for this context comes from the server.
                    bool isServer = ClsCache.GetCache(ContextGuid).Source == ENSource.Server;
                    
                    returnedSaveFuncInfo.AddReturnedValue(await Str.SaveAsync(EnSystem.Accounting,
                         false, false, 0,isServer,
                         Priority.Normal, true, "", "", 60000, false, ucNumbers.List,
                         10, "", PicFaceFileInfo, PicSignFileInfo, null));
                }
                else
                {
                    string messageWarning = Utilities.GetTranslate("مایل به اعمال تغییرات هستید ؟");
                            
                    using FrmShowErrorMessage frmShowErrorMessage = new FrmShowErrorMessage(ContextGuid, messageWarning, Utilities.GetTranslate("هشدار سیستم"), MessageBoxButtons.YesNo, true);
                    // Declining the edit saves nothing, leaves the ledger account untouched and
                    // keeps the form open.
                    if (frmShowErrorMessage.ShowDialog(this) == DialogResult.Yes)
                    {
                        // An edited customer is marked Waiting and always saved with isServer true
                        // and Urgent priority.
                        Str.ServerStatus = ServerStatusForClient.Waiting;
                        bool isServer = true;

                        returnedSaveFuncInfo.AddReturnedValue(await Str.SaveAsync(EnSystem.Accounting,
                         false, false, 0, isServer,
                         Priority.Urgent, true, "", "", 60000, false, ucNumbers.List,
                         10, "", PicFaceFileInfo, PicSignFileInfo, null));
                    }
                    else
                    {
                        isOkPressed = true;
                        return;
                    }
                }

                // A failed customer save skips the Moein update, and the finally block shows the
                // errors.
                if (returnedSaveFuncInfo.HasError)
                    return;

                // If no tafsil group is found, the method ends here without touching the Moein
                // account, and the form still closes as a successful save.
                TafsilGroupBusiness tafsilGroupBusiness = await EntityCache.Business.Accounting.TafsilGroupBusiness.GetAsync(ContextGuid, cusGroupBusiness?.TafsilGroupGuid ?? Guid.Empty);
                if (tafsilGroupBusiness == null)
                    return;
                Guid moeingGuid = await tafsilGroupBusiness.GetMoeinGuidAsync();
                MoeinBusiness moeinBusiness = await MoeinBusiness.GetAsync(ContextGuid, moeingGuid);

                // Both Moein flags follow the single CHTedadi checkbox, so checking it turns on
                // Tedadi and Peygiri together.
                moeinBusiness.Tedadi = CHTedadi.Checked;
                moeinBusiness.Peygiri = CHTedadi.Checked;

                returnedSaveFuncInfo.AddReturnedValue(await moeinBusiness.SaveAsync(system));

            }
            catch (Exception ex)
            {
                // The exception is logged and recorded as an error, so the finally block shows it
                // and keeps the form open.
                Log.Error(ex, "");
                returnedSaveFuncInfo.AddReturnedValue(ex);
            }
            finally
            {
                // The form may have been disposed during one of the awaits, so controls are
                // touched only if it still exists.
                if (IsDisposed==false)
                {
                    btn_sabt.Enabled = true;
                    if (returnedSaveFuncInfo.HasError)
                        await returnedSaveFuncInfo.ShowReturnedSavedFuncInfoAsync(this, Utilities.GetTranslate("خطا در ثبت شخص"));
                    else
                    {
                        if (isOkPressed == false)
                        {
                            // The saved customer's Guid is exposed to the caller before the form
                            // closes with OK; if Str is null, Guid.Empty is used.
                            CurrentCustumerGuid = Str?.Guid??Guid.Empty;
                            DialogResult = DialogResult.OK;
                            Close();
                        }
                    }
                }
            }
        }
#pragma warning restore 0618
    }
}
