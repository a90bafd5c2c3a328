using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using AccountingDal.Settings.ApllicationSettings;
using AccountingDal.SqlServerMaliYearClass;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Mapping.BusinessMappers.Accounting;
using FormCustom;
using FormCustom.Cache;
using Microsoft.Extensions.DependencyInjection;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Issabel;
using PacketParser.Settings.Accounting.UserSettings;
using static PacketParser.Utilities;
using ScaleUi_CSharp;
using ScaleUi_CSharp.Entities;
using ScaleUi_CSharp.Services;
using Serilog;

namespace AccountingUi.Cashier;

public partial class frmCashierNew : AccountingBaseForm
{
    private bool         IsAdd;
    private bool         _isDisposed;
    private string _version;
    private SqlMaliYears _current;
    private List<ScaleInfo> _scales;
    private readonly ScaleInfoService scaleInfoService;
    private CashierBusiness _cashier;
    private CashierBusiness _originalCashier;
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;
    private System.Windows.Forms.Panel pnlPublicInfoMaster;
    private FormCustom.UC.UcButtons btnSabt;
    private FormCustom.UC.UcButtons btn_cancel;
    private System.Windows.Forms.Panel pnlTimeMaster;
    private System.Windows.Forms.Panel pnlSettingMaster;
    internal System.Windows.Forms.BindingSource BankhesabBindingSource_4;
    internal System.Windows.Forms.BindingSource ProductsanbarBindingSource;
    internal System.Windows.Forms.BindingSource SandoghBindingSource;
    private System.Windows.Forms.BindingSource cashierTimeBindingSource;
    private System.Windows.Forms.BindingSource CustGroupBindingSource;
    internal System.Windows.Forms.BindingSource BankhesabBindingSource_2;
    internal System.Windows.Forms.BindingSource BankhesabBindingSource_3;
    internal System.Windows.Forms.BindingSource BankhesabBindingSource_1;
    internal System.Windows.Forms.BindingSource bindingSource1;
    internal System.Windows.Forms.BindingSource bindingSource2;
    internal System.Windows.Forms.TextBox txtName;
    internal System.Windows.Forms.Label Label5;
    internal System.Windows.Forms.TextBox txtPass_Second;
    internal System.Windows.Forms.Label Label1;
    internal System.Windows.Forms.TextBox txtDescription;
    internal System.Windows.Forms.Label Label2;
    internal System.Windows.Forms.Label Label4;
    internal System.Windows.Forms.Label label3;
    internal System.Windows.Forms.TextBox txtUser;
    internal System.Windows.Forms.TextBox txtUserName;
    internal System.Windows.Forms.Label Label10;
    internal FormCustom.UC.UcPasswordTextBox txtPass_First;
    private FormCustom.UC.UcButtons btnUserSearch;
    internal DevComponents.DotNetBar.Controls.DataGridViewX DGrid;
    private System.Windows.Forms.DataGridViewTextBoxColumn dTime1DataGridViewTextBoxColumn;
    private System.Windows.Forms.DataGridViewTextBoxColumn dTime2DataGridViewTextBoxColumn;
    internal System.Windows.Forms.Label label15;
    internal System.Windows.Forms.ComboBox cmbCustGroup;
    internal System.Windows.Forms.PictureBox picDelete;
    internal System.Windows.Forms.PictureBox picEdit;
    internal System.Windows.Forms.PictureBox picAdd;
    internal System.Windows.Forms.PictureBox BTNCustomerMotefareghe_Delete;
    private FormCustom.UC.UcButtons BTNCustomerMotefareghe;
    internal System.Windows.Forms.TextBox txtPardakhtSmsCustomer;
    internal System.Windows.Forms.TextBox txtReceptionSmsCustomer;
    internal System.Windows.Forms.Label label18;
    internal System.Windows.Forms.Label label17;
    internal System.Windows.Forms.CheckBox CHBAndroid;
    internal System.Windows.Forms.CheckBox CHBBaje;
    internal System.Windows.Forms.CheckBox CHBHesabdari;
    internal System.Windows.Forms.Label Label16;
    internal System.Windows.Forms.Label LBLCustomerMotefareghe;
    internal System.Windows.Forms.Label label14;
    internal System.Windows.Forms.ComboBox CMBBank2;
    internal System.Windows.Forms.Label label9;
    internal System.Windows.Forms.ComboBox CMBBank3;
    internal System.Windows.Forms.Label Label11;
    internal System.Windows.Forms.ComboBox CMBBank1;
    internal System.Windows.Forms.Label label12;
    internal System.Windows.Forms.ComboBox CMBBank4;
    internal System.Windows.Forms.Label label13;
    internal System.Windows.Forms.CheckBox CHBDastrasi_ALLBanks;
    internal System.Windows.Forms.CheckBox CHBDastrasi_ALLVisitors;
    internal System.Windows.Forms.TextBox TXTVisitor;
    internal System.Windows.Forms.Label label8;
    internal System.Windows.Forms.CheckBox CHBDastrasi_ALLDepots;
    internal System.Windows.Forms.ComboBox CMBDepot;
    internal System.Windows.Forms.Label label7;
    internal System.Windows.Forms.CheckBox CHBDastrasi_ALLSandoghs;
    internal System.Windows.Forms.ComboBox CMBSandogh;
    internal System.Windows.Forms.Label label6;
    internal System.Windows.Forms.PictureBox BTNDelVisitor;
    internal System.Windows.Forms.PictureBox btnPardakhtSmsCustomerRemove;
    internal System.Windows.Forms.PictureBox btnReceptionSmsCustomerRemove;
    private FormCustom.UC.UcButtons BTNVisitor;
    private FormCustom.UC.UcButtons btnPardakhtSmsCustomer;
    private FormCustom.UC.UcButtons btnReceptionSmsCustomer;
    internal System.Windows.Forms.ComboBox cbSelectScale;
    internal System.Windows.Forms.Label label20;
    private System.Windows.Forms.BindingSource bindingSource4;
    internal System.Windows.Forms.BindingSource ScaleInfoBindingSource;
    internal System.Windows.Forms.PictureBox picDeleteFareOrderCredit;
    private FormCustom.UC.UcButtons btnSelectFareOrderCredit;
    internal System.Windows.Forms.TextBox txtFareOrderCredit;
    internal System.Windows.Forms.Label label19;
    internal System.Windows.Forms.PictureBox picAddNumber;
    private System.Windows.Forms.NumericUpDown nudNumber;
    internal System.Windows.Forms.PictureBox picDeleteNumber;
    internal System.Windows.Forms.Label label21;
    private System.Windows.Forms.DataGridViewCheckBoxColumn dgDefult;
    private System.Windows.Forms.DataGridViewTextBoxColumn numberDataGridViewTextBoxColumn;
    internal System.Windows.Forms.CheckBox CB_WaitForUserAccept;
    private System.Windows.Forms.NumericUpDown nuNumber;
    private System.Windows.Forms.Label label22;
    private System.Windows.Forms.DataGridView dgListNumber;
    private System.Windows.Forms.BindingSource bindListNumber;
    private System.Windows.Forms.DataGridViewCheckBoxColumn isDefaultDataGridViewCheckBoxColumn;
    private System.Windows.Forms.DataGridViewTextBoxColumn numberDataGridViewTextBoxColumn1;
    private FormCustom.UC.UcButtons btnAddNumber;
    private FormCustom.UC.UcButtons btnDeleteNumber;
    private System.Windows.Forms.Panel panel1;
    private System.Windows.Forms.Panel panel3;
    private System.Windows.Forms.PictureBox pictureBox9;
    private System.Windows.Forms.PictureBox pictureBox6;
    private System.Windows.Forms.PictureBox pictureBox8;
    private System.Windows.Forms.PictureBox pictureBoxDropDone;
    private System.Windows.Forms.PictureBox pictureBox5;
    private System.Windows.Forms.PictureBox picOtherSetting;
    private System.Windows.Forms.PictureBox pictureBox4;
    private System.Windows.Forms.Label lblOtherSetting;
    private System.Windows.Forms.PictureBox pictureBox3;
    private System.Windows.Forms.Label lblPublicInfo;
    private System.Windows.Forms.Label lblTimeInfo;
    private System.Windows.Forms.Label lblSetting;
    private System.Windows.Forms.PictureBox pictureBox1;
    private FormCustom.UC.UcGroupBox ucGroupBox4;
    private FormCustom.UC.UcGroupBox ucGroupBox3;
    private FormCustom.UC.UcGroupBox ucGroupBox1;
    private FormCustom.UC.UcGroupBox ucGroupBox2;
    private DevComponents.DotNetBar.PanelEx pnlSelectScale;
    /// <summary>
    /// Also reports true as soon as this form's own Dispose has started. The background loaders
    /// poll this value and stop writing to controls once it turns true.
    /// </summary>
    public  bool IsDisposed => base.IsDisposed || _isDisposed;
    public ScaleInfo Current { get; private set; }
    public IMenuAccess Access { get; private set; }
    public SolvereneNumber CurrentNumber { get; private set; }

    /// <summary>
    /// Platform checkboxes are set only when the cashier has no level-access Guid, or when the
    /// access check returns anything other than NotHas.
    /// </summary>
    private async Task LoadDataAsync(CancellationToken token = default)
    {
        bool canUse = true;
        if (_cashier.UserGuid != Guid.Empty)
        {
            var currentCashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token);
            if (currentCashier != null && (await currentCashier.GetUserAccessAsync(token))?.User.User_Access == false) canUse = false;
        }

        if (canUse)
        {
            // This task is not awaited. LoadLevelsAsync returns once it has queued its UI work.
            var task = LoadLevelsAsync(token);
        }
    }

    private async Task LoadLevelsAsync(CancellationToken token)
    {
        try
        {
            if (IsDisposed || token.IsCancellationRequested) return;
            // BeginInvoke needs a window handle, and the form can be built long before it is
            // shown. The loop polls every 100 ms and gives up as soon as the form is disposed or
            // the token is cancelled.
            while (!IsHandleCreated)
            {
                await Task.Delay(100);
                if (IsDisposed || token.IsCancellationRequested) return;
            }

            if (IsDisposed || token.IsCancellationRequested) return;
            // The caller runs on a pool thread, so control changes are marshalled to the UI
            // thread. The disposed and cancelled state is checked again inside, because it can
            // change before the delegate runs.
            this.BeginInvoke(new Action(() =>
            {
                try
                {
                    if (IsDisposed || token.IsCancellationRequested) return;
                    // A new cashier gets all three platforms ticked. For an existing cashier,
                    // boxes are only ever ticked for flags that are true. A false flag leaves the
                    // box as the designer set it.
                    if (IsAdd)
                    {
                        CHBHesabdari.Checked = true;
                        CHBBaje.Checked      = true;
                        CHBAndroid.Checked   = true;
                    }
                    else
                    {
                        if (_cashier.IsAccounting)
                            CHBHesabdari.Checked = true;
                        if (_cashier.IsBaje) CHBBaje.Checked = true;
                        if (_cashier.IsAndroid) CHBAndroid.Checked = true;
                    }
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                }
            }));
        }
        catch (Exception e)
        {
            Log.Error(e, "");
        }
    }


    /// <summary>
    /// Collects errors into the returned info instead of throwing, so the caller must check it. An
    /// empty first password is accepted only when editing. A non-blank password shorter than 4
    /// characters is rejected, so "abc" fails and "abcd" passes.
    /// </summary>
    private ReturnedSaveFuncInfo CheckPassWord()
    {
        ReturnedSaveFuncInfo returnedSaveFuncInfo = new ReturnedSaveFuncInfo();
        try
        {
            if ((!string.IsNullOrWhiteSpace(txtPass_First.Password) && txtPass_First.Password.Length < 4) ||
                (string.IsNullOrEmpty(txtPass_First.Password) && this.IsAdd))
            {
                returnedSaveFuncInfo.AddError(system, GetTranslate("وارد کردن حداقل چهار کاراکتر برای شماره رمز الزامی است"));
                txtPass_First.Focus();
            }

            // Runs even when the length check has already failed, so one call can report two
            // errors. On a mismatch, both boxes are cleared and focus returns to the first box.
            if (txtPass_First.Password != txtPass_Second.Text)
            {
                returnedSaveFuncInfo.AddError(system, GetTranslate("رمز های تایپ شده باهم مطابقت ندارند لطفا هر دو کادر را دوباره پر کنید"));
                txtPass_First.Password = txtPass_Second.Text = "";
                txtPass_First.Focus();
            }
        }
        catch (Exception e)
        {
            Log.Error(e, "");
            returnedSaveFuncInfo.AddReturnedValue(e);
        }

        return returnedSaveFuncInfo;
    }

    /// <summary>
    /// Runs at most once. The flag is set before anything is released, so a re-entrant or repeated
    /// call returns early. Exceptions are logged, not thrown.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        try
        {
            if (_isDisposed) return;
            _isDisposed = true;
            components?.Dispose();
            base.Dispose(disposing);
        }
        catch (Exception e)
        {
            Log.Error(e, "");
        }
    }

    /// <summary>
    /// Does nothing when the year version is below 10206. Below 10207, every user-access flag is
    /// forced to true before saving.
    /// </summary>
    private async Task ChangeUserLevelAsync(CancellationToken token = default)
    {
#if OLD_ACCESS_MODEL
        if (_current.intSalVersion < 10206)
        {
            return;
        }

        try
        {
            if (token.IsCancellationRequested) return;
            UserAccBusiness userAccBusiness = await _cashier.GetUserAsync(token);
            if (token.IsCancellationRequested) return;
            UserAccBusiness user = userAccBusiness;
            if (user.UserAccess == null)
            {
                user.UserAccess = new UserAccessBusiness(ContextGuid);
                if (token.IsCancellationRequested) return;
                string text = default;
                await user.UserAccess.CalculateAccessAsync(token, out text);
            }

            if (user.UserAccess == null)
            {
                return;
            }

            if (token.IsCancellationRequested) return;
            if (_current.intSalVersion < 10207)
            {
                user.UserAccess.User = FormExtentions.GetObject<UserAccessDefault>(user.UserAccess.User, false);
                UserAccessDefault x = user.UserAccess.User;
                // The chained assignment sets all twelve listed flags to true in one statement.
                x.User_Insert = (x.User_Update = x.User_See = (x.User_Access = (x.Grp_Add = (x.Grp_Change = (x.Grp_Del = (x.Grp_Access = (x.Grp_See = (x.Sales_No_Cash = (x.Motefareghe_No_Cash = (x.Tavafogh_No_Cash = true))))))))));
            }

            LevelAccessBusiness levelAccess = user.LevelAccess;
            string ownerGuid = user.Guid.ToString();
            // When no level-access row is owned by this user, one is created with class 3 and the
            // tablet code as its name.
            if (!await DataLayer.Repositories.Accounting.LevelAccessRepository.Instance.TableHasColumnAsync(token, levelAccess, ContextGuid, "", "ownerGuid", ownerGuid))
            {
                user.LevelAccess.OwnerGuid      = user.Guid;
                user.LevelAccess.LevelAccessCls = 3;
                user.LevelAccess.LevelName      = system.TabletCode;
                var task = user.LevelAccess.SaveAsync(token, system, ContextGuid,  "");
                if (token.IsCancellationRequested) return;
                await task;
            }

            // Starts as the user's own Guid. It stays that way when the level access has no Guid,
            // and in that case the level access is saved.
            Guid levelGuid = user.Guid;
            if (levelAccess.Guid.HasValue)
            {
                levelGuid = (Guid)user.LevelAccess.Guid;
            }
            else
            {
                user.LevelAccess.OwnerGuid      = user.Guid;
                user.LevelAccess.LevelAccessCls = 3;
                user.LevelAccess.LevelName      = system.TabletCode;
                var task = user.LevelAccess.SaveAsync(token, system, ContextGuid,  "");
                if (token.IsCancellationRequested) return;
                await task;
            }

            // Guid.Empty and default are the same value. An empty user-access Guid is replaced
            // with the user's Guid so the saved rows belong to this user.
            if (user.UserAccess.User.Guid == Guid.Empty || user.UserAccess.User.Guid == default)
            {
                user.UserAccess.User.Guid = user.Guid;
            }

            var task2                                                 = user.UserAccess.SaveAsync(token, ContextGuid, levelGuid, default, "");
            if (token.IsCancellationRequested) return;
            string secondLevelGuid = default;
            string error;
            var task3 = user.UserAccess.SaveToDataBaseAsync(out error, ContextGuid, levelGuid, out var saveResult, token, secondLevelGuid, "");
            if (token.IsCancellationRequested) return;
            ReturnedSaveFuncInfo returnedSaveFuncInfo = saveResult;
            if (!returnedSaveFuncInfo.success)
            {
                returnedSaveFuncInfo.ShowMessage();
            }

            // Both saves are awaited before the user-access check runs. Cancellation after they
            // start returns without awaiting them.
            await task2;
            await task3;
            returnedSaveFuncInfo = await user.CheckIsUserAccessNeedToAdd(token);
        }
        catch (Exception e)
        {
            Log.Error(e, "");
        }
#else
        // The access rows live on the cashier's user group (UserAccBusiness.UserAccess): a group without
        // them gets the default access level, saved with the group.
        try
        {
            var user = await _cashier.GetUserAsync(token);
            if (user == null || user.UserAccess != null || token.IsCancellationRequested) return;
            user.UserAccess = new PacketParser.Access.AccessLevel();
            await user.SaveAsync(true, system);
        }
        catch (Exception e)
        {
            Log.Error(e, "");
        }
#endif
    }


    /// <summary>
    /// A null guid clears the text box. The txt argument may be null, in which case the name is
    /// looked up but not shown. Guid.Empty still counts as a value and is looked up.
    /// </summary>
    private async Task LoadCustomerNameAsync(Guid? guid, TextBox txt, CancellationToken token = default)
    {
        try
        {
            if (guid.HasValue)
            {
                string customerName = (await CusCompactBusiness.GetAsync(ContextGuid, system, guid.Value, token: token))?.FullName;
                if (txt != null)
                    txt.Text = customerName;
            }
            else
            {
                if (txt != null)
                    txt.Text = "";
            }
        }
        catch (Exception e)
        {
            Log.Error(e, "");
        }
    }
    /// <summary>
    /// With true, the group dialog is shown and the groups are reloaded only when it returns OK.
    /// With false, the groups are just reloaded, which is how the Shown event fills the combo.
    /// </summary>
    private async Task ViewCashierGroup(bool isShowFrmusermain, CancellationToken token = default)
    {
        try
        {
            Cashier.FrmGroupMot form = new Cashier.FrmGroupMot(ContextGuid,system);
            this.CheckVisibility("ViewCashierGroup");
            if (isShowFrmusermain)
            {
                if (form.ShowDialog(this) == DialogResult.OK)
                    await this.LoadCustomerGroupAsync(token);
            }
            else
            {
                await this.LoadCustomerGroupAsync(token);
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }
    private async Task LoadCustomerGroupAsync(CancellationToken token = default)
    {
        try
        {
            IEnumerable<CusGroupBusiness> list =  await CusGroupBusiness.GetAllAsync(ContextGuid,system,true,true,token);
            // Keeps only active groups with a non-empty Guid, ordered by name.
            list =Utilities.ToSortableBindingList(list.Where(q => q.Status && q.Guid != Guid.Empty).OrderBy(q=>q.Name), token);
            if (IsDisposed || token.IsCancellationRequested) return;
            while (!IsHandleCreated)
            {
                await Task.Delay(100);
                if (IsDisposed || token.IsCancellationRequested) return;
            }

            this.BeginInvoke(new Action(() =>
            {
                try
                {
                    if (IsDisposed || token.IsCancellationRequested) return;
                    CustGroupBindingSource.DataSource = list;
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                }
            }));
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }


    /// <summary>
    /// With no fare order credit Guid, the title stays empty, which clears the text box.
    /// </summary>
    private async Task LoadFareOrderCreditAsync(CancellationToken token = default)
    {
        try
        {
            string title = "";
            if (_cashier.FareTafsilGuid.HasValue)
            {
                title = (await TafsilBusiness.GetAsync(ContextGuid, system, _cashier.FareTafsilGuid.Value, token))?.Name;
            }

            if (token.IsCancellationRequested) return;
            if (IsDisposed || token.IsCancellationRequested) return;
            while (!IsHandleCreated)
            {
                await Task.Delay(100);
                if (IsDisposed || token.IsCancellationRequested) return;
            }

            this.BeginInvoke(new Action(() =>
            {
                try
                {
                    if (IsDisposed || token.IsCancellationRequested) return;
                    this.txtFareOrderCredit.Text = title;
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                }
            }));
        }
        catch (Exception e)
        {
            Log.Error(e, "");
        }
    }

    /// <summary>
    /// Builds the window only when the current operator has all four user rights: insert, update,
    /// see and access. If any one is false, it throws AccessViolationException before any form is
    /// created. If construction fails, the error is logged and null is returned, so callers must
    /// handle a null form.
    /// </summary>
    public static async Task<frmCashierNew> GetFactoryAsync(string contextGuid,CashierBusiness cashier, string version, SqlMaliYears maliYear, IMenuAccess menu)
    {
        var u = await (await CashierBusiness.GetCurrentCashierAsync(contextGuid)).GetUserAsync();
        if (u.UserAccess.User.User_Update == false || u.UserAccess.User.User_Access == false || u.UserAccess.User.User_See == false || u.UserAccess.User.User_Insert == false)
            throw new AccessViolationException(GetTranslate("عدم دسترسی کاربر به این بخش"));
        try
        {
            var frm = new frmCashierNew(contextGuid,cashier, version, menu)
            {
                _current = maliYear,
            };
            // A cashier counts as new only when no stored cashier has this Guid. IsAdd drives the
            // password rule and the default platform checkboxes.
            var isAdd = await CashierBusiness.GetAsync(contextGuid,cashier.Guid) == null;
            frm.IsAdd = isAdd;
            try
            {
                // Settings are filled in before the snapshot is taken. This way neither the
                // snapshot nor later code sees a null Settings object.
                if (cashier.Settings == null)
                {
                    cashier.SetSetting(new UserSettings());
                }

                // Snapshot of the cashier as passed in. On closing it is mapped back onto
                // _cashier. If mapping fails, _originalCashier stays null and closing restores
                // nothing.
                frm._originalCashier = await CashierMapper.Instance.MapAsync(contextGuid, cashier, new CashierBusiness(contextGuid));
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
            
            // The token cancels after 60_000 ms, which is 60 seconds. Any load that has not
            // reached the UI thread by then skips its updates.
            CancellationToken token = new CancellationTokenSource(60_000).Token;
            // Loading is started on the thread pool and is not awaited. The form is returned at
            // once, and its controls are filled later through BeginInvoke.
            var loadTask = Task.Run(() => frm.LoadDataAsync(token));
            return frm;
        }
        catch (Exception e)
        {
            Log.Error(e, "");
        }

        return null;
    }

    /// <summary>
    /// Private so that windows are built only through GetFactoryAsync, which checks permissions and
    /// sets IsAdd and the snapshot.
    /// </summary>
    private frmCashierNew(string contextGuid,CashierBusiness cashier, string version, IMenuAccess menu):base(contextGuid)
    {
        try
        {
            InitializeComponent();
            // Opens the public information section first. The handler is called with null sender
            // and args.
            lblPublicInfo_Click(null, null);
            _version     = version;
            Access       = menu;
            _cashier = cashier;
            dgListNumber.Initialize(ApllicationSettings.APPSettings.Font, true);
            DGrid.Initialize(ApllicationSettings.APPSettings.Font, true);
            // Gives the time list an empty collection, so the binding source and the add, edit and
            // delete handlers never meet a null list.
            _cashier.CashierTime ??= [];
            cashierTimeBindingSource.DataSource                  =  _cashier.CashierTime;
            // The service is null when the scale service provider has not been set up.
            this.scaleInfoService                                = ScaleInitializer.ServiceProvider?.GetService<ScaleInfoService>();
        }
        catch (Exception e)
        {
            Log.Error(e, "");
        }
    }


    private void picAdd_Click(object sender, EventArgs e)
    {
        try
        {
            User.FRMTime fRMTime = new User.FRMTime(ContextGuid,_cashier, null);
            this.CheckVisibility();
            fRMTime.ShowDialog(this);
            cashierTimeBindingSource.ResetBindings(false);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    private void picDelete_Click(object sender, EventArgs e)
    {
        try
        {
            // Current is null when the time grid is empty. The reset still runs so the grid
            // redraws.
            CashierTime selected = (CashierTime)cashierTimeBindingSource.Current;
            if (selected != null)
            {
                _cashier.CashierTime.Remove(selected);
            }

            cashierTimeBindingSource.ResetBindings(true);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// Escape closes with Cancel. F5 triggers the save button. Enter or Shift+Up moves focus: in
    /// the name box only when the name is non-blank, from the description to the save button, and
    /// in the number box it adds the number.
    /// </summary>
    private void frmCashierNew_KeyDown(object sender, KeyEventArgs e)
    {
        try
        {
            if (e.KeyCode == Keys.Escape)
            {
                e.Handled    = true;
                this.DialogResult = DialogResult.Cancel;
                Close();
            }

            if (e.KeyCode == Keys.F5)
            {
                this.btnSabt.PerformClick();
                return;
            }

            if (e.KeyCode == Keys.Return || (e.KeyCode == Keys.Up && e.Shift))
            {
                if (txtName.Focused)
                {
                    if (txtName.Text.Trim() != "")
                    {
                        SendKeys.Send("{TAB}");
                    }
                }
                else if (txtDescription.Focused)
                {
                    btnSabt.Focus();
                }
                else if (nuNumber.Focused)
                {
                    btnAddNumber.PerformClick();
                }
                else
                {
                    SendKeys.Send("{TAB}");
                }

                e.Handled = true;
            }

            // Shift+Down is swallowed so it does not move between controls.
            if (e.KeyCode == Keys.Down && e.Shift)
            {
                e.Handled = true;
            }

            // Delete presses the delete-number button whatever control has focus.
            if (e.KeyCode == Keys.Delete)
            {
                btnDeleteNumber.PerformClick();
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// Copies the snapshot taken in GetFactoryAsync back into _cashier. Nothing is copied when the
    /// snapshot could not be made.
    /// </summary>
    private async void frmCashierNew_FormClosing(object sender, FormClosingEventArgs e)
    {
        try
        {
            if (_originalCashier != null)
                await CashierMapper.Instance.MapAsync(ContextGuid,_originalCashier, _cashier);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    private void picEdit_Click(object sender, EventArgs e)
    {
        try
        {
            if (cashierTimeBindingSource.Current == null)
            {
                return;
            }

           User.FRMTime fRMTime = new User.FRMTime(ContextGuid,_cashier, (CashierTime)cashierTimeBindingSource.Current);
            this.CheckVisibility();
            fRMTime.ShowDialog(this);
            cashierTimeBindingSource.ResetBindings(false);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// Dispose is called here as well as by the framework. The _isDisposed guard in Dispose turns
    /// the second call into a no-op.
    /// </summary>
    private void frmCashierNew_FormClosed(object sender, FormClosedEventArgs e)
    {
        Dispose(true);
    }

    private async void btnUserSearch_OnClick(object sender, EventArgs e)
    {
        await ViewCashierGroup(true);
    }

    private async void frmCashierNew_Shown(object sender, EventArgs e)
    {
        await ViewCashierGroup(false);
        await LoadScalesAsync();
        await Cashier_Load(default);
    }

    /// <summary>
    /// Enter moves from the cash box to the warehouse combo.
    /// </summary>
    private void CMBSandogh_KeyDown(object sender, KeyEventArgs e)
    {
        try
        {
            if (e.KeyCode == Keys.Return)
            {
                CMBDepot.Focus();
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// Enter moves from the warehouse to the first bank combo.
    /// </summary>
    private void CMBDepot_KeyDown(object sender, KeyEventArgs e)
    {
        try
        {
            if (e.KeyCode == Keys.Return)
            {
                CMBBank1.Focus();
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    private async void BTNVisitor_OnClick(object sender, EventArgs e)
    {
        try
        {
            this.TXTVisitor.Focus();
            var form = new Customers.Customers.FrmCustomerMainNew(ContextGuid,Access, true);
            this.CheckVisibility();
            if (form.ShowDialog(this) != DialogResult.OK)  return;
            _cashier.VisitorGuid = form.SelectedGuid;
            await LoadCustomerNameAsync(_cashier.VisitorGuid, TXTVisitor);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// The visitor is cleared to Guid.Empty rather than null, unlike the SMS contacts.
    /// </summary>
    private void BTNDelVisitor_Click(object sender, EventArgs e)
    {
        try
        {
            _cashier.VisitorGuid    = Guid.Empty;
            this.TXTVisitor.Text = "";
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// Sets the customer through SetCusGuid and fills the label directly, with no token.
    /// </summary>
    private async void BTNCustomerMotefareghe_OnClick(object sender, EventArgs e)
    {
        try
        {
            this.TXTVisitor.Focus();
            var form =new Customers.Customers.FrmCustomerMainNew(ContextGuid,Access, true);
            this.CheckVisibility();
            if (form.ShowDialog(this) == DialogResult.OK)
            {
                _cashier.SetCusGuid(form.SelectedGuid);
                this.LBLCustomerMotefareghe.Text = (await CusCompactBusiness.GetAsync(ContextGuid, system, form.SelectedGuid))?.FullName;
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    private void BTNCustomerMotefareghe_Delete_Click(object sender, EventArgs e)
    {
        try
        {
            _cashier.SetCusGuid(Guid.Empty);
            this.LBLCustomerMotefareghe.Text = "";
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    private async void btnReceptionSmsCustomer_OnClick(object sender, EventArgs e)
    {
        try
        {
            this.TXTVisitor.Focus();
            var form =new Customers.Customers.FrmCustomerMainNew(ContextGuid, Access, true);
            this.CheckVisibility();
            if (form.ShowDialog(this) != DialogResult.OK) return;
            _cashier.ReceptionSmsCustomerGuid = form.SelectedGuid;
            await LoadCustomerNameAsync(_cashier.ReceptionSmsCustomerGuid, this.txtReceptionSmsCustomer);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    private async void btnPardakhtSmsCustomer_OnClick(object sender, EventArgs e)
    {
        try
        {
            this.TXTVisitor.Focus();
            var form =new Customers.Customers.FrmCustomerMainNew(ContextGuid, Access, true);
            this.CheckVisibility();
            if (form.ShowDialog(this) != DialogResult.OK) return;
            _cashier.PardakhtSmsCustomerGuid = form.SelectedGuid;
            await LoadCustomerNameAsync(_cashier.PardakhtSmsCustomerGuid, this.txtPardakhtSmsCustomer);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// Clearing sets the Guid to null, so a later name load empties the box.
    /// </summary>
    private void btnReceptionSmsCustomerRemove_Click(object sender, EventArgs e)
    {
        try
        {
            _cashier.ReceptionSmsCustomerGuid = null;
            this.txtReceptionSmsCustomer.Text = "";
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    private void btnPardakhtSmsCustomerRemove_Click(object sender, EventArgs e)
    {
        try
        {
            _cashier.PardakhtSmsCustomerGuid = null;
            this.txtPardakhtSmsCustomer.Text = "";
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }


    /// <summary>
    /// Enter moves from the second bank combo to the description.
    /// </summary>
    private void CMBBank2_KeyDown(object sender, KeyEventArgs e)
    {
        try
        {
            if (e.KeyCode == Keys.Return)
            {
                this.txtDescription.Focus();
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }
}
