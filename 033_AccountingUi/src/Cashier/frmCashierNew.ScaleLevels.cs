/*
 * Edits one cashier record in a dialog that GetFactoryAsync builds after checking the current
 * user's user-management permissions. The factory decides add versus edit by looking the cashier
 * up by guid, keeps a mapped copy of it, and starts LoadDataAsync on the thread pool so the form
 * can be returned at once. The background loaders fetch customer groups, cost-goods credits and
 * level flags, wait until the window handle exists, and then apply results on the UI thread
 * through BeginInvoke. They recheck IsDisposed and a 60-second token at each step. Time rows are
 * edited directly in _cashier.CashierTime, and on closing the kept copy is handed back to the
 * mapper together with _cashier.
 */
using EntityCache.AppCode.Logs;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Mapping;
using EntityCache.Mapping.BusinessMappers.Accounting;
using FormCustom.Cache;
using Microsoft.Extensions.DependencyInjection;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Settings.Accounting.UserSettings;
using ScaleUi_CSharp.Entities;
using Serilog;
using ServiceLayer.Services.Accounting;
using Softgroup.NetCalculator;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using AccountingDal.Settings.ApllicationSettings;
using AccountingDal.SqlServerMaliYearClass;
using ClientHubStandard.Models;
using ScaleUi_CSharp.Services;
using Utilities = FormCustom.Utilities;

namespace AccountingUi.Cashier;

public partial class frmCashierNew : FormCustom.AccountingBaseForm
{
  /// <summary>
  /// Set by GetFactoryAsync to true when no stored cashier matches the given guid. It selects
  /// add-mode defaults for the checkboxes, the name box and the password rule.
  /// </summary>
  private bool IsAdd;

  /// <summary>
  /// Set once in Dispose and folded into IsDisposed, so a second Dispose call returns early.
  /// </summary>
  private bool _isDisposed;

  private string _version;

  /// <summary>
  /// Assigned only by GetFactoryAsync from its maliYear argument.
  /// </summary>
  private SqlMaliYears _current;

  private List<ScaleInfo> _scales;
  /// <summary>
  /// Resolved in the constructor and null when the scale service provider is null or has no
  /// ScaleInfoService registered.
  /// </summary>
  private readonly ScaleInfoService scaleInfoService;
  /// <summary>
  /// The cashier being edited. Binding sources and the time dialogs change it in place rather than
  /// working on a copy.
  /// </summary>
  private EntityCache.Business.Accounting.CashierBusiness _cashier;

  /// <summary>
  /// Produced by CashierMapper from the incoming cashier before any editing. The FormClosing
  /// handler passes it back to the mapper with _cashier.
  /// </summary>
  private EntityCache.Business.Accounting.CashierBusiness _originalCashier;

  private global::System.ComponentModel.IContainer components;
  private global::System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
  private global::System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;
  private global::DevComponents.DotNetBar.PanelEx pnlPublicInfoMaster;
  private global::FormCustom.UC.UcButtons btnSabt;
  private global::FormCustom.UC.UcButtons btn_cancel;
  private global::DevComponents.DotNetBar.PanelEx pnlTimeMaster;
  private global::DevComponents.DotNetBar.PanelEx pnlSettingMaster;
  private global::DevComponents.DotNetBar.PanelEx pnlBaseInfo;
  private global::System.Windows.Forms.Label lblBaseInfo;
  private global::DevComponents.DotNetBar.PanelEx pnlTime;
  private global::System.Windows.Forms.Label lblTime;
  private global::DevComponents.DotNetBar.PanelEx pnlSetting;
  private global::System.Windows.Forms.Label lblSetting;
  internal global::System.Windows.Forms.BindingSource BankhesabBindingSource_4;
  internal global::System.Windows.Forms.BindingSource ProductsanbarBindingSource;
  internal global::System.Windows.Forms.BindingSource SandoghBindingSource;
  private global::System.Windows.Forms.BindingSource cashierTimeBindingSource;
  private global::System.Windows.Forms.BindingSource CustGroupBindingSource;
  internal global::System.Windows.Forms.BindingSource BankhesabBindingSource_2;
  internal global::System.Windows.Forms.BindingSource BankhesabBindingSource_3;
  internal global::System.Windows.Forms.BindingSource BankhesabBindingSource_1;
  internal global::System.Windows.Forms.BindingSource bindingSource1;
  internal global::System.Windows.Forms.BindingSource bindingSource2;
  internal global::System.Windows.Forms.TextBox txtName;
  internal global::System.Windows.Forms.Label Label5;
  internal global::System.Windows.Forms.TextBox txtPass_Second;
  internal global::System.Windows.Forms.Label Label1;
  internal global::System.Windows.Forms.TextBox txtDescription;
  internal global::System.Windows.Forms.Label Label2;
  internal global::System.Windows.Forms.Label Label4;
  internal global::System.Windows.Forms.Label label3;
  internal global::System.Windows.Forms.TextBox txtUser;
  internal global::System.Windows.Forms.TextBox txtUserName;
  internal global::System.Windows.Forms.Label Label10;
  internal global::System.Windows.Forms.TextBox txtPass_First;
  private global::FormCustom.UC.UcButtons btnUserSearch;
  internal global::DevComponents.DotNetBar.Controls.DataGridViewX DGrid;
  private global::System.Windows.Forms.DataGridViewTextBoxColumn dTime1DataGridViewTextBoxColumn;
  private global::System.Windows.Forms.DataGridViewTextBoxColumn dTime2DataGridViewTextBoxColumn;
  internal global::System.Windows.Forms.Label label15;
  internal global::System.Windows.Forms.ComboBox cmbCustGroup;
  internal global::System.Windows.Forms.PictureBox picDelete;
  internal global::System.Windows.Forms.PictureBox picEdit;
  internal global::System.Windows.Forms.PictureBox picAdd;
  internal global::System.Windows.Forms.PictureBox BTNCustomerMotefareghe_Delete;
  private global::FormCustom.UC.UcButtons BTNCustomerMotefareghe;
  internal global::System.Windows.Forms.TextBox txtPardakhtSmsCustomer;
  internal global::System.Windows.Forms.TextBox txtReceptionSmsCustomer;
  internal global::System.Windows.Forms.Label label18;
  internal global::System.Windows.Forms.Label label17;
  internal global::System.Windows.Forms.CheckBox CHBAndroid;
  internal global::System.Windows.Forms.CheckBox CHBBaje;
  internal global::System.Windows.Forms.CheckBox CHBHesabdari;
  internal global::System.Windows.Forms.Label Label16;
  internal global::System.Windows.Forms.Label LBLCustomerMotefareghe;
  internal global::System.Windows.Forms.Label label14;
  internal global::System.Windows.Forms.ComboBox CMBBank2;
  internal global::System.Windows.Forms.Label label9;
  internal global::System.Windows.Forms.ComboBox CMBBank3;
  internal global::System.Windows.Forms.Label Label11;
  internal global::System.Windows.Forms.ComboBox CMBBank1;
  internal global::System.Windows.Forms.Label label12;
  internal global::System.Windows.Forms.ComboBox CMBBank4;
  internal global::System.Windows.Forms.Label label13;
  internal global::System.Windows.Forms.CheckBox CHBDastrasi_ALLBanks;
  internal global::System.Windows.Forms.CheckBox CHBDastrasi_ALLVisitors;
  internal global::System.Windows.Forms.TextBox TXTVisitor;
  internal global::System.Windows.Forms.Label label8;
  internal global::System.Windows.Forms.CheckBox CHBDastrasi_ALLDepots;
  internal global::System.Windows.Forms.ComboBox CMBDepot;
  internal global::System.Windows.Forms.Label label7;
  internal global::System.Windows.Forms.CheckBox CHBDastrasi_ALLSandoghs;
  internal global::System.Windows.Forms.ComboBox CMBSandogh;
  internal global::System.Windows.Forms.Label label6;
  internal global::System.Windows.Forms.PictureBox BTNDelVisitor;
  internal global::System.Windows.Forms.PictureBox btnPardakhtSmsCustomerRemove;
  internal global::System.Windows.Forms.PictureBox btnReceptionSmsCustomerRemove;
  private global::FormCustom.UC.UcButtons BTNVisitor;
  private global::FormCustom.UC.UcButtons btnPardakhtSmsCustomer;
  private global::FormCustom.UC.UcButtons btnReceptionSmsCustomer;
  private global::DevComponents.DotNetBar.PanelEx pnlSelectScaleUp;
  private global::System.Windows.Forms.Label lblSelectScale;
  private global::DevComponents.DotNetBar.PanelEx pnlSelectScale;
  internal global::System.Windows.Forms.ComboBox cbSelectScale;
  internal global::System.Windows.Forms.Label label20;
  private global::System.Windows.Forms.BindingSource bindingSource4;
  internal global::System.Windows.Forms.BindingSource ScaleInfoBindingSource;
  internal global::System.Windows.Forms.PictureBox picDeleteFareOrderCredit;
  private global::FormCustom.UC.UcButtons btnSelectFareOrderCredit;
  internal global::System.Windows.Forms.TextBox txtFareOrderCredit;
  internal global::System.Windows.Forms.Label label19;
  internal global::System.Windows.Forms.PictureBox picAddNumber;
  private global::System.Windows.Forms.NumericUpDown nudNumber;
  internal global::System.Windows.Forms.PictureBox picDeleteNumber;
  internal global::System.Windows.Forms.Label label21;
  private global::System.Windows.Forms.DataGridViewCheckBoxColumn dgDefult;
  private global::System.Windows.Forms.DataGridViewTextBoxColumn numberDataGridViewTextBoxColumn;
  internal global::System.Windows.Forms.CheckBox CB_WaitForUserAccept;
  internal global::System.Windows.Forms.PictureBox picNumberAdd;
  internal global::System.Windows.Forms.PictureBox picNumberDelete;
  private global::System.Windows.Forms.NumericUpDown nuNumber;
  private global::System.Windows.Forms.Label label22;
  private global::System.Windows.Forms.DataGridView dgListNumber;
  private global::System.Windows.Forms.BindingSource bindListNumber;
  private global::System.Windows.Forms.DataGridViewCheckBoxColumn isDefaultDataGridViewCheckBoxColumn;
  private global::System.Windows.Forms.DataGridViewTextBoxColumn numberDataGridViewTextBoxColumn1;

  /// <summary>
  /// True when either WinForms or this class's own Dispose has marked the form disposed. Every
  /// background loader checks it before touching controls.
  /// </summary>
  public bool IsDisposed => base.IsDisposed || _isDisposed;

  public ScaleInfo Current { get; private set; }

  public IMenuAccess Access { get; private set; }

  public PacketParser.Issabel.SolvereneNumber CurrentNumber { get; private set; }

  /// <summary>
  /// Private, so forms are built only through GetFactoryAsync, which also sets IsAdd, _current and
  /// _originalCashier. Any failure here is only logged, which can leave the form partly
  /// initialised.
  /// </summary>
  private frmCashierNew(string contextGuid, EntityCache.Business.Accounting.CashierBusiness cashier, string version, IMenuAccess menu)
    : base(contextGuid)
  {
    try
    {
      _version = version;
      InitializeComponent();
      dgListNumber.Initialize(APPSettings.Font, true);
      Access = menu;
      DGrid.Init(APPSettings.Font, true, true);
      SetHeaderPanel(EnCashierMenuType.BaseInfo);
      _cashier = cashier;
      // Guarantees a list before binding, so the grid and the add, edit and delete handlers never
      // work on a null collection.
      _cashier.CashierTime ??= new List<CashierTime>();
      cashierTimeBindingSource.DataSource = _cashier.CashierTime;
      scaleInfoService = ScaleUi_CSharp.ScaleInitializer.ServiceProvider?.GetService<ScaleInfoService>();
    }
    catch (Exception ex)
    {
      Log.Error(ex, "");
    }
  }

  /// <summary>
  /// Shows one of four section panels and highlights its header. The chosen header is widened to
  /// 300 with a red label and border, while the other headers shrink to 120 and turn blue.
  /// </summary>
  private void SetHeaderPanel(EnCashierMenuType type)
  {
    try
    {
      switch (type)
      {
        case EnCashierMenuType.BaseInfo:
        {
          pnlPublicInfoMaster.Visible = true;
          // Hides the other three content panels so that only one section is visible at a time.
          pnlSettingMaster.Visible = (pnlSelectScale.Visible = (pnlTimeMaster.Visible = false));
          pnlBaseInfo.Width = 300;
          pnlSelectScaleUp.Width = (pnlSetting.Width = (pnlTime.Width = 120));
          lblBaseInfo.ForeColor = System.Drawing.Color.Red;
          pnlBaseInfo.Style.BorderColor.Color = System.Drawing.Color.Red;
          lblSelectScale.ForeColor = (lblSetting.ForeColor = (lblTime.ForeColor = System.Drawing.Color.FromArgb(65, 81, 220)));
          pnlSetting.Style.BorderColor.Color = (pnlTime.Style.BorderColor.Color = (pnlSelectScaleUp.Style.BorderColor.Color = System.Drawing.Color.FromArgb(65, 81, 220)));
          break;
        }
        case EnCashierMenuType.Time:
        {
          pnlTimeMaster.Visible = true;
          pnlSettingMaster.Visible = (pnlSelectScale.Visible = (pnlPublicInfoMaster.Visible = false));
          pnlTime.Width = 300;
          pnlSelectScaleUp.Width = (pnlSetting.Width = (pnlBaseInfo.Width = 120));
          lblTime.ForeColor = System.Drawing.Color.Red;
          pnlTime.Style.BorderColor.Color = System.Drawing.Color.Red;
          pnlSetting.Style.BorderColor.Color = (lblSelectScale.ForeColor = (lblSetting.ForeColor = (lblBaseInfo.ForeColor = System.Drawing.Color.FromArgb(65, 81, 220))));
          pnlBaseInfo.Style.BorderColor.Color = (pnlSelectScaleUp.Style.BorderColor.Color = System.Drawing.Color.FromArgb(65, 81, 220));
          break;
        }
        case EnCashierMenuType.Setting:
        {
          pnlSettingMaster.Visible = true;
          pnlSelectScale.Visible = (pnlPublicInfoMaster.Visible = (pnlTimeMaster.Visible = false));
          pnlSetting.Width = 300;
          pnlSelectScaleUp.Width = (pnlBaseInfo.Width = (pnlTime.Width = 120));
          lblSetting.ForeColor = System.Drawing.Color.Red;
          pnlSetting.Style.BorderColor.Color = System.Drawing.Color.Red;
          lblSelectScale.ForeColor = (lblBaseInfo.ForeColor = (lblTime.ForeColor = System.Drawing.Color.FromArgb(65, 81, 220)));
          pnlBaseInfo.Style.BorderColor.Color = (pnlTime.Style.BorderColor.Color = (pnlSelectScaleUp.Style.BorderColor.Color = System.Drawing.Color.FromArgb(65, 81, 220)));
          break;
        }
        case EnCashierMenuType.SelectScale:
        {
          pnlSelectScale.Visible = true;
          // In this case the public-info content panel's border is also reset to blue, in addition
          // to the three other headers.
          pnlSettingMaster.Visible = (pnlPublicInfoMaster.Visible = (pnlTimeMaster.Visible = false));
          pnlSelectScaleUp.Width = 300;
          pnlSetting.Width = (pnlBaseInfo.Width = (pnlTime.Width = 120));
          lblSelectScale.ForeColor = System.Drawing.Color.Red;
          pnlSelectScaleUp.Style.BorderColor.Color = System.Drawing.Color.Red;
          lblSetting.ForeColor = (lblBaseInfo.ForeColor = (lblTime.ForeColor = System.Drawing.Color.FromArgb(65, 81, 220)));
          pnlSetting.Style.BorderColor.Color = (pnlTime.Style.BorderColor.Color = (pnlPublicInfoMaster.Style.BorderColor.Color = (pnlBaseInfo.Style.BorderColor.Color = System.Drawing.Color.FromArgb(65, 81, 220))));
          break;
        }
      }
    }
    catch (Exception ex)
    {
      Log.Error(ex, "");
    }
  }

  /// <summary>
  /// Sets the three system checkboxes from IsAdd and the cashier flags. It runs both from
  /// LoadDataAsync and from the Shown handler, and both runs assign the same values.
  /// </summary>
  private async Task LoadLevelsAsync()
  {
    try
    {
      // The timeout is 60000 ms, so with 100 ms polling the handle wait gives up after at most
      // about 600 iterations.
      CancellationToken token = new CancellationTokenSource(60000).Token;
      // BeginInvoke needs a created window handle. Polling here covers the case where this runs on
      // the thread pool before the form has been shown.
      while (!base.IsHandleCreated)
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

      // Marshals checkbox changes to the UI thread, and rechecks disposal and timeout inside
      // because the delegate runs later.
      BeginInvoke(new Action(delegate
      {
        try
        {
          if (IsDisposed || token.IsCancellationRequested)
          {
            return;
          }

          // A new cashier starts with all three systems checked.
          if (IsAdd)
          {
            CHBHesabdari.Checked = true;
            CHBBaje.Checked = true;
            CHBAndroid.Checked = true;
          }
          else
          {
            // In edit mode each box is only ever set to true. A false flag leaves the box at
            // whatever state it already has.
            if (_cashier.IsAccounting)
            {
              CHBHesabdari.Checked = true;
            }

            if (_cashier.IsBaje)
            {
              CHBBaje.Checked = true;
            }
            if (_cashier.IsAndroid)
            {
              CHBAndroid.Checked = true;
            }
          }
        }
        catch (Exception ex2)
        {
          Log.Error(ex2, "");
        }
      }));
    }
    catch (Exception ex)
    {
      Log.Error(ex, "");
    }
  }

  /// <summary>
  /// Collects validation errors in the returned object instead of throwing, so both checks can add
  /// an error in the same call.
  /// </summary>
  private ReturnedSaveFuncInfo CheckPassWord()
  {
    ReturnedSaveFuncInfo returnedSaveFuncInfo = new ReturnedSaveFuncInfo();
    try
    {
      // A non-blank password shorter than four characters fails, for example "abc" (length 3). An
      // empty password fails only when adding, which allows an edit to leave the password box
      // empty.
      if ((!string.IsNullOrWhiteSpace(this.txtPass_First.Text) && this.txtPass_First.Text.Length < 4) || (string.IsNullOrEmpty(this.txtPass_First.Text) && IsAdd))
      {
        returnedSaveFuncInfo.AddError(this.system, PacketParser.Utilities.GetTranslate("وارد کردن حداقل چهار کاراکتر برای شماره رمز الزامی است"), "", "CheckPassWord", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Cashier\\frmCashierNew.cs", 256, null);
        this.txtPass_First.Focus();
      }
      // A mismatch clears both boxes so the user must retype both entries, and focus returns to
      // the first box.
      if (this.txtPass_First.Text != this.txtPass_Second.Text)
      {
        returnedSaveFuncInfo.AddError(this.system, PacketParser.Utilities.GetTranslate("رمز های تایپ شده باهم مطابقت ندارند لطفا هر دو کادر را دوباره پر کنید"), "", "CheckPassWord", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Cashier\\frmCashierNew.cs", 262, null);
        this.txtPass_First.Text = (this.txtPass_Second.Text = "");
        this.txtPass_First.Focus();
      }
    }
    catch (Exception e)
    {
      Log.Error(e, "");
      // An exception is added to the result as well as logged, so the caller sees a failed check
      // rather than an empty result.
      returnedSaveFuncInfo.AddReturnedValue(e, "", "CheckPassWord", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Cashier\\frmCashierNew.cs", 270);
    }
    return returnedSaveFuncInfo;
  }

  protected override void Dispose(bool disposing)
  {
    try
    {
      // Guards against a second call. FormClosed calls Dispose(true) directly, and any later
      // framework disposal then returns here.
      if (this._isDisposed)
      {
        return;
      }
      this._isDisposed = true;
      if (disposing)
      {
        components?.Dispose();
      }
      base.Dispose(disposing);
    }
    catch (Exception e)
    {
      Log.Error(e, "");
    }
  }

  /// <summary>
  /// Loads the current user level, the current user and the level's user with the highest Number.
  /// It then lets Utilities.CheckAccessUserLevels decide whether the current user may edit this
  /// level.
  /// </summary>
  private async Task ChangeUserLevelAsync()
  {
    EntityCache.Business.UserLevelBusiness business = await EntityCache.Business.UserLevelBusiness.GetCurrentUserLevelAsync(base.ContextGuid);
    M_User userAccess = await UtilitiesMapping.ToMUserAsync(await EntityCache.Business.UserAccBusiness.GetCurrentUserAsync(base.ContextGuid));
    // First() throws if the level has no users. That exception is not caught in this method.
    M_User item = await UtilitiesMapping.ToMUserAsync(business.Users.OrderByDescending((EntityCache.Business.UserBusiness q) => q.Number).First());
    MUserLevel levelAccess = await UtilitiesMapping.ToMUserLevelAsync(business);
    if (!Utilities.CheckAccessUserLevels(levelAccess.Users, userAccess, item))
    {
      // Shows an alert with fixed message text and opens no editor.
      Utilities.Alert("خطا این سطح دسترسی توسط سطح دسترسی پایین تر یا برابر با خود ایجاد شده" + Environment.NewLine + "لطفا با مدیر سیستم تماس بگیرید");
    }
    else
    {
      // The callback passed to the dialog reloads the user list and the modules after the dialog
      // reports a change.
      UserLevelGroup userLevelGroup = new UserLevelGroup(base.ContextGuid, udisIds, this, editUserLevel: true, async delegate
      {
        users = await EntityCache.Business.UserBusiness.GetAllQuery(base.ContextGuid, EnSystem.AccSystem);
        await ReLoadModulesAsync();
      }, persistableChangeRequests);
      userLevelBusiness = business.DeepClone();
      userLevelGroup.TxtUserLavel.Text = business.Name;
      // Pre-ticks the module grid rows from the level's IsAccessibleArray, so the dialog opens
      // showing the level's current rights.
      userLevelGroup.dgModules.Rows.SetCheckStatus(business.IsAccessibleArray.ToArray());
      userLevelGroup.ShowDialog();
    }
  }

  /// <summary>
  /// Binds a text box's Text to the Name of the account with the given guid.
  /// </summary>
  private async Task LoadCustomerNameAsync(Guid? guid, TextBox txt)
  {
    // Clears old bindings first, so a null guid leaves the box unbound instead of still showing a
    // previous account.
    txt.DataBindings.Clear();
    if (!guid.HasValue)
    {
      return;
    }

    EntityCache.Business.Accounting.HesabBusiness hesabBusiness = await EntityCache.Business.Accounting.HesabBusiness.GetAsync(base.ContextGuid, guid.Value);
    // The form may have been disposed during the await, so binding is skipped in that case.
    if (!IsDisposed)
    {
      txt.DataBindings.Add("Text", hesabBusiness, "Name");
    }
  }

  /// <summary>
  /// Updates the search button tooltip from a cashier. When the dialog is not shown, or nothing is
  /// chosen, that cashier is a fresh, unsaved instance.
  /// </summary>
  private async Task ViewCashierGroup(bool isShowFrmusermain)
  {
    frmCashierGroup UCashierGroup = new frmCashierGroup(base.ContextGuid, isSelect: true);
    EntityCache.Business.Accounting.CashierBusiness cashier = new EntityCache.Business.Accounting.CashierBusiness(ContextGuid);
    if (isShowFrmusermain)
    {
      // The using block disposes the selection dialog once it closes, whatever the outcome.
      using (UCashierGroup)
      {
        if (UCashierGroup != null)
        {
          FormCustom.Utilities.CheckVisibility(this, "ViewCashierGroup", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Cashier\\frmCashierNew.cs");
          UCashierGroup.ShowDialog(this);
          if (!IsDisposed && await FormCustom.Extentions.ExtentionMethods.HasValue(UCashierGroup.Guid))
          {
            // A selection in the group dialog causes the current cashier to be reloaded, not the
            // selected group.
            cashier = await EntityCache.Business.Accounting.CashierBusiness.GetCurrentCashierAsync(ContextGuid);
          }
        }
      }
    }

    if (!IsDisposed)
    {
      // A cashier with an empty guid shows only its Title. Otherwise the tooltip looks like "Title
      // , date : <Strtime> , number : 7".
      btnUserSearch.toolTip = ((cashier.Guid == Guid.Empty) ? cashier.Title : $"{cashier.Title}  , date : {cashier.Strtime} , number : {cashier.Number}");
    }
  }

  /// <summary>
  /// Loads active customer groups on a background path and assigns them to CustGroupBindingSource
  /// on the UI thread.
  /// </summary>
  private async Task LoadCustomerGroupAsync(CancellationToken token = default(CancellationToken))
  {
    try
    {
      IEnumerable<EntityCache.Business.CusGroupBusiness> list = await EntityCache.Business.CusGroupBusiness.GetAllAsync(base.ContextGuid, EnSystem.AccSystem, true, loadSelf: true);
      // Keeps groups with Status true and a non-empty guid, sorted by Name, in a sortable binding
      // list.
      list = Utilities.ToSortableBindingList(from q in list
        where q.Status && q.Guid != Guid.Empty
        orderby q.Name
        select q, token);
      // Checked both before and after waiting for the handle, because either the fetch or the wait
      // can outlast the form or the token.
      if (IsDisposed || token.IsCancellationRequested)
      {
        return;
      }
      while (!base.IsHandleCreated)
      {
        await Task.Delay(100);
        if (IsDisposed || token.IsCancellationRequested)
        {
          return;
        }
      }

      BeginInvoke(new Action(delegate
      {
        try
        {
          if (!IsDisposed)
          {
            if (!token.IsCancellationRequested)
            {
              CustGroupBindingSource.DataSource = list;
            }
          }
        }
        catch (Exception ex2)
        {
          Log.Error(ex2, "");
        }
      }));
    }
    catch (Exception ex)
    {
      Log.Error(ex, "");
    }
  }

  /// <summary>
  /// Builds the list bound to bindingSource4. Cost-goods entries are filtered by POS access and
  /// IsActive, ordered newest BarginDate first, and capped at 50.
  /// </summary>
  private async Task LoadFareOrderCreditAsync(CancellationToken token = default(CancellationToken))
  {
    try
    {
      IEnumerable<CostGoodsBusiness> enumerable = from q in await EntityCache.Business.Accounting.CostGoodsBusiness.GetAllAsync(base.ContextGuid)
        where q.IsAccessible(UserAccess.POS_ACCESS, UserAccess.POS_SEE) && q.IsActive
        orderby q.BarginDate descending
        select q;
      IEnumerable<CostGoodsBusiness> take = enumerable.Take(50);
      List<CostGoodsBusiness> calculatingList = new List<CostGoodsBusiness>();
      // Each entry is fetched again by guid, one awaited call at a time, so at most 50 sequential
      // loads follow the first query.
      foreach (CostGoodsBusiness cost in take)
      {
        CostGoodsBusiness costGoodsBusiness = await EntityCache.Business.Accounting.CostGoodsBusiness.GetAsync(base.ContextGuid, cost.Guid);
        calculatingList.Add(costGoodsBusiness);
      }

      // Rescales each qualifying detail's Credit by a cash-to-total ratio rounded to 2 places. For
      // example, CashAvailableToRemove 200 with ProductToBuyTotal 1000 turns a credit of 50 into
      // 10.
      foreach (CostGoodsBusiness cost2 in calculatingList)
      {
        // Only details with both a requested and an actual product are processed, so the First()
        // calls below cannot throw on an empty list.
        foreach (CostTreeDetailBusiness detailsRequest in cost2.Details.Where((CostDetailBusiness q) => q.ProductsRequest.Any() && q.Products.Any()))
        {
          // A matching first product name selects the CashAvailableToRemove ratio without
          // consulting NetCalculator.
          if (detailsRequest.ProductsRequest.First().Name == detailsRequest.Products.First().Name)
          {
            detailsRequest.Credit = Math.Round(cost2.CashAvailableToRemove / cost2.ProductToBuyTotal * (double)detailsRequest.Credit, 2);
          }
          else if (new NetCalculator(detailsRequest.ProductsRequest.First().ProductName, int.MaxValue, calculateDivrise: false).IsLastSuffixMinimum)
          {
            detailsRequest.Credit = Math.Round(cost2.CashAvailableToRemove / cost2.ProductToBuyTotal * (double)detailsRequest.Credit, 2);
          }
          else if (new NetCalculator(detailsRequest.ProductsRequest.First().ProductName, int.MaxValue).IsLastSuffixMinimum)
          {
            detailsRequest.Credit = Math.Round(cost2.CashAvailableToRemove / cost2.ProductToBuyTotal * (double)detailsRequest.Credit, 2);
          }
          else
          {
            // All remaining details use CashToRemove instead of CashAvailableToRemove in the
            // ratio.
            detailsRequest.Credit = Math.Round(cost2.CashToRemove / cost2.ProductToBuyTotal * (double)detailsRequest.Credit, 2);
          }
        }
      }

      if (IsDisposed || token.IsCancellationRequested)
      {
        return;
      }
      while (!base.IsHandleCreated)
      {
        await Task.Delay(100);
        if (IsDisposed || token.IsCancellationRequested)
        {
          return;
        }
      }

      BeginInvoke(new Action(delegate
      {
        try
        {
          if (!IsDisposed)
          {
            if (!token.IsCancellationRequested)
            {
              bindingSource4.DataSource = calculatingList;
            }
          }
        }
        catch (Exception ex2)
        {
          Log.Error(ex2, "");
        }
      }));
    }
    catch (Exception ex)
    {
      Log.Error(ex, "");
    }
  }

  /// <summary>
  /// Starts the three loaders together through Utilities.ExecuteMethods, which logs their
  /// exceptions. It then applies add or edit UI defaults and loads cashier numbers.
  /// </summary>
  private async Task LoadDataAsync(CancellationToken token = default(CancellationToken))
  {
    Task task = Utilities.ExecuteMethods(delegate(Exception ex)
    {
      Log.Error(ex, "");
    }, new List<Func<Task>>
    {
      () => LoadCustomerGroupAsync(token),
      () => LoadLevelsAsync(),
      () => LoadFareOrderCreditAsync(token)
    });
    // Waits for the handle without a per-step timeout of its own. The loop ends only on handle
    // creation, disposal or token expiry.
    while (!base.IsHandleCreated && !IsDisposed && !token.IsCancellationRequested)
    {
      await Task.Delay(100);
    }
    // On disposal or timeout the loader task is still awaited, so its work finishes before this
    // method returns.
    if (IsDisposed || token.IsCancellationRequested)
    {
      await task;
      return;
    }
    if (IsAdd)
    {
      // The async delegate polls txtName's own handle before prefilling the default name and
      // selecting it, so the user can type over it.
      txtName.BeginInvoke(new Action(async delegate
      {
        while (!txtName.IsHandleCreated)
        {
          await Task.Delay(100);
          if (IsDisposed || token.IsCancellationRequested)
          {
            break;
          }
        }
        if (!IsDisposed && !token.IsCancellationRequested)
        {
          txtName.Text = "صندوق";
          txtName.Focus();
          txtName.SelectAll();
        }
      }));
    }
    else
    {
      // In edit mode only the search tooltip is set, using the same format as ViewCashierGroup.
      BeginInvoke(new Action(delegate
      {
        try
        {
          if (IsDisposed || token.IsCancellationRequested)
          {
            return;
          }
          btnUserSearch.toolTip = ((_cashier.Guid == Guid.Empty) ? _cashier.Title : $"{_cashier.Title}  , date : {_cashier.Strtime} , number : {_cashier.Number}");
        }
        catch (Exception ex)
        {
          Log.Error(ex, "");
        }
      }));
    }

    // Loader failures are only observed at the final await of task, after the cashier numbers have
    // loaded.
    await LoadCashierNumbers();
    await task;
  }

  /// <summary>
  /// Throws AccessViolationException unless the current cashier's user has all four of update,
  /// access, see and insert rights. This check sits outside the try, so the caller receives it,
  /// while later failures are logged and turn into a null return.
  /// </summary>
  public static async Task<frmCashierNew> GetFactoryAsync(string contextGuid, EntityCache.Business.Accounting.CashierBusiness cashier, string version, SqlMaliYears maliYear, IMenuAccess menu)
  {
    EntityCache.Business.Accounting.UserAccBusiness user = await (await EntityCache.Business.Accounting.CashierBusiness.GetCurrentCashierAsync(contextGuid)).GetUserAsync();
    if (!user.UserAccess.User.User_Update || !user.UserAccess.User.User_Access || !user.UserAccess.User.User_See || !user.UserAccess.User.User_Insert)
    {
      throw new AccessViolationException(PacketParser.Utilities.GetTranslate("عدم دسترسی کاربر به این بخش"));
    }

    try
    {
      var frm = new frmCashierNew(contextGuid, cashier, version, menu)
      {
        _current = maliYear
      };
      EntityCache.Business.Accounting.CashierBusiness cashierBusiness = await EntityCache.Business.Accounting.CashierBusiness.GetAsync(contextGuid, cashier.Guid);
      // A null lookup result means the cashier is not yet stored, which puts the form in add mode.
      frm.IsAdd = cashierBusiness is null;
      try
      {
        if (cashier.Settings == null)
        {
          // Gives the cashier default settings before it is copied, so the snapshot never carries
          // null settings.
          cashier.SetSetting(new UserSettings());
        }
        frm._originalCashier = await CashierMapper.Instance.MapAsync(contextGuid, cashier, new EntityCache.Business.Accounting.CashierBusiness(contextGuid));
      }
      catch (Exception ex3)
      {
        Log.Error(ex3, "");
      }

      // A single 60-second token is shared by all loaders started from LoadDataAsync.
      CancellationToken token = new CancellationTokenSource(60000).Token;
      // Fire-and-forget: the form is returned before any data arrives, and the loaders wait for
      // its handle before touching controls.
      var _ = Task.Run(() => frm.LoadDataAsync(token));
      return frm;
    }
    catch (Exception e)
    {
      Log.Error(e, "");
    }

    return null;
  }

  private void lblBaseInfo_Click(object sender, EventArgs e)
  {
    SetHeaderPanel(EnCashierMenuType.BaseInfo);
  }

  private void picAdd_Click(object sender, EventArgs e)
  {
    try
    {
      // Passing null as the time item opens FRMTime to add a new row to _cashier.
      AccountingUi.User.FRMTime fRMTime = new AccountingUi.User.FRMTime(base.ContextGuid, _cashier, null);
      Utilities.CheckVisibility(this, "picAdd_Click", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Cashier\\frmCashierNew.cs");
      fRMTime.ShowDialog(this);
      // Refreshes the grid, because the dialog changes the list behind the binding source.
      cashierTimeBindingSource.ResetBindings(metadataChanged: false);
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
      // Does nothing when no row is selected, but the bindings are still refreshed.
      if (cashierTimeBindingSource.Current is CashierTime item)
      {
        _cashier.CashierTime.Remove(item);
      }

      cashierTimeBindingSource.ResetBindings(metadataChanged: true);
    }
    catch (Exception ex)
    {
      Log.Error(ex, "");
    }
  }

  private void frmCashierNew_KeyDown(object sender, KeyEventArgs e)
  {
    try
    {
      // Escape cancels and closes, but the checks below still run for the same key press.
      if (e.KeyCode == Keys.Escape)
      {
        e.Handled = true;
        base.DialogResult = DialogResult.Cancel;
        Close();
      }

      if (e.KeyCode == Keys.F5)
      {
        // F5 triggers the save button and skips all other key handling.
        btnSabt.PerformClick();
        return;
      }

      // Enter or Shift+Up moves to the next field. An empty or blank name keeps focus on txtName,
      // and txtDescription jumps to the save button.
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
        else
        {
          SendKeys.Send("{TAB}");
        }
        e.Handled = true;
      }

      // Shift+Down is swallowed so it does not reach the focused control.
      if (e.KeyCode == Keys.Down && e.Shift)
      {
        e.Handled = true;
      }
    }
    catch (Exception ex)
    {
      Log.Error(ex, "");
    }
  }

  /// <summary>
  /// async void, so closing does not wait for the mapper call to finish.
  /// </summary>
  private async void frmCashierNew_FormClosing(object sender, FormClosingEventArgs e)
  {
    try
    {
      if (_originalCashier != null)
      {
        await CashierMapper.Instance.MapAsync(base.ContextGuid, _originalCashier, _cashier);
      }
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
      if (cashierTimeBindingSource.Current != null)
      {
        // Passing the selected CashierTime opens FRMTime to edit that row in place.
        AccountingUi.User.FRMTime fRMTime = new AccountingUi.User.FRMTime(base.ContextGuid, _cashier, (CashierTime)cashierTimeBindingSource.Current);
        Utilities.CheckVisibility(this, "picEdit_Click", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Cashier\\frmCashierNew.cs");
        fRMTime.ShowDialog(this);
        cashierTimeBindingSource.ResetBindings(metadataChanged: false);
      }
    }
    catch (Exception ex)
    {
      Log.Error(ex, "");
    }
  }

  private void frmCashierNew_FormClosed(object sender, FormClosedEventArgs e)
  {
    // Disposes as soon as the form is closed. The _isDisposed guard makes later Dispose calls
    // return early.
    Dispose(disposing: true);
  }

  private async void btnUserSearch_OnClick(object sender, EventArgs e)
  {
    await ViewCashierGroup(isShowFrmusermain: true);
  }

  private async void frmCashierNew_Shown(object sender, EventArgs e)
  {
    try
    {
      // Runs LoadLevelsAsync again through ExecuteMethods, which logs any exception, and awaits it
      // before loading names.
      Task task = Utilities.ExecuteMethods(delegate(Exception ex)
      {
        Log.Error(ex, "");
      }, new List<Func<Task>>
      {
        () => LoadLevelsAsync()
      });
      await task;
      // Edit mode with a UserGuid fills the visitor and the two SMS customer boxes, one account
      // lookup each, in sequence.
      if (!IsAdd && _cashier.UserGuid.HasValue)
      {
        await LoadCustomerNameAsync(_cashier.VisitorGuid, TXTVisitor);
        await LoadCustomerNameAsync(_cashier.ReceptionSmsCustomerGuid, txtReceptionSmsCustomer);
        await LoadCustomerNameAsync(_cashier.PardakhtSmsCustomerGuid, txtPardakhtSmsCustomer);
      }

      // Resets the header to the base-info section after loading, whichever section the user may
      // have opened meanwhile.
      SetHeaderPanel(EnCashierMenuType.BaseInfo);
    }
    catch (Exception ex)
    {
      Log.Error(ex, "");
    }
  }

  private void CMBSandogh_KeyDown(object sender, KeyEventArgs e)
  {
    try
    {
      // Enter moves focus from the sandogh box to the depot box.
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

  private void CMBDepot_KeyDown(object sender, KeyEventArgs e)
  {
    try
    {
      // Enter moves focus from the depot box to the first bank box.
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
}
