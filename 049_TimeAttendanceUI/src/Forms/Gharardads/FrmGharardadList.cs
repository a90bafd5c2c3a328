/*
 * Shows a searchable, year-filterable grid of contracts and lets the user add, edit, delete,
 * print, extend and check-select them. Each constructor starts LoadDataAsync, which fills the
 * translation dictionary, loads the status list and the contract list, builds the year check
 * boxes, and then runs SearchAsync to bind the grid. Typing in the search box, ticking a year box,
 * cancelling the search and every successful add, edit, delete or extension all go through Search,
 * which cancels the previous search token before starting a new SearchAsync. _listData holds the
 * loaded contracts, and _listForDisplay holds the filtered and searched subset that the grid, the
 * print list and the check-selection commands all work on. SelectedGharardad follows the binding
 * source's current row, and the edit, delete, print and Space-key handlers all act on it.
 */
using DevComponents.DotNetBar.Controls;
using FormCustom;
using FormCustom.Cache;
using FormCustom.Forms;
using FormCustom.Waiting;
using PacketParser;
using WebErrorLog = PacketParser.Entities.WebErrorLog;
using Serilog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using TimeAttendanceDAL.Dal.DALNENORCheckout;
using TimeAttendanceDAL.Dal.DALNENORGharardad;
using TimeAttendanceDAL.Dal.DALNENORPerson;
using TimeAttendanceDAL.Dal.DALNENORShift;
using TimeAttendanceDAL.Dal.User;
using FarsiMessageBox = TimeAttendanceDAL.Utility.FarsiMessageBox;
using TimeAttendancePrint.UI;
using TimeAttendanceUI.Forms.Reports;
using PacketParser.Entities.Attendance;

namespace TimeAttendanceUI.Forms.Gharardads
{
    using Checkout = TimeAttendanceDAL.Dal.DALNENORCheckout.Checkout;
    using Person = TimeAttendanceDAL.Dal.DALNENORPerson.Person;
    public partial class FrmGharardadList : FormCustom.BaseForm
    {
        /// <summary>
        /// Set only by the constructor that takes a Checkout. When it is set, BtnSelect_Click
        /// writes the checked contract IDs into it before the form closes.
        /// </summary>
        private Checkout _checkout;
        /// <summary>
        /// Filled by LoadDataAsync. GetNameOfGharardadStatus reads it to turn a status id into a
        /// name for the list print.
        /// </summary>
        private List<GharardadStatus> _gharardadStatuses;


        /// <summary>
        /// When true, FilteredList keeps only contracts whose ShiftId is -1. Only the constructor
        /// with the pShiftProgrammableOnly parameter sets it.
        /// </summary>
        private bool ShiftProgrammableOnly;

        //*************************************************************************

        /// <summary>
        /// Store list of contracts loaded from GetAllAsync Method.
        /// </summary>
        private List<GharardadNew> _listData;
        private List<Person> _listPersons;


        /// <summary>
        /// Store list of contracts to show to user
        /// </summary>
        private List<GharardadNew> _listForDisplay;

        /// <summary>
        /// Created in each constructor for the initial load. BtnPrint_Click also replaces it, so a
        /// load that is still running from the constructor is cancelled when the user prints.
        /// </summary>
        private CancellationTokenSource _loadDataToken;

        /// <summary>
        /// Cancellation Token for search process
        /// </summary>
        private CancellationTokenSource _searchToken;

        /// <summary>
        /// bool Value that indicate we dispose or not
        /// </summary>
        private bool _isDisposed;

        /// <summary>
        /// Passed to GharardadNew.GetAllAsync on every load. It stays an empty list unless a
        /// constructor that takes pIDs replaces it.
        /// </summary>
        private readonly List<int> _lstPersonIds = new List<int>();

        /// <summary>
        /// These two dates are the default date window passed to GetAllAsync. Only the constructors
        /// that take date1 and date2 override them.
        /// </summary>
        private readonly DateTime _startDate = new DateTime(2000, 1, 1);
        private readonly DateTime _endDate = new DateTime(2030, 1, 1);

        /// <summary>
        /// Stored so it can be handed to the FrmGharardad edit dialog when a contract is added or
        /// edited.
        /// </summary>
        private Font _font;

        /// <summary>
        /// Indicate that we disposed or not.
        /// </summary>
        public bool IsDisposed => _isDisposed || base.IsDisposed;

        /// <summary>
        /// Cleane resource
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            try
            {
                // Makes a second Dispose call a no-op, so the tokens and components are released
                // only once.
                if (_isDisposed)
                    return;
                _isDisposed = true;
                // Cancelling before disposing lets a running load or search see cancellation at
                // its next token check. It also makes a BeginInvoke callback that is already
                // queued return without touching the grid.
                _loadDataToken?.Cancel();
                _loadDataToken?.Dispose();
                _loadDataToken = null;
                _searchToken?.Cancel();
                _searchToken?.Dispose();
                _searchToken = null;
                components?.Dispose();
                // Runs after the form's own tokens and components are released. If anything before
                // it throws, the catch only logs the error and the base dispose is skipped.
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// دیکشنری متن های چند زبانه
        /// </summary>
        private Dictionary<string, string> trDictionary = new Dictionary<string, string>();

        /// <summary>
        /// پر کردن دیکشنری متن های چند زبانه
        /// </summary>
        private void SetTrDictionary()
        {
            try
            {
                // Each key is added only when it is missing. This lets the method run again
                // without re-translating a key or throwing on a duplicate Add. InitCmsItems and
                // the Checkout constructor read the values stored here.
                if (trDictionary == null)
                {
                    trDictionary = new Dictionary<string, string>();
                }

                string tranlatedString;
                if (!trDictionary.TryGetValue("[انتخاب قراردادها]", out tranlatedString))
                {
                    trDictionary.Add("[انتخاب قراردادها]", PacketParser.Utilities.GetTranslate("[انتخاب قراردادها]"));
                }
                if (!trDictionary.TryGetValue("[انتخاب]", out tranlatedString))
                {
                    trDictionary.Add("[انتخاب]", PacketParser.Utilities.GetTranslate("[انتخاب]"));
                }
                if (!trDictionary.TryGetValue("[ویرایش]", out tranlatedString))
                {
                    trDictionary.Add("[ویرایش]", PacketParser.Utilities.GetTranslate("[ویرایش]"));
                }
                if (!trDictionary.TryGetValue("[اضافه]", out tranlatedString))
                {
                    trDictionary.Add("[اضافه]", PacketParser.Utilities.GetTranslate("[اضافه]"));
                }
                if (!trDictionary.TryGetValue("[حذف]", out tranlatedString))
                {
                    trDictionary.Add("[حذف]", PacketParser.Utilities.GetTranslate("[حذف]"));
                }
                if (!trDictionary.TryGetValue("[لغو جستجو]", out tranlatedString))
                {
                    trDictionary.Add("[لغو جستجو]", PacketParser.Utilities.GetTranslate("[لغو جستجو]"));
                }
                if (!trDictionary.TryGetValue("[انتخاب همه]", out tranlatedString))
                {
                    trDictionary.Add("[انتخاب همه]", PacketParser.Utilities.GetTranslate("[انتخاب همه]"));
                }
                if (!trDictionary.TryGetValue("[پاک کردن همه]", out tranlatedString))
                {
                    trDictionary.Add("[پاک کردن همه]", PacketParser.Utilities.GetTranslate("[پاک کردن همه]"));
                }
                if (!trDictionary.TryGetValue("[معکوس کردن انتخاب ها]", out tranlatedString))
                {
                    trDictionary.Add("[معکوس کردن انتخاب ها]", PacketParser.Utilities.GetTranslate("[معکوس کردن انتخاب ها]"));
                }
            }catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }

        }

        /// <summary>
        /// Only contracts in _listForDisplay are returned. A checked contract that is hidden by the
        /// current search text or year filter is left out of the result.
        /// </summary>
        public List<GharardadNew> ListGharardadSelected =>
            _listForDisplay.Where(p => p.IsChecked).ToList();

        /// <summary>
        /// gharardad که در جدول انتخاب شده
        /// </summary>
        public GharardadNew SelectedGharardad { get; private set; }

        #region Events
        /// <summary>
        /// This overload uses the default person list and the default 2000–2030 date window. It
        /// leaves BtnSelect hidden, so Enter and double-click open the editor.
        /// </summary>
        public FrmGharardadList(string contextGuid, Font font) 
            : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                _font = font;
                //Load Data
                _loadDataToken?.Cancel();
                _loadDataToken = new CancellationTokenSource();
                var token = _loadDataToken.Token;
                // Calling LoadDataAsync starts it at once, and it runs synchronously up to its
                // first await. The Waiter receives the task that is already running.
                new Waiter("بارگذاری داده", this, LoadDataAsync(token));
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
        /// <summary>
        /// This overload restricts the load to the given person IDs and date range. BtnSelect is
        /// shown only when isSelect is true, which turns Enter and double-click into selection.
        /// </summary>
        public FrmGharardadList(string contextGuid,
            Font font, List<int> pIDs, DateTime date1, DateTime date2, bool isSelect = false)
            : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                _font = font;
                // These fields are readonly, but assigning them inside a constructor is allowed.
                // They must be set before LoadDataAsync is called a few lines later, because that
                // call reads them.
                _lstPersonIds = pIDs;
                _startDate = date1;
                _endDate = date2;
                BtnSelect.Visible = isSelect;
                //Load Data
                _loadDataToken?.Cancel();
                _loadDataToken = new CancellationTokenSource();
                var token = _loadDataToken.Token;
                new Waiter("بارگذاری داده", this, LoadDataAsync(token));
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
        /// <summary>
        /// This overload keeps the default person and date filters. It can limit the grid to
        /// contracts whose ShiftId is -1 through pShiftProgrammableOnly.
        /// </summary>
        public FrmGharardadList(string contextGuid,
            Font font, bool isSelect, bool pShiftProgrammableOnly = false)
            : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                _font = font;
                // This must be set before LoadDataAsync starts, because FilteredList reads it
                // during the first search.
                ShiftProgrammableOnly = pShiftProgrammableOnly;
                BtnSelect.Visible = isSelect;
                //Load Data
                _loadDataToken?.Cancel();
                _loadDataToken = new CancellationTokenSource();
                var token = _loadDataToken.Token;
                new Waiter("بارگذاری داده", this, LoadDataAsync(token));
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception);
            }
        }

        /// <summary>
        /// This overload is used for picking contracts into a Checkout. BtnSelect is always visible
        /// here, and BtnSelect_Click copies the checked IDs into the Checkout.
        /// </summary>
        public FrmGharardadList(string contextGuid,
            Font font, List<int> pIDs, DateTime date1, DateTime date2, Checkout checkout)
            : base(contextGuid)
        {
            try
            {
                // This is assigned before InitializeComponent, so the Checkout is present for any
                // handler that reads _checkout.
                _checkout = checkout;
                InitializeComponent();
                _font = font;
                _lstPersonIds = pIDs;
                _startDate = date1;
                _endDate = date2;
                BtnSelect.Visible = true;
                // Sets a default caption first. A translation replaces it only if trDictionary
                // already holds the key at this point.
                BtnSelect.Text = "انتخاب قراردادها\n\n\n (Enter)";
                string tranlatedString;
                if (trDictionary.TryGetValue("[انتخاب قراردادها]", out tranlatedString))
                {
                    BtnSelect.Text = tranlatedString + "\n\n\n (Enter)";
                }

                //Load Data
                _loadDataToken?.Cancel();
                _loadDataToken = new CancellationTokenSource();
                var token = _loadDataToken.Token;
                new Waiter("بارگذاری داده", this, LoadDataAsync(token));
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception);
            }
        }

        /// <summary>
        /// Load Data
        /// </summary>
        private async Task LoadDataAsync(CancellationToken token)
        {
            try
            {
                // This must run before InitCmsItems, which only reads trDictionary and changes no
                // caption for a key that is missing.
                SetTrDictionary();
                _gharardadStatuses = await GharardadStatus.SelectAllAsync(ContextGuid, token);
                _listData = await GharardadNew.GetAllAsync(ContextGuid, _lstPersonIds, _startDate, _endDate, token);
                // Cancellation is checked only after both fetches have finished. A cancelled load
                // therefore still waits for them but skips building the menus, the filter boxes
                // and the grid.
                if(token.IsCancellationRequested)
                    return;
                InitCmsItems();
                // The year check boxes must exist before SearchAsync, because FilteredList reads
                // them from flowLayoutPanel1.
                LoadFilterItems();
                _searchToken?.Cancel();
                _searchToken = new CancellationTokenSource();
                var token1 = _searchToken.Token;
                // _searchString is still empty here, so the first display shows every contract
                // that passes FilteredList.
                await SearchAsync(token1);
                TxtSearch.Focus();
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Faal Kardane Asasi Control Ha
        /// </summary>
        /// <param name="e"></param>
        protected override void OnLoad(EventArgs e)
        {
            // Without main contract access the form closes before base.OnLoad runs, so the Load
            // event is never raised.
            if (!UserAttendance.SelectedUser.AccessLevelMerg.Gharardad.GharardadMain)
            {
                Close();
                return;
            }
            // Each button's Enabled flag follows one access right. The click handlers check
            // Enabled again, which also blocks the context-menu items and shortcut keys that call
            // the same handlers.
            try
            {
                //****************************
                BtnAdd.Enabled = UserAttendance.SelectedUser.AccessLevelMerg.Gharardad.GharardadInsert;
                BtnDelete.Enabled = UserAttendance.SelectedUser.AccessLevelMerg.Gharardad.GharardadDelete;
                BtnEdit.Enabled = UserAttendance.SelectedUser.AccessLevelMerg.Gharardad.GharardadUpdate;
                BtnPrint.Enabled = UserAttendance.SelectedUser.AccessLevelMerg.Gharardad.GharardadPrint;
                BtnprintKol.Enabled = UserAttendance.SelectedUser.AccessLevelMerg.Gharardad.GharardadPrintKol;
                //***************************
                base.OnLoad(e);
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception);
            }
        }

        private void Search()
        {
            try
            {
                // The search text is stored in a field, not passed as an argument. SearchAsync
                // reads _searchString when it runs.
                _searchString = TxtSearch.Text.FixString().Trim();
                // Cancelling the previous search means that, after a burst of keystrokes, only the
                // newest search reaches the grid. Any older search stops at its next token check.
                _searchToken?.Cancel();
                _searchToken = new CancellationTokenSource();
                var token = _searchToken.Token;
                new Waiter("جستجو در لیست", this, SearchAsync(token));
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception);
            }
        }

        /// <summary>
        /// Read by SearchAsync. Only Search writes it, so it always holds the text as it was when
        /// the last search started.
        /// </summary>
        string _searchString = "";

        /// <summary>
        /// Search In List That Come From Server
        /// </summary>
        private async Task SearchAsync(CancellationToken token)
        {
            try
            {
                //update time
                var now = DateTime.Now;
                //factory again after insert new object
                 GharardadNew.LastUpdateTime = now.AddMinutes(-2);
                // The add, edit, delete and extend handlers set _listData to null so that this
                // branch reloads from the server. Other searches reuse the cached list.
                if (_listData == null)
                {
                    _listData = await GharardadNew.GetAllAsync(ContextGuid, _lstPersonIds, _startDate, _endDate, token);
                }
                _listForDisplay = null;

                // اعمال فیلتر
                var filteredListData = FilteredList(_listData);

                //Search
                if (string.IsNullOrEmpty(_searchString))
                    _listForDisplay = filteredListData;
                else
                {
                    // The text is split on spaces and punctuation into terms, and a contract
                    // matches if its FullName contains any one term. For example, "Ali Reza"
                    // becomes "Ali" and "Reza", so a contract named "Ali Karimi" matches through
                    // "Ali".
                    var arraySearch = _searchString.SplitString(" /\\\r\n\t)(-_=+%$#@*|><,`~'\".?؟،;:");
                    var result = new List<GharardadNew>();
                    foreach (var search in arraySearch)
                    {
                        if (token.IsCancellationRequested)
                            return;
                        // The Contains check on result keeps a contract that matches several terms
                        // from being added twice.
                        foreach (var person in filteredListData)
                        {
                            if (person.FullName.Contains(search) && !result.Contains(person))
                                result.Add(person);
                        }
                    }
                    _listForDisplay = result;
                }
                // The count is taken here, before the shift lookup and the UI hand-off, and is
                // later written to the CountRows label.
                var count = _listForDisplay.Count;

                // Shift names are looked up on every search. A displayed contract whose ShiftId
                // matches no shift keeps whatever ShiftName it already had.
                var shiftList = await Shifts.SelectAllAsync(ContextGuid, true, PackageEnumType.HasShift, "", token);
                if (shiftList != null)
                    foreach (var item in _listForDisplay)
                    {
                        var shift = shiftList.Where(p => p.Id == item.ShiftId).FirstOrDefault();
                        if (shift != null)
                            item.ShiftName = shift.Name;
                    }

                // BeginInvoke needs a window handle, so this polls every 100 ms until the handle
                // exists. It gives up if the form is disposed or the search is cancelled while
                // waiting.
                while (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                }

                if (IsDisposed || token.IsCancellationRequested)
                    return;
                // The grid update is posted to the UI thread, because this code may continue on
                // another thread after the awaits.
                BeginInvoke((Action)(() =>
                {
                    try
                    {
                        // This is checked again because a newer search or Dispose can happen
                        // between posting the delegate and running it.
                        if (IsDisposed || token.IsCancellationRequested)
                            return;

                        // Replacing the DataSource changes the binding source's current item,
                        // which raises CurrentChanged and updates SelectedGharardad.
                        gharardadBindingSource.DataSource = _listForDisplay.ToSortableBindingList(token);
                        CountRows.Text = count.ToString("N0");
                    }
                    catch (OperationCanceledException) { }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                }));
            }
            catch (OperationCanceledException) { }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Add New Gharardad
        /// </summary>
        private async void BtnAdd_Click(object sender, EventArgs e)
        {
            // The grid gets focus first, so after the dialog closes, Enter and Space act on the
            // grid.
            DGrid.Focus();
            // The context menu and the Insert key both reach this handler. This check stops them
            // when the user has no insert right.
            if (!BtnAdd.Enabled || !BtnAdd.Visible)
                return;
            try
            {
                // A new contract object is created with id 0 and opened in the same FrmGharardad
                // dialog that is used for editing.
                var form = new FrmGharardad(ContextGuid, _font, await GharardadNew.FactoryAsync(ContextGuid, 0));
                if (await form.ShowAsync(this) == DialogResult.OK)
                {
                    // The list is reloaded only when the dialog returns OK. Clearing _listData
                    // makes SearchAsync fetch from the server again.
                    _listData = null;
                    Search();
                }
                form.Dispose();
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception);
            }
        }

        /// <summary>
        /// show text of cms for translation
        /// </summary>
        private void InitCmsItems()
        {
            try
            {
                string tranlatedString;
                if (trDictionary.TryGetValue("[انتخاب]", out tranlatedString))
                {
                    ToolItemSelect.Text = tranlatedString;
                }
                if (trDictionary.TryGetValue("[ویرایش]", out tranlatedString))
                {
                    ToolItemModify.Text = tranlatedString;
                }
                if (trDictionary.TryGetValue("[اضافه]", out tranlatedString))
                {
                    ToolItemAdd.Text = tranlatedString;
                }
                if (trDictionary.TryGetValue("[حذف]", out tranlatedString))
                {
                    ToolItemDelete.Text = tranlatedString;
                }
                if (trDictionary.TryGetValue("[لغو جستجو]", out tranlatedString))
                {
                    ToolItemCancelSearch.Text = tranlatedString;
                }
                // This caption is reset to its fixed text and has no translation lookup, unlike
                // the other menu items.
                ToolItemSelectAll.Text = "انتخاب چندتایی";
                if (trDictionary.TryGetValue("[انتخاب همه]", out tranlatedString))
                {
                    SelectAllTSMI.Text = tranlatedString;
                }
                if (trDictionary.TryGetValue("[پاک کردن همه]", out tranlatedString))
                {
                    UpSelectAllTSMI.Text = tranlatedString;
                }
                if (trDictionary.TryGetValue("[معکوس کردن انتخاب ها]", out tranlatedString))
                {
                    ReverseSelectAllDetTSMI.Text = tranlatedString;
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }

        }

        /// <summary>
        /// Edit Selected Gharardad
        /// </summary>
        private async void BtnEdit_Click(object sender, EventArgs e)
        {
            try
            {
                DGrid.Focus();
                if (!BtnEdit.Enabled || !BtnEdit.Visible)
                    return;
                // Nothing happens when the grid is empty or has no current row, because
                // SelectedGharardad is then null.
                if (SelectedGharardad == null)
                    return;
                //Start Edit
                var form = new FrmGharardad(ContextGuid, _font, SelectedGharardad);
                // The selected object itself is passed to the dialog. The list is reloaded only
                // when the dialog returns OK.
                if (await form.ShowAsync(this) == DialogResult.OK)
                {
                    _listData = null;
                    Search();
                }
                form.Dispose();
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception);
            }
        }

        /// <summary>
        ///  2021/11/1
        ///  حذف قرارداد جدید
        /// </summary>
        private async void BtnDelete_Click(object sender, EventArgs e)
        {
            try
            {
                if (!BtnDelete.Enabled || !BtnDelete.Visible)
                    return;
                DGrid.Focus();
                if (SelectedGharardad == null)
                    return;
                // The second button, No, is the default choice. Any answer other than Yes ends the
                // handler without deleting.
                if (FarsiMessageBox.FMessageBox.Show(PacketParser.Utilities.GetTranslate("[مایل به حذف قرارداد انتخاب شده هستید ؟]"),
                        PacketParser.Utilities.GetTranslate("[هشدار]"),
                        FarsiMessageBox.FMessageBox.FMessageBoxButtons.YesNo, FarsiMessageBox.FMessageBox.FMessageBoxIcon.Question,
                        FarsiMessageBox.FMessageBox.FMessageBoxDefaultButton.Button2)
                    != DialogResult.Yes) return;
                //Start Delete
                if (!await SelectedGharardad.DeleteAsync())
                    return;
                // This is reached only when DeleteAsync returns true. A failed delete leaves the
                // grid unchanged.
                _listData = null;
                Search();
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception);
            }
        }

        /// <summary>
        /// Print Gharardad List
        /// </summary>
        private async void BtnprintKol_Click(object sender, EventArgs e)
        {
            if (!BtnprintKol.Enabled || !BtnprintKol.Visible)
                return;
            try
            {
                DGrid.Focus();
                var gF = new List<object>();
                // Only the filtered and searched rows are printed. If nothing is loaded yet, an
                // empty list goes to FrmPrint.
                if (_listForDisplay != null)
                    foreach (var gharardad in _listForDisplay)
                    {
                        // The dates are converted with Calendar.MiladiToCalture before printing.
                        // The status id is replaced by its name through GetNameOfGharardadStatus.
                        gF.Add(new
                        {
                            DateFinishM = Calendar.MiladiToCalture(gharardad.DateFinishM),
                            DateM = Calendar.MiladiToCalture(gharardad.DateM),
                            DateStartM = Calendar.MiladiToCalture(gharardad.DateStartM),
                            gharardad.Description,
                            gharardad.FullName,
                            gharardad.No,
                            gharardad.SalaryPrice,
                            gharardad.SalaryType,
                            gharardad.SumMazaya,
                            gharardad.SumKosorat,
                            gharardad.SumHoghMazaya,
                            GharardadStatusName = GetNameOfGharardadStatus(gharardad.GharardadStatus)
                        });
                    }

                // EnumPrintShow.ListGharardadMain selects the list layout. The id argument is 0
                // because no single contract is printed.
                var form = new FrmPrint(ContextGuid, EnumPrintShow.ListGharardadMain, gF, null, 0, "");
                await form.ShowAsync(this);
                form.Dispose();
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception);
            }
        }

        private string GetNameOfGharardadStatus(short id)
        {
            try
            {
                // This returns null when no loaded status has the given id. The empty string is
                // returned only when the status list is not loaded or the lookup throws.
                if (_gharardadStatuses != null)
                    return _gharardadStatuses.FirstOrDefault(p => p.Id == id)?.Name;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }

            // Reached when _gharardadStatuses is null or when an exception was logged.
            return "";
        }

        /// <summary>
        /// 2021/11/1
        /// چاپ قرارداد جدید
        /// </summary>
        private async void BtnPrint_Click(object sender, EventArgs e)
        {
            try
            {
                if (!BtnPrint.Enabled || !BtnPrint.Visible)
                    return;
                //*************************************
                if (SelectedGharardad == null)
                    return;
                DGrid.Focus();
                //****************
                var GharardadNewDets = SelectedGharardad.ListGharardadDet.ToList();
                //******************
                var gF = new List<object>();
                // The insurance and taxable lookups below use this new token. Any earlier load
                // that still uses _loadDataToken is cancelled.
                _loadDataToken?.Cancel();
                _loadDataToken = new CancellationTokenSource();
                var token = _loadDataToken.Token;
                // The insurance and taxable values are fetched one detail row at a time, in the
                // order of ListGharardadDet.
                foreach (var itemDet in GharardadNewDets)
                {
                    gF.Add(new
                    {
                        itemDet.Name,
                        itemDet.Account,
                        itemDet.Desc,
                        itemDet.HesabId,
                        Insurance = await itemDet.GetInsuranceAsync(token),
                        itemDet.IsDecrease,
                        itemDet.Privilege,
                        Taxable = await itemDet.GetTaxableAsync(token),
                        itemDet.TypeAccount,
                        itemDet.nValue
                    });
                }

                // The totals are passed to FrmPrint as a separate one-item list, next to the
                // per-detail rows.
                var sumList = new List<object>()
                {
                    new{
                        SalaryOneMonth= SelectedGharardad.SalaryOneMonth,
                        SumMazaya = SelectedGharardad.SumMazaya,
                        SumKosorat=SelectedGharardad.SumKosorat
                    }
                };
                //Start print
                var form = new FrmPrint(ContextGuid, EnumPrintShow.ListGharardad, gF, null, SelectedGharardad.ID, "", sumList);

                //Show It
                await form.ShowAsync(this);
                form.Dispose();
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception);
            }

        }

        private void TxtSearch_TextChanged(object sender, EventArgs e)
        {
            Search();
        }

        //*************************************************************************
        private async void FrmGhararMain_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                switch (e.KeyCode)
                {
                    // PerformClick goes through the button handlers, so their Enabled and Visible
                    // checks still apply to shortcut keys.
                    case Keys.Delete:
                        e.Handled = true;
                        BtnDelete.PerformClick();
                        break;

                    case Keys.Insert:
                        e.Handled = true;
                        BtnAdd.PerformClick();
                        break;

                    // The dialog result is set to Cancel before closing, so a caller that reads
                    // DialogResult can tell that the form was dismissed.
                    case Keys.Escape:
                        e.Handled = true;
                        DialogResult = DialogResult.Cancel;
                        Close();
                        break;

                    case Keys.F7:
                        e.Handled = true;
                        BtnEdit.PerformClick();
                        break;

                    case Keys.F12:
                        e.Handled = true;
                        var form = new FrmCalc(ContextGuid);
                        await form.ShowAsync(this);
                        form.Dispose();
                        break;

                    // Only Ctrl+P prints. e.Handled is not set here, so a plain P keeps its normal
                    // handling, such as typing into the search box.
                    case Keys.P:
                        {
                            if (e.Control)
                                BtnPrint.PerformClick();
                        }
                        break;
                    // From the search box, the first Enter only moves focus to the grid. A second
                    // Enter on the grid then selects or edits, depending on whether BtnSelect is
                    // visible.
                    case Keys.Return:
                        {
                            e.Handled = true;
                            if (DGrid.Focused)
                            {
                                if (BtnSelect.Visible)
                                    BtnSelect.PerformClick();
                                else
                                    BtnEdit.PerformClick();
                            }
                            else
                            {
                                DGrid.Focus();
                            }
                        }

                        break;

                    // Down moves from the search box into the grid. In the grid itself, Down is
                    // left to its normal row navigation.
                    case Keys.Down:
                        {
                            if (TxtSearch.Focused)
                            {
                                e.Handled = true;
                                DGrid.Focus();
                            }

                        }
                        break;

                    // Space toggles the check mark of the current contract. When the current cell
                    // is in the check-box column, Space is swallowed and nothing is toggled.
                    case Keys.Space:
                        {
                            e.Handled = true;
                            if (DGrid.Focused && SelectedGharardad != null)
                            {
                                // The current cell is not null here, because SelectedGharardad
                                // being set means the grid has a current row.
                                if (DGrid.CurrentCell.ColumnIndex != IsChecked.Index)
                                {
                                    SelectedGharardad.IsChecked = !SelectedGharardad.IsChecked;
                                    DGrid.Refresh();
                                }
                            }
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        //*************************************************************************
        private void DGrid_DoubleClick(object sender, EventArgs e)
        {
            try
            {
                // Double-click follows the same choice as Enter: select when BtnSelect is shown,
                // otherwise edit.
                if (BtnSelect.Visible)
                {
                    BtnSelect.PerformClick();
                }
                else
                {
                    BtnEdit.PerformClick();
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        //*************************************************************************
        private void BtnSelect_Click(object sender, EventArgs e)
        {
            // This variable records how far the method got, and the catch writes it into the error
            // log.
            var line = 0;
            try
            {
                // گرفتن قراردادهای انتخاب شده
                var selectedContractIds = _listForDisplay
                    .Where(p => p.IsChecked)
                    .Select(p => p.ID)
                    .ToList();

                line = 1;
                // اگر حسابک پرداخت آماده باشد
                if (_checkout != null)
                {
                    // ContractIds and TamdidContractIds are both assigned the same list instance.
                    line = 2;
                    // نگداشتن قراردادها در حسابک
                    _checkout.ContractIds = selectedContractIds;
                    line = 3;
                    // نگداشتن قراردادهای تمدید شده در حسابک
                    _checkout.TamdidContractIds = selectedContractIds;
                    line = 4;
                }

                line = 5;
                // The form closes even when there is no Checkout. A caller can then read
                // ListGharardadSelected or SelectedGharardad.
                Close();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, $"line = {line}");
            }
        }

        /// <summary>
        /// تمدید براساس قراردادهای انتخاب شده
        /// </summary>
        private async void BtnCopyGharardads_Click(object sender, EventArgs e)
        {
            try
            {
                // The checked contracts from the visible list are passed in. The list is reloaded
                // after the dialog closes, whatever result it returns.
                var form = new FrmCopyGharardads(ContextGuid, ListGharardadSelected);
                await form.ShowAsync(this);
                // Clearing _listData makes the next search fetch again, so contracts created by
                // the extension show up.
                _listData = null;
                Search();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        private void ToolItemCancelSearch_Click(object sender, EventArgs e)
        {
            try
            {
                // Search is also called explicitly. The TextChanged handler already calls it when
                // the text actually changes, so this call makes sure a search runs either way.
                TxtSearch.Text = "";
                Search();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }

        }

        /// <summary>
        ///  انتخاب رکورد سطر 
        /// </summary>
        private void DGrid_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                if (SelectedGharardad == null)
                    return;

                // The grid is read-only, so a click on the check-box column does not change the
                // cell by itself. The flag is flipped here on the bound object instead.
                if (DGrid.CurrentCell is DataGridViewCheckBoxCell)
                {
                    SelectedGharardad.IsChecked = !SelectedGharardad.IsChecked;
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>
        /// انتخاب همه سطر ها
        /// </summary>
        private void SelectAllTSMI_Click(object sender, EventArgs e)
        {
            try
            {
                // Only rows in _listForDisplay are changed. Contracts hidden by the search or year
                // filter keep their current IsChecked value.
                foreach (var item in _listForDisplay)
                {
                    item.IsChecked = true;
                }
                DGrid.Refresh();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>
        /// عدم انتخاب همه سطر ها
        /// </summary>
        private void UnSelectAllTSMI_Click(object sender, EventArgs e)
        {
            try
            {
                // Only the rows currently displayed are cleared. Checks on contracts hidden by the
                // filter stay as they are.
                foreach (var item in _listForDisplay)
                {
                    item.IsChecked = false;
                }
                DGrid.Refresh();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }

        }

        /// <summary>
        /// معکوس کردن انتخاب سه سطر
        /// </summary>
        private void ReverseSelectAllDetTSMI_Click(object sender, EventArgs e)
        {
            try
            {
                // Each displayed row's flag is flipped. For example, rows that were checked,
                // unchecked, checked become unchecked, checked, unchecked.
                foreach (var item in _listForDisplay)
                {
                    item.IsChecked = !item.IsChecked;
                }
                DGrid.Refresh();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }

        }

        /// <summary>
        /// تمدید قرارداد طبق نمونه
        /// </summary>
        private async void BtnCopyGharardadsFromSample_Click(object sender, EventArgs e)
        {
            try
            {
                // The settings are loaded fresh for each click and passed to FrmFilter.
                var settings = await TimeAttendanceDAL.Settings.TimeAttendanceSettings.GeTimeAttendanceSettingsAsync(ContextGuid);
                // The two enum flags are combined with a bitwise OR. The grid is not reloaded
                // after this filter form closes.
                var fr = new FrmFilter(ContextGuid, settings, ReportFilterEnumType.CopyGhararad | ReportFilterEnumType.Person);
                await fr.ShowAsync(this);
                fr.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        private void LoadFilterItems()
        {
            try
            {
                // **لیست منحصربفرد سال های تقویمی تاریخ انقضا
                var listYear = _listData?.OrderByDescending(p => p.DateFinishM).Select(p => Calendar.MiladiToCalture(p.DateFinishM).Substring(2, 5)).Distinct();
                // The existing year boxes are removed first, so a reload does not add duplicates.
                flowLayoutPanel1.Controls.Clear();
                // There is one check box per distinct year key, ordered by newest finish date
                // first. Each box starts unchecked, so no year filter applies at first.
                foreach (var year in listYear)
                {
                    //Set the attributes of the first CheckBox object
                    CheckBox newCheck = new CheckBox
                    {
                        Text = year,
                        Checked = false
                    };
                    // Ticking or unticking any year box starts a new search through Search.
                    newCheck.CheckedChanged += ChkYear_CheckedChanged;
                    //Add the newCheck CheckBox object to the FlowLayoutPanel control.
                    flowLayoutPanel1.Controls.Add(newCheck);
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>
        /// فیلتر گزارش
        /// </summary>
        private void ChkYear_CheckedChanged(object sender, EventArgs e)
        {
            Search();
        }
        /// <summary>
        /// فیلتر لیست
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        private List<GharardadNew> FilteredList(List<GharardadNew> list)
        {
            // **لیست جدید برای برگشت
            var result = list;
            // result starts as the same list instance that was passed in. When no filter applies,
            // _listForDisplay and _listData are the same list.
            try
            {
                // **تعیین نمایش چک باکس انتخاب
                if (ShiftProgrammableOnly)
                {
                    // Applied before the year filter, so a year only affects contracts that have
                    // already passed this shift test.
                    result = result.Where(q => q.ShiftId.Equals(-1)).ToList();
                }

                //**سال های انتخاب شده
                var typeNames = flowLayoutPanel1.Controls.Cast<CheckBox>()
                    .Where((chkBox) => chkBox.Checked)
                    .Select((chkBox) => chkBox.Text)
                    .ToList();

                // **کنترل کنیم که گزارش سالی که انتخاب می کنم را می گیرم
                if (typeNames.Count > 0)
                {
                    // This uses the same Substring(2, 5) key as LoadFilterItems, so the box text
                    // and the contract key match. When no box is ticked, this step is skipped and
                    // every year is kept.
                    result = result.Where(p => typeNames.Contains(Calendar.MiladiToCalture(p.DateFinishM).Substring(2, 5))).ToList();
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }

            // If an exception is logged partway through, the result is whatever had been filtered
            // up to that point.
            return result;
        }

        private void gharardadBindingSource_CurrentChanged(object sender, EventArgs e)
        {
            // Current is null when the bound list is empty, which leaves SelectedGharardad null
            // and makes the edit, delete and print handlers return early.
            SelectedGharardad = (GharardadNew)gharardadBindingSource.Current;
        }

        #endregion
    }
}
