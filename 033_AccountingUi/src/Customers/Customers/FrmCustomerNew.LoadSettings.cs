/*
 * Fills the customer add/edit form from the customer held in Str and from related lookups.
 * LoadSettings first awaits every data fetch and list load one after another. It then writes the
 * values into controls inside one immediately invoked async block, which rechecks disposal and
 * cancellation between groups of assignments. LoadCustomerGroup and LoadMetaDataAsync are separate
 * entry points: the first binds a group list to the binding source that cmb_group reads, and the
 * second routes key/value metadata into the extra fields. All three log exceptions instead of
 * rethrowing, so a failure can leave the form partly filled.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Global;
using EntityCache.Ui;
using FormCustom.Cache;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Settings.Accounting;
using Serilog;


namespace AccountingUi.Customers.Customers
{
    public partial class FrmCustomerNew : CacheBaseForm
    {
        /// <summary>
        /// Runs every await in sequence with nothing in parallel, so all lookup data and list loads
        /// have finished before the block below writes to any control.
        /// </summary>
        private async Task LoadSettings(CancellationToken token)
        {
            var setting = await LocalSettingBusiness.GetSettingAsync(ContextGuid);
            // Looks up the account configured as the customer account on a fresh
            // TafsilLevelSettings; only its Tedadi flag is read below.
            var moein = await MoeinBusiness.GetAsync(ContextGuid, new TafsilLevelSettings().CustomerMoeinGuid);
            var tafsil = await Str.GetTafsilAsync(system, token);
            // Asks for the next code within the customer's own group; the result decides TxtCode
            // further down.
            var codeTafsili = await CusBusiness.GetNextCodeAsync(ContextGuid, Str.GroupGuid, token);
            await UpdateVisitorArea(Str.AreaGuid, token);
            await LoadBazaryabAsync(token);
            await LoadSupAsync(token);
            await LoadNumbersAsync(token);
            await LoadTafsilLevelAsync(token);
            await LoadImage(token);
            await UpdateCustomerGroupAsync();
            await UpdateCustomerTitleAsync();


            // The lambda is cast to Func<Task> so it can be invoked and awaited in place; its
            // catch logs any failure while writing controls, and LoadSettings then finishes
            // normally.
            await ((Func<Task>)(async () =>
            {
                try
                {
                    // This checkpoint and the later ones return quietly, so a form closed or
                    // cancelled mid-load stops being written to.
                    if (IsDisposed || token.IsCancellationRequested) return;
                    cmb_group.DataSource = CoustomersgroupBindingSource;
                    ( this ).SetPanelUi(pnlConnection, picConnection);
                    ( this ).SetPanelUi(pnlAccount, picAccount);
                    ( this ).SetPanelUi(pnlPic, picPic);
                    ( this ).SetPanelUi(pnlOther, picOther);
                    ( this ).lblAdd1.Text = $@"&{setting.Customers.HomeAddress} : ";
                    ( this ).lblAdd2.Text = $@"&{setting.Customers.WorkAddress} : ";
                    ( this ).Text = @$"{(_isAdd ? "افزودن اشخاص" : "ویرایش اشخاص")}";
                    // A null Str, moein or tafsil leaves the matching box unchecked instead of
                    // throwing.
                    CHEtebari.Checked = Str?.IsEtebari ?? false;
                    this.CHTedadi.Checked = moein?.Tedadi ?? false;
                    this.CHBSpecial.Checked = tafsil?.IsSpecial ?? false;
                    priceTypeForDisplayBindingSource1.DataSource = PriceTypeForDisplay.GetPriceType(Document.CustomerEntry, false);
                    // A customer with no default price type gets the value 1 in the combo; any
                    // other type is cast to short, the same type used for the fallback.
                    if (Str.DefPrice == EnPriceType.none)
                        New_DefPrice.SelectedValue = ( short )1;
                    else
                        New_DefPrice.SelectedValue = ( short )Str.DefPrice;
                    if (IsDisposed || token.IsCancellationRequested) return;
                    New_EtebarCheck.Value = Str.EtebarCheck;
                    TXTUserName.Text = Str.User;
                    TXTPass.Text = Str.Password;
                    txt_name.Text = Str.Name;
                    TXTFamily.Text = Str.Family;
                    // The area is only selected for a real guid; null or Guid.Empty leaves the
                    // combo's current selection untouched.
                    if (Str.AreaGuid != null && Str.AreaGuid != Guid.Empty)
                        CmbArea.SelectedValue = Str.AreaGuid.Value;
                    txt_desciption.Text = Str.Description;
                    txt_address_work.Text = Str.Address1;
                    txt_address_house.Text = Str.Address2;
                    txt_zip.Text = Str.Zip;
                    FarsiDate1.MiladiDate = Str.Date;
                    cmb_group.SelectedValue = Str.GroupGuid;
                    // The precomputed code is used when it is non-zero and a group is selected.
                    // For example, 1205 shows "1205". If it was 0 but a group is selected, the
                    // code is fetched again for the combo's value, this time without the token.
                    // With no group, the code box is cleared.
                    if (codeTafsili != 0 && cmb_group.SelectedValue != null && ( Guid )cmb_group.SelectedValue != Guid.Empty)
                        this.TxtCode.Text = codeTafsili.ToString();
                    else if (cmb_group.SelectedValue != null && ( Guid )cmb_group.SelectedValue != Guid.Empty)
                        TxtCode.Text = ( await CusBusiness.GetNextCodeAsync(ContextGuid, ( Guid )cmb_group.SelectedValue) ).ToString();
                    else
                        this.TxtCode.Text = "";
                    CMBTitle.SelectedValue = Str.TitleGuid;
                    if (IsDisposed || token.IsCancellationRequested) return;
                    TXTUserName.Text = Str.User;
                    TXTPass.Text = Str.Password;
                    TXTJob.Text = Str.Job;
                    TXTCompany.Text = Str.Company;
                    TXTCodeMeli.Text = Str.CodeMeli;
                    TXTEghtesadiNO.Text = Str.EghtesadiNo;
                    // "0.###" keeps up to three decimals and drops trailing zeros: 12.5 shows
                    // "12.5", 10 shows "10", 3.14159 shows "3.142".
                    TXTVisitorPercent.Text = Str.BPercent.ToString("0.###");
                    New_EtebarCheck.Text = Str.EtebarCheck.ToString("0.###");
                    New_Etebar.Value = Str.Etebar;
                    RBVisitor.Checked = Str.IsBazaryab;
                    RBSUP.Checked = Str.IsSupervisor;
                    // The customer radio is checked only when neither role flag is set.
                    // ChangeCustType runs after all three radios are set, so it sees their final
                    // state.
                    RBCust.Checked = !Str.IsSupervisor && !Str.IsBazaryab;
                    ( this ).ChangeCustType();
                    New_RSTR9.Text = Str.Email;
                    // The visitor is looked up only for a plain customer, and the supervisor is
                    // filled only for a visitor; the other combo keeps its previous value.
                    if (RBCust.Checked)
                        CMBVisitor.SelectedValue = await Str.GetVisitorGuidAsync(null, token);
                    if (RBVisitor.Checked)
                        CMBSuperViser.SelectedValue = Str.SupervisorGuid;
                    if (IsDisposed || token.IsCancellationRequested) return;
                    // No default case: an unlisted type leaves all three radios as they were.
                    switch (  Str.CustType )
                    {
                        case CustomerType.Haghighi:
                            this.RBHaghighi.Checked = true;
                            break;
                        case CustomerType.HoghoghiNodolati:
                            RBHoghoghi_NODolati.Checked = true;
                            break;
                        case CustomerType.HoghoghiDolati:
                            this.RBHoghoghi_Dolati.Checked = true;
                            break;
                    }

                    // Maps the enum onto combo positions: 0 to index 0, Contains to 1, NotContains
                    // to 2. Any other value clears the selection with -1.
                    switch (  Str.TaxType )
                    {
                        case (EnTaxType)0:
                            this.CmbTax.SelectedIndex = 0;
                            break;
                        case EnTaxType.Contains:
                            this.CmbTax.SelectedIndex = 1;
                            break;
                        case EnTaxType.NotContains:
                            this.CmbTax.SelectedIndex = 2;
                            break;
                        default:
                            {
                                CmbTax.SelectedIndex = -1;
                            }
                            break;
                    }

                    // Disables all five date pickers. LoadMetaDataAsync later writes their dates
                    // but never re-enables them.
                    New_RDate1.Enabled = New_RDate2.Enabled = false;
                    New_RDate3.Enabled =
                        New_RDate4.Enabled = New_RDate5.Enabled = false;
                    // Alert selects the Error radio and Warning the Warning radio. Every other
                    // value falls to None, so one of the three is checked.
                    switch (  Str.ChequeBargashtiValidation )
                    {
                        case ReturnedState.Alert:
                            this.rbtChequeBargashti_Error.Checked = true;
                            break;
                        case ReturnedState.Warning:
                            this.rbtChequeBargashti_Warning.Checked = true;
                            break;
                        default:
                            this.rbtChequeBargashti_None.Checked = true;
                            break;
                    }

                    // Same mapping as above, applied to the order settlement time rule.
                    switch (  Str.OrderTasvieTimeValidation )
                    {
                        case ReturnedState.Alert:
                            this.rbtOrderTime_Error.Checked = true;
                            break;
                        case ReturnedState.Warning:
                            this.rbtOrderTime_Warning.Checked = true;
                            break;
                        default:
                            this.rbtOrderTime_None.Checked = true;
                            break;
                    }
                }
                catch ( Exception ex )
                {
                    // The message template is empty; only the exception itself is logged.
                    Log.Error(ex, "");
                }
            }))();
        }

        /// <summary>
        /// Runs on the thread pool under the token. If the token is already cancelled, Task.Run
        /// returns a cancelled task without running the delegate. Otherwise the delegate checks
        /// disposal and cancellation itself. Errors are logged and the returned task completes
        /// normally. Setting this source's DataSource changes what cmb_group lists, because
        /// LoadSettings binds the combo to it.
        /// </summary>
        private Task LoadCustomerGroup(IEnumerable<CusGroupBusiness> groups, CancellationToken token)
        {
            return Task.Run(() =>
            {
                try
                {
                    if (IsDisposed || token.IsCancellationRequested) return;
                    {
                        ( this ).CoustomersgroupBindingSource.DataSource = groups;
                    }
                }
                catch ( Exception ex )
                {
                    Log.Error(ex, "");
                }
            }, token);
        }

        /// <summary>
        /// Takes no token and has no disposal check. Each known key writes one control. Unknown
        /// keys are skipped, and for a repeated key the last entry wins. A null list or a throwing
        /// item ends the loop there, leaving earlier fields set and logging the error.
        /// </summary>
        private Task LoadMetaDataAsync(IEnumerable<CustomerMetaDataBusiness> metaDataList)
        {
            return Task.Run(() =>
            {
                try
                {
                    foreach ( var metaData in metaDataList )
                    {
                        switch ( metaData.MetaKey )
                        {
                            case CustomerMetaKey.Deserve:
                                New_RSTR1.Text = metaData.Value;
                                break;
                            case CustomerMetaKey.Rstr2:
                                New_RSTR2.Text = metaData.Value;
                                break;
                            case CustomerMetaKey.Rstr3:
                                New_RSTR3.Text = metaData.Value;
                                break;
                            case CustomerMetaKey.Rstr4:
                                New_RSTR4.Text = metaData.Value;
                                break;
                            case CustomerMetaKey.Rstr5:
                                New_RSTR5.Text = metaData.Value;
                                break;
                            case CustomerMetaKey.Macroeconomics:
                                New_RSTR6.Text = metaData.Value;
                                break;
                            case CustomerMetaKey.Province:
                                New_RSTR7.Text = metaData.Value;
                                break;
                            case CustomerMetaKey.City:
                                New_RSTR8.Text = metaData.Value;
                                break;
                            case CustomerMetaKey.Tasis:
                                New_Rstr10.Text = metaData.Value;
                                break;
                            case CustomerMetaKey.LimitFiscal:
                                // Each date-type key from here to NationalId is converted with
                                // ParseToDate into its own date picker, New_RDate1 through
                                // New_RDate5.
                                New_RDate1.MiladiDate = metaData.Value.ParseToDate();
                                break;
                            case CustomerMetaKey.LicenseDate:
                                New_RDate2.MiladiDate = metaData.Value.ParseToDate();
                                break;
                            case CustomerMetaKey.Preferential:
                                New_RDate3.MiladiDate = metaData.Value.ParseToDate();
                                break;
                            case CustomerMetaKey.VIP:
                                New_RDate4.MiladiDate = metaData.Value.ParseToDate();
                                break;
                            case CustomerMetaKey.NationalId:
                                New_RDate5.MiladiDate = metaData.Value.ParseToDate();
                                break;
                            case CustomerMetaKey.VisitPeriod:
                                // When ParseToShort returns 3, for example, the combo selects
                                // (EnVisitPeriod)3. A result of 0 clears the selection with -1
                                // instead.
                                if (metaData.Value.ParseToShort() != 0)
                                    cmbVisitPeriod.SelectedValue = ( EnVisitPeriod )metaData.Value.ParseToShort();
                                else
                                    cmbVisitPeriod.SelectedIndex = -1;
                                break;
                            case CustomerMetaKey.VisitPriod:
                                // Only a non-empty value sets the number and shows the label and
                                // field. A null or empty value leaves their visibility as it was
                                // and does not hide them.
                                if (!string.IsNullOrEmpty(metaData.Value))
                                {
                                    txtVisitPriod.Value = metaData.Value.ParseToDecimal();
                                    lblVisitPriodTitle.Visible = true;
                                    txtVisitPriod.Visible = true;
                                }

                                break;
                        }
                    }
                }
                catch ( Exception ex )
                {
                    Log.Error(ex, "");
                }
            });
        }
    }
}
