/*
 * Sets up the user edit form's access panels from background loads: the tafsil group grid, the
 * cashier list and many sanad-status selectors. FillDataAsync starts three independent loaders
 * without awaiting them. Each loader fetches data off the UI thread, polls until the window handle
 * exists, and then uses BeginInvoke to push results into binding sources or selector controls.
 * Every stage checks IsDisposed and the cancellation token again, because the form can close while
 * a load is in progress. SaveListTafsilLevel copies the grid's checkbox state back into
 * _user.UserAccess. Dispose maps _originalObject back onto _user unless the dialog ended with OK.
 */
using AccountingDal;
using AccountingDal.Access.ClassAccess;
using AccountingDal.Access.Interfaces;
using AccountingDal.Access.ModelAccess;
using AccountingDal.Repository;
using AccountingDal.SqlServerMaliYearClass;
using AccountingUi.Command;
using AccountingUi.SanadStatusReport;
using EntityCache.Business.Accounting;
using EntityCache.Business.Report;
using EntityCache.Cache;
using EntityCache.Factories;
using EntityCache.Mapping.BusinessMappers.Accounting;
using FormCustom;
using FormCustom.Cache;
using FormCustom.Print;
using FormCustom.UC;
using PacketParser.Access;
using PacketParser.Entities;
using Pos2PC;
using Serilog;
using Softgroup.NetCalculator;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.Products.products_group;
using AccountingUi.SanadStatusReport.UserControls;
using Stimulsoft.Report;
using Errors = EntityCache.Utility.Encryption.Errors;

namespace AccountingUi.User
{
    public partial class frmUserNew : CacheBaseForm
    {
        private string _version;

        /// <summary>
        /// The user being edited. The loaders read its Guid and UserAccess, SaveListTafsilLevel
        /// rewrites its tafsil group lists, and FillDataAsync may save it directly.
        /// </summary>
        private UserAccBusiness _user;
        /// <summary>
        /// Snapshot that Dispose maps back onto _user when the dialog result is not OK. The restore
        /// can only undo edits if this object is never edited itself.
        /// </summary>
        private UserAccBusiness _originalObject;

        /// <summary>
        /// Menu access whose Access entries FillDataAsync scans for titles containing "Tobacco".
        /// That step dereferences it without a null check, so it has to be assigned before the step
        /// runs.
        /// </summary>
        public IMenuAccess Access { get; private set; }

        /// <summary>
        /// Set at the very start of Dispose, before base.Dispose runs, so background loops that
        /// poll IsDisposed stop at once.
        /// </summary>
        private bool _isDisposed;
        /// <summary>
        /// Hides the base property so that every check in this class sees both real disposal and
        /// the early flag set by Dispose.
        /// </summary>
        public new bool IsDisposed => base.IsDisposed || _isDisposed;

        private SqlMaliYears _current;

        /// <summary>
        /// Kardex access entries taken from the user in FillDataAsync, with any entry whose Guid is
        /// Guid.Empty removed. The value stays null when the user has no KardexAccessList.
        /// </summary>
        private List<clsKardexAccess> _kardexAccess;

        /// <summary>
        /// Container of designer components. Dispose releases it before calling base.Dispose.
        /// </summary>
        private IContainer components;
        private Panel panel3;
        private PictureBox pictureBox9;
        private PictureBox pictureBox8;
        private PictureBox pictureBoxDropDone;
        private PictureBox pictureBox5;
        private PictureBox pictureBox4;
        private PictureBox pictureBox3;
        private Label lblPublicInfo;
        private Label lblProductInfo;
        private Label lblHesabInfo;
        private PictureBox pictureBox1;
        private FlowLayoutPanel flowLayoutPanel1;
        private Panel pnlPublicInfo;
        private Panel pnlProductInfo;
        private Panel pnlHesabInfo;
        private Panel panel2;
        private UcButtons btnSabt;
        private UcButtons btn_cancel;
        private Panel panel1;
        private UcGroupBox ucGroupBox1;
        internal TextBox txt_name;
        internal Label Label1;
        internal TextBox txt_description;
        internal Label Label4;
        internal Panel panel27;
        internal RadioButton rbtnDisableProduct_Error;
        internal RadioButton rbtnDisableProduct_Warning;
        internal RadioButton rbtnDisableProduct_None;
        internal Label label205;
        private CheckBox chbDashboard;
        private UcGroupBox ucGroupBox2;
        internal DataGridView DGrid;
        internal DataGridViewTextBoxColumn NameDataGridViewTextBoxColumn;
        internal DataGridViewTextBoxColumn DataGridViewTextBoxColumn1;
        internal DataGridViewTextBoxColumn UserGuidDataGridViewTextBoxColumn;
        internal DataGridViewTextBoxColumn DataGridViewTextBoxColumn5;
        internal DataGridViewTextBoxColumn UserNameDataGridViewTextBoxColumn;
        internal DataGridViewTextBoxColumn DataGridViewTextBoxColumn7;
        internal DataGridViewCheckBoxColumn DataGridViewCheckBoxColumn1;
        internal DataGridViewTextBoxColumn DateMDataGridViewTextBoxColumn;
        /// <summary>
        /// Receives the cashier list from LoadCashiersAsync on the UI thread. It is set to null
        /// when the fetch returns null.
        /// </summary>
        internal BindingSource CashierBindingSource;
        private UcButtons btnSelectCashier;
        private UcButtons btnAddCashier;
        internal UcProductGroup UC_Groupping;
        internal Label Label14;
        internal Label Label15;
        /// <summary>
        /// Grid of tafsil groups with two checkbox columns per row. SaveListTafsilLevel and
        /// HighLightGrid_TafsilLevel unbox both checkbox values as bool.
        /// </summary>
        internal DataGridView DGTafsilLevel;
        /// <summary>
        /// The "just list" checkbox. Checked rows go into TafsilGroupJustListGuid, and on their own
        /// they are highlighted lime.
        /// </summary>
        private DataGridViewCheckBoxColumn DGTafsil_JustList_Checked;
        /// <summary>
        /// The main checkbox. Checked rows go into TafsilGroupGuid. Rows checked in both columns
        /// are highlighted green.
        /// </summary>
        private DataGridViewCheckBoxColumn DGTafsil_Checked;
        /// <summary>
        /// Guid of the row's tafsil group. It is unboxed as Guid and added to whichever access
        /// lists the row's checkboxes select.
        /// </summary>
        private DataGridViewTextBoxColumn DGTafsil_Guid;
        private DataGridViewTextBoxColumn DGTafsil_Name;
        private DataGridViewTextBoxColumn DataGridViewTextBoxColumn3;
        private DataGridViewTextBoxColumn DataGridViewTextBoxColumn4;
        /// <summary>
        /// Filled with the sortable list from LoadTafsilLevelAsync. That list supplies the rows of
        /// DGTafsilLevel.
        /// </summary>
        internal BindingSource TafsilLevelBindingSource;
        private UcKardexAccessList ucKardexAccessList1;
        private Panel pnlOrderSetting;
        private Panel pnlKhazaneSetting;
        private Panel pnlSanadSetting;
        private Panel pnlDepotSetting;
        private Panel pnlSanadStatusAccess;
        private PictureBox picSanadStatusReportAccess_;
        private PictureBox picSanadSetting_;
        private PictureBox picDepotSetting_;
        private PictureBox picKhazaneSetting_;
        private PictureBox picOrderSetting_;
        private PictureBox picSanadStatusReportAccess;
        private PictureBox picSanadSetting;
        private PictureBox picDepotSetting;
        private PictureBox picKhazaneSetting;
        private PictureBox picOrderSetting;
        private Label lblOrderSetting;
        private Label lblDepotSetting;
        private Label lblKhazaneSetting;
        private Label lblSanadStatusReportAccess;
        private Label lblSanadSetting;
        private FlowLayoutPanel flowLayoutPanel2;
        private UcGroupBox ucGroupBox3;
        private Panel panel4;
        /// <summary>
        /// The selectors from here to ucResidInsert are set up in groups by the
        /// Init…StatusReportAsync methods. Each receives one SanadStatus, the shared status list
        /// and its own key string.
        /// </summary>
        private UcSanadStatusReportSelect ucSellFromAccounting;
        private UcSanadStatusReportSelect ucSellAfterEdit;
        private UcSanadStatusReportSelect ucSellFromClients;
        private UcSanadStatusReportSelect ucSellTaxAccepted;
        private UcSanadStatusReportSelect ucSellTaxFailed;
        private UcSanadStatusReportSelect ucSellSendToTax;
        private Panel panel5;
        private UcSanadStatusReportSelect ucBuyAfterEdit;
        private UcSanadStatusReportSelect ucBuyFromClients;
        private UcSanadStatusReportSelect ucBuyFromAccounting;
        private UcGroupBox ucGroupBox5;
        private Panel panel6;
        private UcSanadStatusReportSelect ucBackSellAfterEdit;
        private UcSanadStatusReportSelect ucBackSellFromClients;
        private UcSanadStatusReportSelect ucBackSellFromAccounting;
        private UcGroupBox ucGroupBox4;
        private Panel panel7;
        private UcSanadStatusReportSelect ucBackBuyAfterEdit;
        private UcSanadStatusReportSelect ucBackBuyFromClients;
        private UcSanadStatusReportSelect ucBackBuyFromAccounting;
        private UcGroupBox ucGroupBox6;
        private Panel panel9;
        private UcSanadStatusReportSelect ucPishFactorAfterEdit;
        private UcSanadStatusReportSelect ucPishFactorFromClients;
        private UcSanadStatusReportSelect ucPishFactorFromAccounting;
        private UcGroupBox ucGroupBox8;
        private Panel panel10;
        private UcSanadStatusReportSelect ucPreBuyAfterEdit;
        private UcSanadStatusReportSelect ucPreBuyFromClients;
        private UcSanadStatusReportSelect ucPreBuyFromAccounting;
        private UcGroupBox ucGroupBox9;
        private Panel panel11;
        private UcSanadStatusReportSelect ucZayeatAfterEdit;
        private UcSanadStatusReportSelect ucZayeatFromClients;
        private UcSanadStatusReportSelect ucZayeatFromAccounting;
        private UcGroupBox ucGroupBox10;
        private Panel panel12;
        private UcSanadStatusReportSelect ucAmaniVorodAfterEdit;
        private UcSanadStatusReportSelect ucAmaniVorodFromClients;
        private UcSanadStatusReportSelect ucAmaniVorodFromAccounting;
        private UcGroupBox ucGroupBox11;
        private Panel panel13;
        private UcSanadStatusReportSelect ucAmaniKhorojAfterEdit;
        private UcSanadStatusReportSelect ucAmaniKhorojFromClients;
        private UcSanadStatusReportSelect ucAmaniKhorojFromAccounting;
        private UcGroupBox ucGroupBox12;
        private Panel panel14;
        /// <summary>
        /// Sms parser selectors take three caption arguments, unlike the other Reception and
        /// Pardakht selectors, which pass null for all three.
        /// </summary>
        private UcSanadStatusReportSelect ucPardakhtSmsParser;
        private UcSanadStatusReportSelect ucPardakhtAfterEdit;
        private UcSanadStatusReportSelect ucPardakhtFromClients;
        private UcSanadStatusReportSelect ucPardakhtFromAccounting;
        private UcGroupBox ucGroupBox13;
        private Panel panel8;
        private UcSanadStatusReportSelect ucReceptionSmsParser;
        private UcSanadStatusReportSelect ucReceptionAfterEdit;
        private UcSanadStatusReportSelect ucReceptionFromClients;
        private UcSanadStatusReportSelect ucReceptionFromAccounting;
        private UcGroupBox ucGroupBox7;
        private Panel panel16;
        /// <summary>
        /// Initialised with SanadType.Cheque. Its sibling ucSanadInsert uses the same SanadStatus
        /// with SanadType.Movaghat.
        /// </summary>
        private UcSanadStatusReportSelect ucSanadChequeInsert;
        private UcGroupBox ucGroupBox15;
        private Panel panel15;
        private UcSanadStatusReportSelect ucSanadAfterEdit;
        private UcSanadStatusReportSelect ucSanadInsert;
        private UcGroupBox ucGroupBox14;
        private Panel panel18;
        /// <summary>
        /// The AnbarGardani selectors are initialised with SanadStatus.Waste. The Resid selectors
        /// use SanadStatus.Resid.
        /// </summary>
        private UcSanadStatusReportSelect ucAnbarGardaniAfterEdit;
        private UcSanadStatusReportSelect ucAnbarGardaniInsert;
        private UcGroupBox ucGroupBox17;
        private Panel panel17;
        private UcSanadStatusReportSelect ucResidAfterEdit;
        private UcSanadStatusReportSelect ucResidInsert;
        private UcGroupBox ucGroupBox16;
        /// <summary>
        /// Set up through InitAsync with the user and the status list. It runs on a thread-pool
        /// task started by InitSanadStatusReportAsync, with no cancellation token.
        /// </summary>
        private UcSanadStatusAccess ucSanadStatusAccess1;
        private CheckBox chbMainNotinf;

        #region Fun

        /// <summary>
        /// Rebuilds both tafsil group lists in _user.UserAccess from the grid. It must run on the
        /// UI thread because it reads grid cells.
        /// </summary>
        private void SaveListTafsilLevel()
        {
            try
            {
                // Both lists are cleared first, so after the loop they reflect only the grid's
                // current checkboxes. A row checked in both columns lands in both lists.
                _user.UserAccess.TafsilGroupGuid.Clear();
                _user.UserAccess.TafsilGroupJustListGuid.Clear();
                // If a checkbox cell holds null, the bool unboxing throws and the catch logs it.
                // The lists then keep only the rows added before that row.
                for (var i = 0; i <= DGTafsilLevel.RowCount - 1; i++)
                {
                    if ((bool)DGTafsilLevel[DGTafsil_Checked.Index, i].Value)
                    {
                        _user.UserAccess.TafsilGroupGuid.Add((Guid)DGTafsilLevel[DGTafsil_Guid.Index, i].Value);
                    }

                    // Checked independently of the main column. For example, a row with Checked
                    // false and JustList true goes into TafsilGroupJustListGuid only.
                    if ((bool)DGTafsilLevel[DGTafsil_JustList_Checked.Index, i].Value)
                    {
                        _user.UserAccess.TafsilGroupJustListGuid.Add((Guid)DGTafsilLevel[DGTafsil_Guid.Index, i].Value);
                    }
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Loads all tafsil groups for the context and binds them to TafsilLevelBindingSource once
        /// the form has a handle.
        /// </summary>
        private async Task LoadTafsilLevelAsync(CancellationToken token = default)
        {
            try
            {
                // The fetch runs before the handle wait, so data loading overlaps with form
                // creation.
                var lstTafsilLevel =
                    (await TafsilGroupBusiness.GetAllAsync(ContextGuid, true, token)).ToSortableBindingList();

                // BeginInvoke needs a created window handle, so this polls every 500 ms until the
                // handle exists, the form is disposed, or the token is cancelled.
                while (IsDisposed == false && token.IsCancellationRequested == false && IsHandleCreated == false)
                    await Task.Delay(500);

                if (IsDisposed || token.IsCancellationRequested)
                    return;

                // Assigns the data source on the UI thread. Unlike LoadCashiersAsync, it does not
                // recheck disposal inside the callback.
                BeginInvoke(() =>
                {
                    try
                    {
                        TafsilLevelBindingSource.DataSource = lstTafsilLevel;
                    }
                    catch (Exception exception)
                    {
                        Log.Error(exception, "");
                    }
                });
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Loads the cashiers for the edited user and binds them to CashierBindingSource on the UI
        /// thread.
        /// </summary>
        private async Task LoadCashiersAsync(CancellationToken token = default)
        {
            try
            {
                // A user whose GetGuid is Guid.Empty hits this throw. The outer catch logs it
                // right away, so no cashiers are loaded.
                if (_user.GetGuid() == Guid.Empty)
                    throw new ArgumentException("userGuid is empty!");

                // Disposal and cancellation are checked before and after the awaited fetch,
                // because either can happen while it is pending.
                if (IsDisposed || token.IsCancellationRequested)
                    return;

                var lstCashier = await CashierBusiness.GetAllAsync(ContextGuid, _user.GetGuid(), true, token);

                if (IsDisposed || token.IsCancellationRequested)
                    return;

                // Polls every 100 ms for the window handle that BeginInvoke requires, and returns
                // as soon as the form is disposed or the token is cancelled.
                while (IsHandleCreated == false)
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                }

                if (IsDisposed || token.IsCancellationRequested)
                    return;

                BeginInvoke(() =>
                {
                    try
                    {
                        // Checked again inside the callback, because the form can be disposed
                        // between queuing the callback and running it.
                        if (IsDisposed || token.IsCancellationRequested)
                            return;

                        // A null fetch result leaves the data source null instead of throwing. The
                        // token is passed on to the list conversion.
                        CashierBindingSource.DataSource = lstCashier?.ToSortableBindingList(token);
                    }
                    catch (Exception exception)
                    {
                        Log.Error(exception, "");
                    }
                });
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Colours each tafsil row from its two checkboxes: green when both are checked, lime when
        /// only the just-list box is checked, white otherwise. A row with only the main box checked
        /// is therefore white.
        /// </summary>
        private void HighLightGrid_TafsilLevel()
        {
            try
            {
                for (var i = 0; i <= DGTafsilLevel.RowCount - 1; i++)
                {
                    // Both columns are unboxed as bool. A null cell throws, and the catch logs it,
                    // so the rows after it keep their previous colours.
                    if ((bool)DGTafsilLevel[DGTafsil_Checked.Index, i].Value &&
                        (bool)DGTafsilLevel[DGTafsil_JustList_Checked.Index, i].Value)
                    {
                        DGTafsilLevel.Rows[i].DefaultCellStyle.BackColor = Color.Green;
                    }
                    else if ((bool)DGTafsilLevel[DGTafsil_JustList_Checked.Index, i].Value)
                    {
                        DGTafsilLevel.Rows[i].DefaultCellStyle.BackColor = Color.Lime;
                    }
                    else
                    {
                        // The colour is reassigned only when it differs, so rows that are already
                        // white are left untouched.
                        if (DGTafsilLevel.Rows[i].DefaultCellStyle.BackColor != Color.White)
                        {
                            DGTafsilLevel.Rows[i].DefaultCellStyle.BackColor = Color.White;
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Starts loading every panel's data, captures the kardex access list, and then, on the UI
        /// thread, raises any "Tobacco" menu access of the user to its maximum.
        /// </summary>
        private async Task FillDataAsync(CancellationToken token = default)
        {
            try
            {
                if (IsDisposed || token.IsCancellationRequested)
                    return;

                // The three tasks are started without being awaited. This method continues at
                // once, and their completion order is not fixed. Each loader handles its own
                // exceptions, disposal and cancellation.
                Task.Run(async () => { await InitSanadStatusReportAsync(token); });
                Task.Run(async () => { await LoadTafsilLevelAsync(token); });
                Task.Run(async () => { await LoadCashiersAsync(token); });

                // Runs on the calling thread right after the loaders start. Entries with an empty
                // Guid are dropped, and the value stays null if the user has no list.
                _kardexAccess = _user.UserAccess.KardexAccessList?.Where(q => q.Guid != Guid.Empty).ToList();

                // Polls every 100 ms for the window handle that BeginInvoke requires, stopping
                // early on disposal or cancellation.
                while (!IsDisposed && !token.IsCancellationRequested && IsHandleCreated == false)
                    await Task.Delay(100);

                if (IsDisposed || token.IsCancellationRequested)
                    return;

                // The callback is an async lambda, so BeginInvoke returns once it reaches its
                // first await. Its errors are handled only by the inner try.
                BeginInvoke(async () =>
                {
                    try
                    {
                        // Only menu access entries whose non-null TitleEn contains "Tobacco" are
                        // considered. The match is case-sensitive.
                        foreach (var access in Access.Access.Where(q => q.TitleEn != null && q.TitleEn.Contains("Tobacco")))
                        {
                            // Example: an entry with TitleEn "Tobacco Sales", Access 1 and
                            // MaxAccess 3. Every user access whose AccessTitle equals "Tobacco
                            // Sales" is set to its own MaxAccess, then the user is saved.
                            if (access.Access != access.MaxAccess)
                            {
                                // Only the user's AccessUsers entries with the exact same title
                                // are changed. The menu access entry itself is left as it is.
                                _user.UserAccess.AccessUsers.Where(q => q.AccessTitle == access.TitleEn).ForEach(q => q.Access = q.MaxAccess);
                                // Saves once for each mismatched entry. Two mismatched Tobacco
                                // entries therefore mean two saves and two log lines.
                                await _user.SaveAsync();
                                Log.Information("Tobacco access fixed for user: {UserName} - {AccessTitle}", _user.Name, access.TitleEn);
                            }
                        }
                    }
                    catch (Exception exception)
                    {
                        Log.Error(exception, "");
                    }

                });
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Runs only once. It marks the form disposed, restores the user when the dialog did not
        /// end with OK, cancels the cashier load, and then releases components and the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                // Repeated Dispose calls return here and do nothing.
                if (_isDisposed)
                    return;

                // Set before any release work, so every polling loop in this class reads
                // IsDisposed as true from this point on.
                _isDisposed = true;

                // Closing without OK maps the original object back onto the user, so pending
                // edits to the user are not kept. The returned task is
                // discarded, so this does not wait for that mapping.
                if (DialogResult != DialogResult.OK)
                {
                    try
                    {
                        _ = UserAccMapper.Instance.MapAsync(ContextGuid, _originalObject, _user);
                    }
                    catch (Exception exception)
                    {
                        Log.Error(exception, "");
                    }
                }
                // Cancels the cashier-loading token source and then disposes it. Clearing the
                // field makes a later use see null instead of a disposed source.
                _loadCashierToken?.Cancel();
                _loadCashierToken?.Dispose();
                _loadCashierToken = null;               
                // An exception in any earlier step goes to the outer catch, so these release calls
                // are skipped for that call.
                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }
        #endregion

        /// <summary>
        /// Fetches the status report list once (IsForOrder true, null second argument) and fans it
        /// out to every status selector group.
        /// </summary>
        private async Task InitSanadStatusReportAsync(CancellationToken token)
        {
            try
            {
                // The list is fetched once and shared by every Init call below, so each selector
                // group reads the same data.
                var listStatus =
                    await SanadStatusReportBusiness.GetAllAsync(ContextGuid, null, IsForOrder: true, token);

                // The delay itself ignores the token, so a cancellation is noticed only at the
                // next 100 ms check.
                while (IsDisposed == false && token.IsCancellationRequested == false && IsHandleCreated == false)
                    await Task.Delay(100, default);

                if (IsDisposed || token.IsCancellationRequested)
                    return;

                // After the handle exists, the UI thread queues one background task per selector
                // group. Each task waits for the handle again and calls BeginInvoke itself.
                BeginInvoke(() =>
                {
                    try
                    {
                        // Tested on the UI thread before any task starts, so nothing is queued for
                        // a form closed in the meantime.
                        if (IsDisposed || token.IsCancellationRequested)
                            return;

                        // The tasks are discarded and not awaited. Their order is not fixed, and
                        // their exceptions are logged by each method's own catch.
                        _ = Task.Run(async () => await ucSanadStatusAccess1.InitAsync(ContextGuid, _user, listStatus));
                        _ = Task.Run(async () => await InitOrderSellStatusReportAsync(listStatus, token));
                        _ = Task.Run(async () => await InitOrderBuyStatusReportAsync(listStatus, token));
                        _ = Task.Run(async () => await InitOrderBackSellStatusReportAsync(listStatus, token));
                        _ = Task.Run(async () => await InitOrderBackBuyStatusReportAsync(listStatus, token));
                        _ = Task.Run(async () => await InitOrderPreSellStatusReportAsync(listStatus, token));
                        _ = Task.Run(async () => await InitOrderPreBuyStatusReportAsync(listStatus, token));
                        _ = Task.Run(async () => await InitOrderZayeatStatusReportAsync(listStatus, token));
                        _ = Task.Run(async () => await InitOrderAmaniVorodStatusReportAsync(listStatus, token));
                        _ = Task.Run(async () => await InitOrderAmaniKhorojStatusReportAsync(listStatus, token));
                        _ = Task.Run(async () => await InitReceptionStatusReportAsync(listStatus, token));
                        _ = Task.Run(async () => await InitPardakhtStatusReportAsync(listStatus, token));
                        _ = Task.Run(async () => await InitSanadsStatusReportAsync(listStatus, token));
                        _ = Task.Run(async () => await InitDepotsStatusReportAsync(listStatus, token));
                    }
                    catch (Exception e)
                    {
                        Log.Error(e, "");
                    }
                });
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        #region OrderSellStatusReport

        /// <summary>
        /// Sets up the six sell selectors: three origin keys with no caption, plus three
        /// tax-related keys that each get a caption string.
        /// </summary>
        private async Task InitOrderSellStatusReportAsync(IEnumerable<SanadStatusReportBusiness> listStatus,
            CancellationToken token)
        {
            try
            {
                // The same handle wait as in the other Init methods. Each one repeats it, because
                // all of them run as independent tasks.
                while (IsDisposed == false && token.IsCancellationRequested == false && IsHandleCreated == false)
                    await Task.Delay(100, default);

                if (IsDisposed || token.IsCancellationRequested)
                    return;

                // The Init calls touch controls, so they run on the UI thread through BeginInvoke.
                BeginInvoke(() =>
                {
                    // Checked inside the callback, because the form can be disposed while the
                    // callback waits in the message queue.
                    if (IsDisposed || token.IsCancellationRequested)
                        return;

                    try
                    {

                        // Each selector gets SanadStatus.Sell, the shared list and its own key.
                        // The keys are used as written, so renaming one changes what the selector
                        // is given.
                        ucSellFromAccounting.Init(ContextGuid, SanadStatus.Sell, listStatus, "Sell_New_Sanad_FromAccounting",
                            null, null);
                        ucSellFromClients.Init(ContextGuid, SanadStatus.Sell, listStatus, "Sell_New_Sanad_FromClients",
                            null, null);
                        ucSellAfterEdit.Init(ContextGuid, SanadStatus.Sell, listStatus, "Sell_New_Sanad_AfterEditSanad",
                           null, null);

                        // The fifth argument carries a caption string for the tax-related
                        // selectors. The plain origin selectors pass null for it.
                        ucSellTaxFailed.Init(ContextGuid, SanadStatus.Sell, listStatus, "Sell_New_Sanad_TaxFailed",
                            "⚠خطا در ارسال صورتحساب به سازمان مالیات", null);
                        ucSellTaxAccepted.Init(ContextGuid, SanadStatus.Sell, listStatus, "Sell_New_Sanad_TaxAccepted",
                            "✅صورتحساب با موفقیت به سازمان مالیات ارسال شده", null);
                        ucSellSendToTax.Init(ContextGuid, SanadStatus.Sell, listStatus, "Sell_New_Sanad_SendingToTax",
                            "♾ در حال ارسال صورتحساب به سازمان مالیات", null);
                    }
                    catch (Exception exception)
                    {
                        Log.Error(exception, "");
                    }
                });
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        #endregion

        #region OrderBuyStatusReport

        /// <summary>
        /// Sets up the three buy selectors with SanadStatus.Buy, using the same pattern as the sell
        /// origins.
        /// </summary>
        private async Task InitOrderBuyStatusReportAsync(IEnumerable<SanadStatusReportBusiness> listStatus,
            CancellationToken token)
        {
            try
            {
                while (IsDisposed == false && token.IsCancellationRequested == false && IsHandleCreated == false)
                    await Task.Delay(100, default);

                if (IsDisposed || token.IsCancellationRequested)
                    return;

                BeginInvoke(() =>
                {
                    if (IsDisposed || token.IsCancellationRequested)
                        return;

                    try
                    {

                        // The three keys differ only in their origin suffix: FromAccounting,
                        // FromClients and AfterEditSanad.
                        ucBuyFromAccounting.Init(ContextGuid, SanadStatus.Buy, listStatus, "Buy_New_Sanad_FromAccounting",
                            null, null);
                        ucBuyFromClients.Init(ContextGuid, SanadStatus.Buy, listStatus, "Buy_New_Sanad_FromClients",
                            null, null);
                        ucBuyAfterEdit.Init(ContextGuid, SanadStatus.Buy, listStatus, "Buy_New_Sanad_AfterEditSanad",
                           null, null);

                    }
                    catch (Exception exception)
                    {
                        Log.Error(exception, "");
                    }
                });
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        #endregion

        #region OrderBackSellStatusReport

        /// <summary>
        /// Sets up the three BackSell selectors with SanadStatus.BackSell.
        /// </summary>
        private async Task InitOrderBackSellStatusReportAsync(IEnumerable<SanadStatusReportBusiness> listStatus,
            CancellationToken token)
        {
            try
            {
                while (IsDisposed == false && token.IsCancellationRequested == false && IsHandleCreated == false)
                    await Task.Delay(100, default);

                if (IsDisposed || token.IsCancellationRequested)
                    return;

                BeginInvoke(() =>
                {
                    if (IsDisposed || token.IsCancellationRequested)
                        return;

                    try
                    {

                        ucBackSellFromAccounting.Init(ContextGuid, SanadStatus.BackSell, listStatus, "BackSell_New_Sanad_FromAccounting",
                            null, null);
                        ucBackSellFromClients.Init(ContextGuid, SanadStatus.BackSell, listStatus, "BackSell_New_Sanad_FromClients",
                            null, null);
                        // This key begins with "Back_Sell" while the others here use "BackSell".
                        // Keys are passed verbatim, so keep the exact spelling when editing.
                        ucBackSellAfterEdit.Init(ContextGuid, SanadStatus.BackSell, listStatus, "Back_Sell_New_Sanad_AfterEditSanad",
                           null, null);

                    }
                    catch (Exception exception)
                    {
                        Log.Error(exception, "");
                    }
                });
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        #endregion

        #region OrderBackBuyStatusReport

        /// <summary>
        /// Sets up the three BackBuy selectors with SanadStatus.BackBuy.
        /// </summary>
        private async Task InitOrderBackBuyStatusReportAsync(IEnumerable<SanadStatusReportBusiness> listStatus,
            CancellationToken token)
        {
            try
            {
                while (IsDisposed == false && token.IsCancellationRequested == false && IsHandleCreated == false)
                    await Task.Delay(100, default);

                if (IsDisposed || token.IsCancellationRequested)
                    return;

                BeginInvoke(() =>
                {
                    if (IsDisposed || token.IsCancellationRequested)
                        return;

                    try
                    {

                        ucBackBuyFromAccounting.Init(ContextGuid, SanadStatus.BackBuy, listStatus, "BackBuy_New_Sanad_FromAccounting",
                            null, null);
                        ucBackBuyFromClients.Init(ContextGuid, SanadStatus.BackBuy, listStatus, "BackBuy_New_Sanad_FromClients",
                            null, null);
                        // This key uses "Back_Buy", unlike the "BackBuy" prefix of its siblings.
                        // It is passed exactly as written.
                        ucBackBuyAfterEdit.Init(ContextGuid, SanadStatus.BackBuy, listStatus, "Back_Buy_New_Sanad_AfterEditSanad",
                           null, null);

                    }
                    catch (Exception exception)
                    {
                        Log.Error(exception, "");
                    }
                });
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        #endregion

        #region OrderPreSellStatusReport

        /// <summary>
        /// Sets up the three PishFactor selectors with SanadStatus.PishFactor, using the
        /// ucPishFactor controls.
        /// </summary>
        private async Task InitOrderPreSellStatusReportAsync(IEnumerable<SanadStatusReportBusiness> listStatus,
            CancellationToken token)
        {
            try
            {
                while (IsDisposed == false && token.IsCancellationRequested == false && IsHandleCreated == false)
                    await Task.Delay(100, default);

                if (IsDisposed || token.IsCancellationRequested)
                    return;

                BeginInvoke(() =>
                {
                    if (IsDisposed || token.IsCancellationRequested)
                        return;

                    try
                    {

                        // The keys follow the "PishFactor_New_Sanad_" prefix plus an origin
                        // suffix.
                        ucPishFactorFromAccounting.Init(ContextGuid, SanadStatus.PishFactor, listStatus, "PishFactor_New_Sanad_FromAccounting",
                            null, null);
                        ucPishFactorFromClients.Init(ContextGuid, SanadStatus.PishFactor, listStatus, "PishFactor_New_Sanad_FromClients",
                            null, null);
                        ucPishFactorAfterEdit.Init(ContextGuid, SanadStatus.PishFactor, listStatus, "PishFactor_New_Sanad_AfterEditSanad",
                           null, null);

                    }
                    catch (Exception exception)
                    {
                        Log.Error(exception, "");
                    }
                });
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        #endregion

        #region OrderPreBuyStatusReport

        /// <summary>
        /// Sets up the three PreBuy selectors with SanadStatus.PreBuy.
        /// </summary>
        private async Task InitOrderPreBuyStatusReportAsync(IEnumerable<SanadStatusReportBusiness> listStatus,
            CancellationToken token)
        {
            try
            {
                while (IsDisposed == false && token.IsCancellationRequested == false && IsHandleCreated == false)
                    await Task.Delay(100, default);

                if (IsDisposed || token.IsCancellationRequested)
                    return;

                BeginInvoke(() =>
                {
                    if (IsDisposed || token.IsCancellationRequested)
                        return;

                    try
                    {

                        ucPreBuyFromAccounting.Init(ContextGuid, SanadStatus.PreBuy, listStatus, "PreBuy_New_Sanad_FromAccounting",
                            null, null);
                        ucPreBuyFromClients.Init(ContextGuid, SanadStatus.PreBuy, listStatus, "PreBuy_New_Sanad_FromClients",
                            null, null);
                        // This key starts with "Back_PreBuy", unlike its two siblings' "PreBuy"
                        // prefix. It is passed exactly as written.
                        ucPreBuyAfterEdit.Init(ContextGuid, SanadStatus.PreBuy, listStatus, "Back_PreBuy_New_Sanad_AfterEditSanad",
                           null, null);

                    }
                    catch (Exception exception)
                    {
                        Log.Error(exception, "");
                    }
                });
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        #endregion

        #region OrderZayeatStatusReport

        /// <summary>
        /// Sets up the three Zayeat selectors with SanadStatus.Zayeat, using the same handle wait
        /// and BeginInvoke guard as the other groups.
        /// </summary>
        private async Task InitOrderZayeatStatusReportAsync(IEnumerable<SanadStatusReportBusiness> listStatus,
            CancellationToken token)
        {
            try
            {
                while (IsDisposed == false && token.IsCancellationRequested == false && IsHandleCreated == false)
                    await Task.Delay(100, default);

                if (IsDisposed || token.IsCancellationRequested)
                    return;

                BeginInvoke(() =>
                {
                    if (IsDisposed || token.IsCancellationRequested)
                        return;

                    try
                    {

                        ucZayeatFromAccounting.Init(ContextGuid, SanadStatus.Zayeat, listStatus, "Zayeat_New_Sanad_FromAccounting",
                            null, null);
                        ucZayeatFromClients.Init(ContextGuid, SanadStatus.Zayeat, listStatus, "Zayeat_New_Sanad_FromClients",
                            null, null);
                        ucZayeatAfterEdit.Init(ContextGuid, SanadStatus.Zayeat, listStatus, "Zayeat_New_Sanad_AfterEditSanad",
                           null, null);

                    }
                    catch (Exception exception)
                    {
                        Log.Error(exception, "");
                    }
                });
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        #endregion

        #region OrderAmaniVorodStatusReport

        /// <summary>
        /// Sets up the three AmaniVorod selectors with SanadStatus.AmaniVorod.
        /// </summary>
        private async Task InitOrderAmaniVorodStatusReportAsync(IEnumerable<SanadStatusReportBusiness> listStatus,
            CancellationToken token)
        {
            try
            {
                while (IsDisposed == false && token.IsCancellationRequested == false && IsHandleCreated == false)
                    await Task.Delay(100, default);

                if (IsDisposed || token.IsCancellationRequested)
                    return;

                BeginInvoke(() =>
                {
                    if (IsDisposed || token.IsCancellationRequested)
                        return;

                    try
                    {

                        ucAmaniVorodFromAccounting.Init(ContextGuid, SanadStatus.AmaniVorod, listStatus, "AmaniVorod_New_Sanad_FromAccounting",
                            null, null);
                        ucAmaniVorodFromClients.Init(ContextGuid, SanadStatus.AmaniVorod, listStatus, "AmaniVorod_New_Sanad_FromClients",
                            null, null);
                        ucAmaniVorodAfterEdit.Init(ContextGuid, SanadStatus.AmaniVorod, listStatus, "AmaniVorod_New_Sanad_AfterEditSanad",
                           null, null);

                    }
                    catch (Exception exception)
                    {
                        Log.Error(exception, "");
                    }
                });
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        #endregion

        #region OrderAmaniKhorojStatusReport

        /// <summary>
        /// Sets up the three AmaniKhoroj selectors with SanadStatus.AmaniKhoroj.
        /// </summary>
        private async Task InitOrderAmaniKhorojStatusReportAsync(IEnumerable<SanadStatusReportBusiness> listStatus,
            CancellationToken token)
        {
            try
            {
                while (IsDisposed == false && token.IsCancellationRequested == false && IsHandleCreated == false)
                    await Task.Delay(100, default);

                if (IsDisposed || token.IsCancellationRequested)
                    return;

                BeginInvoke(() =>
                {
                    if (IsDisposed || token.IsCancellationRequested)
                        return;

                    try
                    {

                        ucAmaniKhorojFromAccounting.Init(ContextGuid, SanadStatus.AmaniKhoroj, listStatus, "AmaniKhoroj_New_Sanad_FromAccounting",
                            null, null);
                        ucAmaniKhorojFromClients.Init(ContextGuid, SanadStatus.AmaniKhoroj, listStatus, "AmaniKhoroj_New_Sanad_FromClients",
                            null, null);
                        ucAmaniKhorojAfterEdit.Init(ContextGuid, SanadStatus.AmaniKhoroj, listStatus, "AmaniKhoroj_New_Sanad_AfterEditSanad",
                           null, null);

                    }
                    catch (Exception exception)
                    {
                        Log.Error(exception, "");
                    }
                });
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        #endregion

        #region ReceptionStatusReport

        /// <summary>
        /// Sets up the four Reception selectors with SanadStatus.Reception, including the Sms
        /// parser selector.
        /// </summary>
        private async Task InitReceptionStatusReportAsync(IEnumerable<SanadStatusReportBusiness> listStatus,
            CancellationToken token)
        {
            try
            {
                while (IsDisposed == false && token.IsCancellationRequested == false && IsHandleCreated == false)
                    await Task.Delay(100, default);

                if (IsDisposed || token.IsCancellationRequested)
                    return;

                BeginInvoke(() =>
                {
                    if (IsDisposed || token.IsCancellationRequested)
                        return;

                    try
                    {

                        // These calls pass three trailing nulls instead of two, so they supply one
                        // more Init argument than the order groups.
                        ucReceptionFromAccounting.Init(ContextGuid, SanadStatus.Reception, listStatus, "Reception_New_Sanad_FromAccounting",
                            null, null, null);
                        ucReceptionFromClients.Init(ContextGuid, SanadStatus.Reception, listStatus, "Reception_New_Sanad_FromClients",
                            null, null, null);
                        ucReceptionAfterEdit.Init(ContextGuid, SanadStatus.Reception, listStatus, "Reception_New_Sanad_AfterEditSanad",
                           null, null, null);
                        // The Sms parser selector is the only Reception selector given non-null
                        // strings, three of them, and its key ends in "FromSMS".
                        ucReceptionSmsParser.Init(ContextGuid, SanadStatus.Reception, listStatus, "Reception_New_Sanad_FromSMS",
                          "فقط اجازه ثبت سند موجودی اول دوره را خواهد داشت.", "⛔ سند جدید با پارسر بانک ثبت نشود⛔ ⛔", "⚠ سند جدید پیامک بانک ثبت شود⚠");

                    }
                    catch (Exception exception)
                    {
                        Log.Error(exception, "");
                    }
                });
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        #endregion

        #region PardakhtStatusReport

        /// <summary>
        /// Sets up the four Pardakht selectors. Their keys say Pardakht, but all four use
        /// SanadStatus.Demand.
        /// </summary>
        private async Task InitPardakhtStatusReportAsync(IEnumerable<SanadStatusReportBusiness> listStatus,
            CancellationToken token)
        {
            try
            {
                while (IsDisposed == false && token.IsCancellationRequested == false && IsHandleCreated == false)
                    await Task.Delay(100, default);

                if (IsDisposed || token.IsCancellationRequested)
                    return;

                BeginInvoke(() =>
                {
                    if (IsDisposed || token.IsCancellationRequested)
                        return;

                    try
                    {

                        // As with Reception, three trailing nulls are passed for the origin
                        // selectors.
                        ucPardakhtFromAccounting.Init(ContextGuid, SanadStatus.Demand, listStatus, "Pardakht_New_Sanad_FromAccounting",
                            null, null, null);
                        ucPardakhtFromClients.Init(ContextGuid, SanadStatus.Demand, listStatus, "Pardakht_New_Sanad_FromClients",
                            null, null, null);
                        ucPardakhtAfterEdit.Init(ContextGuid, SanadStatus.Demand, listStatus, "Pardakht_New_Sanad_AfterEditSanad",
                           null, null, null);

                        // Receives the same three caption strings as ucReceptionSmsParser, with
                        // the "Pardakht_New_Sanad_FromSMS" key.
                        ucPardakhtSmsParser.Init(ContextGuid, SanadStatus.Demand, listStatus, "Pardakht_New_Sanad_FromSMS",
                          "فقط اجازه ثبت سند موجودی اول دوره را خواهد داشت.", "⛔ سند جدید با پارسر بانک ثبت نشود⛔ ⛔", "⚠ سند جدید پیامک بانک ثبت شود⚠");

                    }
                    catch (Exception exception)
                    {
                        Log.Error(exception, "");
                    }
                });
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        #endregion

        #region SanadsStatusReport

        /// <summary>
        /// Sets up the three general sanad selectors. All use SanadStatus.Sanad and are told apart
        /// by key and by the trailing SanadType argument.
        /// </summary>
        private async Task InitSanadsStatusReportAsync(IEnumerable<SanadStatusReportBusiness> listStatus,
            CancellationToken token)
        {
            try
            {
                while (IsDisposed == false && token.IsCancellationRequested == false && IsHandleCreated == false)
                    await Task.Delay(100, default);

                if (IsDisposed || token.IsCancellationRequested)
                    return;

                BeginInvoke(() =>
                {
                    if (IsDisposed || token.IsCancellationRequested)
                        return;

                    try
                    {
                        // Both the insert and after-edit selectors use SanadType.Movaghat. Only
                        // their keys differ.
                        ucSanadInsert.Init(ContextGuid, SanadStatus.Sanad, listStatus,
                            "Sanad_Insert_New_Sanad_Insert", null, null, null, SanadType.Movaghat);
                        ucSanadAfterEdit.Init(ContextGuid, SanadStatus.Sanad, listStatus,
                            "Sanad_AfterEdit_New_Sanad_AfterEditSanad", null, null, null, SanadType.Movaghat);
                        // SanadType.Cheque separates this selector from ucSanadInsert, which uses
                        // the same status with SanadType.Movaghat.
                        ucSanadChequeInsert.Init(ContextGuid, SanadStatus.Sanad, listStatus,
                            "Sanad_ChequeInsert_New_Sanad_Insert", null, null, null, SanadType.Cheque);
                    }
                    catch (Exception exception)
                    {
                        Log.Error(exception, "");
                    }
                });
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        #endregion

        #region DepotsStatusReport

        /// <summary>
        /// Sets up the depot selectors: the AnbarGardani pair with SanadStatus.Waste and the Resid
        /// pair with SanadStatus.Resid.
        /// </summary>
        private async Task InitDepotsStatusReportAsync(IEnumerable<SanadStatusReportBusiness> listStatus,
            CancellationToken token)
        {
            try
            {
                while (IsDisposed == false && token.IsCancellationRequested == false && IsHandleCreated == false)
                    await Task.Delay(100, default);

                if (IsDisposed || token.IsCancellationRequested)
                    return;

                BeginInvoke(() =>
                {
                    if (IsDisposed || token.IsCancellationRequested)
                        return;

                    try
                    {
                        // The AnbarGardani keys pair an Insert suffix with an AfterEdit suffix,
                        // following the pattern of the Sanad group.
                        ucAnbarGardaniInsert.Init(ContextGuid, SanadStatus.Waste, listStatus, "AnbarGardani_Insert_New_Sanad_Insert",
                            null, null, null);
                        ucAnbarGardaniAfterEdit.Init(ContextGuid, SanadStatus.Waste, listStatus,
                            "AnbarGardani_AfterEdit_New_Sanad_AfterEditSanad", null, null, null);
                        
                        ucResidInsert.Init(ContextGuid, SanadStatus.Resid, listStatus,
                            "Resid_Insert_New_Sanad_Insert", null, null, null);
                        // Unlike ucResidInsert, this call passes only the key. The arguments after
                        // it are left unstated.
                        ucResidAfterEdit.Init(ContextGuid, SanadStatus.Resid, listStatus,"Resid_AfterEdit_New_Sanad_AfterEditSanad");
                    }
                    catch (Exception exception)
                    {
                        Log.Error(exception, "");
                    }
                });
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        #endregion
    }
}
