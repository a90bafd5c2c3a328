/*
 * Lets a report filter pick one account by code, at the level given to Init, and shows the
 * account's name next to the code. Typing, assigning SelectedCode and choosing in a picker all
 * lead to GetAsync on a pool thread. GetAsync fetches the account for the level, raises
 * OnHesabSelected when one is found, and posts the name back to the label. Each new lookup cancels
 * the previous one through the shared _token, and the checks in GetAsync stop cancelled or late
 * results from reaching the label.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.Hesab.Forms;
using AccountingUi.Hesab.Forms.KOL;
using AccountingUi.Hesab.Forms.Tafsil;
using EntityCache.Business.Accounting;
using FormCustom.UC;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using Serilog;
using ContentAlignment = System.Drawing.ContentAlignment;
// ReSharper disable InconsistentNaming

namespace AccountingUi.Report.UC.NewUserControls
{
    /// <summary>
    /// Code box with a name label. Typing or setting SelectedCode starts a background lookup at
    /// HesabLevel, and the search button opens a picker form instead. Call Init first, because
    /// ContextGuid stays null until then.
    /// </summary>
    public class UcSelectHesab : UserControl, IHasContext
    {
        /// <summary>
        /// Every lookup and every picker form is given this context.
        /// </summary>
        public string ContextGuid { get; private set; }
        /// <summary>
        /// Selects which business call GetAsync and the search button use. Any other level matches
        /// no case, so the name stays empty and the label shows "---".
        /// </summary>
        public ENHesabLevel HesabLevel { get; private set; }
        /// <summary>
        /// Written from the UI thread by the setter and from the pool thread by GetAsync.
        /// </summary>
        private long _selectedCode = 0;

        private System.ComponentModel.IContainer components = null;
        private Panel panel1;
        internal TextBox TXTCode;
        private Label lblName;
        private UcButtons btnSearch;

        /// <summary>
        /// The returned Task is never awaited, so lookups go on without waiting for handlers.
        /// </summary>
        public event Func<Task> OnHesabSelected;

        public long SelectedCode
        {
            get => _selectedCode;
            set
            {
                try
                {
                    _selectedCode = value;
                    // At level Nothing the value is only stored, and no lookup or event follows.
                    if (HesabLevel == ENHesabLevel.Nothing) return;
                    // Cancel the previous lookup so an earlier, slower reply cannot overwrite the
                    // label for a newer code. Each lookup also gives up after 60000 ms.
                    _token?.Cancel();
                    _token = new CancellationTokenSource(60000);
                    var token = _token.Token;
                    // The lambda reads _selectedCode when the task starts, not when it is queued.
                    Task.Run(() => GetAsync(_selectedCode, token));
                }
                catch (Exception exception)
                {
                    Log.Error(exception, "");
                }
            }
        }

        /// <summary>
        /// Only stores the values. A code that was set earlier is not looked up again until the
        /// text or SelectedCode changes.
        /// </summary>
        public void Init(string contextGuid, ENHesabLevel hesabLevel)
        {
            try
            {
                ContextGuid = contextGuid;
                HesabLevel = hesabLevel;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }


        private async Task GetAsync(long code, CancellationToken token)
        {
            // Typed codes reach SelectedCode this way too, written from the pool thread.
            _selectedCode = code;
            // Returns before any database call once a newer lookup has replaced this one or the
            // control is gone.
            if (token.IsCancellationRequested || IsDisposed) return;
            var name = "";
            try
            {


                switch (HesabLevel)
                {
                    case ENHesabLevel.Account:
                    {
                        // Account codes are narrowed to int here, while the Acc and Tafsil lookups
                        // take the long as it is.
                        var accountantHesab = await KolBusiness.GetAsync(ContextGuid, (int) code, token);
                        name = accountantHesab?.Name ?? "";
                        // Raised on a thread-pool thread, not the UI thread, so handlers that
                        // touch controls must marshal the work themselves.
                        if (accountantHesab != null) OnHesabSelected?.Invoke();
                        break;
                    }
                    case ENHesabLevel.Acc:
                    {
                        var accountantHesab = await MoeinBusiness.GetAsync(ContextGuid, code, token);
                        name = accountantHesab?.Name ?? "";
                        if (accountantHesab != null) OnHesabSelected?.Invoke();
                        break;
                    }
                    case ENHesabLevel.Tafsil:
                    {
                        var accountantHesab =
                            await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Accounting, code, "", token);
                        name = accountantHesab?.Name ?? "";
                        if (accountantHesab != null) OnHesabSelected?.Invoke();
                        break;
                    }
                }

                // BeginInvoke on a disposed control throws, so stop here. The check is repeated
                // inside because cancellation or disposal can happen before the posted delegate
                // runs.
                if (token.IsCancellationRequested || IsDisposed) return;
                // Labels can only be changed on the UI thread, so the result is posted there.
                BeginInvoke(new Action(() =>
                {
                    if (token.IsCancellationRequested || IsDisposed) return;
                    try
                    {
                        if (!string.IsNullOrEmpty(name))
                        {
                            lblName.Text = name;
                        }
                        else
                        {
                            // Shown when nothing matched or the name is empty. If the lookup
                            // threw, the label keeps its old text.
                            lblName.Text = "---";
                        }
                    }
                    catch (Exception exception)
                    {
                        Log.Error(exception, "");
                    }
                }));
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Starts non-null so the first Cancel has a source to act on. Each lookup replaces it with
        /// a new 60-second source.
        /// </summary>
        private CancellationTokenSource _token = new CancellationTokenSource();

        public UcSelectHesab()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Unlike the SelectedCode setter, this handler has no HesabLevel.Nothing check, so a level
        /// outside the three cases still runs GetAsync and sets the label to "---".
        /// </summary>
        private void TXTCode_TextChanged(object sender, EventArgs e)
        {
            try
            {

                _token?.Cancel();
                _token = new CancellationTokenSource(60000);
                var token = _token.Token;
                var code = TXTCode.Text.ParseToLong();
                Task.Run(() => GetAsync(code, token));
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// async void, so every exception has to be caught here, since none can reach the caller.
        /// </summary>
        private async void btnSearch_OnClick(object sender, EventArgs e)
        {
            try
            {
                switch (HesabLevel)
                {
                    case ENHesabLevel.Account:
                        {

                            var frm = new FRMKolMain(ContextGuid, "");
                            // Closing the picker without OK leaves the code, the label and the
                            // event untouched.
                            if (await frm.ShowAsync(this) != DialogResult.OK) return;
                            // This fetch by Guid has no token and no timeout.
                            var accountantHesab = await KolBusiness.GetAsync(ContextGuid, frm.SelectedGuid);
                            // Setting the text fires TXTCode_TextChanged, which starts a lookup.
                            // The SelectedCode assignment below cancels it and starts another.
                            TXTCode.Text = (accountantHesab?.Code ?? 0).ToString();
                            // Set at once from the picked account. The lookup started by the text
                            // change writes the same label again later.
                            lblName.Text = accountantHesab?.Name ?? "";

                            break;
                        }

                    case ENHesabLevel.Acc:
                        {
                            var frm = new FRMKolMoein(ContextGuid, true, "", false, null, null);
                            if (await frm.ShowAsync(this) != DialogResult.OK) return;
                            var accountantHesab = await MoeinBusiness.GetAsync(ContextGuid, frm.SelectedMoeinGuid);
                            TXTCode.Text = (accountantHesab?.Code ?? 0L).ToString();
                            lblName.Text = accountantHesab?.Name ?? "";

                            break;
                        }
                    case ENHesabLevel.Tafsil:
                        {
                            var frm = new FRMTafsil_Main(ContextGuid, null, "", null, EnMoeinTafsilRelationLevel.All);
                            if (await frm.ShowAsync(this) != DialogResult.OK) return;
                            var accountantHesab =
                                await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Accounting, frm.SelectedGuid);
                            TXTCode.Text = (accountantHesab?.Code ?? 0L).ToString();
                            lblName.Text = accountantHesab?.Name ?? "";

                            break;
                        }
                }

                // Parsed back from the text just written, so the picker's code becomes the stored
                // value and starts one more lookup.
                SelectedCode = TXTCode.Text.ParseToLong();
                // Together with the lookup started above, a host may see OnHesabSelected more than
                // once for one pick, and this one runs on the UI thread.
                OnHesabSelected?.Invoke();
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// InitializeComponent never assigns components, so only the base disposal does any work
        /// here. Pending lookups see IsDisposed and stop.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The panel fills the control. The code box sits at the right, with the search button to
        /// its left and the name label stretching over the remaining width. TextChanged and OnClick
        /// are wired here, so typing starts lookups as soon as the control is built.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel1 = new Panel();
            this.lblName = new Label();
            this.btnSearch = new UcButtons();
            this.TXTCode = new TextBox();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnSearch);
            this.panel1.Controls.Add(this.TXTCode);
            this.panel1.Controls.Add(this.lblName);
            this.panel1.Dock = DockStyle.Fill;
            this.panel1.Location = new Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(265, 34);
            this.panel1.TabIndex = 0;
            // 
            // lblName
            // 
            this.lblName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.lblName.Font = new Font("PeydaWeb Med", 9.749999F, FontStyle.Bold);
            this.lblName.ForeColor = Color.FromArgb(64, 64, 64);
            this.lblName.Location = new Point(4, 6);
            this.lblName.Name = "lblName";
            this.lblName.Size = new Size(113, 21);
            this.lblName.TabIndex = 7;
            this.lblName.Text = "---";
            this.lblName.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // btnSearch
            // 
            this.btnSearch.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnSearch.BackColor = Color.Transparent;
            this.btnSearch.CornerType = EnButtonCornerType.Rounded;
            this.btnSearch.DisplayText = "...";
            this.btnSearch.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.btnSearch.Guid = new Guid("00000000-0000-0000-0000-000000000000");
            this.btnSearch.IsShowMoreDetails = true;
            this.btnSearch.Location = new Point(124, 2);
            this.btnSearch.Margin = new Padding(4, 5, 4, 5);
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.RightToLeft = RightToLeft.Yes;
            this.btnSearch.Size = new Size(35, 30);
            this.btnSearch.TabIndex = 9;
            this.btnSearch.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.btnSearch.Type = EnButtonType.Default;
            this.btnSearch.OnClick += btnSearch_OnClick;
            // 
            // TXTCode
            // 
            this.TXTCode.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.TXTCode.BackColor = Color.White;
            this.TXTCode.Font = new Font("PeydaWeb Med", 9.749999F, FontStyle.Bold);
            this.TXTCode.ForeColor = Color.FromArgb(64, 64, 64);
            this.TXTCode.Location = new Point(163, 4);
            this.TXTCode.Name = "TXTCode";
            this.TXTCode.Size = new Size(100, 26);
            this.TXTCode.TabIndex = 8;
            this.TXTCode.TextChanged += new EventHandler(this.TXTCode_TextChanged);
            // 
            // UcSelectHesab
            // 
            this.AutoScaleDimensions = new SizeF(8F, 20F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.Transparent;
            this.Controls.Add(this.panel1);
            this.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.Margin = new Padding(4, 5, 4, 5);
            this.Name = "UcSelectHesab";
            this.RightToLeft = RightToLeft.Yes;
            this.Size = new Size(265, 34);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
