/*
 * Lets the user pick an account by typing its code, by choosing it from a search dialog, or by
 * clearing it, and shows the resolved name in the label and pane title. Init stores the context
 * and the guids, and the lookup paths do nothing until a context is set. Every lookup cancels the
 * previous CancellationTokenSource, replaces it with a 60-second one and runs on the thread pool.
 * Each lookup checks the token before and after the await and again on the UI thread, so a
 * cancelled lookup never writes to the controls.
 */
using AccountingDal.Settings.ApllicationSettings;
using AccountingUi.Hesab;
using AccountingUi.Properties;
using EntityCache.Business.Accounting;
using FormCustom;
using FormCustom.UC;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Drawing;
using System.Windows.Forms;
using Utilities = PacketParser.Utilities;


namespace AccountingUi.Report.UC.NewUserControls
{
    public partial class UcBankSandouqMoein : UserControl, IHasContext
    {
        /// <summary>
        /// Shared by every lookup path; replacing it cancels any lookup still running.
        /// </summary>
        CancellationTokenSource _token = new CancellationTokenSource();
        public UcBankSandouqMoein()
        {
            try
            {
                InitializeComponent();
                ControlUtilities.Transelate(this);
                // Expanding and collapsing both go to one handler, which reads UcPane1.Expand to
                // tell them apart.
                UcPane1.OnExpandEvent += UcPane1_OnCollapse;
                UcPane1.OnCollapseEvent += UcPane1_OnCollapse;
                UcPane1.ExpandeHeight = 69;
                Enable = Enable;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
        public string ContextGuid { get; private set; }

        private long _selectedCode;
        /// <summary>
        /// Setting this starts a lookup by code, but only after Init has supplied a context; before
        /// that it only stores the value.
        /// </summary>
        public long SelectedCode
        {
            get { return _selectedCode; }
            set
            {
                try
                {
                    _selectedCode = value;
                    if (string.IsNullOrEmpty(ContextGuid))
                        return;
                    _token?.Cancel();
                    _token = new CancellationTokenSource(TimeSpan.FromSeconds(60));
                    var token = _token.Token;
                    var _ = Task.Run(() => GetAsync(_selectedCode, token));
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                }
            }
        }

        public event Action OnExpandChanged;
        public Guid? MoeinGuid { get; private set; }

        public Guid? TafsilGuid { get; private set; }
        public Color TextForeColor
        {
            get { return lblName.ForeColor; }
            set { lblName.ForeColor = value; }
        }
        private bool _enable = true;
        public bool Enable
        {
            get => _enable; set
            {
                // The assigned value is not used: the state always follows UcPane1.Expand, so
                // "Enable = Enable" elsewhere only refreshes the pane's second title from the
                // label or the translated inactive text.
                _enable = UcPane1.Expand;
                if (_enable)
                    UcPane1.Title2 = lblName.Text;
                else
                    UcPane1.Title2 = Utilities.GetTranslate("غیر فعال");
            }
        }

        public bool ShowExpandIcon
        {
            get => UcPane1.ShowExpandIcon;
            set => UcPane1.ShowExpandIcon = value;
        }
        /// <summary>
        /// Call this before the lookups can run, since they need ContextGuid. With a null or empty
        /// moeinGuid the method stops after storing the values and setting up the tooltips, so no
        /// lookup starts.
        /// </summary>
        public void Init(string contextGuid, Guid? tafsilGuid, Guid? moeinGuid, bool allowGuidNull = false)
        {
            try
            {
                ContextGuid = contextGuid;
                TafsilGuid = tafsilGuid;
                MoeinGuid = moeinGuid;

                var tooltip = new ToolTip();
                tooltip.SetToolTip(btnSearch, Utilities.GetTranslate("انتخاب حساب معین"));
                tooltip.SetToolTip(picRemove, Utilities.GetTranslate("حذف حساب معین"));

                // The remove picture only responds, and shows its active image, when the caller
                // allows a null account.
                picRemove.Enabled = allowGuidNull;
                picRemove.Image = allowGuidNull ? Resources.NP_close : Resources.NP_close_2;

                if ((moeinGuid ?? Guid.Empty) == Guid.Empty)
                    return;

                _token?.Cancel();
                _token = new CancellationTokenSource(TimeSpan.FromSeconds(60));
                var token = _token.Token;
                var _ = Task.Run(() => GetAsync(token));
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Resolves a typed code to a name and MoeinGuid; MoeinGuid becomes null when nothing is
        /// found.
        /// </summary>
        private async Task GetAsync(long code, CancellationToken token)
        {
            try
            {
                _selectedCode = code;
                if (token.IsCancellationRequested || IsDisposed)
                    return;
                var business = await MoeinBusiness.GetAsync(ContextGuid, code, token, "");
                string name = business?.Name ?? "";

                MoeinGuid = business?.Guid;
                if (token.IsCancellationRequested || IsDisposed)
                    return;
                // Control updates are marshalled to the UI thread because this code runs on a pool
                // thread.
                BeginInvoke(new Action(() =>
                                        {
                                            if (token.IsCancellationRequested || IsDisposed)
                                                return;
                                            try
                                            {
                                                // An empty or missing name shows "---" instead.
                                                if (!string.IsNullOrEmpty(name))
                                                    lblName.Text = name;
                                                else
                                                    lblName.Text = "---";
                                                Enable = Enable;
                                            }
                                            catch (Exception ex)
                                            {
                                                WebErrorLog.Instance.StartLog(ex);
                                            }
                                        }));
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
        /// <summary>
        /// Resolves the current MoeinGuid to a name and code, storing 0 as the code when nothing is
        /// found.
        /// </summary>
        private async Task GetAsync(CancellationToken token)
        {
            try
            {
                if (token.IsCancellationRequested || IsDisposed)
                    return;
                if (!(MoeinGuid != null && MoeinGuid.Value != Guid.Empty))
                    return;
                var business = await MoeinBusiness.GetAsync(ContextGuid, MoeinGuid.Value, "", token);
                string name = business?.Name ?? "";

                _selectedCode = business?.Code ?? 0;
                if (token.IsCancellationRequested || IsDisposed)
                    return;
                BeginInvoke(new Action(() =>
                {
                    if (token.IsCancellationRequested || IsDisposed)
                        return;
                    try
                    {
                        if (!string.IsNullOrEmpty(name))
                            lblName.Text = name;
                        else
                            lblName.Text = "---";
                        // Writing the code into the text box raises TextChanged, which starts a
                        // lookup by code. For example, a guid that resolves to code 1203 sets the
                        // text to "1203", and that parsed value is looked up again. Codes of 0 or
                        // below leave the box empty.
                        if (_selectedCode <= 0)
                            txtCode.Text = "";
                        else
                            txtCode.Text = _selectedCode.ToString();
                        Enable = Enable;
                    }
                    catch (Exception ex)
                    {
                        WebErrorLog.Instance.StartLog(ex);
                    }
                }));
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
        /// <summary>
        /// Resizes the control to 69 when expanded and 30 when collapsed, then raises
        /// OnExpandChanged so the host can re-layout.
        /// </summary>
        public void UcPane1_OnCollapse()
        {
            try
            {
                Enable = Enable;
                if (UcPane1.Expand)
                    Height = 69;
                else
                    Height = 30;
                OnExpandChanged?.Invoke();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Fires on every keystroke. Each change cancels the lookup still in flight, so only the
        /// latest text produces a result.
        /// </summary>
        private void TXTCode_TextChanged(object sender, EventArgs e)
        {
            try
            {
                _token?.Cancel();
                _token = new CancellationTokenSource(TimeSpan.FromSeconds(60));
                var token = _token.Token;
                var code = Utilities.ParseToLong(txtCode.Text);
                var _ = Task.Run(() => GetAsync(code, token));
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Needs a TafsilGuid to open the selection dialog; without one the click does nothing.
        /// </summary>
        private async void btnSearch_OnClick(object sender, EventArgs e)
        {
            try
            {
                if ((TafsilGuid ?? Guid.Empty) == Guid.Empty)
                    return;
                var frm = new frmMoeinTafsil(ContextGuid, TafsilGuid.Value, true);
                this.CheckVisibility();
                
                // Cancelling the dialog or closing it with no current row leaves the selection
                // unchanged.
                if (await frm.ShowAsync(this) != DialogResult.OK || frm.Current == null)
                    return;
                
                MoeinGuid = frm.Current.MoeinGuid;

                _token?.Cancel();
                _token = new CancellationTokenSource(TimeSpan.FromSeconds(60));
                var token = _token.Token;
                var _ = Task.Run(() => GetAsync(token));
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Clears the account, code and label directly, without a lookup; clearing the text box
        /// still raises TextChanged.
        /// </summary>
        private void picRemove_Click(object sender, EventArgs e)
        {
            try
            {
                MoeinGuid = null;
                Enable = Enable;
                _selectedCode = 0;
                txtCode.Text = "";
                lblName.Text = "---";
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private void txtCode_Enter(object sender, EventArgs e)
        {
            txtCode.BackColor = APPSettings.TXTBackColorFocusedV6;
        }

        private void txtCode_Leave(object sender, EventArgs e)
        {
            txtCode.BackColor = APPSettings.TXTColorLosetFocuse;
        }

        /// <summary>
        /// The Return key opens the search dialog through the button, in the same way as clicking
        /// it.
        /// </summary>
        private void txtCode_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode != Keys.Return)
                    return;
                btnSearch.PerformClick();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
    }
}
