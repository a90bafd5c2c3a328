/*
 * Implements a WinForms dialog for viewing, adding or editing one person record held in ClsPerson,
 * and for showing the device hardware codes linked to that person. The constructor sets the
 * caption from the read-only flag and the person's Id, then starts LoadDataAsync under a
 * cancellation token. LoadDataAsync fills the lookup combo boxes, and then FillFormAsync copies
 * the person's values into the controls. GetData does the reverse and writes control values back
 * into ClsPerson. Dispose cancels the shared tokens, so background loads that check IsDisposed or
 * their token stop touching the form once it is closing.
 */
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using FormCustom.Forms;
using FormCustom.CurrencyTextBox;
using FormCustom.Waiting;
using PacketParser.Attendance.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Threading;
using System.Threading.Tasks;
using ExcelDataReader;
using PacketParser.Entities;
using TimeAttendanceDAL.Dal.DALNENORPerson;
using TimeAttendanceDAL.Settings;
using TimeAttendanceDevices;
using TimeAttendanceDAL.Dal.Device;
using PacketParser;


namespace TimeAttendanceUI.Forms.Person
{
    public partial class FrmPersonel : FormCustom.BaseForm
    {
        /// <summary>
        /// The person being shown or edited; it is set once in the constructor, read by
        /// FillFormAsync and written in place by GetData.
        /// </summary>
        public TimeAttendanceDAL.Dal.DALNENORPerson.Person ClsPerson { get; private set; }

        /// <summary>
        /// The hardware codes most recently fetched for ClsPerson; FillGridHardwareCodesAsync
        /// stores them here and binds the grid to this list on the UI thread.
        /// </summary>
        private List<HardwareCodeCUSView> _lstHardwareCodeCus;
        private string FileToBeDelete;
        /// <summary>
        /// Controls the LoadDataAsync chain started by the constructor; Dispose cancels it,
        /// disposes it and sets it to null.
        /// </summary>
        private CancellationTokenSource _loadDataToken;
        /// <summary>
        /// Dispose cancels and releases this token together with _loadDataToken.
        /// </summary>
        private CancellationTokenSource _searchToken;

        /// <summary>
        /// Set at the start of the first Dispose call, so later calls return at once and IsDisposed
        /// turns true before the base class has finished disposing.
        /// </summary>
        private bool _isDisposed;

        private System.ComponentModel.IContainer components;
        private PanelEx panelEx1;
        private ButtonX BtnCancel;
        private ButtonX BtnAccept;
        private DevComponents.DotNetBar.TabControl tabControl1;
        private TabControlPanel tabControlPanel1;
        private TabItem tabItem1;
        private GroupPanel groupPanel7;
        internal LabelX labelX7;
        internal ButtonX BTNMoreT;
        internal ButtonX BTNMoreG;
        internal ComboBoxEx CMBTitle;
        internal ComboBoxEx CMBGroup;
        internal LabelX LabelX12;
        internal LabelX LabelX11;
        internal DataGridViewX DGridHardwareCodes;
        private TextBoxX TxtAdd;
        private TextBoxX TxtTel;
        private LabelX labelX6;
        private LabelX labelX4;
        private TextBoxX TxtMob;
        private LabelX labelX3;
        private TextBoxX TxtFamily;
        private TextBoxX TxtName;
        private LabelX labelX1;
        private LabelX labelX2;
        private LabelX labelX5;
        private TabItem tabItem2;
        private TabControlPanel tabControlPanel2;
        private GroupPanel groupPanel3;
        internal LabelX labelX8;
        internal ButtonX buttonX1;
        private TextBoxX textBoxX1;
        private LabelX labelX18;
        private LabelX labelX17;
        private LabelX labelX16;
        private LabelX labelX15;
        private LabelX labelX14;
        private TextBoxX TxtNumberShenasname;
        private TextBoxX TxtCodeMeli;
        private TextBoxX TxtNameFather;
        private ComboBoxEx CmbSexual;
        private DevComponents.Editors.ComboItem CmbFemale;
        private DevComponents.Editors.ComboItem CmbMale;
        private ComboBoxEx CmbMariage;
        private DevComponents.Editors.ComboItem CmbNaMalom;
        private DevComponents.Editors.ComboItem CmbSingel;
        private DevComponents.Editors.ComboItem CmbMarried1;
        internal LabelX labelX10;
        internal LabelX labelX9;
        private LabelX labelX13;
        private TextBoxX TxtBimeNum;
        private NumericUpDown numerichild;
        private TabControlPanel tabControlPanel3;
        private TabItem tabItem3;
        private PanelEx panelEx2;
        private TextBoxX TxtNameF;
        private TextBoxX TxtCodeM;
        private ButtonX BtnDelDevCode;
        private ButtonX BtnSelectDeviceCode;
        private OpenFileDialog FDFace;
        private CheckBoxX ChbBirth;
        private BindingSource shiftsBindingSource;
        private BindingSource personTitleBindingSource;
        private BindingSource personGroupBindingSource;
        private TextBoxX TxtMSodor;
        private LabelX labelX28;
        private LabelX labelX26;
        private LabelX labelX24;
        private PictureBox PicPerson;
        private ButtonX BtnDelPic;
        private ButtonX BtnAddPic;
        internal LabelX labelX29;
        private LabelX labelX22;
        private TextBoxX TxtSHSH;
        private LabelX labelX20;
        private TextBoxX TxtZip;
        private LabelX labelX31;
        private TextBoxX TxtSerialSH;
        private LabelX labelX30;
        private BindingSource bankBindingSource;
        private BindingSource bankHesabTypeBindingSource;
        private BindingSource perPartBindingSource;
        private BindingSource perKhedmatPlaceBindingSource;
        private BindingSource perTypeEstekhdamBindingSource;
        private BindingSource perEisarBindingSource;
        private BindingSource perKhedmatBindingSource;
        private ComboBoxEx CMBJensiat;
        private BindingSource companyBindingSource;
        private BindingSource perWorkTitleBindingSource;
        private TextBoxX txtMadrak;
        private LabelX labelX42;
        private BindingSource maliYearBindingSource;
        private CheckBoxX ChbTark;
        private CheckBoxX ChbSWork;
        internal ButtonX BtnDelEisar;
        internal ButtonX BtnMoreEisar;
        private ComboBoxEx CmbEisar;
        private LabelX labelX35;
        private TextBoxX txtNoBimeh;
        private LabelX labelX19;
        private DevComponents.Editors.ComboItem CmbUnknown;
        private DevComponents.Editors.ComboItem CmbMale1;
        private DevComponents.Editors.ComboItem CmbFamle;
        private TextBoxX TXTDes;
        private DateBoxFa FarsiDateBirthDay;
        private DateBoxFa DateTark;
        private DateBoxFa farsiDateSWork;
        private TextBoxX numCodePersonel;
        private TextBoxX NumCodeTafsil;
        internal LabelX labelX23;
        private TextBoxX TxtPassword;
        private LabelX labelX25;
        private TextBoxX TxtUserName;
        private LabelX labelX27;
        private LabelX lblUrlQueryString;
        internal ButtonX btnSetPassword;
        internal ButtonX btnMoreDep;
        internal ComboBoxEx cmbDepartman;
        internal LabelX labelX32;
        private BindingSource DepartmanbindingSource;
        private ButtonX BtnCreateAndSelectNewCode;
        private BindingSource hardwareCodeCUSViewBindingSource;
        private DataGridViewTextBoxColumn DG_DeviceID;
        private DataGridViewTextBoxColumn DG_DeviceName;
        private DataGridViewTextBoxColumn DG_PersonNO;
        private DataGridViewTextBoxColumn DG_PersonId;
        private DataGridViewTextBoxColumn DG_FullName;
        private TextBoxX TxtLatinName;
        private LabelX labelX33;
        private LabelX labelX34;
        private ButtonX BtnGetHardwareByDevice;

        /// <summary>
        /// Background continuations check this instead of the base property, because it becomes
        /// true as soon as this form's Dispose begins.
        /// </summary>
        public bool IsDisposed
        {
            get
            {
                return _isDisposed ||
                       base.IsDisposed;
            }
        }

        /// <summary>
        /// Runs once: a second call sees _isDisposed and returns. The tokens are cancelled before
        /// the base dispose runs, so a pending load sees cancellation or IsDisposed and skips its
        /// UI work. Any exception here is logged and not rethrown.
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

                this._loadDataToken?.Cancel();
                this._loadDataToken?.Dispose();
                this._loadDataToken = null;

                this._searchToken?.Cancel();
                this._searchToken?.Dispose();
                this._searchToken = null;

                this.components?.Dispose();

                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Caches the translated text of each caption key that the form uses, and recreates the
        /// dictionary if it is null.
        /// </summary>
        private void SetTrDictionary()
        {
            try
            {
                 if (trDictionary == null)
                 {
                     trDictionary = new Dictionary<string, string>();
                 }

                 string trLocal;

                 // The check before each Add keeps repeated calls from throwing on a duplicate
                 // key; a key that is already cached is not translated again.
                 if (!trDictionary.TryGetValue("[افزودن شخص جدید]", out trLocal))
                 {
                     trDictionary.Add("[افزودن شخص جدید]", Utilities.GetTranslate("[افزودن شخص جدید]"));
                 }
                 
                 if (!trDictionary.TryGetValue("[ویرایش یک شخص]", out trLocal))
                 {
                     trDictionary.Add("[ویرایش یک شخص]", Utilities.GetTranslate("[ویرایش یک شخص]"));
                 }
                 
                 if (!trDictionary.TryGetValue("[مشاهده لاگ عملکرد کاربران ( فقط خواندنی ) پرسنل]", out trLocal))
                 {
                     trDictionary.Add("[مشاهده لاگ عملکرد کاربران ( فقط خواندنی ) پرسنل]", Utilities.GetTranslate("[مشاهده لاگ عملکرد کاربران ( فقط خواندنی ) پرسنل]"));
                 }
                 
                 if (!trDictionary.TryGetValue("[مرد]", out trLocal))
                 {
                     trDictionary.Add("[مرد]", Utilities.GetTranslate("[مرد]"));
                 }
                 
                 if (!trDictionary.TryGetValue("[زن]", out trLocal))
                 {
                     trDictionary.Add("[زن]", Utilities.GetTranslate("[زن]"));
                 }
            }
            catch (Exception ex)
            {
                // A failing translation lookup is logged, and the keys added before it stay in the
                // dictionary.
                WebErrorLog.ErrorLogInstance.StartLog(ex, "", "SetTrDictionary");
            }
        }
        
        /// <summary>
        /// Maps a caption key to its translated text. It starts empty and is filled by
        /// SetTrDictionary, which runs inside LoadDataAsync.
        /// </summary>
        private Dictionary<string, string> trDictionary = new Dictionary<string, string>();
        /// <summary>
        /// The read-only flag takes precedence over the Id. A read-only form gets the read-only
        /// caption and a disabled Accept button, an Id above zero gets the edit caption, and any
        /// other Id gets the new-person caption.
        /// </summary>
        public FrmPersonel(string contextGuid, TimeAttendanceDAL.Dal.DALNENORPerson.Person person, Font font, bool isReadOnly) : base(contextGuid)
        {
            try
            {
                // Assigned before InitializeComponent so the person is available to everything
                // that follows in the constructor.
                ClsPerson = person;
                InitializeComponent();
                if (isReadOnly)
                {
                    this.Text = "مشاهده لاگ عملکرد کاربران ( قفط خواندنی ) پرسنل";
                    // The literal caption set above stays unless the dictionary already holds a
                    // translation for this key.
                    if (trDictionary.TryGetValue("[مشاهده لاگ عملکرد کاربران ( فقط خواندنی ) پرسنل]", out string trLocal))
                    {
                        this.Text = trLocal;
                    }

                    this.BtnAccept.Enabled = false;
                }
                else if (person.Id > 0)
                {
                    this.Text = "ویرایش یک شخص";
                    if (trDictionary.TryGetValue("[ویرایش یک شخص]", out string trLocal))
                    {
                        this.Text = trLocal;
                    }
                }
                else
                {
                    this.Text = "تعریف یک شخص";
                    if (trDictionary.TryGetValue("[افزودن شخص جدید]", out string trLocal))
                    {
                        this.Text = trLocal;
                    }
                }

                FontFrm = font;

                // The token can only be null here, so the cancel does nothing; a fresh source is
                // created for the load that follows.
                this._loadDataToken?.Cancel();
                this._loadDataToken = new CancellationTokenSource();
                var token = this._loadDataToken.Token;

                // Calling LoadDataAsync starts the load immediately, and the Waiter receives the
                // running task together with its label and this form.
                new Waiter("بارگذاری داده", this, LoadDataAsync(token));
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "", ".ctor");
            }
        }
        

        /// <summary>
        /// The combo boxes are filled before FillFormAsync so that setting SelectedValue from the
        /// person's stored ids can find matching items. Each awaited loader handles its own
        /// exceptions. A cancellation that reaches this level ends the load silently, and any other
        /// error is logged.
        /// </summary>
        private async Task LoadDataAsync(CancellationToken token)
        {
            try
            {
                SetTrDictionary();

                await LoadDataGroupAsync(token);
                await LoaddataTitleAsync(token);
                await LoadDataEisarAsync(token);
                await LoadDataDepartmentAsync(token);
                LoadDataJensiat();
                await FillFormAsync();
                numCodePersonel.Focus();
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        
        /// <summary>
        /// Sets defaults first: the start-work date is today with its checkbox ticked, and the
        /// leaving and birth dates hold the "1300/01/01" text. For a new person (Id zero or below)
        /// only the two code fields and these defaults are filled. Exceptions are logged through
        /// WebErrorLog.
        /// </summary>
        private async Task FillFormAsync()
        {
            try
            {
                numCodePersonel.Text = Convert.ToString(ClsPerson.CodeMoein);
                NumCodeTafsil.Text = Convert.ToString(ClsPerson.CodeTafsil);
                farsiDateSWork.Text = Calendar.MiladiToCalture(DateTime.Now);

                ChbSWork.Checked = true;
                DateTark.Text = "1300/01/01";
                FarsiDateBirthDay.Text = "1300/01/01";
                // Only a saved person has stored values that overwrite the defaults.
                if (ClsPerson.Id > 0)
                {
                    FDFace.FileName = "";
                    CMBGroup.SelectedValue = ClsPerson.GroupId;
                    CMBTitle.SelectedValue = ClsPerson.TitleId;
                    TxtName.Text = ClsPerson.Name;
                    TxtLatinName.Text = ClsPerson.LatinFullName;
                    TxtFamily.Text = ClsPerson.Family;
                    TxtMob.Text = ClsPerson.Mob1;
                    TxtTel.Text = ClsPerson.Tel1;
                    TxtAdd.Text = ClsPerson.Address;
                    TXTDes.Text = ClsPerson.Description;
                    TxtCodeM.Text = ClsPerson.CodeMeli;
                    TxtZip.Text = ClsPerson.ZipCode;
                    TxtSHSH.Text = ClsPerson.Shsh;
                    TxtMSodor.Text = ClsPerson.SodorSh;
                    TxtNameF.Text = ClsPerson.FatherName;
                    TxtSerialSH.Text = ClsPerson.SerialSh;
                    // The stored Jensiat value is used directly as the combo's item index, so it
                    // must match the order of the items in CMBJensiat.
                    CMBJensiat.SelectedIndex = ClsPerson.Jensiat;
                    txtNoBimeh.Text = ClsPerson.NoBimeh;
                    txtMadrak.Text = ClsPerson.MadrakTahsili;

                    // A date equal to ConstantValues.MinDateM counts as not set. Its checkbox is
                    // cleared, and below the matching date box is disabled.
                    ChbBirth.Checked = ClsPerson.DateMBirthday != ConstantValues.MinDateM;
                    FarsiDateBirthDay.Text = Calendar.MiladiToCalture(ClsPerson.DateMBirthday);

                    farsiDateSWork.Text = Calendar.MiladiToCalture(ClsPerson.DateMStartWork);
                    ChbSWork.Checked = ClsPerson.DateMStartWork != ConstantValues.MinDateM;

                    DateTark.Text = Calendar.MiladiToCalture(ClsPerson.DateMFinishW);
                    ChbTark.Checked = ClsPerson.DateMFinishW != ConstantValues.MinDateM;

                    FarsiDateBirthDay.Enabled = ChbBirth.Checked;
                    farsiDateSWork.Enabled = ChbSWork.Checked;
                    DateTark.Enabled = ChbTark.Checked;

                    CmbEisar.SelectedValue = ClsPerson.EisarId;

                    // If the picture fails to load, the error is logged and the built-in people
                    // image is shown, so the rest of the form still fills.
                    if (ClsPerson.PicPath != null)
                    {
                        try
                        {
                            LoadPicture(ClsPerson.PicPath);
                        }
                        catch (Exception ex)
                        {
                            Log.Error(ex, "");
                            PicPerson.Image = TimeAttendanceUI.Properties.Resources.people;
                        }
                    }

                    // When no user name is stored, the national code is used and also written back
                    // into ClsPerson, so a later save keeps it.
                    if (string.IsNullOrEmpty(ClsPerson.UserName))
                    {
                        ClsPerson.UserName = ClsPerson.CodeMeli;
                    }
                    TxtUserName.Text = ClsPerson.UserName;

                    // The password box shows the stored hash as Base64. A null hash or one of a
                    // single byte or less leaves the box as it is.
                    if (ClsPerson.HashPassword != null && ClsPerson.HashPassword.Length > 1)
                    {
                        TxtPassword.Text = Convert.ToBase64String(ClsPerson.HashPassword);
                    }

                    lblUrlQueryString.Text = await ClsPerson.GenerateUrlQueryStringAsync(ContextGuid) ?? "";

                    // Called without a token, so only IsDisposed can stop its wait loop.
                    await FillGridHardwareCodesAsync();

                    // The department is selected only for a real Guid; a null or empty Guid leaves
                    // the combo unchanged.
                    if (ClsPerson?.GuidDepartment != null && ClsPerson.GuidDepartment != Guid.Empty)
                    {
                        cmbDepartman.SelectedValue = ClsPerson.GuidDepartment.Value;
                    }
                }
                
            }
            catch(Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "", "FillFormAsync");
            }
        }

        /// <summary>
        /// Reloads the codes from ClsPerson and binds them to the grid. BeginInvoke needs a window
        /// handle, so the method polls every 100 ms until IsHandleCreated is true, and returns
        /// early if the form is disposed or the token is cancelled. For example, if the handle
        /// appears after 250 ms, the loop exits after its third delay, at about 300 ms.
        /// </summary>
        private async Task FillGridHardwareCodesAsync(CancellationToken token = default)
        {
            try
            {
                // Cleared first so that GetHardWareCodesAsync fetches a fresh list for this
                // person.
                this.ClsPerson.ResetHardWareCodes();
                var list = await ClsPerson.GetHardWareCodesAsync();

                this._lstHardwareCodeCus = list;

                do
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested)
                    {
                        return;
                    }

                } while (!IsHandleCreated);

                // Switches to the UI thread, because the grid may only be changed there.
                this.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        // Checked again because the form can close between queuing this delegate
                        // and running it.
                        if (token.IsCancellationRequested || IsDisposed)
                        {
                            return;
                        }
                        DGridHardwareCodes.DataSource = _lstHardwareCodeCus;
                    }
                    catch (TaskCanceledException)
                    {
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                }));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Copies control values back into ClsPerson. An exception partway through is logged, and
        /// the fields after the failing line keep their previous values.
        /// </summary>
        private void GetData()
        {
            try
            {
                // A blank or non-numeric code becomes 0; for example "12a" fails TryParse and
                // stores 0.
                long codeMoein = long.TryParse(numCodePersonel.Text.Trim(), out var lngCodeMoein) ? lngCodeMoein : 0;
                ClsPerson.CodeMoein = codeMoein;

                long codeTafsil = long.TryParse(NumCodeTafsil.Text.Trim(), out var lngCodeTafsil) ? lngCodeTafsil : 0;
                ClsPerson.CodeTafsil = codeTafsil;

                // With no selection the value is "0". A selected value that is not numeric throws,
                // and control goes to the catch.
                ClsPerson.GroupId = short.Parse(CMBGroup?.SelectedValue?.ToString() ?? "0");
                ClsPerson.TitleId = Int16.Parse(CMBTitle?.SelectedValue?.ToString() ?? "0");
                ClsPerson.Name = TxtName?.Text?.Trim().FixString();
                ClsPerson.LatinFullName = TxtLatinName?.Text?.Trim().FixString();
                ClsPerson.Family = TxtFamily?.Text?.Trim();
                // Stores the selected index as the code, which matches how FillFormAsync restores
                // it; with no selection the index is -1.
                ClsPerson.Jensiat = Int16.Parse(CMBJensiat?.SelectedIndex.ToString() ?? "0");
                ClsPerson.Mob1 = TxtMob?.Text.Trim();
                ClsPerson.Tel1 = TxtTel?.Text.Trim();
                ClsPerson.Address = TxtAdd?.Text.FixString();
                ClsPerson.Description = TXTDes?.Text.FixString();
                ClsPerson.CodeMeli = TxtCodeM?.Text.Trim().FixString();
                ClsPerson.ZipCode = TxtZip?.Text;
                ClsPerson.Shsh = TxtSHSH?.Text;
                ClsPerson.SodorSh = TxtMSodor?.Text;
                ClsPerson.FatherName = TxtNameF?.Text?.Trim().FixString();
                ClsPerson.SerialSh = TxtSerialSH?.Text;
                ClsPerson.NoBimeh = txtNoBimeh?.Text.FixString();
                ClsPerson.MadrakTahsili = txtMadrak?.Text.Trim().FixString();
                // This value is replaced by the combo-based assignment at the end of the method.
                ClsPerson.GuidDepartment = CurrentDepartment.Guid;

                // Each calendar date string is converted back to a Gregorian DateTime for storage.
                ClsPerson.DateMBirthday = Utilities.CalendarToMiladi(FarsiDateBirthDay.Text);
                ClsPerson.DateMStartWork = Utilities.CalendarToMiladi(farsiDateSWork.Text);
                ClsPerson.DateMFinishW = Utilities.CalendarToMiladi(DateTark.Text);

                // HType is always set to 1 for people saved from this form.
                ClsPerson.HType = 1;
                // EisarId changes only when the selection parses to a number above zero. Otherwise
                // the person keeps the value already stored.
                if (CmbEisar.SelectedValue != null)
                {
                    if (Convert.ToInt16(CmbEisar?.SelectedValue?.ToString()) > 0)
                    {
                        ClsPerson.EisarId = Convert.ToInt16(CmbEisar?.SelectedValue?.ToString());
                    }
                }

                ClsPerson.UserName = TxtUserName?.Text.Trim();
                // Stores null when nothing is selected or the selected Guid is empty, and the
                // selected Guid otherwise.
                ClsPerson.GuidDepartment = cmbDepartman.SelectedValue == null || (Guid)cmbDepartman.SelectedValue == Guid.Empty ? (Guid?)null : (Guid)cmbDepartman.SelectedValue;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "", "GetData");
            }
        }

        /// <summary>
        /// Binds the group combo to the full group list and keys its items by Id, so SelectedValue
        /// can hold ClsPerson.GroupId. A failed load is logged and leaves the combo as it was.
        /// </summary>
        private async Task LoadDataGroupAsync(CancellationToken token)
        {
            try
            {
                CMBGroup.DataSource = await PersonGroup.SelectAllAsync(ContextGuid, true, token);
                // Set after DataSource, so SelectedValue returns each item's Id and GetData can
                // parse it as the group id.
                CMBGroup.ValueMember = "Id";
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "", "LoadDataGroupAsync");
            }
        }
        
    }
}
