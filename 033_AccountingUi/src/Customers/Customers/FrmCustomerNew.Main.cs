using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Media;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Settings;
using AccountingUi.Assistance;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Mapping.BusinessMappers.Customer;
using FormCustom;
using FormCustom.Cache;
using FormCustom.Waiting;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;

namespace AccountingUi.Customers.Customers;

public partial class FrmCustomerNew : CacheBaseForm
{
    #region Variables

    private List<TafsilNumberBusiness> lstTafsilNumber = new List<TafsilNumberBusiness>();

    private CancellationTokenSource _loadDataToken = new CancellationTokenSource();
    private CancellationTokenSource _loadSimilarNameToken = new CancellationTokenSource();

    public bool? Status { get; set; } = true;

    #endregion

    #region Constructor

    public FrmCustomerNew(string contextGuid, CusBusiness str) : base(contextGuid)
    {
        try
        {
            InitializeComponent();
            UcName_Family1.ContextGuid = contextGuid;
            DGrid.Font = ApllicationSettings.APPSettings.Font;
            if (str?.Family == null) _isAdd = true;
            Str = str;
            _currentObject = Str ?? new CusBusiness(contextGuid);
            _originalObject = new CusBusiness(contextGuid);
            try
            {
                CustomerMapper.Instance.MapAsync(ContextGuid, _currentObject, _originalObject).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }
        catch (Exception e)
        {
            Log.Error(e, "");
        }
    }

    public FrmCustomerNew(string contextGuid, string callerIdNumber, bool x = true) : base(contextGuid)
    {
        try
        {
            Str = new CusBusiness(ContextGuid);
            InitializeComponent();
            UcName_Family1.ContextGuid = contextGuid;
            DGrid.Font = ApllicationSettings.APPSettings.Font;
            Number = callerIdNumber;
        }
        catch (Exception e)
        {
            Log.Error(e, "");
        }
    }

    public FrmCustomerNew(string contextGuid, Guid selectedGroup, bool alaki) : base(contextGuid)
    {
        try
        {
            Str = new CusBusiness(ContextGuid);
            InitializeComponent();
            UcName_Family1.ContextGuid = contextGuid;
            DGrid.Font = ApllicationSettings.APPSettings.Font;
            Str.GroupGuid = selectedGroup;
        }
        catch (Exception e)
        {
            Log.Error(e, "");
        }
    }

    #endregion

    #region Controller

    private async Task LoadTafsilLevelAsync(CancellationToken token)
    {
        try
        {
            if (IsDisposed || token.IsCancellationRequested) return;
            var tafsils = await TafsilGroupBusiness.GetAllAsync(ContextGuid, true);

            var tafsilList = tafsils?.ToSortableBindingList(token);

            if (IsDisposed || token.IsCancellationRequested) return;

            // Form handle creation may lag behind the background load. BeginInvoke throws until a
            // handle exists, so this polls every 100 ms and gives up when the form is disposed or
            // the token is cancelled.
            while (!IsHandleCreated)
            {
                await Task.Delay(100);
                if (IsDisposed || token.IsCancellationRequested) return;
            }

            if (IsDisposed || token.IsCancellationRequested) return;
            // Binding sources must be set on the UI thread. The cancellation check is repeated
            // inside the delegate because the form can close between queuing the call and running
            // it.
            var ar = BeginInvoke(new Action(() =>
            {
                try
                {
                    if (IsDisposed || token.IsCancellationRequested) return;
                    TafsilLevelBindingSource.DataSource = tafsilList;
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                }
            }));

            if (IsDisposed || token.IsCancellationRequested) return;

            // EndInvoke blocks this worker until the UI thread has run the delegate and rethrows
            // anything it threw. It is skipped once cancelled, so a closing form never leaves this
            // task waiting.
            EndInvoke(ar);
        }
        catch (Exception e)
        {
            Log.Error(e, "");
        }
    }

    private async Task LoadBazaryabAsync(CancellationToken token)
    {
        try
        {
            // A placeholder entry with Guid.Empty sits at index 0 and stands for "no visitor".
            // Selecting index 0 below therefore means nothing is chosen, not the first real
            // visitor.
            var lstVisitors = new List<CusCompactBusiness>
            {
                new CusCompactBusiness(ContextGuid) {Name = "<نام بازاریاب>", Guid = Guid.Empty}
            };

            var lstAll = await CusCompactBusiness.GetAllAsync(ContextGuid,
                EnSystem.Accounting, token, status: Status);
            // Only customers flagged IsBazaryab are offered as visitors. The same Status filter
            // used for the whole form limits which records are loaded.
            lstVisitors.AddRange(lstAll?.Where(p => p.IsBazaryab).ToList());
            while (!IsHandleCreated)
            {
                await Task.Delay(100);
                if (IsDisposed || token.IsCancellationRequested) return;
            }

            if (IsDisposed || token.IsCancellationRequested) return;

            BeginInvoke(new Action(() =>
            {
                try
                {
                    if (token.IsCancellationRequested || IsDisposed) return;
                    VCustomersVSBindingSource.DataSource = lstVisitors.ToSortableBindingList();
                    if (lstVisitors.Count > 0) CMBVisitor.SelectedIndex = 0;
                }
                catch (Exception e)
                {
                    Log.Error(e, "FrmCustomer/LoadBazaryabAsync/BeginInvoke");
                }
            }));
        }

        catch (Exception e)
        {
            Log.Error(e, "");
        }
    }

    private async Task LoadSupAsync(CancellationToken token)
    {
        try
        {
            // Same placeholder pattern as the visitor list: index 0 with Guid.Empty means no
            // supervisor, and later code converts an empty guid to null.
            var lstSupervisors = new List<CusCompactBusiness>
            {
                new CusCompactBusiness(ContextGuid) {Name = "<نام سوپر وایزر>", Guid = Guid.Empty}
            };

            var lstAll = await CusCompactBusiness.GetAllAsync(ContextGuid,
                EnSystem.Accounting, token, status: Status);
            // Only customers flagged IsSupervisor are listed. The list is built on the worker
            // thread and only assigned to the binding on the UI thread.
            lstSupervisors.AddRange(lstAll?.Where(x => x.IsSupervisor).ToList());

            while (!IsHandleCreated)
            {
                await Task.Delay(100);
                if (IsDisposed || token.IsCancellationRequested) return;
            }

            if (IsDisposed || token.IsCancellationRequested) return;

            BeginInvoke(new Action(() =>
            {
                try
                {
                    if (token.IsCancellationRequested || IsDisposed) return;
                    VCustomersSUPBindingSource.DataSource = lstSupervisors.ToSortableBindingList();
                    if (lstSupervisors.Count > 0) CMBSuperViser.SelectedIndex = 0;
                }
                catch (Exception e)
                {
                    Log.Error(e, "FrmCustomer/LoadSupAsync/Invoke");
                }
            }));
        }
        catch (Exception e)
        {
            Log.Error(e, "");
        }
    }

    private async Task RefreshCodeAsync(CancellationToken token = default)
    {
        try
        {
            // The code from the form-code provider is read into a local and is not written to any
            // control here. The method runs on every code text change, so each keystroke costs a
            // provider call.
            var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);

            IFormCodeService provider = new CustomerFormProvider(ContextGuid);
            FormCodeInfo? info;
            info = await provider.GetNewFormCodeAsync();
        }
        catch (Exception e)
        {
            Log.Error(e, "");
        }
    }

    private async Task AccessControlAsync()
    {
        try
        {
            var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);

            // The save button reflects the current user's Customer_Update right. If no current
            // cashier is found, the button keeps its designer state.
            if (cashier != null)
                btn_sabt.Enabled = cashier.GetUser().UserAccess.Customers.Customer_Update;
        }
        catch (Exception e)
        {
            Log.Error(e, "");
        }
    }


    /// <summary>
    /// The similar-name panel is shown only while a family name is entered. The token lets a newer
    /// keystroke cancel the previous lookup, since each text change starts a fresh search.
    /// </summary>
    private void RefreshName_Family(CancellationToken token)
    {
        try
        {
            if (TXTFamily.Text.Trim() != "")
            {
                if (!UcName_Family1.Visible) UcName_Family1.Visible = true;
                // The current record's Guid is passed so the record being edited is not reported
                // as a duplicate of itself.
                UcName_Family1.RefreshName(ContextGuid, PacketParser.Text.FixString(txt_name.Text.Trim()), PacketParser.Text.FixString(TXTFamily.Text.Trim()), Str.Guid,
                    token);
            }
            else
            {
                if (UcName_Family1.Visible) UcName_Family1.Visible = false;
            }
        }
        catch (Exception e)
        {
            Log.Error(e, "");
        }
    }

    private async Task LoadFromFileFace()
    {
        var ret = new ReturnedSaveFuncInfo();
        try
        {
            LLAddPicFace.Enabled = false;
            FDFace.Multiselect = false;
            FDFace.Filter = "*.JPG;*.GIF;*.PNG,*.JPEG|*.JPG;*.GIF;*.PNG;*.JPEG";
            this.CheckVisibility();
            if (FDFace.ShowDialog(this) != DialogResult.OK)
                return;
            var strFilePAth = FDFace.FileName;

            // The file info is created once and reused, so choosing a second image replaces the
            // stored face file instead of orphaning a new one. The stored file is tied to this
            // customer's Guid.
            PicFaceFileInfo ??= new FileInfoBusiness(ContextGuid) { Guid = Guid.NewGuid() };

            ret.AddReturnedValue(
                await FileInfoCreator.CreateFileInfo(ContextGuid, PicFaceFileInfo, strFilePAth,
                    ENCompressedMode.Normal, Str.Guid, FileManagement_Parts.CustomerPicFace));
            // On error, the finally block shows the message and clears the picture, so a failed
            // load never leaves an old image displayed.
            if (ret.HasError) return;

            if (PicFaceFileInfo != null)
            {
                PIC.Image = await FileInfoCreator.GetImageFromFileInfo(PicFaceFileInfo);
                return;
            }

            ret.AddError(EnSystem.Accounting, "خطا در ایجاد فایل تصویر چهره");
        }
        catch (Exception e)
        {
            Log.Error(e, "");
            ret.AddReturnedValue(e);
        }
        finally
        {
            // The link is disabled at entry and re-enabled here on every path, including cancel
            // and exception, so a second file dialog cannot open while this one is running.
            if (ret.HasError)
            {
                await this.ShowReturnedSavedFuncInfoAsync(ret, "پیغام سیستم");
                PIC.Image = null;
            }

            LLAddPicFace.Enabled = true;
        }
    }

    private async Task LoadFromFileSign()
    {
        var ret = new ReturnedSaveFuncInfo();
        try
        {
            LBLADDPicSign.Enabled = false;
            FDFace.Multiselect = false;
            FDFace.Filter = "*.JPG;*.GIF;*.PNG,*.JPEG|*.JPG;*.GIF;*.PNG;*.JPEG";
            this.CheckVisibility();
            if (FDFace.ShowDialog(this) != DialogResult.OK)
                return;
            var strFilePAth = FDFace.FileName;

            // Mirrors the face flow for the signature. This path uses the same dialog instance, so
            // the filter and multiselect settings are reapplied each time.
            PicSignFileInfo ??= new FileInfoBusiness(ContextGuid) { Guid = Guid.NewGuid() };

            ret.AddReturnedValue(
                 await FileInfoCreator.CreateFileInfo(ContextGuid, PicSignFileInfo, strFilePAth,
                    ENCompressedMode.Normal, Str.Guid, FileManagement_Parts.CustomerPicSign));
            if (ret.HasError) return;

            // Unlike the face path, this one also requires Status to be true before the image is
            // shown. Otherwise it falls through to the error message.
            if (PicSignFileInfo  is  {Status :true})
            {
                PICSign.Image = await FileInfoCreator.GetImageFromFileInfo(PicSignFileInfo);
                return;
            }

            ret.AddError(EnSystem.Accounting, "خطا در ایجاد فایل تصویر امضا");
        }
        catch (Exception e)
        {
            Log.Error(e, "");

            ret.AddReturnedValue(e);
        }
        finally
        {
            if (ret.HasError)
            {
                await this.ShowReturnedSavedFuncInfoAsync(ret, "پیغام سیستم");
                PICSign.Image = null;
            }

            LBLADDPicSign.Enabled = true;
        }
    }

    /// <summary>
    /// Shows the panel set for the chosen type. Customers get the visitor panel and an enabled type
    /// panel. Visitors and supervisors get the sales-visitor and percent panels, and the type panel
    /// is locked.
    /// </summary>
    private void ChangeCustType()
    {
        try
        {
            if (RBCust.Checked)
            {
                PLVisitor.BringToFront();
             
                 PLVisitor.Visible = true;
                PNLSV.Visible = false;
                PNLVisitorPercent.Visible = false;
                PNLType.Enabled = true;
            }
            else if (RBVisitor.Checked)
            {
                PNLSV.BringToFront();
               
                PNLSV.Visible = true;
                PLVisitor.Visible = false;
                PNLVisitorPercent.Visible = true;
                PNLType.Enabled = false;
            }
            else if (RBSUP.Checked)
            {
                PLVisitor.Visible = false;
                PNLSV.Visible = false;
                PNLVisitorPercent.Visible = true;
                PNLType.Enabled = false;
            }

        }
        catch (Exception e)
        {
            Log.Error(e, "");
        }
    }

    #endregion

    #region Event

    private void txt_name_Enter(object sender, EventArgs e)
    {
        try
        {
            if (sender is TextBox) (sender as TextBox).BackColor = ApllicationSettings.APPSettings.TXTBackColorFocusedV6;
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }

    private void picPublic_Click(object sender, EventArgs e)
    {
        SetPanelUi(pnlPublicInfo, picPublic);
    }

    private void txt_name_Leave(object sender, EventArgs e)
    {
        try
        {
            if (sender is TextBox) (sender as TextBox).BackColor = Color.White;
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }

#if OTHER_VERSION // another version of btn_sabt_OnClick over controls the field list lacks (txt_Eghamati, RB_Male, dgProvince...); FrmCustomerNew.Save.cs holds the built one
    private async void btn_sabt_OnClick(object sender, EventArgs e)
    {
        var ret = new ReturnedSaveFuncInfo();
        try
        {
            if (Str == null)
            {
                return;
            }

            // The duplicate-name prompt runs only when adding. Answering anything but Yes aborts
            // the save without changing the record.
            if (_isAdd && TXTFamily.Text.Trim() != "" &&
                await Str.HasSimilarNameAsync(ContextGuid, TXTFamily.Text))
            {
                if (MessageBox.Show("نام و نام خانوادگی وارد شده تکراری است آیا تأیید می کنید؟", @"توجه",
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                    return;
            }

            var state = ENDetailState.Added;
            if (_isUpdate)
                state = ENDetailState.Modified;
            else if (_isDelete)
                state = ENDetailState.Deleted;

            // An unchanged edit is treated as a cancel. With the condition below, a non-default
            // record is simply closed without saving when nothing changed.
            var isCanceled = state == ENDetailState.Modified && Changed != true;

            if (!Str.IsDefault && (isCanceled || Str.IsDefault))
            {
                Close();
                return;
            }

            if (state != ENDetailState.Deleted)
            {
              

                Str.BarCode = TxtCode.Text.Trim();
                Str.Name = txt_name.Text.Trim();
                Str.Code = TxtCode.Text.Trim();
                Str.Family = TXTFamily.Text.Trim();
                Str.Eghamati = txt_Eghamati.Text.Trim();
                Str.Nationalcode = txt_codemelli.Text.Trim();
                Str.Economiccode = txt_eghtesadi.Text.Trim();
                Str.Street = txt_Street.Text.Trim();
                Str.NameHeir = txt_NmHer.Text.Trim();
                Str.PCode = txt_PCode.Text.Trim();
                Str.Phone = txt_phone.Text.Trim();
                Str.Mobile = txt_Mobil.Text.Trim();
                Str.BankName = txt_Bank.Text.Trim();
                Str.Shobename = txtbranchbank.Text.Trim();
                Str.Hesabnum = txt_HesabNum.Text.Trim();
                Str.Cartnumber = txt_Cart.Text.Trim();
                Str.Shabanum = txtSheba.Text.Trim();
                Str.Title = CMBTitle.SelectedValue as string;
                Str.Comment = txt_desciption.Text.Trim();
                Str.Desc_Bazaryab = TxtV_Des.Text.Trim();
                Str.Desc_Sup = TxtSuper_Des.Text.Trim();
                Str.MarkazHazine = txt_MakRes.Text.Trim();
                // The level is stored as the combo's index, so reordering the CMBLEVEL items
                // changes the meaning of stored values.
                Str.Permlevel = Convert.ToInt32(CMBLEVEL.SelectedIndex);
                Str.IsSystemic = false;
                Str.CredidLimit = Convert.ToInt64(TXTDEGHATI.Value);
                Str.MaxSaraResid = Convert.ToInt64(MAXSARESID.Value);
                Str.DayForSetleMent = Convert.ToInt32(NEDAYSH.Value);
                Str.MantagheGheymatGuid = CMBMantaghat.SelectedValue as Guid?;
                Str.DefaultForoshandehGuid = CMBVisitor.SelectedValue as Guid?;
                Str.InsureCustomer = RBinsureYes.Checked;
                Str.InsurePercent = DcInsurancePercent.Value;
                // Maps the three radio buttons to 1, 2 or 3. When neither of the first two is
                // checked, the result is 3.
                Str.SaraMoratab = RBOne.Checked
                    ? 1
                    : RBTwo.Checked
                        ? 2
                        : 3;
                // A selected group with an empty Guid, such as a placeholder row, is stored as
                // null rather than Guid.Empty.
                Str.TafsilGroupGuid = TafsilLevelBindingSource.Current is TafsilGroupBusiness temp
                    ? (Guid?)((temp.Guid != Guid.Empty) ? temp.Guid : null)
                    : null;
                // The extra numbers are rebuilt from the grid below on every save. Clearing first
                // keeps rows removed in the grid from surviving.
                Str.TafsilNumbers.Clear();

                Str.ExtraLanguages = new ExtraCustomerLanguage(ContextGuid, Str.Guid)
                {
                    LanguageCode = ucEditLanguage1.CmbLanguage.SelectedValue as string,

                    Address = ucEditLanguage1.TxtTransLate.Text

                };
            }

            if (RBCust.Checked)
            {
                Str.InsuranceTafsilGuid = TafsilLevelBindingSource.Current is TafsilGroupBusiness tmp
                    ? (Guid?)((tmp.Guid != Guid.Empty) ? tmp.Guid : null)
                    : null;

                Str.Sex = RBMale.Checked == true ? ENSex.Male : ENSex.Female;

                TafsilNumberBusiness tafsil;

                // Only rows with both a number and a title are saved. Half-filled or blank rows,
                // including the new-row line, are dropped silently.
                foreach (DataGridViewRow item in DGrid.Rows)
                    if (!string.IsNullOrWhiteSpace(item.Cells[dg_Number.Name].Value as string) &&
                        !string.IsNullOrWhiteSpace(item.Cells[dg_Title.Name].Value as string))
                    {
                        tafsil = new TafsilNumberBusiness(ContextGuid)
                        {
                            Number = (item.Cells[dg_Number.Name].Value as string).Trim(),
                            Title = (item.Cells[dg_Title.Name].Value as string).Trim()
                        };

                        Str.TafsilNumbers.Add(tafsil.GetCopy());
                    }

                // A plain customer has no served areas, so any earlier area list is replaced with
                // an empty one.
                Str.VisitCusts = new List<VisitCust>();
            }

            else if (RBSUP.Checked)
            {
                // Rejects a supervisor whose parent is itself, which would create a cycle in the
                // supervisor hierarchy.
                if (Str.SuperViserGuid == Str.Guid)
                {
                    MessageBox.Show(@"سوپروایزر نمی تواند پدر خودش باشد", @"پیغام خطا");
                    return;
                }

                Str.DefaultForoshandehGuid = CMBSuperViser.SelectedValue as Guid?;
               
                // Only grid rows with a type chosen become served areas. The city may be null when
                // no city is picked.
                Str.VisitCusts = dgProvince.Rows.Cast<DataGridViewRow>()
                    .Where(x => x.Cells[dgcnType.Name].Value != null)
                    .Select(item => new VisitCust(ContextGuid,(item.Cells[dgcnType.Name].Value as CityTypeTempBusiness)?.CityTypeGuid ,item.Cells[dgCity.Name].Value as Guid?)).ToList();
                Str.Sex = RB_Male.Checked == true ? ENSex.Male : ENSex.Female;
            }
            else if (RBVisitor.Checked)
            {
                // The empty guid of the placeholder supervisor is turned into null before the
                // comparison, so "no supervisor" never matches the record.
                if (((Guid?) (CMBSuperViser.SelectedValue ?? Guid.Empty)).IfEmptyReturnNull() == Str.Guid)
                {
                    MessageBox.Show(@"بازاریاب نمی تواند پدر خودش باشد", @"پیغام خطا");
                    return;
                }

                Str.SuperViserGuid = ((Guid?) (CMBSuperViser.SelectedValue ?? Guid.Empty)).IfEmptyReturnNull();
                
                Str.VisitCusts = dgProvince.Rows.Cast<DataGridViewRow>()
                    .Where(x => x.Cells[dgcnType.Name].Value != null)
                    .Select(item => new VisitCust(ContextGuid,(item.Cells[dgcnType.Name].Value as CityTypeTempBusiness)?.CityTypeGuid, item.Cells[dgCity.Name].Value as Guid?)).ToList() ?? new List<VisitCust>();
                Str.Sex = RB_Male.Checked == true ? ENSex.Male : ENSex.Female;
            }

            // Images are attached only after the record itself saved without error, because they
            // are linked to the record's Guid.
            ret.AddReturnedValue(await Str.EditAsync(state, ContextGuid));

            if (!ret.HasError)
            {
                if (PicFaceFileInfo != null && PicFaceFileInfo.Status)
                    ret.AddReturnedValue(await Str.SetImageFaceFromFileInfoAsync(ContextGuid,
                        PicFaceFileInfo.Path, ENCompressedMode.Normal, FileManagement_Parts.CustomerPicFace, true));

                if (PicSignFileInfo != null && PicSignFileInfo.Status)
                    ret.AddReturnedValue(await Str.SetImageSignFromFileInfoAsync(ContextGuid,
                        PicSignFileInfo.Path, ENCompressedMode.Normal, FileManagement_Parts.CustomerPicSign, true));

                // If attaching an image failed, the just-saved record is purged so that no record
                // without its images is left behind. A failed purge adds a further message to the
                // error result.
                if (ret.HasError)
                {
                    ret.AddReturnedValue(await Str.PurgeAsync(ContextGuid, EnSystem.Accounting,
                        Guid.NewGuid().ToString()));

                    if (ret.HasError)
                        ret.AddError(EnSystem.Accounting, "خطا در انجام عملیات خارج شدن از برنامه به این دلیل که\r " +
                                                          "طرح حسابداری طراحی نشده است لطفاً نسبت به طراحی طرح " +
                                                          "حسابداری و طراحی مجدد اقدام نمایید");
                }
            }

            if (ret.HasError) return;

            // After a successful add, the caller-id number is cleared so it is not reused for
            // another record.
            if (state == ENDetailState.Added)
                Number = "";


            // Links the image files to the saved record's Guid and part, so later lookups by
            // customer find them.
            if (PicFaceFileInfo != null)
            {
                PicFaceFileInfo.ExtraGuid = Str.Guid;
                PicFaceFileInfo.ExtraGuid2 = null;
                PicFaceFileInfo.Part = FileManagement_Parts.CustomerPicFace;
            }

            if (PicSignFileInfo != null)
            {
                PicSignFileInfo.ExtraGuid = Str.Guid;
                PicSignFileInfo.ExtraGuid2 = null;
                PicSignFileInfo.Part = FileManagement_Parts.CustomerPicSign;
            }

            DialogResult = DialogResult.OK;
            Close();
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            MessageBox.Show(ex + "!", Str + "Error");
        }
        finally
        {
            // All errors collected during the save are shown once, here. Canceled results get a
            // plain message box instead of the detailed report.
            if (ret.HasError)
            {
                if (ret.HasCanceled)
                    MessageBox.Show(ret.Message);
                else
                    await this.ShowReturnedSavedFuncInfoAsync(ret, "پیغام سیستم");
            }
        }
    }
#endif

    private void btn_cancel_OnClick(object sender, EventArgs e)
    {
        try
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    private void FrmCustomerNew_KeyDown(object sender, KeyEventArgs e)
    {
        try
        {
            if (e.KeyCode == Keys.Escape)
            {
                // The first Escape only hides the similar-name list. A second Escape closes the
                // form.
                if (UcName_Family1.Visible)
                {
                    UcName_Family1.Visible = false;
                }
                else
                {
                    e.Handled = true;
                    Close();
                }
            }
            if (e.KeyCode == Keys.Return && TXTFamily.Focused && TXTFamily.Text.Trim() != "") e.Handled = true;
            // Ctrl+Enter or F5 saves from anywhere on the form.
            if (e.KeyCode == Keys.Return && e.Control || e.KeyCode == Keys.F5)
            {
                btn_sabt.PerformClick();
                e.Handled = true;
            }

            if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Up && e.Shift)
            {
                if (txt_desciption.Focused)
                    btn_sabt.Focus();
                else if (TXTFamily.Focused)
                    if (TXTFamily.Text.Trim() != "")
                        SendKeys.Send("{TAB}");
                    else
                        SendKeys.Send("{TAB}");

                e.Handled = true;
            }

            // Enter in the grid moves from number to title, then adds a row and jumps to its
            // number cell. On the remove column it deletes the row after confirmation.
            if (e.KeyCode == Keys.Return && DGrid.Focused && DGrid.CurrentRow != null)
            {
                if (DGrid.CurrentCell.ColumnIndex == dg_Number.Index)
                    DGrid.CurrentCell = DGrid[dg_Title.Index, DGrid.CurrentRow.Index];
                else if (DGrid.CurrentCell.ColumnIndex == dg_Title.Index)
                {
                    DGrid.Rows.Add();

                    DGrid.CurrentCell = DGrid[dg_Number.Index, DGrid.RowCount - 1];
                }
                else if (DGrid.CurrentCell.ColumnIndex == dg_RemoveNumber.Index)
                {
                    if (MessageBox.Show(string.Format("آیا از حذف شماره {0} اطمینان دارید؟",
                            DGrid[dg_Number.Index, DGrid.CurrentRow.Index].Value), @"پیغام سیستم",
                            MessageBoxButtons.YesNo,
                            MessageBoxIcon.Warning) == DialogResult.No) return;

                    DGrid.Rows.RemoveAt(DGrid.CurrentRow.Index);
                }
            }

            if (e.KeyCode == Keys.Down && e.Shift)
                e.Handled = true;
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }


    private async void FrmCustomerNew_Load(object sender, EventArgs e)
    {
        try
        {
            await AccessControlAsync();

            // Cancels any load still running from an earlier call before a new one starts, so two
            // loads never write into the same bindings at once.
            _loadDataToken?.Cancel();
            // The new load cancels itself after 60000 ms (one minute), so a stalled server call
            // cannot keep the waiting dialog open for good.
            _loadDataToken = new CancellationTokenSource(60000);
            var token = _loadDataToken.Token;

            // The data load runs on a worker thread under a cancellable waiting dialog. Every
            // loader it reaches must check IsDisposed and the token before it touches controls,
            // because the user may cancel or close the form mid-load.
            new Waiter("درحال بارگذاری اطلاعات ...", this,
                Task.Run(() => LoadDataAsync(token)),
                isCanCancel: true, control: TxtCode);
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }

    private void TXTFamily_TextChanged(object sender, EventArgs e)
    {
        try
        {
            if (TXTFamily.Text.Trim() == "")
                ErrorProvider1.SetError(TXTFamily, "وارد کردن نام خانوادگی الزامی است");
            else
                ErrorProvider1.Clear();

            if (TXTFamily.Focused)
            {
                _loadSimilarNameToken?.Cancel();
                _loadSimilarNameToken = new CancellationTokenSource(60000);
                var token = _loadSimilarNameToken.Token;

                RefreshName_Family(token);
            }
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }

    private async void TxtCode_TextChanged(object sender, EventArgs e)
    {
        await RefreshCodeAsync();
    }

    private async void BTNTitle_OnClick(object sender, EventArgs e)
    {
        try
        {
            CMBTitle.Focus();

            var frmAdd = new FRMCustTitleMain(ContextGuid);
            var guid = Guid.Empty;
            this.CheckVisibility();
            if (frmAdd.ShowDialog(this) == DialogResult.OK) guid = frmAdd.Guid;

            await UpdateCustomerTitleAsync();

            CMBTitle.SelectedValue = guid;
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    protected override void Dispose(bool disposing)
    {
        try
        {
            if (IsDisposed) return;
            _isDisposed = true;
            // When the form closes without OK, the mapper is run again with the original object as
            // its source, so edits made while the form was open are not kept in the shared cache.
            if (DialogResult != DialogResult.OK)
            {
                try
                {
                    CustomerMapper.Instance.MapAsync(ContextGuid, _originalObject, _currentObject).ConfigureAwait(false);
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                }
            }

            if (disposing) components?.Dispose();
            base.Dispose(disposing);
        }
        catch (Exception e)
        {
            Log.Error(e, "");
        }
    }

    private async Task LoadTafsilNumberTitlesAsync()
    {
        try
        {
            var list = await TafsilNumberBusiness.GetTitleListAsync(ContextGuid);

            if (list is {Count: > 0})
                foreach (var item in list)
                    dg_Title.Items.Add(item);
        }
        catch (Exception e)
        {
            Log.Error(e, "");
        }
    }

    #endregion

    #region Method

    private async Task LoadMetaDataAsync()
    {
        try
        {
            // Missing keys leave a field null. Dates, period and time are applied only when they
            // parse, so bad stored text leaves the control at its default.
            var lstMetaData = Str.MetaDataList.ToList();
            var vStr1 = string.Empty;
            var vStr2 = string.Empty;
            var vStr3 = string.Empty;
            var vStr4 = string.Empty;
            var vStr5 = string.Empty;
            var vStr6 = string.Empty;
            var vStr7 = string.Empty;
            var vStr8 = string.Empty;
            var vStr10 = string.Empty;
            var vDate1 = string.Empty;
            var vDate2 = string.Empty;
            var vDate3 = string.Empty;
            var vDate4 = string.Empty;
            var vDate5 = string.Empty;
            var vTime1 = string.Empty;
            var vVisitPeriod = string.Empty;
            var vQuantity = string.Empty;

            if (lstMetaData.Count != 0)
            {
                vStr1 = lstMetaData.FirstOrDefault(x => x.MetaKey == CustomerMetaKey.Deserve)?.Value;
                vStr2 = lstMetaData.FirstOrDefault(x => x.MetaKey == CustomerMetaKey.Rstr2)?.Value;
                vStr3 = lstMetaData.FirstOrDefault(x => x.MetaKey == CustomerMetaKey.Rstr3)?.Value;
                vStr4 = lstMetaData.FirstOrDefault(x => x.MetaKey == CustomerMetaKey.Rstr4)?.Value;
                vStr5 = lstMetaData.FirstOrDefault(x => x.MetaKey == CustomerMetaKey.Rstr5)?.Value;
                vStr6 = lstMetaData.FirstOrDefault(x => x.MetaKey == CustomerMetaKey.Macroeconomics)?.Value;
                vStr7 = lstMetaData.FirstOrDefault(x => x.MetaKey == CustomerMetaKey.Province)?.Value;
                vStr8 = lstMetaData.FirstOrDefault(x => x.MetaKey == CustomerMetaKey.City)?.Value;
                vStr10 = lstMetaData.FirstOrDefault(x => x.MetaKey == CustomerMetaKey.Tasis)?.Value;

                vDate1 = lstMetaData.FirstOrDefault(x => x.MetaKey == CustomerMetaKey.LimitFiscal)?.Value;
                vDate2 = lstMetaData.FirstOrDefault(x => x.MetaKey == CustomerMetaKey.LicenseDate)?.Value;
                vDate3 = lstMetaData.FirstOrDefault(x => x.MetaKey == CustomerMetaKey.Preferential)?.Value;
                vDate4 = lstMetaData.FirstOrDefault(x => x.MetaKey == CustomerMetaKey.VIP)?.Value;
                vDate5 = lstMetaData.FirstOrDefault(x => x.MetaKey == CustomerMetaKey.NationalId)?.Value;

                vVisitPeriod = lstMetaData.FirstOrDefault(x => x.MetaKey == CustomerMetaKey.VisitPeriod)?.Value;
                vQuantity = lstMetaData.FirstOrDefault(x => x.MetaKey == CustomerMetaKey.VisitPriod)?.Value;
                vTime1 = lstMetaData.FirstOrDefault(x => x.MetaKey == CustomerMetaKey.ساعت_شروع_کار_مغازه)?.Value;
            }

            while (!IsHandleCreated)
            {
                await Task.Delay(100);
                if (IsDisposed) return;
            }

            if (IsDisposed) return;

            BeginInvoke(new Action(async () =>
            {
                try
                {
                    if (IsDisposed) return;
                    New_RSTR1.Text = vStr1;
                    New_RSTR2.Text = vStr2;
                    New_RSTR3.Text = vStr3;
                    New_RSTR4.Text = vStr4;
                    New_RSTR5.Text = vStr5;
                    New_RSTR6.Text = vStr6;
                    New_RSTR7.Text = vStr7;
                    New_RSTR8.Text = vStr8;
                    New_Rstr10.Text = vStr10;

                    if (DateTime.TryParse(vDate1, out var tDate1)) New_RDate1.MiladiDate = tDate1;

                    if (DateTime.TryParse(vDate2, out var tDate2)) New_RDate2.MiladiDate = tDate2;

                    if (DateTime.TryParse(vDate3, out var tDate3)) New_RDate3.MiladiDate = tDate3;

                    if (DateTime.TryParse(vDate4, out var tDate4)) New_RDate4.MiladiDate = tDate4;

                    if (DateTime.TryParse(vDate5, out var tDate5)) New_RDate5.MiladiDate = tDate5;

                    // Values that are not numeric fall back to the "not introduced" period.
                    if (Int16.TryParse(vVisitPeriod, out var visitPeriod))
                        cmbVisitPeriod.SelectedValue = (EnVisitPeriod) visitPeriod;
                    else
                        cmbVisitPeriod.SelectedValue=EnVisitPeriod.None;

                    if (TimeSpan.TryParse(vTime1, out var time1))
                    {
                        // Only the time of day is taken from the stored value. The date part of
                        // the picker is kept.
                        dtpStart.Value = dtpStart.Value.Date + time1;
                    }

                    if (int.TryParse(vQuantity, out var quantity)) txtVisitPriod.Value = quantity;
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

    private void SetMetaData()
    {
        try
        {
            // Metadata is rebuilt from the controls each time, so keys no longer filled in are
            // dropped rather than left stale.
            Str.ClearListMetaData();
            Str.AddDet(CustomerMetaKey.Deserve, New_RSTR1.Text, EnDataType.String);
            Str.AddDet(CustomerMetaKey.Rstr2, New_RSTR2.Text, EnDataType.String);
            Str.AddDet(CustomerMetaKey.Rstr3, New_RSTR3.Text, EnDataType.String);
            Str.AddDet(CustomerMetaKey.Rstr4, New_RSTR4.Text, EnDataType.String);
            Str.AddDet(CustomerMetaKey.Rstr5, New_RSTR5.Text, EnDataType.String);
            Str.AddDet(CustomerMetaKey.Macroeconomics, New_RSTR6.Text, EnDataType.String);
            Str.AddDet(CustomerMetaKey.Province, New_RSTR7.Text, EnDataType.String);
            Str.AddDet(CustomerMetaKey.City, New_RSTR8.Text, EnDataType.String);
            Str.AddDet(CustomerMetaKey.Tasis, New_Rstr10.Text, EnDataType.String);

            // Dates are written with the current culture's DateTime.ToString, and the load side
            // reads them back with DateTime.TryParse under the current culture. Changing either
            // format breaks round-tripping.
            Str.AddDet(CustomerMetaKey.LimitFiscal, New_RDate1.MiladiDate.ToString(), EnDataType.DateTime);
            Str.AddDet(CustomerMetaKey.LicenseDate, New_RDate2.MiladiDate.ToString(), EnDataType.DateTime);
            Str.AddDet(CustomerMetaKey.Preferential, New_RDate3.MiladiDate.ToString(), EnDataType.DateTime);
            Str.AddDet(CustomerMetaKey.VIP, New_RDate4.MiladiDate.ToString(), EnDataType.DateTime);
            Str.AddDet(CustomerMetaKey.NationalId, New_RDate5.MiladiDate.ToString(), EnDataType.DateTime);

            if (cmbVisitPeriod.SelectedValue is { } value)
            {

                // The period is stored as its Int16 value, which is the form the load path parses
                // back.
                Str.AddDet(CustomerMetaKey.VisitPeriod, ((Int16)(EnVisitPeriod)value).ToString(), EnDataType.Int);

            }

            Str.AddDet(CustomerMetaKey.VisitPriod, txtVisitPriod.Value.ToString(), EnDataType.Short);
        }
        catch (Exception e)
        {
            Log.Error(e, "");
        }
    }

    #endregion
}
