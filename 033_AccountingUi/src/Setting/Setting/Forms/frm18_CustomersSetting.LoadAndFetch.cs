using AccountingDal;
using AccountingDal.Settings;
using EntityCache;
using EntityCache.Business;
using EntityCache.Cache;
using FormCustom;
using FormCustom.Cache;
using PacketParser.Entities;
using PacketParser.Settings.Accounting;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.Setting.Setting.Forms
{
    public partial class frm18_CustomersSetting : frmSettingBaseForm
    {
        /// <summary>
        /// Fills the controls from LocalSetting and CashierSetting only; no data is fetched here,
        /// so nothing is awaited. The linked customer grid is filled by LoadCustomerMotefareqeAsync,
        /// started here in the background, so a save sees the stored walk-in customers.
        /// </summary>
        public override async Task LoadDataAsync(CancellationToken token)
        {
            // منبع داده‌ها (DefGroup و DefTitle ها)
            if (IsDisposed || token.IsCancellationRequested)
            {
                return;
            }

            try
            {
                _loadMotefareqeToken?.Cancel();
                _loadMotefareqeToken = new CancellationTokenSource(60000);
                var loadToken = CancellationTokenSource.CreateLinkedTokenSource(token, _loadMotefareqeToken.Token).Token;
                _ = Task.Run(() => LoadCustomerMotefareqeAsync(loadToken));
                ucDefGroup.Init(ContextGuid, EnEntity.CustomerGroup, LocalSetting.Customers.DefaultGroupGuid, true);
                ucDefTitle.Init(ContextGuid, EnEntity.CustomerTitle, LocalSetting.Customers.DefaultTitleGuid, true);
                chbCustomersFullScreen.Checked = LocalSetting.Customers.IsFullScreen;
                // DisplayWidth and DisplayHeight fall back to 0 when the settings are absent, so
                // the numeric boxes must accept 0.
                txtCustomersMainWidth.Value = LocalSetting?.Customers?.DisplayWidth ?? 0;
                txtCustomersMainHeight.Value = LocalSetting?.Customers?.DisplayHeight ?? 0;
                // The width and height panel is editable only when full screen is off, since a
                // fixed size has no meaning in full screen.
                pnlCustomersFullScreen.Enabled = !LocalSetting.Customers.IsFullScreen;
                chbSearchByAdd2.Checked = CashierSetting.CustomerS.SrchByAdd2;
                chbSearchByCode.Checked = CashierSetting.CustomerS.SrchByCode;
                chbSearchByAdd1.Checked = CashierSetting.CustomerS.SrchByAdd1;
                chbSearchByFamily.Checked = CashierSetting.CustomerS.SrchByFamily;
                chbSearchByName.Checked = CashierSetting.CustomerS.SrchByName;
                chbSearchByDesc.Checked = CashierSetting.CustomerS.SrchByDecription;
                chbSearchByTelMob.Checked = CashierSetting.CustomerS.SrchByTelMob;
                chbSearchByZip.Checked = CashierSetting.CustomerS.SrchByZip;
                chbCustomerSuggestFamilyWhenNotFound.Checked = LocalSetting.Customers.SuggestFamilyWhenNotFound;
                chbCustomerTax.Checked = LocalSetting?.Sells?.CustomerTaxEnable ?? false;
                // Only FillGaps and NextBiggest tick a box; any other SuggestionType leaves both boxes as
                // the designer set them.
                if (LocalSetting.Customers.SuggestionType == EnSuggestionType.FillGaps)
                {
                    chbSuggestGapCode.Checked = true;
                }
                else if (LocalSetting.Customers.SuggestionType == EnSuggestionType.NextBiggest)
                {
                    chbSuggestMaxCode.Checked = true;
                }

                // Each caption falls back to an empty string, so a missing setting shows a blank
                // box instead of throwing.
                txtErtebatiT1.Text = LocalSetting?.Customers?.Tell1 ?? "";
                txtErtebatiT2.Text = LocalSetting?.Customers?.Tell2 ?? "";
                txtErtebatiT3.Text = LocalSetting?.Customers?.Tell3 ?? "";
                txtErtebatiT4.Text = LocalSetting?.Customers?.Tell4 ?? "";
                txtErtebatiT5.Text = LocalSetting?.Customers?.Tell5 ?? "";
                txtErtebatiT6.Text = LocalSetting?.Customers?.Tell6 ?? "";
                txtErtebatiT7.Text = LocalSetting?.Customers?.Tell7 ?? "";
                txtErtebatiT8.Text = LocalSetting?.Customers?.Tell8 ?? "";
                txtErtebatiT9.Text = LocalSetting?.Customers?.Tell9 ?? "";
                txtErtebatiT10.Text = LocalSetting?.Customers?.Tell10 ?? "";
                txtT1.Text = LocalSetting?.Customers?.HomeTell ?? "";
                txtT2.Text = LocalSetting?.Customers?.WorkTell ?? "";
                txtT3.Text = LocalSetting?.Customers?.Mob1 ?? "";
                txtT4.Text = LocalSetting?.Customers?.Mob2 ?? "";
                txtT5.Text = LocalSetting?.Customers?.HomeAddress ?? "";
                txtT6.Text = LocalSetting?.Customers?.WorkAddress ?? "";
                txtT7.Text = LocalSetting?.Customers?.Fax ?? "";
                txtT8.Text = LocalSetting?.Customers?.Customer8 ?? "";
                txtT9.Text = LocalSetting?.Customers?.Customer9 ?? "";
                chbT1.Checked = LocalSetting.Customers.DisplayTell1InGrid;
                chbT2.Checked = LocalSetting.Customers.DisplayTell2InGrid;
                chbT3.Checked = LocalSetting.Customers.DisplayMob1InGrid;
                chbT4.Checked = LocalSetting.Customers.DisplayMob2InGrid;
                chbT5.Checked = LocalSetting.Customers.DisplayAddress1InGrid;
                chbT6.Checked = LocalSetting.Customers.DisplayAddress2InGrid;
                chbT7.Checked = LocalSetting.Customers.DisplayFaxInGrid;
                chbT8.Checked = LocalSetting.Customers.DisplayZipInGrid;
                chbT9.Checked = LocalSetting.Customers.DisplayDescriptionInGrid;
                chbShowPic.Checked = LocalSetting.Customers.DisplayPic;
                chbNextCode.Checked = LocalSetting.Customers.SuggestNextCode;
                // Every missing data check maps the same way: Error and Warning pick their own
                // button, and any other value, null included, picks None. This keeps exactly one
                // button of each group checked.
                switch (LocalSetting?.Customers?.Customer_WithoutNumber)
                {
                    case ReturnedState.Error:
                        rbtnCustomer_WithoutNumber_Error.Checked = true;
                        break;
                    case ReturnedState.Warning:
                        rbtnCustomer_WithoutNumber_Warning.Checked = true;
                        break;
                    default:
                        rbtnCustomer_WithoutNumber_None.Checked = true;
                        break;
                }
                switch (LocalSetting?.Customers?.Customer_WithoutName)
                {
                    case ReturnedState.Error:
                        rbtnCustomer_WithoutName_Error.Checked = true;
                        break;
                    case ReturnedState.Warning:
                        rbtnCustomer_WithoutName_Warning.Checked = true;
                        break;
                    default:
                        rbtnCustomer_WithoutName_None.Checked = true;
                        break;
                }
                switch (LocalSetting?.Customers?.Customer_WithoutAddress)
                {
                    case ReturnedState.Error:
                        rbtnCustomer_WithoutAddress_Error.Checked = true;
                        break;
                    case ReturnedState.Warning:
                        rbtnCustomer_WithoutAddress_Warning.Checked = true;
                        break;
                    default:
                        rbtnCustomer_WithoutAddress_None.Checked = true;
                        break;
                }
                switch (LocalSetting?.Customers?.Customer_WithoutMethodOfIntroduction)
                {
                    case ReturnedState.Error:
                        rbtnCustomer_WithoutMethodOfIntroduction_Error.Checked = true;
                        break;
                    case ReturnedState.Warning:
                        rbtnCustomer_WithoutMethodOfIntroduction_Warning.Checked = true;
                        break;
                    default:
                        rbtnCustomer_WithoutMethodOfIntroduction_None.Checked = true;
                        break;
                }
                switch (LocalSetting?.Customers?.Customer_WithoutEmail)
                {
                    case ReturnedState.Error:
                        rbtnCustomer_WithoutEmail_Error.Checked = true;
                        break;
                    case ReturnedState.Warning:
                        rbtnCustomer_WithoutEmail_Warning.Checked = true;
                        break;
                    default:
                        rbtnCustomer_WithoutEmail_None.Checked = true;
                        break;
                }
                switch (LocalSetting?.Customers?.Customer_WithoutUserName)
                {
                    case ReturnedState.Error:
                        rbtnCustomer_WithoutUserName_Error.Checked = true;
                        break;
                    case ReturnedState.Warning:
                        rbtnCustomer_WithoutUserName_Warning.Checked = true;
                        break;
                    default:
                        rbtnCustomer_WithoutUserName_None.Checked = true;
                        break;
                }
                switch (LocalSetting?.Customers?.Customer_WithoutNationalCode)
                {
                    case ReturnedState.Error:
                        rbtnCustomer_WithoutNatCode_Error.Checked = true;
                        break;
                    case ReturnedState.Warning:
                        rbtnCustomer_WithoutNatCode_Warning.Checked = true;
                        break;
                    default:
                        rbtnCustomer_WithoutNatCode_None.Checked = true;
                        break;
                }
                switch (LocalSetting?.Customers?.Customer_WithoutZip)
                {
                    case ReturnedState.Error:
                        rbtnCustomer_WithoutZip_Error.Checked = true;
                        break;
                    case ReturnedState.Warning:
                        rbtnCustomer_WithoutZip_Warning.Checked = true;
                        break;
                    default:
                        rbtnCustomer_WithoutZip_None.Checked = true;
                        break;
                }
                // Customer_WithoutArea is shown on the buttons named WithoutState.
                switch (LocalSetting?.Customers?.Customer_WithoutArea)
                {
                    case ReturnedState.Error:
                        rbtnCustomer_WithoutState_Error.Checked = true;
                        break;
                    case ReturnedState.Warning:
                        rbtnCustomer_WithoutState_Warning.Checked = true;
                        break;
                    default:
                        rbtnCustomer_WithoutState_None.Checked = true;
                        break;
                }
            }
            catch (OperationCanceledException) { }
            catch (Exception exception)
            {
                exception.StartLog(nameof(LoadDataAsync));
            }
        }
#if OTHER_VERSION // frm18_CustomersSetting.FieldsAndEvents.cs's FetchDataAsync, which writes the page back into the settings, is kept
        /// <summary>
        /// Loads the linked customers first, then the web settings, one after the other, so both
        /// see the same token.
        /// </summary>
        public override async Task FetchDataAsync(CancellationToken token)
        {
            await LoadCustomerMotefareqeAsync(token);
            await IntializeWebSetting(token);
        }
#endif
        /// <summary>
        /// Reads the comma separated guid list from the settings, looks up each customer and binds
        /// the ones found to the grid on the UI thread.
        /// </summary>
        private async Task LoadCustomerMotefareqeAsync(CancellationToken token)
        {
            // منبع داده‌ها
            if (IsDisposed || token.IsCancellationRequested)
            {
                return;
            }

            try
            {
                // A null or missing list gives null here, and the grid is then never initialised
                // or bound.
                var customerGuidList = LocalSetting?.Customers?.CustomerMotefaregheGuidList?.Split(',')?.ToList();
                if (customerGuidList != null && customerGuidList.Any())
                {
                    var customerList = new List<CusCompactBusiness>();
                    // These pieces are stripped from each entry before parsing, so a list stored
                    // as a quoted, bracketed or escaped array still yields bare guids. Longer
                    // pieces such as a backslash with a space are listed after the single
                    // backslash, which removes them first anyway.
                    var removeCharactersArray = new string[] { "@", "[", "]", @"\", @"\ ", @" \", @"""" };

                    foreach (var customerMotefaregheGuid in customerGuidList)
                    {
                        // Checked on every entry because each lookup is awaited and the form can
                        // close in between.
                        if (IsDisposed || token.IsCancellationRequested)
                        {
                            return;
                        }

                        var customerMotefareqeGuidFixed = customerMotefaregheGuid;
                        foreach (var character in removeCharactersArray)
                        {
                            customerMotefareqeGuidFixed = customerMotefareqeGuidFixed.Replace(character, string.Empty);
                        }

                        // Entries that still do not parse, blank ones included, are skipped
                        // without a message.
                        if (Guid.TryParse(customerMotefareqeGuidFixed, out Guid customerGuid))
                        {
                            var cusCompactBusiness = await CusCompactBusiness.GetAsync(ContextGuid, system, customerGuid, null, "", token);
                            // Guids with no matching customer are left out, so the grid can hold
                            // fewer rows than the list.
                            if (cusCompactBusiness != null)
                            {
                                customerList.Add(cusCompactBusiness);
                            }
                        }
                    }

                    if (IsDisposed || token.IsCancellationRequested)
                    {
                        return;
                    }

                    // BeginInvoke throws while the window handle does not exist, so this polls
                    // every 100 ms until it does. The wait itself ignores the token; the check
                    // after it ends the loop on cancel or dispose.
                    while (!IsHandleCreated)
                    {
                        await Task.Delay(100);
                        if (IsDisposed || token.IsCancellationRequested)
                        {
                            return;
                        }
                    }

                    if (IsDisposed || token.IsCancellationRequested)
                    {
                        return;
                    }

                    // The grid and binding source belong to the UI thread, so binding is
                    // marshalled there. The form may close before the delegate runs, hence the
                    // check repeated inside.
                    BeginInvoke(new Action(() =>
                    {
                        if (IsDisposed || token.IsCancellationRequested)
                        {
                            return;
                        }

                        try
                        {
                            DGCustomerMotafareghe.Initialize(AccountingDal.Settings.ApllicationSettings.APPSettings.Font, true);
                            // Passing the token lets the conversion to a sortable list stop early,
                            // which is why a cancel is caught here as well.
                            CustomerBindingSource.DataSource = customerList?.ToSortableBindingList(token);
                        }
                        catch (OperationCanceledException) { }
                        catch (Exception exception)
                        {
                            exception.StartLog();
                        }
                    }));
                }
            }
            catch (OperationCanceledException) { }
            catch (Exception exception)
            {
                exception.StartLog();
            }
        }
    }
}
