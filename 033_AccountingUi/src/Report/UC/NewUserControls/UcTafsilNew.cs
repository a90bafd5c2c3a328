using System;
using System.Threading.Tasks;
using System.Windows.Forms;
using PacketParser;
using PacketParser.Entities;
using FormCustom;
using FormCustom.Forms;
using FormCustom.UC;
using Utilities = PacketParser.Utilities;

namespace AccountingUi.Report.UC.NewUserControls
{
    /// <summary>
    /// The detail-account (tafsil) box of the report filters: all accounts, a code range or one account, as the
    /// moein box (UcMoeinNew) is for moeins.
    /// </summary>
    public partial class UcTafsilNew : UserControl, PacketParser.Entities.Interfaces.IHasContext
    {
        private string _contextGuid;
        private bool _enable = true;

        public event Action OnExpandChanged;

        public enum SearchType : short
        {
            All,
            FromCode2Code,
            SpecialCode
        }

        public string ContextGuid
        {
            get { return _contextGuid; }
            set
            {
                _contextGuid = value;
                this.txtCodeFrom.ContextGuid = _contextGuid;
                this.txtCodeTo.ContextGuid = _contextGuid;

                // The code boxes get the context even when it is empty, but the account pickers
                // are only initialised for a real context.
                if (string.IsNullOrEmpty(_contextGuid))
                    return;

                this.ucSelectHesab1.Init(ContextGuid, ENHesabLevel.Tafsil);
            }
        }

        public bool Enable
        {
            get
            {
                return _enable;
            }
            set
            {
                _enable = this.UcPane1.Expand;
                if (_enable)
                {
                    RefreshTitle();
                    return;
                }
                this.UcPane1.Title2 = Utilities.GetTranslate("غیر فعال");
            }
        }

        public SearchType Type
        {
            get => rbtnFromCode.Checked ? SearchType.FromCode2Code :
                   rbtnSpecialCode.Checked ? SearchType.SpecialCode :
                   SearchType.All;
            set
            {
                switch (value)
                {
                    case SearchType.FromCode2Code: rbtnFromCode.Checked = true; break;
                    case SearchType.SpecialCode: rbtnSpecialCode.Checked = true; break;
                    default: rbtnAllCodes.Checked = true; break;
                }
            }
        }

        public long CodeFrom
        {
            get
            {
                switch (Type)
                {
                    case SearchType.FromCode2Code:
                        // An empty, non-numeric or zero entry becomes 1, so a range is never
                        // reported as starting at 0.
                        return Utilities.ParseToLong(txtCodeFrom.Text, 0) == 0
                                 ? 1 : Utilities.ParseToLong(txtCodeFrom.Text, 0);

                    case SearchType.SpecialCode:
                        // In Specific mode both ends are the selected code; 0 if nothing is
                        // selected.
                        return Utilities.ParseToLong(SpecialCode, 0);

                    default:
                        return 0;
                }
            }
            set => this.txtCodeFrom.Text = value.ToString().Trim();
        }

        public long CodeTo
        {
            get
            {
                switch (Type)
                {
                    case SearchType.FromCode2Code:
                        // A blank "to" code falls back to the same upper bound as All, so a range
                        // with an empty upper bound runs from the start code to the last code.
                        return Utilities.ParseToLong(txtCodeTo.Text, 0) == 0
                                 ? 9999999 : Utilities.ParseToLong(txtCodeTo.Text, 0);

                    case SearchType.SpecialCode:
                        return Utilities.ParseToLong(SpecialCode, 0);

                    // All gives the range 0..9999999, which assumes no code is longer than seven
                    // digits.
                    case SearchType.All:
                        return 9999999;

                    default:
                        return 0;
                }
            }
            set => this.txtCodeTo.Text = value.ToString().Trim();
        }

        public string SpecialCode
        {
            // Empty unless Specific mode is on, so callers can't read a stale selection from
            // another mode.
            get => rbtnSpecialCode.Checked ? this.ucSelectHesab1.SelectedCode.ToString() : "";
            set => this.ucSelectHesab1.SelectedCode = Utilities.ParseToLong(value, 0);
        }

        public bool ShowExpandIcon
        {
            get => UcPane1.ShowExpandIcon;
            set => UcPane1.ShowExpandIcon = value;
        }

        private void RefreshTitle()
        {
            try
            {
                // A failure here is logged and swallowed, so the title may be left as it was.
                if (Type == SearchType.SpecialCode)
                    UcPane1.Title2 = Utilities.GetTranslate("کد " + SpecialCode);
                else if (Type == SearchType.FromCode2Code)
                    UcPane1.Title2 = Utilities.GetTranslate($"از کد {CodeFrom} تا کد {CodeTo}");
                else
                    UcPane1.Title2 = Utilities.GetTranslate("کلیه حسابها");
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private void RefreshPanel()
        {
            try
            {
                PanelBetweenCode.Enabled = rbtnFromCode.Checked;
                this.ucSelectHesab1.Enabled = rbtnSpecialCode.Checked;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        public UcTafsilNew()
        {
            try
            {
                InitializeComponent();
                this.Transelate();
                this.UcPane1.OnExpandEvent += UcPane1_OnCollapse;
                this.UcPane1.OnCollapseEvent += UcPane1_OnCollapse;
                this.UcPane1.ExpandeHeight = 181;
                this.ucSelectHesab1.OnHesabSelected += this.UcSelectHesab1_OnHesabSelected;
                // The assigned value is ignored by the setter; this only brings the title in line
                // with the pane's starting Expand state.
                this.Enable = this.Enable;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);

            }
        }

        private void TXTCode1_TextChanged(object sender, EventArgs e)
        {
            RefreshTitle();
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
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        public void UcPane1_OnCollapse()
        {
            try
            {
                // The pane has just expanded or collapsed, so re-evaluate Enable to switch the
                // title between the current choice and the disabled text.
                this.Enable = this.Enable;
                if (this.UcPane1.Expand)
                    this.Height = 181;
                else
                    this.Height = 30;
                this.OnExpandChanged?.Invoke();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);

            }
        }

        private async Task UcSelectHesab1_OnHesabSelected()
        {
            try
            {
                // The selection event can fire before this control has a window handle, and
                // BeginInvoke needs one, so this polls every 100 ms until the handle exists and
                // stops if the control is disposed first.
                while (!this.IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (this.IsDisposed) return;
                }

                if (this.IsDisposed) return;

                // RefreshTitle touches controls, so it is posted to the UI thread; disposal is
                // checked again inside because the control can close before the posted call runs.
                this.BeginInvoke((Action)(() =>
                {
                    if (this.IsDisposed) return;
                    try { RefreshTitle(); }
                    catch (Exception ex) { WebErrorLog.Instance.StartLog(ex); }
                }));
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        public void SetData(long codeFrom, long codeTo)
        {
            try
            {
                // Both codes at zero or below mean All; equal codes mean one specific account,
                // e.g. (1105, 1105); anything else is taken as a range.
                if (codeFrom <= 0 && codeTo <= 0)
                    Type = SearchType.All;
                else if (codeFrom == codeTo)
                {
                    // Type is set before the code, because SpecialCode reads back empty unless
                    // Specific is checked.
                    Type = SearchType.SpecialCode;
                    SpecialCode = codeFrom.ToString();
                }
                else
                {
                    Type = SearchType.FromCode2Code;
                    this.CodeFrom = codeFrom;
                    this.CodeTo = codeTo;
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
    }
}
