/*
 * Shows companies in a grid, filtered by search words typed into the inherited search box. The
 * constructors start LoadDataAsync, which fetches every company into _listData and then awaits
 * SearchAsync. SearchAsync filters that list into _listForDisplay and binds it to
 * companyBindingSource on the UI thread through BeginInvoke. Loads and searches each have their
 * own CancellationTokenSource, and every new request cancels the previous one of its kind so an
 * older result is not bound over a newer one. Add, edit and delete reload the list after they
 * succeed, SelectedRow follows the binding source's current item, and Dispose cancels both token
 * sources.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using FormCustom;
using FormCustom.Waiting;
using Microsoft.EntityFrameworkCore.Query.Internal;
using PacketParser;
using PacketParser.Entities;
using TimeAttendanceDAL.Connection;
using TimeAttendanceDAL.Dal.Other;
using TimeAttendanceDAL.Dal.User;
using TimeAttendanceDAL.Utility;
using TimeAttendanceDAL.Utility.FarsiMessageBox;
using Serilog;
namespace TimeAttendanceUI.Forms.Bimeh
{
    public partial class FrmCompanyMain : FrmExtList
    {
        /// <summary>
        /// Set at the start of Dispose so a second call returns early and pending async work sees
        /// the form as gone.
        /// </summary>
        private bool _isDisposed;
        /// <summary>
        /// Filtering text read by SearchAsync; an empty value means the whole list is shown.
        /// </summary>
        private string _searchString = "";
        /// <summary>
        /// Unfiltered result of the last load; every search filters this list in memory instead of
        /// querying again.
        /// </summary>
        private List<TimeAttendanceDAL.Dal.Other.Company> _listData;
        private SortableBindingList<TimeAttendanceDAL.Dal.Other.Company> _listForDisplay;

        /// <summary>
        /// Each start cancels and replaces its source, so only the latest load or search still
        /// holds a live token when it reaches the binding step.
        /// </summary>
        private CancellationTokenSource _loadDataToken, _searchToken ;

        /// <summary>
        /// Loading starts here, before the form has a window handle; SearchAsync waits for the
        /// handle before binding. Exceptions are logged and not rethrown, so the form is still
        /// created.
        /// </summary>
        public FrmCompanyMain(string contextGuid,Font font)
            : base(contextGuid)
        {
            try
            {
                // The literal is replaced at once by the translated title on the next line.
                string mTitleName = "لیست شرکت ها";
                mTitleName = PacketParser.Utilities.GetTranslate("[لیست شرکت ها]");
                InitializeComponent();
                DGrid.Focus();
                DGrid.Font = font;
                Text = mTitleName;
                _loadDataToken?.Cancel();
                _loadDataToken = new CancellationTokenSource();
                CancellationToken cancellationToken = _loadDataToken.Token;
                Waiter waiter = new Waiter("بارگذاری داده", this, LoadDataAsync(cancellationToken));
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Same as the other constructor, except pIsSelect decides whether BtnSelect is shown.
        /// </summary>
        public FrmCompanyMain(string contgextGuid,Font font,bool pIsSelect)
            : base(contgextGuid)
        {
            try
            {
                string mTitleName = "لیست شرکت ها";
                mTitleName = PacketParser.Utilities.GetTranslate("[لیست شرکت ها]");
                InitializeComponent();
                DGrid.Focus();;
                DGrid.Font = font;
                BtnSelect.Visible = pIsSelect;
                Text = mTitleName;
                _loadDataToken?.Cancel();
                _loadDataToken = new CancellationTokenSource();
                CancellationToken cancellationToken = _loadDataToken.Token;
                Waiter waiter = new Waiter("بارگذاری داده", this, LoadDataAsync(cancellationToken));
            }catch (Exception ex){
                Log.Error(ex,"");
            }
        }

        /// <summary>
        /// The grid is given to the base class before base.OnLoad runs, and the handlers are
        /// attached to the base class's button events.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                objDGrid = DGrid;
                base.OnLoad(e);
                Add_Click += BtnAdd_Click;
                Edit_Click += BtnEdit_Click;
                Delete_Click += BtnDelete_Click;
                DGrid.Focus();
                // A user without CompanyMain access gets the form closed at once; otherwise each
                // button is enabled by its own insert, delete or update right.
                if (!UserAttendance.SelectedUser.AccessLevelMerg.Company.CompanyMain)
                {
                    Close();
                    return;
                }

                BtnAdd.Enabled = UserAttendance.SelectedUser.AccessLevelMerg.Company.CompanyInsert;
                BtnDelete.Enabled = UserAttendance.SelectedUser.AccessLevelMerg.Company.CompanyDelete;
                BtnEdit.Enabled = UserAttendance.SelectedUser.AccessLevelMerg.Company.CompanyUpdate;


            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }

        }

        /// <summary>
        /// Errors here go to WebErrorLog, not to Serilog as in the async methods.
        /// </summary>
        protected override void Search()
        {
            try
            {
                // FixString then Trim, so a search box holding only spaces clears the filter.
                _searchString = TxtSearch.Text.FixString().Trim();

                _searchToken?.Cancel();
                _searchToken = new CancellationTokenSource();
                CancellationToken cancellationToken = _searchToken.Token;
                Waiter waiter = new Waiter("جستجو در لیست", this, SearchAsync(cancellationToken));
               

            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception);
            }
        }

        /// <summary>
        /// Combines the form's own flag with the base flag, so checks in SearchAsync already stop
        /// once Dispose has begun.
        /// </summary>
        public bool IsDisposed => _isDisposed || base.IsDisposed;

        /// <summary>
        /// Set by companyBindingSource_CurrentChanged; null when the binding source has no current
        /// item.
        /// </summary>
        public TimeAttendanceDAL.Dal.Other.Company SelectedRow { get; private set; }

        /// <summary>
        /// The early return on a disabled or hidden button keeps the access rules from OnLoad in
        /// force for every path that calls this handler.
        /// </summary>
        private async void BtnAdd_Click(object sender, EventArgs e)
        {
            DGrid.Focus();
            if (!BtnAdd.Enabled || !BtnAdd.Visible)
            {
                return;
            }

            try
            {

                // Passes the count the list would have after the insert, e.g. with 4 companies
                // listed it asks whether a 5th is allowed.
                if (!UserAttendance.SelectedUser.AccessLevelMerg.Company.CanInsert(
                        UserAttendance.SelectedUser.AccessLevelMerg, companyBindingSource.Count + 1))
                {
                    Utility.MessageBoxShowError("[با توجه به سطح دسترسی نرم افزار، شما اجازه ندارید شرکت ایجاد نمائید]", ContextGuid);
                    return;
                }

                FrmCompany frm = new FrmCompany(ContextGuid);
                // The list is reloaded only when the dialog ends with OK.
                if (await frm.ShowAsync(this) == DialogResult.OK)
                {

                    _loadDataToken?.Cancel();
                    _loadDataToken = new CancellationTokenSource();
                    CancellationToken cancellationToken = _loadDataToken.Token;
                    Waiter waiter = new Waiter("بارگذاری داده", this, LoadDataAsync(cancellationToken));
                }

                frm.Dispose();
                
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception);
            }
        }

        private async void BtnEdit_Click(object sender, EventArgs e)
        {
            DGrid.Focus();
            if (!BtnEdit.Enabled || !BtnEdit.Visible)
            {
                return;
            }

            try
            {
                // An empty grid shows an error, but a null SelectedRow returns without any
                // message.
                if (DGrid.RowCount == 0)
                {
                    Utility.MessageBoxShowError("[هیچ سطری برای ویرایش وجود ندارد]", ContextGuid);
                    return;
                }

                if(SelectedRow==null)
                    return;
                

                // The editor receives only the Id of the selected company.
                FrmCompany frm = new FrmCompany(ContextGuid, SelectedRow.Id);
                if (await frm.ShowAsync(this) == DialogResult.OK)
                {

                    _loadDataToken?.Cancel();
                    _loadDataToken = new CancellationTokenSource();
                    CancellationToken cancellationToken = _loadDataToken.Token;
                    Waiter waiter = new Waiter("بارگذاری داده", this, LoadDataAsync(cancellationToken));
                }

                frm.Dispose();
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception);
            }
        }

        private async void BtnDelete_Click(object sender, EventArgs e)
        {
            if (!BtnDelete.Enabled || !BtnDelete.Visible)
            {
                return;
            }

            try
            {
                DGrid.Focus();
                if (SelectedRow == null)
                {
                    return;
                }

                // The record is fetched again by Id before the user is asked to confirm.
                var row = await TimeAttendanceDAL.Dal.Other.Company.GetAsync(ContextGuid, SelectedRow.Id);

                if (FMessageBox.Show(PacketParser.Utilities.GetTranslate("[مایل به حذف شرکت انتخاب شده هستید ؟]"), PacketParser.Utilities.GetTranslate("[هشدار]"), FMessageBox.FMessageBoxButtons.YesNo, FMessageBox.FMessageBoxIcon.Question) != DialogResult.Yes)
                {
                    return;
                }

                // The list is reloaded only when DeleteAsync reports success.
                if(!await row.DeleteAsync())
                {
                    return;
                }

                _loadDataToken?.Cancel();
                _loadDataToken = new CancellationTokenSource();
                CancellationToken cancellationToken = _loadDataToken.Token;
                Waiter waiter = new Waiter("بارگذاری داده", this, LoadDataAsync(cancellationToken));
                // Search starts filtering the current _listData at once; when the reload finishes,
                // LoadDataAsync cancels that search token and filters the new list itself.
                Search();
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception);
            }
        }

        /// <summary>
        /// Fetches every company with an empty filter. A load cancelled after the fetch returns
        /// without searching; otherwise a fresh search token is created and SearchAsync is awaited.
        /// A cancellation exception is ignored.
        /// </summary>
        private async Task LoadDataAsync(CancellationToken token)
        {
            try
            {
                _listData =await TimeAttendanceDAL.Dal.Other.Company.SelectAllAsync(ContextGuid, "",token);
                if (token.IsCancellationRequested)
                {
                    return;
                }
                _searchToken?.Cancel();
                _searchToken = new CancellationTokenSource();
                CancellationToken cancellationToken = _searchToken.Token;
                await SearchAsync(cancellationToken);
            }
            catch (OperationCanceledException)
            {
                // ignored
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private async Task SearchAsync(CancellationToken token)
        {
            try
            {
                // Covers a search that runs before any load has filled _listData.
                if (_listData == null)
                {
                    _listData = await TimeAttendanceDAL.Dal.Other.Company.SelectAllAsync(ContextGuid, "", token);
                }

                _listForDisplay = null;

                if (string.IsNullOrEmpty(_searchString))
                {
                    _listForDisplay = _listData?.ToSortableBindingList(token);
                }
                else
                {
                    IEnumerable<TimeAttendanceDAL.Dal.Other.Company> result = _listData;

                    // Each word adds one more Where, so a name must contain every word. For
                    // example, "Pars Co" keeps only names containing both "Pars" and "Co".
                    // string.Contains is case-sensitive, and the filters run only when
                    // ToSortableBindingList enumerates the result.
                    foreach (string word in _searchString.SplitString(" /\\\r\n\t)(-_=+%$#@*|><,`~'\".?؟،;:"))
                    {
                        result = result.Where(p => p.Name.Contains(word));
                    }


                    _listForDisplay = result.ToSortableBindingList(token);
                }

                // The count and the translated label are taken before waiting, so the UI callback
                // only assigns values.
                string countRecordTr = "تعداد ردیف";
                int count = _listForDisplay.Count;
                countRecordTr=PacketParser.Utilities.GetTranslate("[تعداد رکوردها]");

                // BeginInvoke needs a window handle, so this polls every 100 ms until one exists,
                // giving up if the form is disposed or the token is cancelled.
                while (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    if(IsDisposed || token.IsCancellationRequested)
                        return;
                }

                if (IsDisposed || token.IsCancellationRequested)
                    return;

                // Disposal and cancellation are checked again inside the callback, because either
                // can happen between posting and running. Setting DataSource raises
                // CurrentChanged, which updates SelectedRow. N0 formats the count with group
                // separators, e.g. 1234 as 1,234 under an English culture.
                BeginInvoke(new Action(() =>
                {
                    try
                    {
                        if (IsDisposed || token.IsCancellationRequested)
                        {
                            return;
                        }

                        companyBindingSource.DataSource = _listForDisplay;
                        LblRowCount.Text = $"{countRecordTr} : {count:N0}";
                    }
                    catch (OperationCanceledException)
                    {
                        // ignored
                    }
                    catch (Exception exception)
                    {
                        Log.Error(exception, "");

                    }
                }));
            }
            catch (OperationCanceledException)
            {
                // ignored
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// The flag makes repeated calls return early. Both token sources are cancelled, disposed
        /// and set to null so later ?. calls do nothing, and only then is the base Dispose called.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed)
                {
                    return;
                }

                _isDisposed = true;

                _loadDataToken?.Cancel();
                _loadDataToken?.Dispose();
                _loadDataToken = null;
                _searchToken?.Cancel();
                _searchToken?.Dispose();
                _searchToken = null;

                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }

        }

        /// <summary>
        /// Casts the binding source's current item; when the list is empty, Current is null and so
        /// SelectedRow becomes null.
        /// </summary>
        private void companyBindingSource_CurrentChanged(object sender, EventArgs e)
        {
            try
            {
                SelectedRow = (TimeAttendanceDAL.Dal.Other.Company) companyBindingSource.Current;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
    }
}
