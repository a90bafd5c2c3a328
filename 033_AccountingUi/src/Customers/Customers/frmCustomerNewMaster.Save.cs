/*
 * Handles the save button of the customer form: it copies the controls into the customer entity
 * Str, validates it, saves it, and then updates the Moein account reached through the customer
 * group's tafsil group. A single ReturnedSaveFuncInfo collects errors, warnings and any exception
 * from these steps. The flag sabtBedonMoeinTafsil marks a run that the user stopped. Every return
 * passes through the finally block, which re-enables the button and then shows the errors, leaves
 * the form open after a stop, or closes it with DialogResult.OK.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using EntityCache.Business;
using FormCustom;
using PacketParser;
using PacketParser.BusinessLayer;
using Utilities = PacketParser.Utilities;

namespace AccountingUi.Customers.Customers
{
    public partial class frmCustomerNewMaster : AccountingBaseForm
    {
        private async void btn_sabt_OnClick(object sender, EventArgs e)
        {
            // Collects results from both required-field checks, CheckValidationAsync, both
            // SaveAsync calls and a caught exception, so the finally block can decide what to show
            // from this one object.
            ReturnedSaveFuncInfo result = new ReturnedSaveFuncInfo();
            // True when the user declines a dialog; the form then stays open with no error shown.
            // It is false on the success path and on error returns.
            bool sabtBedonMoeinTafsil = false;
            // The form can already be disposed when the handler runs, and then nothing is touched.
            if (IsDisposed)
                return;
            try
            {
                try
                {
                    var GlobalSetting = await LocalSettingBusiness.GetSettingAsync(ContextGuid);
                    // نمایش پیام در صورت وجود حساب با همین نام
                    btn_sabt.Enabled = false;

                    // Passes the trimmed name and family together with the current record's Guid.
                    // A non-null result triggers the Yes/No question below.
                    var ExistCus = await CusBusiness.GetByNameAsync(ContextGuid, txt_name.Text.Trim(), TXTFamily.Text.Trim(), Str.Guid);
                    if (ExistCus != null)
                    {
                        string Message = PacketParser.Utilities.GetTranslate("حساب دیگر با این نام وجود دارد ، مایل به ادامه هستید ؟");
                        var fa = new FrmShowErrorMessage(ContextGuid, Message,
                        PacketParser.Utilities.GetTranslate("هشدار سیستم"), MessageBoxButtons.YesNo);
                        if (fa.ShowDialog(this) == System.Windows.Forms.DialogResult.No)
                        {
                            fa.Dispose();
                            txt_name.Focus();
                            // Answering No focuses the name box. The flag keeps the finally block
                            // from closing the form.
                            sabtBedonMoeinTafsil = true;
                            return;
                        }
                        else
                        {
                            fa.Dispose();
                        }
                    }

                    // A code is generated only when the setting is on and the code box is empty,
                    // so a typed code is never replaced.
                    if (GlobalSetting.Customers.SuggestNextCode == true)
                    {
                        if (string.IsNullOrEmpty(TxtCode.Text))
                        {
                            await SetCodeAsync();
                        }
                    }


                    if (RBCust.Checked)
                    {
                        // A visitor is assigned only to a plain customer with a visitor picked,
                        // and then any supervisor is cleared.
                        if (ucCustomerVisitor1.VisitorGuid != null)
                        {
                            Str.SetVisitorGuid(ucCustomerVisitor1.VisitorGuid!.Value);
                            Str.SupervisorGuid = Guid.Empty;
                        }
                    }

                    if (RBVisitor.Checked)
                    {
                        // A visitor record has no visitor of its own. Its supervisor comes from
                        // CMBSuperViser only when a non-empty Guid is selected.
                        Str.SetVisitorGuid(Guid.Empty);
                        if (CMBSuperViser.SelectedValue != null && (Guid)CMBSuperViser.SelectedValue != Guid.Empty)
                            Str.SupervisorGuid = (Guid)CMBSuperViser.SelectedValue;
                        // Values of 100 or more are stored as 0. For example, a parsed 150 becomes
                        // 0, while 20 stays 20.
                        Str.BPercent = (float)(PacketParser.Utilities.ParseToDecimal(TXTVisitorPercent.Text, 0, 3) >= 100 ? 0 : PacketParser.Utilities.ParseToDecimal(TXTVisitorPercent.Text, 0, 3));
                    }
                    if (RBSUP.Checked)
                    {
                        Str.BPercent = (float)(PacketParser.Utilities.ParseToDecimal(TXTVisitorPercent.Text, 0, 3) >= 100 ? 0 : PacketParser.Utilities.ParseToDecimal(TXTVisitorPercent.Text, 0, 3));
                    }

                    Str.Family = PacketParser.Text.FixString(TXTFamily.Text.Trim());
                    Str.Name = PacketParser.Text.FixString(txt_name.Text.Trim());

                    Str.Date = FarsiDate1.MiladiDate;

                    // Empty or non-numeric text parses to 0 before it reaches SetCodeAsync.
                    await Str.SetCodeAsync(system, Utilities.ParseToLong(TxtCode.Text, 0));

                    if (CMBTitle?.SelectedValue != null) Str.TitleGuid = (Guid)CMBTitle.SelectedValue;
                    // The area set here is replaced further down from CmbArea, so the combo
                    // decides the stored area.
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

                    // The selected value's text must parse as a Guid. Otherwise Guid.Parse throws
                    // and the outer catch turns it into an error. An empty group only adds an
                    // error, so checking continues and the family check can add its message too.
                    if (cmb_group.SelectedValue != null && Guid.Parse(cmb_group.SelectedValue.ToString()) != Guid.Empty)
                        Str.GroupGuid = (Guid)cmb_group.SelectedValue;
                    else
                    {
                        result.AddError(Utilities.GetTranslate("انتخاب گروه الزامی است"));
                    }
                    if (cmbRole.SelectedValue != null)
                        Str.RoleGuid = (Guid)cmbRole.SelectedValue;

                    // Index 1 maps to NotContains and 2 to Contains. Index 0 or any other index
                    // stores the enum's zero value.
                    if (CmbTax.SelectedIndex >= 0)
                        Str.TaxType = CmbTax.SelectedIndex switch { 1 => PacketParser.Entities.EnTaxType.NotContains, 2 => PacketParser.Entities.EnTaxType.Contains, _ => 0 };

                    // When no type radio button is checked, the customer is saved as Haghighi.
                    if (RBHaghighi.Checked)
                        Str.CustType = PacketParser.Entities.CustomerType.Haghighi;
                    else if (RBHoghoghi_NODolati.Checked)
                        Str.CustType = PacketParser.Entities.CustomerType.HoghoghiNodolati;
                    else if (RBHoghoghi_Dolati.Checked)
                        Str.CustType = PacketParser.Entities.CustomerType.HoghoghiDolati;
                    else
                        Str.CustType = PacketParser.Entities.CustomerType.Haghighi;

                    Str.IsSupervisor = RBSUP.Checked;
                    Str.IsBazaryab = RBVisitor.Checked;
                    Str.IsEtebari = CHEtebari.Checked;
                    Str.DeliveryDate = DateTime.Now;
                    Str.Modified = DateTime.Now;

                    // Both required-field errors are checked together on the next line, so the
                    // user sees every missing field at once.
                    if (TXTFamily.Text.Trim() == "")
                        result.AddError(Utilities.GetTranslate("وارد کردن نام خانوادگی الزامی است"));

                    if (result.HasError)
                        return;


                    if (CmbArea.SelectedValue == null)
                    {
                        Str.AreaGuid = Guid.Empty;
                    }
                    else
                    {
                        Str.AreaGuid = (Guid)CmbArea.SelectedValue;
                    }

                    if (result.HasError)
                        return;

                    // Runs after all fields are copied and before the tafsil object is read.
                    SetMetaData();

                    // Name, status, description and the special flag are copied onto the object
                    // returned by GetTafsilAsync. They follow Str.FullName and the other values
                    // set above.
                    var ChangeName = await Str.GetTafsilAsync(system);
                    ChangeName.Name = Str.FullName;
                    ChangeName.Status = Str.Status;
                    ChangeName.Description = Str.Description;
                    ChangeName.IsSpecial = CHBSpecial.Checked;

                    // Cheque Checks
 
                    if (rbtChequeBargashti_Error.Checked)
                    {
                        // Each radio group is stored as Error, Warning or Success. Success is used
                        // when neither of the first two options is checked.
                        Str.ChequeBargashtiValidation = PacketParser.Entities.ReturnedState.Error;
                    }
                    else if (rbtChequeBargashti_Warning.Checked)
                    {
                        Str.ChequeBargashtiValidation = PacketParser.Entities.ReturnedState.Warning;
                    }
                    else
                    {
                        Str.ChequeBargashtiValidation = PacketParser.Entities.ReturnedState.Success;
                    }

                    if (rbtOrderTime_Error.Checked)
                    {
                        Str.OrderTasvieTimeValidation = PacketParser.Entities.ReturnedState.Error;
                    }
                    else if (rbtOrderTime_Warning.Checked)
                    {
                        Str.OrderTasvieTimeValidation = PacketParser.Entities.ReturnedState.Warning;
                    }
                    else
                    {
                        Str.OrderTasvieTimeValidation = PacketParser.Entities.ReturnedState.Success;
                    }

                    // A missing group leaves TafsilGroupGuid as Guid.Empty. The same null check
                    // decides below whether the Moein step can run.
                    var CusGroupB = await EntityCache.Business.CusGroupBusiness.GetAsync(ContextGuid, Str.GroupGuid);
                    Str.TafsilGroupGuid = CusGroupB?.TafsilGroupGuid ?? Guid.Empty;
                    // Called before validation and before the save that receives ucNumbers.List.
                    ucNumbers.EndEdit();
                    result.AddReturnedValue(await Str.CheckValidationAsync(system));
                    if (result.HasError) return;

                    if (result.HasWarning || result.HasInformation)
                    {
                        var faWarning = new FrmShowErrorMessage(ContextGuid, result,
                            PacketParser.Utilities.GetTranslate("هشدار در ثبت شخص"), MessageBoxButtons.OKCancel, false);
                        // Only DialogResult.Ignore lets the save go ahead. Any other answer stops
                        // the run and leaves the form open.
                        if (faWarning.ShowDialog(this) != DialogResult.Ignore)
                        {
                            sabtBedonMoeinTafsil = true;
                            return;
                        }
                        faWarning.Dispose();
                    }

                    if (_isAdd)
                    {
                        var local = EntityCache.ClsCache.GetCache(ContextGuid).Source == PacketParser.Entities.ENSource.Local;
                        // A new record is saved without a confirmation question.
                        result.AddReturnedValue(await Str.SaveAsync(system, ucNumbers.List));
                    }
                    else
                    {
                        var mm = Utilities.GetTranslate("مایل به اعمال تغییرات هستید ؟");
                        var faServerSave = new FrmShowErrorMessage(ContextGuid, mm,
                                PacketParser.Utilities.GetTranslate("هشدار سیستم"), MessageBoxButtons.YesNo);
                        // An edited record is saved only after the user answers Yes. Answering No
                        // stops the run like any other declined dialog.
                        if (faServerSave.ShowDialog(this) == DialogResult.Yes)
                        {
                            // The server status is reset to its zero value before the edited
                            // record is saved.
                            Str.ServerStatus = (PacketParser.Entities.ServerStatusForClient)0;
                            result.AddReturnedValue(await Str.SaveAsync(system, ucNumbers.List));
                        }
                        else sabtBedonMoeinTafsil = true;
                        faServerSave.Dispose();
                    }
                    // Any save error, or a declined edit, stops the run here, before the linked
                    // Moein account is touched.
                    if (result.HasError || sabtBedonMoeinTafsil)
                        return;
                    var CustomerTafsilGroup = await EntityCache.Business.Accounting.TafsilGroupBusiness.GetAsync(this.ContextGuid, CusGroupB?.TafsilGroupGuid ?? Guid.Empty, system);
                    // With no tafsil group, the run ends without error and the finally block
                    // closes the form as a successful save.
                    if (CustomerTafsilGroup == null) return;
                    // The Moein comes from the tafsil group's Moein Guid. Both its Tedadi and
                    // Peygiri flags take the value of CHTedadi before it is saved.
                    var MoeinB = await EntityCache.Business.Accounting.MoeinBusiness.GetAsync(ContextGuid, await CustomerTafsilGroup.GetMoeinGuidAsync());
                    MoeinB.Tedadi = CHTedadi.Checked;
                    MoeinB.Peygiri = CHTedadi.Checked;
                    result.AddReturnedValue(await MoeinB.SaveAsync(system, false, 0, true, PacketParser.Entities.Priority.Normal, 10, ""));
                    GlobalSetting = null;
                    CusGroupB = null;
                }
                catch (Exception exp)
                {
                    // The exception is logged and added to the result, so the finally block shows
                    // it as a save error.
                    Serilog.Log.Error(exp, "");
                    result.AddReturnedValue(exp);
                }
            }
            finally
            {
                // The awaits above give the form time to be closed. The controls are used only
                // while it still exists.
                if (!IsDisposed)
                {
                    btn_sabt.Enabled = true;
                    // Errors keep the form open so the user can correct the input.
                    if (result.HasError)
                        await this.ShowReturnedSavedFuncInfoAsync(result, Utilities.GetTranslate("خطا در ثبت شخص"));
                    else
                    {
                        if (sabtBedonMoeinTafsil == false)
                        {
                            // The saved customer's Guid, or Guid.Empty, is exposed before the form
                            // closes with OK.
                            CurrentCustumerGuid = Str?.Guid ?? Guid.Empty;
                            DialogResult = System.Windows.Forms.DialogResult.OK;
                            Close();
                        }
                    }
                }
            }
        }
    }
}
