using FormCustom;
using PacketParser;
using PacketParser.Assistance.MultiLingual;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Settings.ApllicationSettings;
using PacketParser.Settings.Accounting;
using PacketParser.Settings.Accounting.UserSettings;

#nullable disable

namespace AccountingUi.Setting.Setting.Forms
{
    public partial class frm18_CustomersSetting : frmSettingBaseForm
    {
        private bool _isDisposed;
        private CancellationTokenSource _loadMotefareqeToken;

        private System.ComponentModel.IContainer components;
        private Panel fPanelContent;
        private FormCustom.UC.UcGroupBox ucGroupBox2;
        private FormCustom.UC.UcGroupBox ucGroupBox1;
        internal DataGridView DGCustomerMotafareghe;
        private BindingSource CustomerBindingSource;
        private PictureBox picDelete;
        private PictureBox picAdd;
        private FormCustom.UC.UcCheckBox chbCustomersFullScreen;
        internal Panel pnlCustomersFullScreen;
        internal NumericUpDown txtCustomersMainHeight;
        internal Label Label79;
        internal Label Label80;
        internal NumericUpDown txtCustomersMainWidth;
        private FormCustom.UC.UcGroupBox ucGroupBox3;
        private FormCustom.UC.UcCheckBox chbSearchByName;
        private FormCustom.UC.UcCheckBox chbSearchByZip;
        private FormCustom.UC.UcCheckBox chbSearchByDesc;
        private FormCustom.UC.UcCheckBox chbSearchByTelMob;
        private FormCustom.UC.UcCheckBox chbSearchByAdd2;
        private FormCustom.UC.UcCheckBox chbSearchByCode;
        private FormCustom.UC.UcCheckBox chbSearchByAdd1;
        private FormCustom.UC.UcCheckBox chbSearchByFamily;
        private FormCustom.UC.UcGroupBox ucGroupBox4;
        private TableLayoutPanel tableLayoutPanel8;
        private Panel panel3;
        internal Label label22;
        private Panel panel12;
        internal Label label23;
        private FormCustom.UC.UcCheckBox chbCustomerSuggestFamilyWhenNotFound;
        private RadioButton chbSuggestGapCode;
        private RadioButton chbSuggestMaxCode;
        private FormCustom.UC.UcCheckBox chbCustomerTax;
        private FormCustom.UC.UcCheckBox chbNextCode;
        private FormCustom.UC.UcCheckBox chbShowPic;
        private FormCustom.UC.UcGroupBox ucGroupBox5;
        private TableLayoutPanel tableLayoutPanel1;
        private Panel panel1;
        private Panel panel2;
        private FormCustom.UC.UcGroupBox ucGroupBox6;
        private FormCustom.UC.UcGroupBox ucGroupBox7;
        internal TextBox txtT1;
        internal Label Label107;
        internal Label Label106;
        internal TextBox txtT2;
        internal Label Label105;
        internal TextBox txtT3;
        internal Label Label104;
        internal TextBox txtT4;
        internal Label Label103;
        internal TextBox txtT5;
        internal Label Label44;
        internal TextBox txtT6;
        internal TextBox txtT9;
        internal Label Label17;
        internal Label Label108;
        internal TextBox txtT7;
        internal TextBox txtT8;
        internal Label Label16;
        private FormCustom.UC.UcCheckBox chbT9;
        private FormCustom.UC.UcCheckBox chbT8;
        private FormCustom.UC.UcCheckBox chbT7;
        private FormCustom.UC.UcCheckBox chbT6;
        private FormCustom.UC.UcCheckBox chbT5;
        private FormCustom.UC.UcCheckBox chbT4;
        private FormCustom.UC.UcCheckBox chbT2;
        private FormCustom.UC.UcCheckBox chbT3;
        private FormCustom.UC.UcCheckBox chbT1;
        internal TextBox txtErtebatiT10;
        internal Label Label176;
        internal TextBox txtErtebatiT1;
        internal Label Label166;
        internal Label Label167;
        internal TextBox txtErtebatiT2;
        internal Label Label169;
        internal TextBox txtErtebatiT3;
        internal Label Label170;
        internal TextBox txtErtebatiT4;
        internal Label Label171;
        internal TextBox txtErtebatiT5;
        internal Label Label172;
        internal TextBox txtErtebatiT6;
        internal TextBox txtErtebatiT9;
        internal Label Label173;
        internal Label Label174;
        internal TextBox txtErtebatiT7;
        internal TextBox txtErtebatiT8;
        internal Label Label175;
        private FormCustom.UC.UcGroupBox ucGroupBox8;
        internal Label label243;
        internal Panel panel27;
        internal RadioButton rbtnCustomer_WithoutZip_Error;
        internal RadioButton rbtnCustomer_WithoutZip_Warning;
        internal RadioButton rbtnCustomer_WithoutZip_None;
        internal Panel panel26;
        internal RadioButton rbtnCustomer_WithoutNatCode_Error;
        internal RadioButton rbtnCustomer_WithoutNatCode_Warning;
        internal RadioButton rbtnCustomer_WithoutNatCode_None;
        internal Panel panel25;
        internal RadioButton rbtnCustomer_WithoutState_Error;
        internal RadioButton rbtnCustomer_WithoutState_Warning;
        internal RadioButton rbtnCustomer_WithoutState_None;
        internal Label label205;
        internal Label label204;
        internal Panel panel19;
        internal RadioButton rbtnCustomer_WithoutNumber_Warning;
        internal RadioButton rbtnCustomer_WithoutNumber_Error;
        internal RadioButton rbtnCustomer_WithoutNumber_None;
        internal Label label219;
        internal Panel panel20;
        internal RadioButton rbtnCustomer_WithoutName_Error;
        internal RadioButton rbtnCustomer_WithoutName_Warning;
        internal RadioButton rbtnCustomer_WithoutName_None;
        internal Label label218;
        internal Panel panel21;
        internal RadioButton rbtnCustomer_WithoutAddress_Error;
        internal RadioButton rbtnCustomer_WithoutAddress_Warning;
        internal RadioButton rbtnCustomer_WithoutAddress_None;
        internal Label label388;
        internal Panel panel22;
        internal RadioButton rbtnCustomer_WithoutMethodOfIntroduction_Error;
        internal RadioButton rbtnCustomer_WithoutMethodOfIntroduction_Warning;
        internal RadioButton rbtnCustomer_WithoutMethodOfIntroduction_None;
        internal Label label387;
        internal Panel panel23;
        internal RadioButton rbtnCustomer_WithoutEmail_Error;
        internal RadioButton rbtnCustomer_WithoutEmail_Warning;
        internal RadioButton rbtnCustomer_WithoutEmail_None;
        internal Label label390;
        internal Panel panel4;
        internal RadioButton rbtnCustomer_WithoutUserName_Error;
        internal RadioButton rbtnCustomer_WithoutUserName_Warning;
        internal RadioButton rbtnCustomer_WithoutUserName_None;
        internal Label label1;
        private DataGridViewTextBoxColumn dgGuid;
        private DataGridViewTextBoxColumn codeDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn FullName;
        private AccountingUi.Report.UC.NewUserControls.UcEntitySelect ucDefTitle;
        private AccountingUi.Report.UC.NewUserControls.UcEntitySelect ucDefGroup;

        #region حل مشکل DisposedObj و Thread Safe بودن و Proper Async

        /// <summary>
        /// This combines the form's own flag with the base flag, so background code stops as soon
        /// as disposal has started.
        /// </summary>
        public bool IsDisposed => _isDisposed || base.IsDisposed;

        protected override void Dispose(bool disposing)
        {
            try
            {
                // The flag makes a second Dispose call a no-op. This method can be reached both
                // from FormClosed and from the normal disposal path.
                if (_isDisposed) return;
                _isDisposed = true;

                // The token is cancelled before it is disposed, so a running load sees
                // cancellation rather than a disposed source.
                _loadMotefareqeToken?.Cancel();
                _loadMotefareqeToken?.Dispose();
                _loadMotefareqeToken = null;

                components?.Dispose();

                // Base disposal runs inside the try, so an exception from it is logged instead of
                // escaping the caller.
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

#if OTHER_VERSION // frm18_CustomersSetting.LoadAndFetch.cs's LoadDataAsync, which fills every control, is kept
        public override async Task LoadDataAsync(CancellationToken token)
        {
            try
            {
                // لغو token قبلی if any
                _loadMotefareqeToken?.Cancel();
                // The source cancels itself after 60000 ms, so a customer lookup that hangs stops
                // after one minute even if the caller's token never fires.
                _loadMotefareqeToken = new CancellationTokenSource(60000);

                // The linked token is cancelled when either the caller's token or the form's own
                // source is cancelled. Disposing the form or starting a reload stops the running
                // load.
                var linkedToken = CancellationTokenSource
                    .CreateLinkedTokenSource(token, _loadMotefareqeToken.Token).Token;

                // بارگذاری داده‌ها در background
                _ = Task.Run(() => LoadCustomerMotefareqeAsync(linkedToken));

                if (IsDisposed || token.IsCancellationRequested) return;

                // صبر برای آماده شدن فرم
                while (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested) return;
                }

                if (IsDisposed || token.IsCancellationRequested) return;

                // The values are posted to the UI thread. Every field that FetchDataAsync saves is
                // written back here.
                BeginInvoke(new Action(() =>
                {
                    txtCustomersMainWidth.Value = LocalSetting.Customers.DisplayWidth;
                    txtCustomersMainHeight.Value = LocalSetting.Customers.DisplayHeight;
                    chbCustomersFullScreen.Checked = LocalSetting.Customers.IsFullScreen;
                    chbCustomerSuggestFamilyWhenNotFound.Checked = LocalSetting.Customers.SuggestFamilyWhenNotFound;

                    chbSearchByAdd1.Checked = CashierSetting.CustomerS.SrchByAdd1;
                    chbSearchByAdd2.Checked = CashierSetting.CustomerS.SrchByAdd2;
                    chbSearchByCode.Checked = CashierSetting.CustomerS.SrchByCode;
                    chbSearchByFamily.Checked = CashierSetting.CustomerS.SrchByFamily;
                    chbSearchByName.Checked = CashierSetting.CustomerS.SrchByName;
                    chbSearchByDesc.Checked = CashierSetting.CustomerS.SrchByDecription;
                    chbSearchByTelMob.Checked = CashierSetting.CustomerS.SrchByTelMob;
                    chbSearchByZip.Checked = CashierSetting.CustomerS.SrchByZip;
                    chbCustomerTax.Checked = LocalSetting.Sells.CustomerTaxEnable;

                    chbSuggestGapCode.Checked = LocalSetting.Customers.SuggestionType == EnSuggestionType.FillGaps;
                    chbSuggestMaxCode.Checked = LocalSetting.Customers.SuggestionType == EnSuggestionType.NextBiggest;

                    ucDefTitle.Guid = LocalSetting.Customers.DefaultTitleGuid;
                    ucDefGroup.Guid = LocalSetting.Customers.DefaultGroupGuid;

                    txtT1.Text = LocalSetting.Customers.HomeTell;
                    txtT2.Text = LocalSetting.Customers.WorkTell;
                    txtT3.Text = LocalSetting.Customers.Mob1;
                    txtT4.Text = LocalSetting.Customers.Mob2;
                    txtT5.Text = LocalSetting.Customers.HomeAddress;
                    txtT6.Text = LocalSetting.Customers.WorkAddress;
                    txtT7.Text = LocalSetting.Customers.Fax;
                    txtT8.Text = LocalSetting.Customers.Customer8;
                    txtT9.Text = LocalSetting.Customers.Customer9;

                    txtErtebatiT1.Text = LocalSetting.Customers.Tell1;
                    txtErtebatiT2.Text = LocalSetting.Customers.Tell2;
                    txtErtebatiT3.Text = LocalSetting.Customers.Tell3;
                    txtErtebatiT4.Text = LocalSetting.Customers.Tell4;
                    txtErtebatiT5.Text = LocalSetting.Customers.Tell5;
                    txtErtebatiT6.Text = LocalSetting.Customers.Tell6;
                    txtErtebatiT7.Text = LocalSetting.Customers.Tell7;
                    txtErtebatiT8.Text = LocalSetting.Customers.Tell8;
                    txtErtebatiT9.Text = LocalSetting.Customers.Tell9;
                    txtErtebatiT10.Text = LocalSetting.Customers.Tell10;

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

                    SetStateOptions(LocalSetting.Customers.Customer_WithoutNumber, rbtnCustomer_WithoutNumber_Error, rbtnCustomer_WithoutNumber_Warning, rbtnCustomer_WithoutNumber_None);
                    SetStateOptions(LocalSetting.Customers.Customer_WithoutName, rbtnCustomer_WithoutName_Error, rbtnCustomer_WithoutName_Warning, rbtnCustomer_WithoutName_None);
                    SetStateOptions(LocalSetting.Customers.Customer_WithoutAddress, rbtnCustomer_WithoutAddress_Error, rbtnCustomer_WithoutAddress_Warning, rbtnCustomer_WithoutAddress_None);
                    SetStateOptions(LocalSetting.Customers.Customer_WithoutMethodOfIntroduction, rbtnCustomer_WithoutMethodOfIntroduction_Error, rbtnCustomer_WithoutMethodOfIntroduction_Warning, rbtnCustomer_WithoutMethodOfIntroduction_None);
                    SetStateOptions(LocalSetting.Customers.Customer_WithoutEmail, rbtnCustomer_WithoutEmail_Error, rbtnCustomer_WithoutEmail_Warning, rbtnCustomer_WithoutEmail_None);
                    SetStateOptions(LocalSetting.Customers.Customer_WithoutUserName, rbtnCustomer_WithoutUserName_Error, rbtnCustomer_WithoutUserName_Warning, rbtnCustomer_WithoutUserName_None);
                    SetStateOptions(LocalSetting.Customers.Customer_WithoutArea, rbtnCustomer_WithoutState_Error, rbtnCustomer_WithoutState_Warning, rbtnCustomer_WithoutState_None);
                    SetStateOptions(LocalSetting.Customers.Customer_WithoutNationalCode, rbtnCustomer_WithoutNatCode_Error, rbtnCustomer_WithoutNatCode_Warning, rbtnCustomer_WithoutNatCode_None);
                    SetStateOptions(LocalSetting.Customers.Customer_WithoutZip, rbtnCustomer_WithoutZip_Error, rbtnCustomer_WithoutZip_Warning, rbtnCustomer_WithoutZip_None);
                }));
            }
            catch (OperationCanceledException)
            {
                // لغو شده - طبیعی
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private static void SetStateOptions(ReturnedState state, RadioButton error, RadioButton warning, RadioButton none)
        {
            if (state == ReturnedState.Error)
                error.Checked = true;
            else if (state == ReturnedState.Warning)
                warning.Checked = true;
            else
                none.Checked = true;
        }
#endif
        #endregion

        #region Methhods
        public override Task FetchDataAsync(CancellationToken token)
        {
            try
            {
                LocalSetting.Customers.IsFullScreen = chbCustomersFullScreen.Checked;
                // ParseToShort falls back to 0 when the text cannot be parsed. The short result is
                // widened to int for storage.
                LocalSetting.Customers.DisplayWidth = (int)PacketParser.Utilities.ParseToShort(txtCustomersMainWidth.Text, 0);
                LocalSetting.Customers.DisplayHeight = (int)PacketParser.Utilities.ParseToShort(txtCustomersMainHeight.Text, 0);
                LocalSetting.Customers.SuggestFamilyWhenNotFound = chbCustomerSuggestFamilyWhenNotFound.Checked;

                CashierSetting.CustomerS.SrchByAdd1 = chbSearchByAdd1.Checked;
                CashierSetting.CustomerS.SrchByAdd2 = chbSearchByAdd2.Checked;
                CashierSetting.CustomerS.SrchByCode = chbSearchByCode.Checked;
                CashierSetting.CustomerS.SrchByFamily = chbSearchByFamily.Checked;
                CashierSetting.CustomerS.SrchByName = chbSearchByName.Checked;
                CashierSetting.CustomerS.SrchByDecription = chbSearchByDesc.Checked;
                CashierSetting.CustomerS.SrchByTelMob = chbSearchByTelMob.Checked;
                CashierSetting.CustomerS.SrchByZip = chbSearchByZip.Checked;
                LocalSetting.Sells.CustomerTaxEnable = chbCustomerTax.Checked;

                // When neither suggestion option is checked, the previously stored SuggestionType
                // is kept.
                if (chbSuggestGapCode.Checked)
                    LocalSetting.Customers.SuggestionType = EnSuggestionType.FillGaps;
                else if (chbSuggestMaxCode.Checked)
                    LocalSetting.Customers.SuggestionType = EnSuggestionType.NextBiggest;

                // The cashier list is emptied here and is not refilled in this method. Only the
                // stored Guid string is rebuilt.
                CashierSetting.CusMotafaregheList.Clear();
                // With an empty grid, the stored list becomes an empty string rather than an empty
                // JSON array.
                if (DGCustomerMotafareghe.RowCount <= 0)
                    LocalSetting.Customers.CustomerMotefaregheGuidList = "";
                else
                {
                    var liData = new List<Guid>();
                    for (int row = 0; row <= DGCustomerMotafareghe.RowCount - 1; row++)
                        liData.Add((Guid)(DGCustomerMotafareghe[dgGuid.Index, row].Value));
                    // The Guids are stored as JSON in grid order. Rows removed with the delete
                    // button disappear from the setting only here.
                    LocalSetting.Customers.CustomerMotefaregheGuidList =
                        liData.ToStringJson(false);
                }

                LocalSetting.Customers.HomeTell = txtT1.Text;
                LocalSetting.Customers.WorkTell = txtT2.Text;
                LocalSetting.Customers.Mob1 = txtT3.Text;
                LocalSetting.Customers.Mob2 = txtT4.Text;
                LocalSetting.Customers.HomeAddress = txtT5.Text;
                LocalSetting.Customers.WorkAddress = txtT6.Text;
                LocalSetting.Customers.Fax = txtT7.Text;
                LocalSetting.Customers.Customer8 = txtT8.Text;
                LocalSetting.Customers.Customer9 = txtT9.Text;

                LocalSetting.Customers.Tell1 = txtErtebatiT1.Text;
                LocalSetting.Customers.Tell2 = txtErtebatiT2.Text;
                LocalSetting.Customers.Tell3 = txtErtebatiT3.Text;
                LocalSetting.Customers.Tell4 = txtErtebatiT4.Text;
                LocalSetting.Customers.Tell5 = txtErtebatiT5.Text;
                LocalSetting.Customers.Tell6 = txtErtebatiT6.Text;
                LocalSetting.Customers.Tell7 = txtErtebatiT7.Text;
                LocalSetting.Customers.Tell8 = txtErtebatiT8.Text;
                LocalSetting.Customers.Tell9 = txtErtebatiT9.Text;
                LocalSetting.Customers.Tell10 = txtErtebatiT10.Text;

                LocalSetting.Customers.DisplayTell1InGrid = chbT1.Checked;
                LocalSetting.Customers.DisplayTell2InGrid = chbT2.Checked;
                LocalSetting.Customers.DisplayMob1InGrid = chbT3.Checked;
                LocalSetting.Customers.DisplayMob2InGrid = chbT4.Checked;
                LocalSetting.Customers.DisplayAddress1InGrid = chbT5.Checked;
                LocalSetting.Customers.DisplayAddress2InGrid = chbT6.Checked;
                LocalSetting.Customers.DisplayFaxInGrid = chbT7.Checked;
                LocalSetting.Customers.DisplayZipInGrid = chbT8.Checked;
                LocalSetting.Customers.DisplayDescriptionInGrid = chbT9.Checked;
                LocalSetting.Customers.DisplayPic = chbShowPic.Checked;
                LocalSetting.Customers.SuggestNextCode = chbNextCode.Checked;

                LocalSetting.Customers.DefaultGroupGuid = this.ucDefGroup.Guid ?? Guid.Empty;
                LocalSetting.Customers.DefaultTitleGuid = this.ucDefTitle.Guid ?? Guid.Empty;

                // Each check group follows the same rule: Error wins, then Warning, and anything
                // else becomes Successful. That covers both the None option and a group with
                // nothing checked.
                if (rbtnCustomer_WithoutNumber_Error.Checked)
                {
                    LocalSetting.Customers.Customer_WithoutNumber = ReturnedState.Error;
                }
                else if (rbtnCustomer_WithoutNumber_Warning.Checked)
                {
                    LocalSetting.Customers.Customer_WithoutNumber = ReturnedState.Warning;
                }
                else
                {
                    LocalSetting.Customers.Customer_WithoutNumber = ReturnedState.Successful;
                }
                if (rbtnCustomer_WithoutName_Error.Checked)
                {
                    LocalSetting.Customers.Customer_WithoutName = ReturnedState.Error;
                }
                else if (rbtnCustomer_WithoutName_Warning.Checked)
                {
                    LocalSetting.Customers.Customer_WithoutName = ReturnedState.Warning;
                }
                else
                {
                    LocalSetting.Customers.Customer_WithoutName = ReturnedState.Successful;
                }
                if (rbtnCustomer_WithoutAddress_Error.Checked)
                {
                    LocalSetting.Customers.Customer_WithoutAddress = ReturnedState.Error;
                }
                else if (rbtnCustomer_WithoutAddress_Warning.Checked)
                {
                    LocalSetting.Customers.Customer_WithoutAddress = ReturnedState.Warning;
                }
                else
                {
                    LocalSetting.Customers.Customer_WithoutAddress = ReturnedState.Successful;
                }
                if (rbtnCustomer_WithoutMethodOfIntroduction_Error.Checked)
                {
                    LocalSetting.Customers.Customer_WithoutMethodOfIntroduction = ReturnedState.Error;
                }
                else if (rbtnCustomer_WithoutMethodOfIntroduction_Warning.Checked)
                {
                    LocalSetting.Customers.Customer_WithoutMethodOfIntroduction = ReturnedState.Warning;
                }
                else
                {
                    LocalSetting.Customers.Customer_WithoutMethodOfIntroduction = ReturnedState.Successful;
                }
                if (rbtnCustomer_WithoutEmail_Error.Checked)
                {
                    LocalSetting.Customers.Customer_WithoutEmail = ReturnedState.Error;
                }
                else if (rbtnCustomer_WithoutEmail_Warning.Checked)
                {
                    LocalSetting.Customers.Customer_WithoutEmail = ReturnedState.Warning;
                }
                else
                {
                    LocalSetting.Customers.Customer_WithoutEmail = ReturnedState.Successful;
                }
                if (rbtnCustomer_WithoutUserName_Error.Checked)
                {
                    LocalSetting.Customers.Customer_WithoutUserName = ReturnedState.Error;
                }
                else if (rbtnCustomer_WithoutUserName_Warning.Checked)
                {
                    LocalSetting.Customers.Customer_WithoutUserName = ReturnedState.Warning;
                }
                else
                {
                    LocalSetting.Customers.Customer_WithoutUserName = ReturnedState.Successful;
                }
                // The State options are stored under the Area setting.
                if (rbtnCustomer_WithoutState_Error.Checked)
                {
                    LocalSetting.Customers.Customer_WithoutArea = ReturnedState.Error;
                }
                else if (rbtnCustomer_WithoutState_Warning.Checked)
                {
                    LocalSetting.Customers.Customer_WithoutArea = ReturnedState.Warning;
                }
                else
                {
                    LocalSetting.Customers.Customer_WithoutArea = ReturnedState.Successful;
                }
                if (rbtnCustomer_WithoutNatCode_Error.Checked)
                {
                    LocalSetting.Customers.Customer_WithoutNationalCode = ReturnedState.Error;
                }
                else if (rbtnCustomer_WithoutNatCode_Warning.Checked)
                {
                    LocalSetting.Customers.Customer_WithoutNationalCode = ReturnedState.Warning;
                }
                else
                {
                    LocalSetting.Customers.Customer_WithoutNationalCode = ReturnedState.Successful;
                }
                if (rbtnCustomer_WithoutZip_Error.Checked)
                {
                    LocalSetting.Customers.Customer_WithoutZip = ReturnedState.Error;
                }
                else if (rbtnCustomer_WithoutZip_Warning.Checked)
                {
                    LocalSetting.Customers.Customer_WithoutZip = ReturnedState.Warning;
                }
                else
                {
                    LocalSetting.Customers.Customer_WithoutZip = ReturnedState.Successful;
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
            // All the work above is synchronous, so an already completed task is returned.
            return Task.CompletedTask;// Async میماند چون روی رابط کاربری تغییر داده نمی شود
        }
        #endregion
        #region متد همزمان بارگذاری لیست متفرقه ها
#if OTHER_VERSION // frm18_CustomersSetting.LoadAndFetch.cs's LoadCustomerMotefareqeAsync, over the built CusCompactBusiness, is kept
        private async Task LoadCustomerMotefareqeAsync(CancellationToken token)
        {
            try
            {
                if (IsDisposed || token.IsCancellationRequested)
                    return;

                var liCustomer = await CustomersBusiness.GetListByGuidListAsync(_applicationContextGuid, LocalSetting.Customers.CustomerMotefaregheGuidList, token);
                // A null result leaves the grid untouched rather than clearing it.
                if (IsDisposed || token.IsCancellationRequested || liCustomer == null)
                    return;

                if (IsDisposed) return;

                while (!IsHandleCreated)
                {
                    await Task.Delay(100, token);
                    if (IsDisposed) return;
                }

                // This method is started through Task.Run, so it is normally off the UI thread and
                // the grid update has to be marshalled. When it does run on the UI thread, the
                // grid is left as it is.
                if (InvokeRequired)
                {
                    BeginInvoke(new Action(() =>
                    {
                        // The grid is cleared before it is filled, so a reload after adding a
                        // customer replaces the rows instead of appending duplicates.
                        if (DGCustomerMotafareghe.RowCount > 0)
                            DGCustomerMotafareghe.Rows.Clear();
                        if (liCustomer.Count > 0)
                        {
                            // Adding Count empty rows in one call and then filling cells by index
                            // avoids one add per customer. For example, 3 customers give rows 0 to
                            // 2.
                            DGCustomerMotafareghe.Rows.Add(liCustomer.Count);
                            for (int rowIndex = 0; rowIndex < liCustomer.Count; rowIndex++)
                            {
                                DGCustomerMotafareghe[dgGuid.Index, rowIndex].Value = liCustomer[rowIndex].Guid;
                                DGCustomerMotafareghe[codeDataGridViewTextBoxColumn.Index, rowIndex].Value = liCustomer[rowIndex].Code;
                                // The full name is the name and family joined by one space. "A"
                                // and "B" become "A B", and an empty family leaves a trailing
                                // space.
                                DGCustomerMotafareghe[FullName.Index, rowIndex].Value = liCustomer[rowIndex].CutomerName + " " + liCustomer[rowIndex].CutomerFamily;
                            }
                        }
                    }));
                }
            }
            catch (OperationCanceledException)
            {
                // Cancellation is logged rather than rethrown, because nobody awaits this task.
                WebErrorLog.Instance.StartLog("LoadCustomerMotefareqeAsync cancelled", "", "LoadCustomerMotefareqeAsync", $"{nameof(frm18_CustomersSetting)}.cs", 427);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, "", "LoadCustomerMotefareqeAsync", $"{nameof(frm18_CustomersSetting)}.cs", 429);
            }


        }
#endif
        #endregion
        public frm18_CustomersSetting(string contextGuid, AccGlobalSettings setting, UserSettings cashierSetting) : base(contextGuid, setting, cashierSetting)
        {
            InitializeComponent();
        }

        #region Events
        /// <summary>
        /// Closing the form disposes it, which cancels any list load still running.
        /// </summary>
        private void frm09_KioskSetting_FormClosed(object sender, FormClosedEventArgs e)
        {
            Dispose(true);
        }

        private async void picAdd_Click(object sender, EventArgs e)
        {
            try
            {
                this.DGCustomerMotafareghe.Focus();
                var setting = await EntityCache.Business.LocalSettingBusiness.GetSettingAsync(
                    base.ContextGuid,
                    CancellationToken.None);
                var frm = new Customers.Customers.FrmCustomerMainNew(base.ContextGuid, null, true);
                this.CheckVisibility();
                // Any result other than OK leaves the list unchanged.
                if (frm.ShowDialog(this) != DialogResult.OK) return;
                var cusGuid = frm.SelectedGuid.ToString();
                // This is a substring test on the stored string. A Guid already present anywhere
                // in it is not appended again.
                if (!LocalSetting.Customers.CustomerMotefaregheGuidList.Contains(cusGuid))
                {
                    // An empty list takes the Guid alone. Otherwise a comma is added first, for
                    // example "g1" becomes "g1,g2".
                    if (String.IsNullOrEmpty(LocalSetting.Customers.CustomerMotefaregheGuidList))
                        LocalSetting.Customers.CustomerMotefaregheGuidList = cusGuid;
                    else
                        LocalSetting.Customers.CustomerMotefaregheGuidList += "," + cusGuid;
                }

                // ✅ ابطال token قبلی و ایجاد token جدید
                _loadMotefareqeToken?.Cancel();
                // This source is not linked to the caller's token. Only disposal, a newer reload
                // or the 60 second timeout cancels it.
                _loadMotefareqeToken = new CancellationTokenSource(60000);
                var token = _loadMotefareqeToken.Token;

                // The grid is refreshed from the stored list, so the newly picked customer appears
                // together with the existing ones.
                _ = Task.Run(() => LoadCustomerMotefareqeAsync(token));
            }
            catch (Exception ex)
            {

                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private void picDelete_Click(object sender, EventArgs e)
        {
            try
            {
                this.DGCustomerMotafareghe.Focus();
                // Deleting needs both rows and a current row, because RemoveAt uses the current
                // row's index.
                if (this.DGCustomerMotafareghe.RowCount <= 0 ||this.DGCustomerMotafareghe.CurrentRow == null) return;
                var message = PacketParser.Utilities.GetTranslate("مایل به حذف مشتری از لیست متفرقه هستید ؟");
                var frm = new FrmShowErrorMessage(base.ContextGuid ,message, PacketParser.Utilities.GetTranslate("هشدار سیستم"),
                    MessageBoxButtons.YesNo, true);
                var result = frm.ShowDialog(this);
                // Only No and Cancel abort. Any other dialog result goes on to remove the row.
                if (result == DialogResult.No || result == DialogResult.Cancel)
                {
                    frm.Dispose();
                    this.DGCustomerMotafareghe.Focus();
                    return;
                }
                frm.Dispose();
                // Only the grid row is removed here. The stored list changes when FetchDataAsync
                // rebuilds it from the grid.
                this.DGCustomerMotafareghe.Rows.RemoveAt(this.DGCustomerMotafareghe.CurrentRow.Index);
            }
            catch (Exception ex)
            {

                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private void chbCustomersFullScreen_OnCheckedChanged(object sender, EventArgs e)
        {
            // In full screen mode the width and height fields are disabled, since a fixed size is
            // not used.
            pnlCustomersFullScreen.Enabled = !chbCustomersFullScreen.Checked;
        }
        private void txtTimeBetween_Enter(object sender, EventArgs e)
        {
            try
            {
                // This handler is shared by text boxes and numeric fields. Other control types
                // keep their colour.
                if (sender is TextBox txt ) txt.BackColor = APPSettings.TXTBackColorFocusedV6; else if (sender is NumericUpDown nud) nud.BackColor = APPSettings.TXTBackColorFocusedV6;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private void txtTimeBetween_Leave(object sender, EventArgs e)
        {
            try
            {
                // This restores the unfocused colour for the same two control types that the Enter
                // handler highlights.
                if (sender is TextBox txt) txt.BackColor = APPSettings.TXTColorLosetFocuse; else if (sender is NumericUpDown nud) nud.BackColor = APPSettings.TXTColorLosetFocuse;
            }
            catch (Exception ex)
            {

                WebErrorLog.Instance.StartLog(ex);
            }
        }
        #endregion
    }
}
