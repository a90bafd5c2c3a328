/*
 * An account filter at the Kol level with three modes, chosen by radio buttons: a range typed into
 * two code boxes, one account picked in ucSelectHesab1, or all accounts. Type reads the checked
 * button, and the code properties turn the active mode into numbers, with defaults for blank
 * boxes. Every radio or text change runs RefreshPanel and RefreshTitle, so only the active mode's
 * inputs stay enabled and the pane header summarises the choice. SetData works the other way,
 * picking a mode from two codes.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Forms;
using PacketParser.Entities.Interfaces;
using Serilog;

namespace AccountingUi.Report.UC.NewUserControls;

public partial class UcKolNew : UserControl, IHasContext
{
    private bool _enable = true;
    string _contextGuid;
    /// <summary>
    /// Set this before use. It reaches both code boxes, and ucSelectHesab1 is initialised for the
    /// Kol level only when the value is non-empty.
    /// </summary>
    public string ContextGuid
    {
        get
        {
            return _contextGuid;
        }
        set
        {
            _contextGuid = value;
            TXTCode1.ContextGuid = _contextGuid;
            TXTCode2.ContextGuid = _contextGuid;
            if (!string.IsNullOrEmpty(_contextGuid))
            {
                ucSelectHesab1.Init(ContextGuid, PacketParser.Entities.ENHesabLevel.Kol );
            }
        }
    }
    #region Properties
    public bool Enable
    {
        get
        {
            return _enable;
        }
        set
        {
            // The state is taken from UcPane1.Expand. A collapsed pane shows the disabled header
            // and an expanded one gets the summary, and assigning this property is how the
            // constructor and UcPane1_OnCollapse refresh it.
            _enable = UcPane1.Expand;
            if (_enable)
            {
                this.RefreshTitle();
            }
            else
            {
                UcPane1.Title = "فیلتر حساب کل غیر فعال";
            }
        }
    }
    public SearchType Type
    {
        get
        {
            if (RBFromCode.Checked)
                return SearchType.FromCode2Code;
            else if (RBSpecialCode.Checked)
                return SearchType.SpecialCode;
            else
                return SearchType.All;
        }
        // Checking one button unchecks the others and fires RBFromCode_CheckedChanged, which
        // refreshes panel and title. Any value other than the two named ones selects All.
        set
        {
            switch (value)
            {
                case SearchType.FromCode2Code:
                    RBFromCode.Checked = true;
                    break;
                case SearchType.SpecialCode:
                    RBSpecialCode.Checked = true;
                    break;
                default:
                    RBAllCodes.Checked = true;
                    break;
            }
        }
    }
    /// <summary>
    /// In range mode a blank or zero start code reads as 1, so an empty TXTCode1 gives 1. In the
    /// other modes it reads 0.
    /// </summary>
    public long Code_1
    {
        get
        {
            if (RBFromCode.Checked)
                if (PacketParser.Utilities.ParseToLong(TXTCode1.Text, 0) == 0)
                    return 1;
                else
                    return PacketParser.Utilities.ParseToLong(TXTCode1.Text, 0);
            else
                return 0;
        }
        set
        {
            TXTCode1.Text = value.ToString().Trim();
        }
    }
    public long Code_2
    {
        get
        {
            // In range mode a blank upper code falls back to the same 9999999 as All mode, so
            // the range runs from the start code to the last code.
            if (RBFromCode.Checked)
                if (PacketParser.Utilities.ParseToLong(TXTCode2.Text, 0) == 0)
                    return 9999999;
                else
                    return PacketParser.Utilities.ParseToLong(TXTCode2.Text, 0);
            else if (RBAllCodes.Checked)
                return 9999999;
            else
                return 0;
        }
        set
        {
            TXTCode2.Text = value.ToString().Trim();
        }
    }
    // The names the journal and trial-balance filters read the range under, as UcMoeinNew has them: one account reads
    // as the range from its code to its code.
    public long CodeFrom
    {
        get => Type == SearchType.SpecialCode ? PacketParser.Utilities.ParseToLong(Code_Special, 0) : Code_1;
        set => Code_1 = value;
    }
    public long CodeTo
    {
        get => Type == SearchType.SpecialCode ? PacketParser.Utilities.ParseToLong(Code_Special, 0) : Code_2;
        set => Code_2 = value;
    }
    public string SpecialCode { get => Code_Special; set => Code_Special = value; }
    public string Code_Special
    {
        get
        {
            // Returns an empty string unless single-account mode is active, so callers check Type
            // before parsing. The setter stores the code in any mode, with 0 as the parse
            // fallback.
            if (RBSpecialCode.Checked)
                return this.ucSelectHesab1.SelectedCode.ToString();
            else
                return "";
        }
        set
        {
            this.ucSelectHesab1.SelectedCode = PacketParser.Utilities.ParseToLong(value, 0);
        }
    }
    #endregion
    /// <summary>
    /// In range mode the header goes through the Code_1 and Code_2 getters, so blank boxes show as
    /// 1 and 9999999.
    /// </summary>
    private void RefreshTitle()
    {
        try
        {
            if (Type == SearchType.SpecialCode)
            {
                UcPane1.Title = "کد " + this.Code_Special;
            }
            else if (Type == SearchType.FromCode2Code)
            {
                UcPane1.Title = string.Format("از کد {0} تا کد {1}", Code_1, Code_2);
            }
            else
            {
                UcPane1.Title = "کلیه حسابها";
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }
    private void RefreshPanel()
    {
        try
        {
            // With All checked, both the range panel and ucSelectHesab1 end up disabled.
            PanelBetweenCode.Enabled = RBFromCode.Checked;
            ucSelectHesab1.Enabled = RBSpecialCode.Checked;
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    #region Event

    public event Action OnExpandChanged;

    #endregion Event

    public UcKolNew()
    {
        try
        {
            this.InitializeComponent();
            // The designer leaves PanelBetweenCode disabled while RBFromCode starts checked, so
            // this call brings the enabled state into line.
            RefreshPanel();

            // Expand and collapse both go to one handler, which reads UcPane1.Expand to choose the
            // height.
            UcPane1.OnExpandEvent += UcPane1_OnCollapse;

            UcPane1.OnCollapseEvent += UcPane1_OnCollapse;
            UcPane1.ExpandeHeight = 155;

            this.ucSelectHesab1.OnHesabSelected += UcSelectHesab1_OnHesabSelected;

            // Running the setter once makes the header match the pane's initial Expand state.
            this.Enable = Enable;
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    public void UcPane1_OnCollapse()
    {
        try
        {
            this.Enable = this.Enable;
            if (this.UcPane1.Expand)
            {
                this.Height = 155;
            }
            else
            {
                this.Height = 42;
            }


            this.OnExpandChanged?.Invoke();
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    private async Task UcSelectHesab1_OnHesabSelected()
    {
        try
        {
            // BeginInvoke needs a window handle, so the handler polls every 100 ms until one
            // exists and gives up once the control is disposed.
            while (!IsHandleCreated)
            {
                await Task.Delay(100);
                if (IsDisposed)
                    return;
            }
            if (IsDisposed)
                return;

            // RefreshTitle touches controls, so it is queued onto the UI thread. Disposal is
            // checked again because the control may close before the queued call runs.
            this.BeginInvoke(new Action(() =>
            {
                if (IsDisposed)
                    return;
                try
                {
                    this.RefreshTitle();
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

    #region Event Handler

    private void TXTCode1_TextChanged(object sender, EventArgs e)
    {
        this.RefreshTitle();
    }

    private void RBFromCode_CheckedChanged(object sender, EventArgs e)
    {
        try
        {
            RefreshPanel();
            RefreshTitle();
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }


    #endregion

    /// <summary>
    /// As UcMoeinNew.SetData: both codes at zero or below mean all accounts, equal codes one account, else a range.
    /// </summary>
    public void SetData(long codeFrom, long codeTo)
    {
        try
        {
            // For example, (0, 0) selects All and (5, 5) selects account 5. (3, 0) selects a range
            // whose TXTCode2 holds 0, which Code_2 reads back as 9999999. Type is set before the
            // codes, so the radio change enables the right inputs first.
            if (codeFrom <= 0 && codeTo <= 0)
                Type = SearchType.All;
            else if (codeFrom == codeTo)
            {
                Type = SearchType.SpecialCode;
                Code_Special = codeFrom.ToString();
            }
            else
            {
                Type = SearchType.FromCode2Code;
                Code_1 = codeFrom;
                Code_2 = codeTo;
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    public enum SearchType : short
    {
        All,
        FromCode2Code,
        SpecialCode
    }
}
