/*
 * Settings form for customer handling. LoadDataAsync fills the customer grid in the background
 * from the stored Guid list. The user then edits checkboxes, text boxes, radio groups and the
 * grid, and FetchDataAsync copies every control value back into LocalSetting and CashierSetting.
 * The grid is the only place the list is edited: picAdd_Click reloads it from the stored list
 * after the customer dialog returns OK, picDelete_Click removes the current row, and
 * FetchDataAsync serialises the remaining Guid cells to JSON. Background loads share one
 * CancellationTokenSource field, so each new load cancels the previous one and Dispose cancels
 * whatever is still running. Grid updates from the background task are posted to the UI thread
 * with BeginInvoke, so LoadDataAsync waits for the window handle before it finishes.
 */
using System;
using System.Collections.Generic;
using System.Threading; // Required for Cancellation
using System.Threading.Tasks;
using System.Windows.Forms;   
using AccountingDal.Settings.ApllicationSettings;
using FormCustom;
using Serilog;

namespace AccountingUi.Setting.Setting.Forms
{
    public partial class frm18_CustomersSetting : frmSettingBaseForm
    {
        #region Properties (Robust)

        /// <summary>
        /// Set once at the start of Dispose and checked there first, so only the first Dispose call
        /// does any work and any later call returns immediately.
        /// </summary>
        private bool _isDisposed = false;
        /// <summary>
        /// Owns the current background grid load. LoadDataAsync and picAdd_Click cancel and replace
        /// it before starting a new load, and Dispose cancels and disposes it. Each instance is
        /// created with a 60,000 ms delay, so its token also fires on its own after one minute.
        /// </summary>
        private CancellationTokenSource? _loadMotefareqeToken;
        /// <summary>
        /// Reports true from the moment Dispose starts, before base.Dispose has run, so the checks
        /// in LoadDataAsync stop early even while disposal is in progress. It hides the inherited
        /// member rather than overriding it, so code holding a plain Control reference sees only
        /// base.IsDisposed.
        /// </summary>
        public bool IsDisposed => _isDisposed || base.IsDisposed;

        #endregion

        #region Controls

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel fPanelContent;
        private FormCustom.UC.UcGroupBox ucGroupBox2;
        private FormCustom.UC.UcGroupBox ucGroupBox1;
        /// <summary>
        /// Rows hold the Guid, code and display name in the order passed to Rows.Add by
        /// LoadCustomerMotefareqeAsync. FetchDataAsync reads back only the dgGuid column, so that
        /// column's values are what gets saved.
        /// </summary>
        internal System.Windows.Forms.DataGridView DGCustomerMotafareghe;
        private System.Windows.Forms.BindingSource CustomerBindingSource;
        private System.Windows.Forms.PictureBox picDelete;
        private System.Windows.Forms.PictureBox picAdd;
        private FormCustom.UC.UcCheckBox chbCustomersFullScreen;
        internal System.Windows.Forms.Panel pnlCustomersFullScreen;
        internal System.Windows.Forms.NumericUpDown txtCustomersMainHeight;
        internal System.Windows.Forms.Label Label79;
        internal System.Windows.Forms.Label Label80;
        internal System.Windows.Forms.NumericUpDown txtCustomersMainWidth;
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
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel8;
        private System.Windows.Forms.Panel panel3;
        internal System.Windows.Forms.Label label22;
        private System.Windows.Forms.Panel panel12;
        internal System.Windows.Forms.Label label23;
        private FormCustom.UC.UcCheckBox chbCustomerSuggestFamilyWhenNotFound;
        /// <summary>
        /// Together with chbSuggestMaxCode this chooses LocalSetting.Customers.SuggestionType in
        /// FetchDataAsync. If neither button is checked, the stored value is left as it was.
        /// </summary>
        private System.Windows.Forms.RadioButton chbSuggestGapCode;
        private System.Windows.Forms.RadioButton chbSuggestMaxCode;
        private FormCustom.UC.UcCheckBox chbCustomerTax;
        private FormCustom.UC.UcCheckBox chbNextCode;
        private FormCustom.UC.UcCheckBox chbShowPic;
        private FormCustom.UC.UcGroupBox ucGroupBox5;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private FormCustom.UC.UcGroupBox ucGroupBox6;
        private FormCustom.UC.UcGroupBox ucGroupBox7;
        internal System.Windows.Forms.TextBox txtT1;
        internal System.Windows.Forms.Label Label107;
        internal System.Windows.Forms.Label Label106;
        internal System.Windows.Forms.TextBox txtT2;
        internal System.Windows.Forms.Label Label105;
        internal System.Windows.Forms.TextBox txtT3;
        internal System.Windows.Forms.Label Label104;
        internal System.Windows.Forms.TextBox txtT4;
        internal System.Windows.Forms.Label Label103;
        internal System.Windows.Forms.TextBox txtT5;
        internal System.Windows.Forms.Label Label44;
        internal System.Windows.Forms.TextBox txtT6;
        internal System.Windows.Forms.TextBox txtT9;
        internal System.Windows.Forms.Label Label17;
        internal System.Windows.Forms.Label Label108;
        internal System.Windows.Forms.TextBox txtT7;
        internal System.Windows.Forms.TextBox txtT8;
        internal System.Windows.Forms.Label Label16;
        private FormCustom.UC.UcCheckBox chbT9;
        private FormCustom.UC.UcCheckBox chbT8;
        private FormCustom.UC.UcCheckBox chbT7;
        private FormCustom.UC.UcCheckBox chbT6;
        private FormCustom.UC.UcCheckBox chbT5;
        private FormCustom.UC.UcCheckBox chbT4;
        private FormCustom.UC.UcCheckBox chbT2;
        private FormCustom.UC.UcCheckBox chbT3;
        private FormCustom.UC.UcCheckBox chbT1;
        internal System.Windows.Forms.TextBox txtErtebatiT10;
        internal System.Windows.Forms.Label Label176;
        internal System.Windows.Forms.TextBox txtErtebatiT1;
        internal System.Windows.Forms.Label Label166;
        internal System.Windows.Forms.Label Label167;
        internal System.Windows.Forms.TextBox txtErtebatiT2;
        internal System.Windows.Forms.Label Label169;
        internal System.Windows.Forms.TextBox txtErtebatiT3;
        internal System.Windows.Forms.Label Label170;
        internal System.Windows.Forms.TextBox txtErtebatiT4;
        internal System.Windows.Forms.Label Label171;
        internal System.Windows.Forms.TextBox txtErtebatiT5;
        internal System.Windows.Forms.Label Label172;
        internal System.Windows.Forms.TextBox txtErtebatiT6;
        internal System.Windows.Forms.TextBox txtErtebatiT9;
        internal System.Windows.Forms.Label Label173;
        internal System.Windows.Forms.Label Label174;
        internal System.Windows.Forms.TextBox txtErtebatiT7;
        internal System.Windows.Forms.TextBox txtErtebatiT8;
        internal System.Windows.Forms.Label Label175;
        private FormCustom.UC.UcGroupBox ucGroupBox8;
        internal System.Windows.Forms.Label label243;
        internal System.Windows.Forms.Panel panel27;
        /// <summary>
        /// Each of the panels below groups an Error, Warning and None button for one missing
        /// customer field. FetchDataAsync turns the checked one into a ReturnedState, and any state
        /// other than Error or Warning is saved as NONE.
        /// </summary>
        internal System.Windows.Forms.RadioButton rbtnCustomer_WithoutZip_Error;
        internal System.Windows.Forms.RadioButton rbtnCustomer_WithoutZip_Warning;
        internal System.Windows.Forms.RadioButton rbtnCustomer_WithoutZip_None;
        internal System.Windows.Forms.Panel panel26;
        internal System.Windows.Forms.RadioButton rbtnCustomer_WithoutNatCode_Error;
        internal System.Windows.Forms.RadioButton rbtnCustomer_WithoutNatCode_Warning;
        internal System.Windows.Forms.RadioButton rbtnCustomer_WithoutNatCode_None;
        internal System.Windows.Forms.Panel panel25;
        internal System.Windows.Forms.RadioButton rbtnCustomer_WithoutState_Error;
        internal System.Windows.Forms.RadioButton rbtnCustomer_WithoutState_Warning;
        internal System.Windows.Forms.RadioButton rbtnCustomer_WithoutState_None;
        internal System.Windows.Forms.Label label205;
        internal System.Windows.Forms.Label label204;
        internal System.Windows.Forms.Panel panel19;
        internal System.Windows.Forms.RadioButton rbtnCustomer_WithoutNumber_Warning;
        internal System.Windows.Forms.RadioButton rbtnCustomer_WithoutNumber_Error;
        internal System.Windows.Forms.RadioButton rbtnCustomer_WithoutNumber_None;
        internal System.Windows.Forms.Label label219;
        internal System.Windows.Forms.Panel panel20;
        internal System.Windows.Forms.RadioButton rbtnCustomer_WithoutName_Error;
        internal System.Windows.Forms.RadioButton rbtnCustomer_WithoutName_Warning;
        internal System.Windows.Forms.RadioButton rbtnCustomer_WithoutName_None;
        internal System.Windows.Forms.Label label218;
        internal System.Windows.Forms.Panel panel21;
        internal System.Windows.Forms.RadioButton rbtnCustomer_WithoutAddress_Error;
        internal System.Windows.Forms.RadioButton rbtnCustomer_WithoutAddress_Warning;
        internal System.Windows.Forms.RadioButton rbtnCustomer_WithoutAddress_None;
        internal System.Windows.Forms.Label label388;
        internal System.Windows.Forms.Panel panel22;
        internal System.Windows.Forms.RadioButton rbtnCustomer_WithoutMethodOfIntroduction_Error;
        internal System.Windows.Forms.RadioButton rbtnCustomer_WithoutMethodOfIntroduction_Warning;
        internal System.Windows.Forms.RadioButton rbtnCustomer_WithoutMethodOfIntroduction_None;
        internal System.Windows.Forms.Label label387;
        internal System.Windows.Forms.Panel panel23;
        internal System.Windows.Forms.RadioButton rbtnCustomer_WithoutEmail_Error;
        internal System.Windows.Forms.RadioButton rbtnCustomer_WithoutEmail_Warning;
        internal System.Windows.Forms.RadioButton rbtnCustomer_WithoutEmail_None;
        internal System.Windows.Forms.Label label390;
        internal System.Windows.Forms.Panel panel4;
        internal System.Windows.Forms.RadioButton rbtnCustomer_WithoutUserName_Error;
        internal System.Windows.Forms.RadioButton rbtnCustomer_WithoutUserName_Warning;
        internal System.Windows.Forms.RadioButton rbtnCustomer_WithoutUserName_None;
        internal System.Windows.Forms.Label label1;
        /// <summary>
        /// FetchDataAsync casts each cell in this column straight to Guid, so only Guid values may
        /// be placed here.
        /// </summary>
        private System.Windows.Forms.DataGridViewTextBoxColumn dgGuid;
        private System.Windows.Forms.DataGridViewTextBoxColumn codeDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn FullName;
        /// <summary>
        /// The Guid selected in this control is saved as DefaultTitleGuid, and the one in
        /// ucDefGroup as DefaultGroupGuid, when settings are fetched.
        /// </summary>
        private AccountingUi.Report.UC.NewUserControls.UcEntitySelect ucDefTitle;
        private AccountingUi.Report.UC.NewUserControls.UcEntitySelect ucDefGroup;

        #endregion

        #region Override

        /// <summary>
        /// Bounded, Safe Loading for Customers list.
        /// </summary>
        public override async Task LoadDataAsync(CancellationToken token)
        {
            // The grid load itself is not awaited: it runs on a thread-pool task. This method only
            // waits until the window handle exists. A cancelled caller token, or disposal, ends
            // the wait early by returning rather than throwing.
            try
            {
                // 1. Start loading the miscellaneous customers in the background
                _loadMotefareqeToken?.Cancel();
                // 60_000 is in milliseconds, so this source cancels itself after one minute. The
                // linked token below fires when either this source or the caller's token is
                // cancelled, so a newer load, Dispose or the caller can each stop this one.
                _loadMotefareqeToken = new CancellationTokenSource(60_000);
                var mToken = CancellationTokenSource.CreateLinkedTokenSource(token, _loadMotefareqeToken.Token).Token;
                // Because the task is discarded, exceptions thrown inside
                // LoadCustomerMotefareqeAsync are not seen by this method's catch block.
                _ = Task.Run(async () => await LoadCustomerMotefareqeAsync(mToken));
                
                if (IsDisposed || token.IsCancellationRequested) return;

                // 2. Safe UI Update
                while (!IsHandleCreated)
                {
                    // BeginInvoke throws when the control's handle has not been created yet, so
                    // the loop polls in 100 ms steps until the handle exists, re-checking disposal
                    // and cancellation after each step.
                    await Task.Delay(100); // Wait while Handle missing
                    if (IsDisposed || token.IsCancellationRequested) return;
                }
                if (IsDisposed || token.IsCancellationRequested) return;

                // 3. Finalize UI
                BeginInvoke(new Action(() =>
                {
                }));
            }
            catch(Exception ex)
            {
                // A bare throw keeps the original stack trace, so the caller of LoadDataAsync
                // still sees the failure after it has been logged.
                Log.Error(ex, ""); throw; // Ensure the derived loader propagates errors
            }
        }
        #endregion

        /// <summary>
        /// Forwards the context Guid and both settings objects to frmSettingBaseForm.
        /// InitializeComponent must run here because every other method reads or writes the
        /// controls it creates.
        /// </summary>
        public frm18_CustomersSetting(string contextGuid, PacketParser.Settings.Accounting.AccGlobalSettings setting,
            PacketParser.Settings.Accounting.UserSettings.UserSettings cashierSetting) : 
            base(contextGuid, setting, cashierSetting)
        {
            InitializeComponent();
        }
        
        #region FetchData

        /// <summary>
        /// Collects the values of the form's controls into the settings.
        /// </summary>
        public override Task FetchDataAsync(CancellationToken token)
        {
            // Runs synchronously and returns a completed task. An exception is logged and
            // swallowed, so assignments made before the failing line stay in the settings, the
            // ones after it are skipped, and the caller gets no signal of the failure.
            try
            {
                #region customer

                LocalSetting.Customers.IsFullScreen = chbCustomersFullScreen.Checked;
                // Width and height are read from the NumericUpDown Text property rather than
                // Value, and converted with ParseToShort.
                LocalSetting.Customers.DisplayWidth = PacketParser.Utilities.ParseToShort(txtCustomersMainWidth.Text);
                LocalSetting.Customers.DisplayHeight = PacketParser.Utilities.ParseToShort(txtCustomersMainHeight.Text);
                LocalSetting.Customers.SuggestFamilyWhenNotFound = chbCustomerSuggestFamilyWhenNotFound.Checked;

                // The search options are written to CashierSetting, while most other values on
                // this form go to LocalSetting.
                CashierSetting.CustomerS.SrchByAdd1 = chbSearchByAdd1.Checked;
                CashierSetting.CustomerS.SrchByAdd2 = chbSearchByAdd2.Checked;
                CashierSetting.CustomerS.SrchByCode = chbSearchByCode.Checked;
                CashierSetting.CustomerS.SrchByFamily = chbSearchByFamily.Checked;
                CashierSetting.CustomerS.SrchByName = chbSearchByName.Checked;
                CashierSetting.CustomerS.SrchByDecription = chbSearchByDesc.Checked;
                CashierSetting.CustomerS.SrchByTelMob = chbSearchByTelMob.Checked;
                CashierSetting.CustomerS.SrchByZip = chbSearchByZip.Checked;
                LocalSetting.Sells.CustomerTaxEnable = chbCustomerTax.Checked;

                if (chbSuggestGapCode.Checked)
                {
                    LocalSetting.Customers.SuggestionType = PacketParser.Entities.EnSuggestionType.Gap;
                }
                else if (chbSuggestMaxCode.Checked)
                {
                    LocalSetting.Customers.SuggestionType = PacketParser.Entities.EnSuggestionType.Max;
                }

                // CusMotafaregheList is emptied on every fetch and is not refilled here. The
                // customer list is kept only through CustomerMotefaregheGuidList below.
                CashierSetting.CusMotafaregheList.Clear();
                if (DGCustomerMotafareghe.RowCount <= 0)
                {
                    // An empty grid stores an empty string. LoadCustomerMotefareqeAsync treats
                    // both an empty string and "[]" as no customers.
                    LocalSetting.Customers.CustomerMotefaregheGuidList = "";
                }
                else
                {
                    var cusGuids = new List<Guid>();
                    // Walks rows 0 to RowCount - 1. For a grid with three rows, the loop reads
                    // indexes 0, 1 and 2 and produces a JSON array of three Guids. A cell that is
                    // null or not a Guid makes the cast throw; the catch block logs it, and the
                    // remaining settings are left unassigned.
                    for (int i = 0; i <= DGCustomerMotafareghe.RowCount - 1; i++)
                    {
                        cusGuids.Add((Guid)DGCustomerMotafareghe[dgGuid.Index, i].Value);
                    }

                    LocalSetting.Customers.CustomerMotefaregheGuidList = PacketParser.Json.ToStringJson(cusGuids, false);
                }


                // The labels for the customer phone, address and extra fields are copied exactly
                // as typed, with no trimming or checks.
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

                // chbT1 to chbT9 pair with txtT1 to txtT9 in order: two phone flags, then two
                // mobile, two address and fax. The last two map to the Zip and Description grid
                // flags, while their labels are stored as Customer8 and Customer9.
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

                LocalSetting.Customers.DefaultGroupGuid = ucDefGroup.Guid;
                LocalSetting.Customers.DefaultTitleGuid = ucDefTitle.Guid;

                #endregion

                #region ConditionalField

                #region Customer_WithoutNumber
                //--Customer_WithoutNumber
                if (rbtnCustomer_WithoutNumber_Error.Checked)
                    LocalSetting.Customers.Customer_WithoutNumber = PacketParser.Entities.ReturnedState.ERROR;
                else if (rbtnCustomer_WithoutNumber_Warning.Checked)
                    LocalSetting.Customers.Customer_WithoutNumber = PacketParser.Entities.ReturnedState.WARNING;
                else
                    LocalSetting.Customers.Customer_WithoutNumber = PacketParser.Entities.ReturnedState.NONE;

                //--Customer_WithoutName
                if (rbtnCustomer_WithoutName_Error.Checked)
                    LocalSetting.Customers.Customer_WithoutName = PacketParser.Entities.ReturnedState.ERROR;
                else if (rbtnCustomer_WithoutName_Warning.Checked)
                    LocalSetting.Customers.Customer_WithoutName = PacketParser.Entities.ReturnedState.WARNING;
                else
                    LocalSetting.Customers.Customer_WithoutName = PacketParser.Entities.ReturnedState.NONE;

                //--Customer_WithoutAddress
                if (rbtnCustomer_WithoutAddress_Error.Checked)
                    LocalSetting.Customers.Customer_WithoutAddress = PacketParser.Entities.ReturnedState.ERROR;
                else if (rbtnCustomer_WithoutAddress_Warning.Checked)
                    LocalSetting.Customers.Customer_WithoutAddress = PacketParser.Entities.ReturnedState.WARNING;
                else
                    LocalSetting.Customers.Customer_WithoutAddress = PacketParser.Entities.ReturnedState.NONE;

                //--Customer_WithoutMethodOfIntroduction
                if (rbtnCustomer_WithoutMethodOfIntroduction_Error.Checked)
                    LocalSetting.Customers.Customer_WithoutMethodOfIntroduction = PacketParser.Entities.ReturnedState.ERROR;
                else if (rbtnCustomer_WithoutMethodOfIntroduction_Warning.Checked)
                    LocalSetting.Customers.Customer_WithoutMethodOfIntroduction = PacketParser.Entities.ReturnedState.WARNING;
                else
                    LocalSetting.Customers.Customer_WithoutMethodOfIntroduction = PacketParser.Entities.ReturnedState.NONE;

                //--Customer_WithoutEmail
                if (rbtnCustomer_WithoutEmail_Error.Checked)
                    LocalSetting.Customers.Customer_WithoutEmail = PacketParser.Entities.ReturnedState.ERROR;
                else if (rbtnCustomer_WithoutEmail_Warning.Checked)
                    LocalSetting.Customers.Customer_WithoutEmail = PacketParser.Entities.ReturnedState.WARNING;
                else
                    LocalSetting.Customers.Customer_WithoutEmail = PacketParser.Entities.ReturnedState.NONE;

                //--Customer_WithoutUserName
                if (rbtnCustomer_WithoutUserName_Error.Checked)
                    LocalSetting.Customers.Customer_WithoutUserName = PacketParser.Entities.ReturnedState.ERROR;
                else if (rbtnCustomer_WithoutUserName_Warning.Checked)
                    LocalSetting.Customers.Customer_WithoutUserName = PacketParser.Entities.ReturnedState.WARNING;
                else
                    LocalSetting.Customers.Customer_WithoutUserName = PacketParser.Entities.ReturnedState.NONE;

                //-Customer_WithoutArea
                if (rbtnCustomer_WithoutState_Error.Checked)
                    LocalSetting.Customers.Customer_WithoutArea = PacketParser.Entities.ReturnedState.ERROR;
                else if (rbtnCustomer_WithoutState_Warning.Checked)
                    LocalSetting.Customers.Customer_WithoutArea = PacketParser.Entities.ReturnedState.WARNING;
                else
                    LocalSetting.Customers.Customer_WithoutArea = PacketParser.Entities.ReturnedState.NONE;

                //-Customer_WithoutNationalCode
                if (rbtnCustomer_WithoutNatCode_Error.Checked)
                    LocalSetting.Customers.Customer_WithoutNationalCode = PacketParser.Entities.ReturnedState.ERROR;
                else if (rbtnCustomer_WithoutNatCode_Warning.Checked)
                    LocalSetting.Customers.Customer_WithoutNationalCode = PacketParser.Entities.ReturnedState.WARNING;
                else
                    LocalSetting.Customers.Customer_WithoutNationalCode = PacketParser.Entities.ReturnedState.NONE;

                //--Customer_WithoutZip
                if (rbtnCustomer_WithoutZip_Error.Checked)
                    LocalSetting.Customers.Customer_WithoutZip = PacketParser.Entities.ReturnedState.ERROR;
                else if (rbtnCustomer_WithoutZip_Warning.Checked)
                    LocalSetting.Customers.Customer_WithoutZip = PacketParser.Entities.ReturnedState.WARNING;
                else
                    LocalSetting.Customers.Customer_WithoutZip = PacketParser.Entities.ReturnedState.NONE;
                #endregion
                #endregion
            }
            catch (Exception ex)
            {
                Log.Error(ex, "" );
            }
            return Task.CompletedTask;
        }

        #endregion
        
        #region Form_Events
        /// <summary>
        /// Guarded by _isDisposed so only the first call does any work. The background load is
        /// cancelled before the components and the base form are torn down, so a load still in
        /// flight sees cancellation. Any exception during disposal is logged and not rethrown.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed) return;
                _isDisposed = true;

                _loadMotefareqeToken?.Cancel();
                _loadMotefareqeToken?.Dispose();
                // Clearing the field means a later Cancel call through the null-conditional
                // operator does nothing, instead of reaching a source that is already disposed.
                _loadMotefareqeToken = null;

                this.components?.Dispose();

                // base.Dispose receives the same disposing flag and runs after this class has
                // released its own token source and components.
                base.Dispose(disposing);

            }
            catch (Exception ex)
            {
                Log.Error(ex, "" );
            }
        }

        #endregion

        /// <summary>
        /// Disposes the form as soon as it closes. The guard in Dispose turns any later Dispose
        /// call into a no-op.
        /// </summary>
        private void frm09_KioskSetting_FormClosed(object sender, FormClosedEventArgs e)
        {
            Dispose(true);
        }

        /// <summary>
        /// Opens the customer form as a modal dialog owned by this form. On any result other than
        /// OK, the grid is left unchanged.
        /// </summary>
        private void picAdd_Click(object sender, EventArgs e)
        {
            try
            {
                DGCustomerMotafareghe.Focus();
                var frm = new AccountingUi.Customers.Customers.FrmCustomerMainNew(ContextGuid, null, true);
                FormCustom.Utilities.CheckVisibility(this);
                if (frm.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }

                // The grid is cleared and rebuilt from
                // LocalSetting.Customers.CustomerMotefaregheGuidList, not from the dialog, so it
                // shows the stored list. Rows removed with picDelete since the last fetch come
                // back unless that list was changed meanwhile. This token is not linked to a
                // caller token, so only a newer load, the one-minute timeout or Dispose cancels
                // it.
                _loadMotefareqeToken?.Cancel(); _loadMotefareqeToken = new CancellationTokenSource(60_000); var token = _loadMotefareqeToken.Token; _ = Task.Run(async () => await LoadCustomerMotefareqeAsync(token));


            }
            catch (Exception ex)
            {
                Log.Error(ex, "" );
            }
        }

        /// <summary>
        /// After a Yes/No confirmation, removes the current row from the grid only. The stored Guid
        /// list changes only when FetchDataAsync later rebuilds it from the rows that remain.
        /// </summary>
        private void picDelete_Click(object sender, EventArgs e)
        {
            try
            {
                DGCustomerMotafareghe.Focus();
                // Returns without prompting when the grid is empty or has no current row, so
                // RemoveAt below always gets a valid index.
                if (DGCustomerMotafareghe.RowCount <= 0 ||
                    DGCustomerMotafareghe.CurrentRow == null) return;
            
                const string msg = "مایل به حذف مشتری از لیست متفرقه هستید ؟";
                using var frmG =
                    new FormCustom.FrmShowErrorMessage(ContextGuid, PacketParser.Utilities.GetTranslate(msg),
                        PacketParser.Utilities.GetTranslate("هشدار سیستم"), MessageBoxButtons.YesNo, useTranslate: true);

                if (frmG.ShowDialog(this) == DialogResult.No)
                {
                    frmG.Dispose();
                    DGCustomerMotafareghe.Focus();
                    return;
                }

                frmG.Dispose();

                DGCustomerMotafareghe.Rows.RemoveAt(DGCustomerMotafareghe.CurrentRow.Index);
            }
            catch (System.Exception ex)
            {
                Log.Error(ex, "" );
            }
        }

        /// <summary>
        /// Full screen makes the width and height fields irrelevant, so their panel is disabled
        /// while the box is checked and re-enabled when it is cleared.
        /// </summary>
        private void chbCustomersFullScreen_OnCheckedChanged(object sender, EventArgs e)
        {
            pnlCustomersFullScreen.Enabled = !chbCustomersFullScreen.Checked;
        }

        #region Load CustomerMotefareqe
        /// <summary>
        /// Runs on a thread-pool task, so grid changes go through BeginInvoke whenever the grid
        /// reports InvokeRequired. It reads the stored Guid list, asks the data layer for those
        /// customers, and posts one delegate that clears the grid and adds a row for each returned
        /// customer.
        /// </summary>
        private async Task LoadCustomerMotefareqeAsync(CancellationToken token)
        {
            if (DGCustomerMotafareghe.InvokeRequired)
                BeginInvoke(new Action(() => DGCustomerMotafareghe.Rows.Clear()));
            else
                DGCustomerMotafareghe.Rows.Clear();
            // A stored "[]" is mapped to an empty string, so an empty JSON array and an empty
            // setting both return before any parsing or data access.
            string cusMotefaregheGuids =
                LocalSetting.Customers.CustomerMotefaregheGuidList == "[]" ? "" : LocalSetting.Customers.CustomerMotefaregheGuidList;
            if (string.IsNullOrEmpty(cusMotefaregheGuids)) return;

            var guids = PacketParser.Json.ToObjectFromJson<List<Guid>>(cusMotefaregheGuids);
            // A parse that yields null or an empty list also ends here, and the grid stays
            // cleared.
            if (guids == null || guids.Count == 0) return;

             var lst = await AccountingDal.Persons.Customers.GetCustomerByGuidsAsync(guids, false);
             
             // Each posted delegate clears the grid before adding rows. If two loads overlap, the
             // grid ends up with the rows of whichever delegate runs last, not both sets. Rows are
             // added in the order of the list the data layer returned.
             BeginInvoke(new Action(() =>
             {
                 DGCustomerMotafareghe.Rows.Clear();
                 for (int j = 0; j < lst.Count; j++)
                 {
                     DGCustomerMotafareghe.Rows.Add(lst[j].Guid, lst[j].Code, lst[j].DisplayName);
                 }
             }));
            }

        #endregion

        /// <summary>
        /// Shared focus handler for text boxes and numeric fields: on entry, the control gets the
        /// focused background colour from APPSettings. A sender of any other type is left
        /// unchanged.
        /// </summary>
        private void txtTimeBetween_Enter(object sender, EventArgs e)
        {
            try
            {
                if (sender is TextBox t)
                    t.BackColor = APPSettings.TXTBackColorFocusedV6;
                else if (sender is NumericUpDown n)
                    n.BackColor = APPSettings.TXTBackColorFocusedV6;
            }
            catch (System.Exception ex)
            {
                Log.Error(ex, "" );
            }
        }

        /// <summary>
        /// Counterpart of the Enter handler: it restores the unfocused background colour for the
        /// same two control types and ignores any other sender.
        /// </summary>
        private void txtTimeBetween_Leave(object sender, EventArgs e)
        {
            try
            {
                if (sender is TextBox t)
                    t.BackColor = APPSettings.TXTColorLosetFocuse;
                else if (sender is NumericUpDown n)
                    n.BackColor = APPSettings.TXTColorLosetFocuse;
            }
            catch (System.Exception ex)
            {
                Log.Error(ex, "" );
            }
        }

        private void chbSearchByTelMob_Load(object sender, EventArgs e)
        {

        }

        private void chbSearchByCode_Load(object sender, EventArgs e)
        {

        }

        private void chbSearchByFamily_Load(object sender, EventArgs e)
        {

        }
    }
}
