/*
 * Shows agreed deductions in a grid and lets the user search, add, edit, delete and open details
 * for them. OnLoad checks the user's rights, hooks the base form's button events and calls Search,
 * which starts SearchAsync without awaiting it. SearchAsync loads the full list into _dGridLists
 * only when that cache is empty, fills each row's person name and account title, filters by the
 * search text and binds the result. Add, edit and delete reload the cache from the data layer and
 * then call Search again. The binding source's CurrentChanged event keeps SelectedAgreedDeduction
 * in step with the grid, and details, edit and delete all act on that object.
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
using FormCustom.Cache;
using PacketParser;
using PacketParser.Entities;
using Serilog;
using TimeAttendanceDAL;
using TimeAttendanceDAL.Dal.Salary;
using TimeAttendanceDAL.Dal.User;
using TimeAttendanceDAL.Settings;
using TimeAttendanceDAL.Utility.FarsiMessageBox;
using TimeAttendanceUI.Properties;

namespace TimeAttendanceUI.Salary.Forms
{
    public partial class FrmAgreedDeductionList : FrmExtList
    {
        public FrmAgreedDeductionList(string contextGuid, Font font, bool isSelect) : base(contextGuid)
        {
            try
            {
                // The font is kept so the add and edit dialogs can be created with the same font
                // as the grid.
                _font = font;
                InitializeComponent();
                DGrid.Focus();
                BtnSelect.Visible = isSelect;
                DGrid.Font = font;
                // Only the untranslated title key is chosen here; the Load handler translates it
                // and sets it as the form's Text.
                if (isSelect)
                {
                    Frm_Text = "[انتخاب کسورات توافقی]";
                }
                else
                {
                    Frm_Text = "[کسورات توافقی]";
                }
            }
            catch (Exception ex)
            {
                ex.StartLog();
            }
        }

        /// <summary>
        /// Holds the binding source's current row, so it is null when no row is current.
        /// </summary>
        public AgreedDeduction SelectedAgreedDeduction { get; private set; }

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                // Users without the UsersMain right get the form closed before any data is loaded
                // or any handler is attached.
                if (!UserAttendance.SelectedUser.AccessLevelMerg.Users.UsersMain)
                {
                    Close();
                    return;
                }
                // Larger minimum widths for the amount columns apply only when the form is already
                // maximized at load time.
                if (WindowState == FormWindowState.Maximized)
                {
                    amountPayableDG.MinimumWidth = 125;
                    monthlyInstallmentDG.MinimumWidth = 120;
                    ReminedDG.MinimumWidth = 120;
                }
                objDGrid = DGrid;
                base.OnLoad(e);
                Add_Click += BtnAdd_Click;
                Edit_Click += BtnEdit_Click;
                Delete_Click += BtnDelete_Click;
                BtnOther.Visible = true;
                BtnOther.Text = trDetails;
                BtnOther.Image = Resources.Detail1;
                BtnOther.ImagePosition = eImagePosition.Right;
                Other_Click += FrmAgreedDeductionList_Other_Click;
                DGrid.Focus();
                // Each button's enabled state comes from the user's separate insert, delete and
                // update rights for agreed deductions.
                BtnAdd.Enabled = UserAttendance.SelectedUser.AccessLevelMerg.AgreedDeduction.AgreedDeductionInsert;
                BtnDelete.Enabled = UserAttendance.SelectedUser.AccessLevelMerg.AgreedDeduction.AgreedDeductionDelete;
                BtnEdit.Enabled = UserAttendance.SelectedUser.AccessLevelMerg.AgreedDeduction.AgreedDeductionUpdate;
                Search();
            }
            catch (Exception ex)
            {
                ex.StartLog();
            }
        }

        #region شرح سرچ

        /// <summary>
        /// Replaced on every Search call; the previous source is cancelled first.
        /// </summary>
        private CancellationTokenSource _searchToken;
        private CancellationTokenSource _loadDataToken;
        /// <summary>
        /// Cached full list; it is refilled only when it is empty or after an add, edit or delete.
        /// </summary>
        private List<AgreedDeduction> _dGridLists = new List<AgreedDeduction>();
        /// <summary>
        /// Filtered subset rebuilt on each non-empty search.
        /// </summary>
        private List<AgreedDeduction> _dGridListsForDisplay = new List<AgreedDeduction>();
        private Font _font;
        private string Frm_Text= "[کسورات توافقی]";
        protected override void Search()
        {
            try
            {
                _searchToken?.Cancel();
                _searchToken = new CancellationTokenSource();
                var token = _searchToken.Token;
                // The returned task is not awaited, so failures are logged inside SearchAsync
                // rather than caught here.
                SearchAsync(token);
            }
            catch (Exception ex)
            {
                ex.StartLog();
            }
        }

        private async Task SearchAsync(CancellationToken token)
        {
            try
            {
                // When the data layer returns zero rows, the cache stays empty and every later
                // search queries the data layer again.
                if (_dGridLists == null || _dGridLists.Count <= 0)
                {
                    _dGridLists = await AgreedDeduction.GetAllAsync(ContextGuid, "", ConstantValues.MinDateM, DateTime.MaxValue);
                }
                // Names are resolved for every cached row on each search, before filtering,
                // because the filter matches on these two values.
                foreach (var agreedDeduction in _dGridLists)
                {
                    agreedDeduction.PersonName = await agreedDeduction.GetFullNameAsync();
                    agreedDeduction.HesabTitle = await agreedDeduction.GetHesabTitleAsync();
                }
                var qSearch = PacketParser.Text.FixString(TxtSearch.Text).Trim();
                // An empty or whitespace-only search binds the whole cached list and skips
                // filtering.
                if (qSearch == "")
                {
                    agreedDeductionBindingSource.DataSource = FormCustom.Utilities.ToSortableBindingList(_dGridLists);
                    LblRowCount.Text = $"{trCountRecords}{" : "}{_dGridLists.Count:N0}";
                    return;
                }
                // Terms are joined with OR: a row is kept if any term occurs in its person name or
                // account title. For "Ali Loan", rows matching "Ali" come first, then rows
                // matching only "Loan", and the Contains check stops a row matching both from
                // being added twice.
                var searchQs = qSearch.Split(" ".ToCharArray(), StringSplitOptions.RemoveEmptyEntries).ToArray();
                _dGridListsForDisplay = new List<AgreedDeduction>();
                foreach (string s in searchQs)
                {
                    foreach (AgreedDeduction agreedDeduction in _dGridLists)
                    {
                        // String.Contains here is case-sensitive, and a null name or title throws,
                        // which is logged and leaves the previous binding on screen.
                        if ((agreedDeduction.PersonName.Contains(s) || agreedDeduction.HesabTitle.Contains(s)) && !_dGridListsForDisplay.Contains(agreedDeduction))
                        {
                            _dGridListsForDisplay.Add(agreedDeduction);
                        }
                    }
                }
                agreedDeductionBindingSource.DataSource = FormCustom.Utilities.ToSortableBindingList(_dGridListsForDisplay);
                LblRowCount.Text = $"{trCountRecords}{" : "}{_dGridListsForDisplay.Count:N0}";
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        #endregion

        private async void FrmAgreedDeductionList_Other_Click(object sender, EventArgs e)
        {
            try
            {
                // Nothing opens when no row is current.
                if (SelectedAgreedDeduction == null)
                    return;

                var frm = new FrmAgreDedDet(ContextGuid, SelectedAgreedDeduction);
                await frm.ShowAsync(this);
                frm.Dispose();
            }
            catch (Exception ex)
            {
                ex.StartLog();
            }
        }

        /// <summary>
        /// A fresh AgreedDeduction is passed to the dialog. Only an OK result reloads the cache,
        /// and Search then reapplies the current search text.
        /// </summary>
        private async void BtnAdd_Click(object sender, EventArgs e)
        {
            try
            {
                DGrid.Focus();
                var frm = new FrmAgreedDeduction(ContextGuid, _font, new AgreedDeduction(ContextGuid));
                if (await frm.ShowAsync(this) == DialogResult.OK)
                {
                    _dGridLists = await AgreedDeduction.GetAllAsync(ContextGuid, "", ConstantValues.MinDateM, DateTime.MaxValue);
                    Search();
                }
                frm.Dispose();
            }
            catch (Exception ex)
            {
                ex.StartLog();
            }
        }

        private async void BtnEdit_Click(object sender, EventArgs e)
        {
            try
            {
                DGrid.Focus();
                // The dialog works on the selected object itself, and the list is reloaded only
                // when the dialog returns OK.
                var frm = new FrmAgreedDeduction(ContextGuid, _font, SelectedAgreedDeduction);
                if (await frm.ShowAsync(this) == DialogResult.OK)
                {
                    _dGridLists = await AgreedDeduction.GetAllAsync(ContextGuid, "", ConstantValues.MinDateM, DateTime.MaxValue);
                    Search();
                }
                frm.Dispose();
            }
            catch (Exception ex)
            {
                ex.StartLog();
            }
        }

        private async void BtnDelete_Click(object sender, EventArgs e)
        {
            try
            {
                // Returning early when the button is hidden or disabled means a user without
                // delete rights cannot delete even if the event is raised.
                if (!BtnDelete.Visible || !BtnDelete.Enabled)
                    return;
                DGrid.Focus();
                // Button2 makes No the default, so pressing Enter does not delete.
                if (FMessageBox.Show(PacketParser.Utilities.GetTranslate("[آیا مطمئن هستید که حذف شود؟]"), PacketParser.Utilities.GetTranslate("[هشدار]"),
                    FMessageBox.FMessageBoxButtons.YesNo, FMessageBox.FMessageBoxIcon.Exclamation,
                    FMessageBox.FMessageBoxDefaultButton.Button2) != DialogResult.Yes)
                    return;
                await SelectedAgreedDeduction.DeleteAsync();
                // The cache is reloaded after deleting so that Search rebuilds the grid without
                // the removed row.
                _dGridLists = await AgreedDeduction.GetAllAsync(ContextGuid, "", ConstantValues.MinDateM, DateTime.MaxValue);
                Search();
            }
            catch (Exception ex)
            {
                ex.StartLog();
            }
        }
        /// <summary>
        /// These hold translation keys until the Load handler replaces them with translated text.
        /// </summary>
        private string trDetails = "[جزئیات]";
        private string trCountRecords = "[تعداد رکوردها]";
        /// <summary>
        /// Attached to the Load event by the designer. It translates the title chosen in the
        /// constructor and the labels used for the details button and the row count.
        /// </summary>
        private void FrmAgreedDeductionList_Load(object sender, EventArgs e)
        {
            try
            {
                Frm_Text = PacketParser.Utilities.GetTranslate(Frm_Text);
                Text = Frm_Text;
                trDetails = PacketParser.Utilities.GetTranslate(trDetails);
                trCountRecords = PacketParser.Utilities.GetTranslate(trCountRecords);
            }
            catch (Exception ex)
            {
                ex.StartLog();
            }
        }

        private void agreedDeductionBindingSource_CurrentChanged(object sender, EventArgs e)
        {
            // Current is the object behind the focused grid row, or null when the bound list is
            // empty.
            SelectedAgreedDeduction = (AgreedDeduction)agreedDeductionBindingSource.Current;
        }
    }
}
