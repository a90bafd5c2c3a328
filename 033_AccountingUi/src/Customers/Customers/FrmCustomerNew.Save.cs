/*
 * Handles the customer form's save button: it checks the entered person, copies the form controls
 * into the customer entity `Str`, validates it, saves it, and then updates the ledger account
 * behind its group. Every step adds its messages to one ReturnedSaveFuncInfo, and all exits jump
 * to the End label. The `show` flag means the user cancelled a prompt, so the form stays open and
 * no error list is shown. Errors are shown through ShowReturnedSavedFuncInfoAsync. A run with
 * neither errors nor `show` closes the dialog with OK.
 */
using EntityCache;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using FormCustom;
using FormCustom.Cache;
using PacketParser;
using PacketParser.Assistance.MultiLingual;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Settings.Accounting;
using System;
using System.Windows.Forms;
using CustomerEntity = EntityCache.Business.CusBusiness;
using Utilities = PacketParser.Utilities;

namespace AccountingUi.Customers.Customers
{
    public partial class FrmCustomerNew : CacheBaseForm
    {
        /// <summary>
        /// Because this is an async void event handler, exceptions are caught inside it and turned
        /// into returned errors rather than thrown to the caller.
        /// </summary>
        private async void btn_sabt_OnClick(object sender, EventArgs e)
        {
            // Collects the errors, warnings and information from every check and save, so the End
            // block can decide from one object whether to report or close.
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();



            // Set when a confirmation prompt is declined, so End leaves the form open without
            // showing an error list.
            bool show = false;
            if (IsDisposed) return;
            try
            {
                AccGlobalSettings settings = await LocalSettingBusiness.GetSettingAsync(ContextGuid);

                // The button stays disabled across the awaits below so a second click cannot start
                // another save. EndEdit commits any cell still being edited in the grid before the
                // data is read.
                btn_sabt.Enabled = false;
                DGrid.EndEdit();

                // Looks up a customer with the same trimmed name and family, also passing the
                // current record's Guid. A match only triggers a yes/no warning, so duplicates
                // remain allowed if the user confirms.
                var cusX = await CustomerEntity.GetByNameAsync(ContextGuid, txt_name.Text.Trim(), TXTFamily.Text.Trim(), Str.Guid);
                if (cusX is not null)
                {
                    string axMsg = "حساب دیگر با این نام وجود دارد ، مایل به ادامه هستید ؟";
                    FrmShowErrorMessage frm1 = new FrmShowErrorMessage(ContextGuid, axMsg, "هشدار سیستم", MessageBoxButtons.YesNo, true);
                    if (frm1.ShowDialog(this) == DialogResult.No)
                    {
                        frm1.Dispose();
                        txt_name.Focus();
                        show = true;
                        goto End;
                    }

                    frm1.Dispose();
                }

                if (settings.Customers.SuggestNextCode && string.IsNullOrEmpty(TxtCode.Text))
                    await SetCodeAsync();

                // For a plain customer with a visitor selected, the visitor is linked and any
                // supervisor link is cleared.
                if (RBCust.Checked && CMBVisitor.SelectedValue is not null)
                {
                    Str.SetVisitorGuid((Guid)CMBVisitor.SelectedValue);
                    Str.SupervisorGuid = Guid.Empty;
                }

                // A visitor must have a supervisor, so a null or empty selection ends the save
                // with an error.
                if (RBVisitor.Checked)
                {
                    if (CMBSuperViser.SelectedValue is null || (Guid)CMBSuperViser.SelectedValue == Guid.Empty)
                    {
                        ret.AddError("لطفا سوپروایزر را انتخاب نمایید");
                        goto End;
                    }

                    Str.SetVisitorGuid(Guid.Empty);
                    Str.SupervisorGuid = (Guid)CMBSuperViser.SelectedValue;
                    // A percentage of 100 or more is stored as 0, so 150 becomes 0 while 12.5
                    // stays 12.5.
                    Str.BPercent = (float)(Utilities.ParseToDecimal(TXTVisitorPercent.Text) >= 100m ? 0m : Utilities.ParseToDecimal(TXTVisitorPercent.Text));
                }

                if (RBSUP.Checked)
                {
                    Str.BPercent = (float)(Utilities.ParseToDecimal(TXTVisitorPercent.Text) >= 100m ? 0m : Utilities.ParseToDecimal(TXTVisitorPercent.Text));
                }

                Str.Family = PacketParser.Text.FixString(TXTFamily.Text.Trim());
                Str.Name = PacketParser.Text.FixString(txt_name.Text.Trim());
                Str.Date = FarsiDate1.MiladiDate;
                await this.Str.SetCodeAsync(EnSystem.Accounting, code: PacketParser.Utilities.ParseToLong(TxtCode.Text));

                if (CMBTitle?.SelectedValue is not null)
                    Str.TitleGuid = (Guid)CMBTitle.SelectedValue;
                Str.AreaGuid = this.AreaBusiness?.Guid;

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
                Str.Email = this.New_RSTR9.Text;

                Str.Etebar = New_Etebar.Value;

                if (cmb_group.SelectedValue is not null)
                    Str.GroupGuid = (Guid)cmb_group.SelectedValue;
                if (New_DefPrice.SelectedValue is not null)
                    Str.DefPrice = (EnPriceType)New_DefPrice.SelectedValue;
                if (CmbTax.SelectedIndex >= 0)
                    Str.TaxType = (EnTaxType)CmbTax.SelectedIndex;

                // When no type radio button is checked, the customer falls back to Haghighi, the
                // same as the first option.
                if (RBHaghighi.Checked)
                    Str.CustType = CustomerType.Haghighi;
                else if (RBHoghoghi_NODolati.Checked)
                    Str.CustType = CustomerType.HoghoghiNodolati;
                else if (RBHoghoghi_Dolati.Checked)
                    Str.CustType = CustomerType.HoghoghiDolati;
                else
                    Str.CustType = CustomerType.Haghighi;

                Str.IsSupervisor = RBSUP.Checked;
                Str.IsBazaryab = RBVisitor.Checked;
                Str.IsEtebari = CHEtebari.Checked;
                Str.DeliveryDate = DateTime.Now;
                Str.Modified = DateTime.Now;
                // The family check runs after the fields are assigned, so a failure here leaves
                // `Str` already modified while the form stays open.
                if (TXTFamily.Text.Trim() == "")
                {
                    ret.AddError("وارد کردن فامیل الزامی است");
                    goto End;
                }

                ret.AddReturnedValue(FillTafsilNumbers());


                if (CmbArea.SelectedValue == null)
                    Str.AreaGuid = Guid.Empty;
                else
                    Str.AreaGuid = (Guid?)CmbArea.SelectedValue;

                if(ret.HasError) goto End;
                SetMetaData();

                // The linked tafsil record takes its name, status and description from the
                // customer, so it must be fetched after those fields are filled.
                TafsilBusiness tf = await Str.GetTafsilAsync(system);
                tf.Name = Str.FullName;
                tf.Status = Str.Status;
                tf.Description = Str.Description;
                tf.IsSpecial = CHBSpecial.Checked;

                // Each radio group maps to a ReturnedState, and None is used when neither the
                // Error nor the Warning option is checked.
                if (rbtChequeBargashti_Error.Checked)
                    Str.ChequeBargashtiValidation = ReturnedState.Error;
                else if (rbtChequeBargashti_Warning.Checked)
                    Str.ChequeBargashtiValidation = ReturnedState.Warning;
                else
                    Str.ChequeBargashtiValidation = ReturnedState.None;

                if (rbtOrderTime_Error.Checked)
                    Str.OrderTasvieTimeValidation = ReturnedState.Error;
                else if (rbtOrderTime_Warning.Checked)
                    Str.OrderTasvieTimeValidation = ReturnedState.Warning;
                else
                    Str.OrderTasvieTimeValidation = ReturnedState.None;

                var tafsilGroup = await CusGroupBusiness.GetAsync(ContextGuid, Str.GroupGuid);

                // When the group is not found, the tafsil group Guid becomes Guid.Empty.
                Str.TafsilGroupGuid = tafsilGroup?.TafsilGroupGuid ?? Guid.Empty;
                ret.AddReturnedValue(await Str.CheckValidationAsync(EnSystem.Accounting, lstTafsilNumber));

                if (ret.HasError) goto End;

                // Warnings and information need confirmation. Saving continues only when the
                // dialog returns Ignore, and any other result sets `show` and stops without
                // saving.
                if (ret.HasWarning || ret.HasInformation)
                {
                    FrmShowErrorMessage frm = new FrmShowErrorMessage(ContextGuid, ret, "هشدار در ثبت شخص",
                        MessageBoxButtons.OKCancel);
                    if (frm.ShowDialog(this) != DialogResult.Ignore)
                    {
                        show = true;
                        goto End;
                    }

                    frm.Dispose();
                }

                if (_isAdd)
                {
                    // New records are saved immediately only when the cache source is Accounting,
                    // and otherwise at Normal priority.
                    bool immediately = ClsCache.GetCache(ContextGuid).Source == ENSource.Accounting;

                    ret.AddReturnedValue(await Str.SaveAsync(EnSystem.Accounting, false, false, 0, immediately,
                        Priority.Normal,
                        lstTafsilNumber: lstTafsilNumber,
                        faceExtension: PicFaceFileInfo, signExtension: PicSignFileInfo));
                }
                else
                {
                    string msg = "مایل به اعمال تغییرات هستید ؟";
                    FrmShowErrorMessage f3 = new FrmShowErrorMessage(ContextGuid, msg, "هشدار سیستم", MessageBoxButtons.YesNo, true);
                    // Declining the edit prompt saves nothing and keeps the form open.
                    if (f3.ShowDialog(this) == DialogResult.Yes)
                    {
                        // Edits are marked Updated and always saved immediately with Urgent
                        // priority.
                        Str.ServerStatus = ServerStatusForClient.Updated;
                        ret.AddReturnedValue(await Str.SaveAsync(EnSystem.Accounting, false, false, 0, true, Priority.Urgent, lstTafsilNumber: lstTafsilNumber, faceExtension: PicFaceFileInfo, signExtension: PicSignFileInfo));
                    }
                    else show = true;
                    f3.Dispose();
                }


                // After a save error or a declined edit, the account update below is skipped.
                if (ret.HasError || show) goto End;




                // If the group has no tafsil group, processing stops here, yet the save still
                // counts as successful and the form closes.
                var grp = await TafsilGroupBusiness.GetAsync(ContextGuid, tafsilGroup?.TafsilGroupGuid ?? Guid.Empty);
                if (grp is null) goto End;

                Guid moeinGuid = await grp.GetMoeinGuidAsync();

                var moein = await MoeinBusiness.GetAsync(ContextGuid, moeinGuid);

                // Both the Tedadi and Peygiri flags on the group's moein account follow the same
                // checkbox.
                moein.Tedadi = CHTedadi.Checked;
                moein.Peygiri = CHTedadi.Checked;

                ret.AddReturnedValue(await moein.SaveAsync(system));

            }
            catch (Exception exception)
            {
                // The exception is logged and then added to `ret`, so End reports it like any
                // other save error.
                Serilog.Log.Error(exception, "");
                ret.AddReturnedValue(exception);
            }
            // IsDisposed is checked again because the form may have been closed while dialogs were
            // open or calls were awaited. The button is re-enabled on every path.
            End:
            if (!IsDisposed)
            {
                btn_sabt.Enabled = true;

                if (ret.HasError)
                    await this.ShowReturnedSavedFuncInfoAsync(ret, "خطا در ثبت شخص");
                else
                {
                    if (show == false)
                    {
                        // The saved customer's Guid is exposed to the caller before the dialog
                        // closes with OK.
                        CurrentCustumerGuid = Str?.Guid ?? Guid.Empty;
                        DialogResult = DialogResult.OK;
                        Close();
                    }
                }
            }
        }
    }
}
