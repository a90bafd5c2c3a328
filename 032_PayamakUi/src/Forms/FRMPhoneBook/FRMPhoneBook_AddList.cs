/*
 * Lets the user paste a block of mobile numbers, counts them as the text changes, and saves the
 * distinct valid ones into a chosen phone book group. Every text change parses the whole box
 * again, rebuilds _Number and writes the counts into labels; the Number_* properties read those
 * labels back, so the labels are the only store for the counts. The add button walks _Number
 * against the data layer in one of two duplicate modes chosen in CMBTkrariAction, shows a summary
 * in FRMShowST and closes the form with OK. LoadData fills the group combo and runs again after
 * the group dialogs close; tokenSource is shared so that only the newest load's token is left
 * uncancelled.
 */
using FormCustom.Cache;
using PacketParser.BusinessLayer;
using PayamakDAL.Business;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace PayamakUi.Forms.FRMPhoneBook;

public class FRMPhoneBook_AddList : CacheBaseForm
{
    /// <summary>
    /// Distinct valid numbers from the last text change. It stays null until the text first
    /// changes, which the add button treats the same as an empty list.
    /// </summary>
    private List<string> _Number;

    private System.ComponentModel.IContainer components;

    internal DevComponents.DotNetBar.PanelEx PanelEx1_NOTSend;
    internal System.Windows.Forms.Label Lbl_Won;
    internal DevComponents.DotNetBar.Controls.GroupPanel GpStatuse;
    internal DevComponents.DotNetBar.Controls.ComboBoxEx CMBTkrariAction;
    internal DevComponents.DotNetBar.ButtonX BTNAdd_List;
    internal DevComponents.Editors.ComboItem CmbTekrariGroup;
    internal DevComponents.Editors.ComboItem CmbTekrariKol;
    internal System.Windows.Forms.BindingSource PhoneBookGroupBindingSource;
    internal System.Windows.Forms.TextBox TXTMob;
    internal System.Windows.Forms.Label LBLNum_Tekrari;
    internal System.Windows.Forms.Label LabelX3;
    internal System.Windows.Forms.Label LBLNum_Incorrect;
    internal System.Windows.Forms.Label LabelX6;
    internal System.Windows.Forms.Label LBLNum_Correct;
    internal System.Windows.Forms.Label LabelX4;
    internal System.Windows.Forms.Label LBLNum_Total;
    internal System.Windows.Forms.Label LblNumberTel;
    internal System.Windows.Forms.Label LBLNum_HamraheAval;
    internal System.Windows.Forms.Label LabelX8;
    internal System.Windows.Forms.Label LBLNum_Irancell;
    internal System.Windows.Forms.Label LabelX10;
    internal DevComponents.DotNetBar.ButtonX BtnMore;
    internal DevComponents.DotNetBar.Controls.ComboBoxEx CmbGroup;

    /// <summary>
    /// Replaced on every LoadData call after the previous one is cancelled, so a load still waiting
    /// when a newer one starts gets a cancelled token.
    /// </summary>
    private CancellationTokenSource tokenSource = new CancellationTokenSource();

    /// <summary>
    /// Working record for the add loop. Each iteration replaces it with whatever GetAsync returns,
    /// then fills in and saves that same object.
    /// </summary>
    private PayamakDAL.Business.PhoneBook _cls = new PayamakDAL.Business.PhoneBook();

    /// <summary>
    /// Builds the controls before focusing and loading, because both touch the designer fields.
    /// LoadData is not awaited, so the constructor returns once the query first yields, and
    /// LoadData logs its own errors.
    /// </summary>
    public FRMPhoneBook_AddList(string contextGuid) : base(contextGuid)
    {
        try
        {
            InitializeComponent();

            TXTMob.Focus();

            LoadData();
        }
        catch (Exception e2)
        {
            Log.Error(e2, "");
        }
    }

    /// <summary>
    /// Cancelling first means an earlier load that is still pending sees its token cancelled, and
    /// it may throw into its own catch instead of binding its older result. Resetting
    /// CMBTkrariAction to index 0 makes the in-group duplicate mode the default after every reload.
    /// </summary>
    public async Task LoadData()
    {
        try
        {
            tokenSource?.Cancel();
            tokenSource = new();
            var groups = await PayamakDAL.Business.PhonBookGroup.GetAllAsync(tokenSource.Token);
            CmbGroup.DataSource = groups.value;
            CMBTkrariAction.SelectedIndex = 0;
        }
        catch (Exception e2)
        {
            Log.Error(e2, "");
        }
    }

    /// <summary>
    /// Disabling the button is the re-entry guard for this async handler: a second click during the
    /// awaits returns at the Enabled check. The button is re-enabled only on the two validation
    /// warnings, while the success path closes the form.
    /// </summary>
    private async void BTNAdd_List_Click(object sender, EventArgs e)
    {
        try
        {
            TXTMob.Focus();
            if (!BTNAdd_List.Enabled)
            {
                return;
            }
            BTNAdd_List.Enabled = false;
            if (_Number == null || _Number.Count <= 0)
            {
                MessageBox.Show("شماره ای برای ثبت وجود ندارد", "هشدار");
                BTNAdd_List.Enabled = true;
                return;
            }
            else if (CmbGroup.SelectedValue == null || short.Parse(CmbGroup.SelectedValue.ToString()) <= 0)
            {
                MessageBox.Show("گروهی برای انتخاب وجود ندارد", "هشدار");
                BTNAdd_List.Enabled = true;
                return;
            }
            else if (short.Parse(CMBTkrariAction.SelectedIndex.ToString()) == 1)
            {
                int CountRepeat = 0;
                int OkCount = 0;
                if (_Number.Count > 0)
                {
                    foreach (string NUM in _Number)
                    {
                        _cls = await PayamakDAL.Business.PhoneBook.GetAsync(NUM);
                        if (_cls.Mob1 == NUM)
                        {
                            CountRepeat++;
                            continue;
                        }
                        // An unboxing cast, so the bound ID value must be boxed as a short, or
                        // this throws and the catch logs it.
                        _cls.GroupId = (short)CmbGroup.SelectedValue;
                        _cls.GroupName = CmbGroup.Text;
                        _cls.Mob1 = NUM;
                        _cls.Title = 4;
                        _cls.Family = "نا معلوم";
                        await _cls.SaveAsync();
                        OkCount++;
                    }
                }
                // The second argument is the number saved and the last is the number skipped. The
                // labels are re-read through the Number_* properties, so the counts come from the
                // last text change.
                FRMShowST fRMShowST = new FRMShowST(ContextGuid, Number_Total, OkCount, Number_Currect, Number_HamraheAval, Number_IranCell, Number_InCorrect, CountRepeat);
                fRMShowST.ShowDialog(this);
                fRMShowST.Dispose();
            }
            else if (CMBTkrariAction.SelectedIndex == 0)
            {
                int OkCount = 0;
                int CountRepeat = 0;
                short GroupID = (short)CmbGroup.SelectedValue;
                if (_Number.Count > 0)
                {
                    foreach (string NUM in _Number)
                    {
                        _cls = await PayamakDAL.Business.PhoneBook.GetAsync(NUM, GroupID);
                        if (_cls.Mob1 == NUM && _cls.GroupId == GroupID)
                        {
                            OkCount++;
                            continue;
                        }
                        _cls.GroupId = (short)CmbGroup.SelectedValue;
                        _cls.GroupName = CmbGroup.Text;
                        _cls.Mob1 = NUM;
                        _cls.Title = 4;
                        await _cls.SaveAsync();
                        CountRepeat++;
                    }
                }
                // The counters are passed swapped relative to their names, so the saved count sits
                // in the same argument position as in the index 1 branch.
                FRMShowST fRMShowST2 = new FRMShowST(ContextGuid, Number_Total, CountRepeat, Number_Currect, Number_HamraheAval, Number_IranCell, Number_InCorrect, OkCount);
                fRMShowST2.ShowDialog(this);
                fRMShowST2.Dispose();
            }
            // Reached even when neither mode index matched, in which case nothing is saved but the
            // form still reports OK.
            base.DialogResult = DialogResult.OK;
            Close();
        }
        catch (Exception e2)
        {
            Log.Error(e2, "");
        }
    }

    /// <summary>
    /// Returns 0 and logs when nothing is selected, because the null SelectedValue throws inside
    /// the try. Callers therefore see 0 for "no group".
    /// </summary>
    private short SelectedGroup
    {
        get
        {
            try
            {
                return short.Parse(CmbGroup.SelectedValue.ToString());
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                return 0;
            }
        }
    }

    private void TXTMob_Enter(object sender, EventArgs e)
    {
        try
        {
            TXTMob.BackColor = System.Drawing.Color.Yellow;
        }
        catch (Exception e2)
        {
            Log.Error(e2, "");
        }
    }

    private void TXTMob_Leave(object sender, EventArgs e)
    {
        try
        {
            TXTMob.BackColor = System.Drawing.Color.White;
        }
        catch (Exception e2)
        {
            Log.Error(e2, "");
        }
    }

    /// <summary>
    /// KeyPreview is set in InitializeComponent, so Escape reaches this handler even while a child
    /// control has focus.
    /// </summary>
    private void FRMPhoneBook_AddList_KeyDown(object sender, KeyEventArgs e)
    {
        try
        {
            if (e.KeyCode == Keys.Escape)
            {
                base.DialogResult = DialogResult.Cancel;
                Close();
            }
        }
        catch (Exception e2)
        {
            Log.Error(e2, "");
        }
    }

    private void FRMPhoneBook_AddList_Load(object sender, EventArgs e)
    {
        try
        {
            LoadData();
        }
        catch (Exception e2)
        {
            Log.Error(e2, "");
        }
    }

    private async void BtnMore_Click(object sender, EventArgs e)
    {
        try
        {
            CmbGroup.Focus();
            FRMPersonGroupMain fRMPersonGroupMain = new FRMPersonGroupMain(ContextGuid);
            // The current group is remembered before the dialog opens, so it can be reselected
            // after the list reloads unless the dialog returns a new ID; with no group yet it is 0.
            short GroupId = SelectedGroup;
            if (fRMPersonGroupMain.ShowDialog(this) == DialogResult.OK)
            {
                GroupId = fRMPersonGroupMain.ID;
            }
            LoadData();
            try
            {
                // The ID may no longer be in the list; the inner catch keeps a failed selection
                // from skipping the outer handler's logging.
                CmbGroup.SelectedValue = GroupId;
            }
            catch (Exception e2)
            {
                Log.Error(e2, "");
            }
        }
        catch (Exception e2)
        {
            Log.Error(e2, "");
        }
    }

    private void TXTMob_GotFocus(object sender, EventArgs e)
    {
        try
        {
            TXTMob.BackColor = System.Drawing.Color.Yellow;
            TXTMob.SelectAll();
        }
        catch (Exception e2)
        {
            Log.Error(e2, "");
        }
    }

    private void TXTMob_LostFocus(object sender, EventArgs e)
    {
        try
        {
            TXTMob.BackColor = System.Drawing.Color.White;
            TXTMob.Text = TXTMob.Text.TrimStart(Array.Empty<char>()).TrimEnd(Array.Empty<char>());
        }
        catch (Exception e2)
        {
            Log.Error(e2, "");
        }
    }

    /// <summary>
    /// Works on the whole text each time, so the counts always describe the current box. For
    /// example, pieces "09121234567", "09121234567" and "123" skip "123" (shorter than 10, so not
    /// counted at all) and give total 2. If Mobile marks both correct with the same Mob, the result
    /// is correct 2, repeated 1 and one entry in _Number. Operator counts include the repeated
    /// numbers.
    /// </summary>
    private void TXTMob_TextChanged_1(object sender, EventArgs e)
    {
        try
        {
            int total = 0;
            int incorrect = 0;
            int irancell = 0;
            int hamraheAval = 0;
            int correct = 0;
            int repeated = 0;
            _Number = new List<string>();
            // The text is normalised by RemoveNoNumbers with ";" and then split on ";". Empty
            // pieces are harmless because the length check drops them.
            string[] array = PacketParser.Text.RemoveNoNumbers(TXTMob.Text, ";").Split(';');
            foreach (string Number_Text in array)
            {
                if (Number_Text.Length < 10)
                {
                    continue;
                }
                Mobile mobile = new Mobile(Number_Text);
                total++;
                if (mobile.Correct)
                {
                    correct++;
                    if (mobile.IranCell)
                    {
                        irancell++;
                    }
                    if (mobile.HamraheAval)
                    {
                        hamraheAval++;
                    }
                    // Compares the normalised Mob rather than the raw piece, so two inputs that
                    // Mobile maps to the same number count as a repeat.
                    if (_Number.Contains(mobile.Mob))
                    {
                        repeated++;
                    }
                    else
                    {
                        _Number.Add(mobile.Mob);
                    }
                }
                else
                {
                    incorrect++;
                }
            }
            Number_Total = total;
            Number_Currect = correct;
            Number_HamraheAval = hamraheAval;
            Number_InCorrect = incorrect;
            Number_IranCell = irancell;
            Number_Tekrari = repeated;
        }
        catch (Exception e2)
        {
            Log.Error(e2, "");
        }
    }

    /// <summary>
    /// The label text is the value's only storage. Reading parses it back and returns 0 (with a
    /// log) if the text is not an integer. The five Number_* properties below follow the same
    /// pattern with their own labels.
    /// </summary>
    public int Number_Total
    {
        get
        {
            try
            {
                return int.Parse(LBLNum_Total.Text);
            }
            catch (Exception e2)
            {
                Log.Error(e2, "");
                return 0;
            }
        }
        set
        {
            try
            {
                LBLNum_Total.Text = value.ToString();
            }
            catch (Exception e2)
            {
                Log.Error(e2, "");
            }
        }
    }

    public int Number_Currect
    {
        get
        {
            try
            {
                return int.Parse(LBLNum_Correct.Text);
            }
            catch (Exception e2)
            {
                Log.Error(e2, "");
                return 0;
            }
        }
        set
        {
            try
            {
                LBLNum_Correct.Text = value.ToString();
            }
            catch (Exception e2)
            {
                Log.Error(e2, "");
            }
        }
    }

    public int Number_HamraheAval
    {
        get
        {
            try
            {
                return int.Parse(LBLNum_HamraheAval.Text);
            }
            catch (Exception e2)
            {
                Log.Error(e2, "");
                return 0;
            }
        }
        set
        {
            try
            {
                LBLNum_HamraheAval.Text = value.ToString();
            }
            catch (Exception e2)
            {
                Log.Error(e2, "");
            }
        }
    }

    public int Number_InCorrect
    {
        get
        {
            try
            {
                return int.Parse(LBLNum_Incorrect.Text);
            }
            catch (Exception e2)
            {
                Log.Error(e2, "");
                return 0;
            }
        }
        set
        {
            try
            {
                LBLNum_Incorrect.Text = value.ToString();
            }
            catch (Exception e2)
            {
                Log.Error(e2, "");
            }
        }
    }

    public int Number_IranCell
    {
        get
        {
            try
            {
                return int.Parse(LBLNum_Irancell.Text);
            }
            catch (Exception e2)
            {
                Log.Error(e2, "");
                return 0;
            }
        }
        set
        {
            try
            {
                LBLNum_Irancell.Text = value.ToString();
            }
            catch (Exception e2)
            {
                Log.Error(e2, "");
            }
        }
    }

    public int Number_Tekrari
    {
        get
        {
            try
            {
                return int.Parse(LBLNum_Tekrari.Text);
            }
            catch (Exception e2)
            {
                Log.Error(e2, "");
                return 0;
            }
        }
        set
        {
            try
            {
                LBLNum_Tekrari.Text = value.ToString();
            }
            catch (Exception e2)
            {
                Log.Error(e2, "");
            }
        }
    }

    /// <summary>
    /// Insert opens FRMGroup empty, and F7 opens it with the group fetched for SelectedGroup, which
    /// is 0 when none is selected. The list reloads only when the dialog returns OK.
    /// </summary>
    private async void CmbGroup_KeyDown(object sender, KeyEventArgs e)
    {
        try
        {
            switch (e.KeyCode)
            {
                case Keys.Insert:
                    {
                        FRMGroup fRMGroup = new FRMGroup(ContextGuid);
                        if (fRMGroup.ShowDialog(this) == DialogResult.OK)
                        {
                            LoadData();
                        }
                        break;
                    }
                case Keys.F7:
                    {
                        // A local copy that shadows the ContextGuid property for the F7 branch.
                        string ContextGuid = this.ContextGuid;
                        FRMGroup f = new FRMGroup(ContextGuid, await PayamakDAL.Business.PhonBookGroup.GetAsync(SelectedGroup));
                        if (f.ShowDialog(this) == DialogResult.OK)
                        {
                            LoadData();
                        }
                        break;
                    }
            }
        }
        catch (Exception e2)
        {
            Log.Error(e2, "");
        }
    }

    private void FRMPhoneBook_AddList_Load_1(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// Disposes the designer container holding PhoneBookGroupBindingSource before the base form
    /// releases its controls.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        components?.Dispose();
        base.Dispose(disposing);
    }

    /// <summary>
    /// Designer layout and event wiring. CMBTkrariAction holds CmbTekrariGroup at index 0 and
    /// CmbTekrariKol at index 1, which are the indexes the add handler branches on. CmbGroup binds
    /// ID as the value and Name as the text. The Load event is wired to the empty
    /// FRMPhoneBook_AddList_Load_1, so the group list is loaded from the constructor and the group
    /// dialogs.
    /// </summary>
    private void InitializeComponent()
    {
        components = new System.ComponentModel.Container();
        PanelEx1_NOTSend = new DevComponents.DotNetBar.PanelEx();
        GpStatuse = new DevComponents.DotNetBar.Controls.GroupPanel();
        TXTMob = new System.Windows.Forms.TextBox();
        CMBTkrariAction = new DevComponents.DotNetBar.Controls.ComboBoxEx();
        CmbTekrariGroup = new DevComponents.Editors.ComboItem();
        CmbTekrariKol = new DevComponents.Editors.ComboItem();
        LBLNum_Tekrari = new System.Windows.Forms.Label();
        LabelX3 = new System.Windows.Forms.Label();
        LBLNum_Incorrect = new System.Windows.Forms.Label();
        LabelX6 = new System.Windows.Forms.Label();
        LBLNum_Correct = new System.Windows.Forms.Label();
        LabelX4 = new System.Windows.Forms.Label();
        LBLNum_Total = new System.Windows.Forms.Label();
        LblNumberTel = new System.Windows.Forms.Label();
        LBLNum_HamraheAval = new System.Windows.Forms.Label();
        LabelX8 = new System.Windows.Forms.Label();
        LBLNum_Irancell = new System.Windows.Forms.Label();
        LabelX10 = new System.Windows.Forms.Label();
        BtnMore = new DevComponents.DotNetBar.ButtonX();
        CmbGroup = new DevComponents.DotNetBar.Controls.ComboBoxEx();
        PhoneBookGroupBindingSource = new System.Windows.Forms.BindingSource(components);
        BTNAdd_List = new DevComponents.DotNetBar.ButtonX();
        Lbl_Won = new System.Windows.Forms.Label();
        PanelEx1_NOTSend.SuspendLayout();
        GpStatuse.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)PhoneBookGroupBindingSource).BeginInit();
        SuspendLayout();
        //
        // PanelEx1_NOTSend
        //
        PanelEx1_NOTSend.CanvasColor = System.Drawing.SystemColors.Control;
        PanelEx1_NOTSend.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
        PanelEx1_NOTSend.Controls.Add(GpStatuse);
        PanelEx1_NOTSend.DisabledBackColor = System.Drawing.Color.Empty;
        PanelEx1_NOTSend.Dock = System.Windows.Forms.DockStyle.Fill;
        PanelEx1_NOTSend.Location = new System.Drawing.Point(0, 0);
        PanelEx1_NOTSend.Name = "PanelEx1_NOTSend";
        PanelEx1_NOTSend.Size = new System.Drawing.Size(278, 305);
        PanelEx1_NOTSend.Style.Alignment = System.Drawing.StringAlignment.Center;
        PanelEx1_NOTSend.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
        PanelEx1_NOTSend.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
        PanelEx1_NOTSend.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
        PanelEx1_NOTSend.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
        PanelEx1_NOTSend.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
        PanelEx1_NOTSend.Style.GradientAngle = 90;
        PanelEx1_NOTSend.TabIndex = 0;
        //
        // GpStatuse
        //
        GpStatuse.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
        GpStatuse.CanvasColor = System.Drawing.SystemColors.Control;
        GpStatuse.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
        GpStatuse.Controls.Add(TXTMob);
        GpStatuse.Controls.Add(CMBTkrariAction);
        GpStatuse.Controls.Add(LBLNum_Tekrari);
        GpStatuse.Controls.Add(LabelX3);
        GpStatuse.Controls.Add(LBLNum_Incorrect);
        GpStatuse.Controls.Add(LabelX6);
        GpStatuse.Controls.Add(LBLNum_Correct);
        GpStatuse.Controls.Add(LabelX4);
        GpStatuse.Controls.Add(LBLNum_Total);
        GpStatuse.Controls.Add(LblNumberTel);
        GpStatuse.Controls.Add(LBLNum_HamraheAval);
        GpStatuse.Controls.Add(LabelX8);
        GpStatuse.Controls.Add(LBLNum_Irancell);
        GpStatuse.Controls.Add(LabelX10);
        GpStatuse.Controls.Add(BtnMore);
        GpStatuse.Controls.Add(CmbGroup);
        GpStatuse.Controls.Add(BTNAdd_List);
        GpStatuse.Controls.Add(Lbl_Won);
        GpStatuse.DisabledBackColor = System.Drawing.Color.Empty;
        GpStatuse.Location = new System.Drawing.Point(10, 12);
        GpStatuse.Name = "GpStatuse";
        GpStatuse.Size = new System.Drawing.Size(257, 281);
        GpStatuse.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
        GpStatuse.Style.BackColorGradientAngle = 90;
        GpStatuse.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
        GpStatuse.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
        GpStatuse.Style.BorderBottomWidth = 2;
        GpStatuse.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
        GpStatuse.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
        GpStatuse.Style.BorderLeftWidth = 2;
        GpStatuse.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
        GpStatuse.Style.BorderRightWidth = 2;
        GpStatuse.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
        GpStatuse.Style.BorderTopWidth = 2;
        GpStatuse.Style.CornerDiameter = 4;
        GpStatuse.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
        GpStatuse.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
        GpStatuse.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
        GpStatuse.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
        GpStatuse.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
        GpStatuse.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
        GpStatuse.TabIndex = 0;
        //
        // TXTMob
        //
        TXTMob.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
        TXTMob.Location = new System.Drawing.Point(99, 27);
        TXTMob.MaxLength = 10000000;
        TXTMob.Multiline = true;
        TXTMob.Name = "TXTMob";
        TXTMob.Size = new System.Drawing.Size(151, 152);
        TXTMob.TabIndex = 1;
        TXTMob.TextChanged += new System.EventHandler(TXTMob_TextChanged_1);
        TXTMob.Enter += new System.EventHandler(TXTMob_Enter);
        TXTMob.Leave += new System.EventHandler(TXTMob_Leave);
        //
        // CMBTkrariAction
        //
        CMBTkrariAction.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
        CMBTkrariAction.DisplayMember = "Text";
        CMBTkrariAction.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
        CMBTkrariAction.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        CMBTkrariAction.FormattingEnabled = true;
        CMBTkrariAction.ItemHeight = 15;
        CMBTkrariAction.Items.AddRange(new object[] { CmbTekrariGroup, CmbTekrariKol });
        CMBTkrariAction.Location = new System.Drawing.Point(3, 212);
        CMBTkrariAction.Name = "CMBTkrariAction";
        CMBTkrariAction.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        CMBTkrariAction.Size = new System.Drawing.Size(247, 21);
        CMBTkrariAction.TabIndex = 14;
        //
        // CmbTekrariGroup
        //
        CmbTekrariGroup.FontSize = 15f;
        CmbTekrariGroup.FontStyle = System.Drawing.FontStyle.Bold;
        CmbTekrariGroup.Text = "حذف شماره های تکراری در این گروه";
        //
        // CmbTekrariKol
        //
        CmbTekrariKol.FontSize = 15f;
        CmbTekrariKol.FontStyle = System.Drawing.FontStyle.Bold;
        CmbTekrariKol.Text = "حذف شماره های تکراری در سایر گروه ها";
        //
        // LBLNum_Tekrari
        //
        LBLNum_Tekrari.ForeColor = System.Drawing.Color.DarkRed;
        LBLNum_Tekrari.Location = new System.Drawing.Point(1, 99);
        LBLNum_Tekrari.Name = "LBLNum_Tekrari";
        LBLNum_Tekrari.Size = new System.Drawing.Size(32, 25);
        LBLNum_Tekrari.TabIndex = 9;
        LBLNum_Tekrari.Text = "0";
        //
        // LabelX3
        //
        LabelX3.Location = new System.Drawing.Point(43, 99);
        LabelX3.Name = "LabelX3";
        LabelX3.Size = new System.Drawing.Size(60, 25);
        LabelX3.TabIndex = 8;
        LabelX3.Text = "تکراری :";
        LabelX3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        //
        // LBLNum_Incorrect
        //
        LBLNum_Incorrect.ForeColor = System.Drawing.Color.DarkRed;
        LBLNum_Incorrect.Location = new System.Drawing.Point(1, 74);
        LBLNum_Incorrect.Name = "LBLNum_Incorrect";
        LBLNum_Incorrect.Size = new System.Drawing.Size(32, 25);
        LBLNum_Incorrect.TabIndex = 7;
        LBLNum_Incorrect.Text = "0";
        //
        // LabelX6
        //
        LabelX6.Location = new System.Drawing.Point(43, 74);
        LabelX6.Name = "LabelX6";
        LabelX6.Size = new System.Drawing.Size(60, 25);
        LabelX6.TabIndex = 6;
        LabelX6.Text = "اشتباه :";
        LabelX6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        //
        // LBLNum_Correct
        //
        LBLNum_Correct.ForeColor = System.Drawing.Color.DarkRed;
        LBLNum_Correct.Location = new System.Drawing.Point(1, 49);
        LBLNum_Correct.Name = "LBLNum_Correct";
        LBLNum_Correct.Size = new System.Drawing.Size(32, 25);
        LBLNum_Correct.TabIndex = 5;
        LBLNum_Correct.Text = "0";
        //
        // LabelX4
        //
        LabelX4.Location = new System.Drawing.Point(43, 49);
        LabelX4.Name = "LabelX4";
        LabelX4.Size = new System.Drawing.Size(60, 25);
        LabelX4.TabIndex = 4;
        LabelX4.Text = "صحیح :";
        LabelX4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        //
        // LBLNum_Total
        //
        LBLNum_Total.ForeColor = System.Drawing.Color.DarkRed;
        LBLNum_Total.Location = new System.Drawing.Point(1, 24);
        LBLNum_Total.Name = "LBLNum_Total";
        LBLNum_Total.Size = new System.Drawing.Size(32, 25);
        LBLNum_Total.TabIndex = 3;
        LBLNum_Total.Text = "0";
        //
        // LblNumberTel
        //
        LblNumberTel.Location = new System.Drawing.Point(43, 24);
        LblNumberTel.Name = "LblNumberTel";
        LblNumberTel.Size = new System.Drawing.Size(60, 25);
        LblNumberTel.TabIndex = 2;
        LblNumberTel.Text = "کل:";
        LblNumberTel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        //
        // LBLNum_HamraheAval
        //
        LBLNum_HamraheAval.ForeColor = System.Drawing.Color.DarkRed;
        LBLNum_HamraheAval.Location = new System.Drawing.Point(1, 124);
        LBLNum_HamraheAval.Name = "LBLNum_HamraheAval";
        LBLNum_HamraheAval.Size = new System.Drawing.Size(32, 25);
        LBLNum_HamraheAval.TabIndex = 11;
        LBLNum_HamraheAval.Text = "0";
        //
        // LabelX8
        //
        LabelX8.Location = new System.Drawing.Point(43, 124);
        LabelX8.Name = "LabelX8";
        LabelX8.Size = new System.Drawing.Size(60, 25);
        LabelX8.TabIndex = 10;
        LabelX8.Text = "همراه اول :";
        LabelX8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        //
        // LBLNum_Irancell
        //
        LBLNum_Irancell.ForeColor = System.Drawing.Color.DarkRed;
        LBLNum_Irancell.Location = new System.Drawing.Point(1, 149);
        LBLNum_Irancell.Name = "LBLNum_Irancell";
        LBLNum_Irancell.Size = new System.Drawing.Size(32, 25);
        LBLNum_Irancell.TabIndex = 13;
        LBLNum_Irancell.Text = "0";
        //
        // LabelX10
        //
        LabelX10.Location = new System.Drawing.Point(43, 149);
        LabelX10.Name = "LabelX10";
        LabelX10.Size = new System.Drawing.Size(60, 25);
        LabelX10.TabIndex = 12;
        LabelX10.Text = "ایرانسل :";
        LabelX10.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        //
        // BtnMore
        //
        BtnMore.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
        BtnMore.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
        BtnMore.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
        BtnMore.Location = new System.Drawing.Point(3, 186);
        BtnMore.Name = "BtnMore";
        BtnMore.Size = new System.Drawing.Size(26, 23);
        BtnMore.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
        BtnMore.TabIndex = 16;
        BtnMore.TabStop = false;
        BtnMore.Text = "...";
        BtnMore.Tooltip = "افزودن گروه جدید";
        BtnMore.Click += new System.EventHandler(BtnMore_Click);
        //
        // CmbGroup
        //
        CmbGroup.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
        CmbGroup.DataSource = PhoneBookGroupBindingSource;
        CmbGroup.DisplayMember = "Name";
        CmbGroup.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
        CmbGroup.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        CmbGroup.FormattingEnabled = true;
        CmbGroup.ItemHeight = 15;
        CmbGroup.Location = new System.Drawing.Point(33, 186);
        CmbGroup.Name = "CmbGroup";
        CmbGroup.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        CmbGroup.Size = new System.Drawing.Size(217, 21);
        CmbGroup.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
        CmbGroup.TabIndex = 15;
        CmbGroup.ValueMember = "ID";
        CmbGroup.KeyDown += new System.Windows.Forms.KeyEventHandler(CmbGroup_KeyDown);
        //
        // BTNAdd_List
        //
        BTNAdd_List.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
        BTNAdd_List.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
        BTNAdd_List.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
        BTNAdd_List.Location = new System.Drawing.Point(3, 239);
        BTNAdd_List.Name = "BTNAdd_List";
        BTNAdd_List.Size = new System.Drawing.Size(247, 33);
        BTNAdd_List.TabIndex = 17;
        BTNAdd_List.Text = "افزودن به دفتر تلفن";
        BTNAdd_List.Click += new System.EventHandler(BTNAdd_List_Click);
        //
        // Lbl_Won
        //
        Lbl_Won.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
        Lbl_Won.Location = new System.Drawing.Point(-3, 3);
        Lbl_Won.Name = "Lbl_Won";
        Lbl_Won.Size = new System.Drawing.Size(252, 18);
        Lbl_Won.TabIndex = 0;
        Lbl_Won.Text = "لطفا هر شماره را در یک خط قرار دهید :";
        //
        // FRMPhoneBook_AddList
        //
        AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
        AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        ClientSize = new System.Drawing.Size(278, 305);
        Controls.Add(PanelEx1_NOTSend);
        FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
        KeyPreview = true;
        Name = "FRMPhoneBook_AddList";
        RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        ShowIcon = false;
        StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        Text = "افزودن گروهی شماره ها به دفترچه تلفن";
        Load += new System.EventHandler(FRMPhoneBook_AddList_Load_1);
        KeyDown += new System.Windows.Forms.KeyEventHandler(FRMPhoneBook_AddList_KeyDown);
        PanelEx1_NOTSend.ResumeLayout(false);
        GpStatuse.ResumeLayout(false);
        GpStatuse.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)PhoneBookGroupBindingSource).EndInit();
        ResumeLayout(false);
    }
}
