/*
 * Lets the user choose an account at one of three levels (Kol, Moein, Tafsil) by typing its code,
 * by picking it in a browse dialog, or by being handed its Guid, and shows the account's name in a
 * label. Init must run first, because it sets the context, the level and any starting Guid that
 * every lookup reads. Each lookup cancels the one before it through the shared
 * CancellationTokenSource, runs on the thread pool, and posts its label update back with
 * BeginInvoke. OnHesabSelected is raised when a lookup by code finds an entity and after a dialog
 * selection is confirmed.
 */
using AccountingDal.Settings;
using AccountingUi.Report.UC.NewUserControls;
using FormCustom.UC;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using Serilog;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Drawing;
using System.Windows.Forms;
using EntityCache.Business.Accounting;
using AccountingUi.Hesab.Forms;
using AccountingUi.Hesab.Forms.KOL;
using AccountingUi.Hesab.Forms.Tafsil;

namespace AccountingUi.Report.UC.NewUserControls
{
    public partial class UcSelectHesab : UserControl, IHasContext
    {
        #region Properties

        /// <summary>
        /// Raised both from the thread-pool lookup and from the UI-thread button handler, and the
        /// returned Task is not awaited in either place, so handlers cannot assume which thread
        /// they run on.
        /// </summary>
        public event Func<Task> OnHesabSelected;

        /// <summary>
        /// Written directly by the lookups and by picRemove_Click, so those writes bypass the
        /// setter and start no new lookup.
        /// </summary>
        private long _selectedCode;

        /// <summary>
        /// Shared by every lookup: starting one cancels this source and replaces it with a new one
        /// that also cancels itself after 60000 ms, so a lookup is abandoned when a newer one
        /// starts or after one minute.
        /// </summary>
        private CancellationTokenSource _token = new CancellationTokenSource();
        /// <summary>
        /// Context
        /// </summary>
        public string ContextGuid { get; private set; }

        /// <summary>
        /// With None, the SelectedCode setter starts no lookup; the lookup switches have no None
        /// case, so the name stays empty.
        /// </summary>
        public ENHesabLevel HesabLevel { get; private set; }

        public long SelectedCode
        {
            get => _selectedCode;
            // Stores the code first, then, unless the level is None, cancels any pending lookup
            // and starts a lookup by code that refreshes the label and Guid.
            set
            {
                try
                {
                    _selectedCode = value;
                    if (HesabLevel == ENHesabLevel.None) return;

                    //Start the timer
                    _token?.Cancel();
                    _token = new CancellationTokenSource(60000);
                    var token = _token.Token;

                    // Fire-and-forget: the setter returns at once, and GetAsync logs its own
                    // exceptions.
                    Task.Run(() => GetAsync(_selectedCode, token));

                }
                catch (Exception exception)
                {
                    Log.Error(exception, "");
                }

            }
        }

        /// <summary>
        /// Null when nothing is selected, when the Remove icon was clicked, or when a lookup by
        /// code found no entity.
        /// </summary>
        public Guid? Guid { get; private set; }

        public Color TextForeColor { get => lblName.ForeColor; set => lblName.ForeColor = value; }
        #endregion

        #region Methods

        /// <summary>
        /// allowGuidNull decides whether the Remove icon is clickable and which image it shows; a
        /// non-empty guid triggers a background lookup that fills in both the code and the name.
        /// </summary>
        public void Init(string contextGuid, ENHesabLevel hesabLevel, Guid? guid = null, bool allowGuidNull = false)
        {
            try
            {
                ContextGuid = contextGuid;

                HesabLevel = hesabLevel;
                Guid = guid;

                // Null and Guid.Empty both count as no selection, so no lookup is started for
                // either.
                if ((guid ?? System.Guid.Empty) != System.Guid.Empty)
                {
                    //Start the timer
                    _token?.Cancel();
                    _token = new CancellationTokenSource(60000);
                    var token = _token.Token;

                    Task.Run(() => GetAsync(token));
                }

                // to display a tool tip on controls
                var tool = new ToolTip();
                // The tooltip text joins a fixed prefix with the level's display name before
                // translating it, so each level gets its own wording.
                tool.SetToolTip(btnSearch, ("انتخاب " + hesabLevel.GetDisplay()).GetTranslate());
                tool.SetToolTip(picRemove, ("حذف " + hesabLevel.GetDisplay()).GetTranslate());

                picRemove.Enabled = allowGuidNull;
                picRemove.Image = allowGuidNull ? Properties.Resources.NP_close : Properties.Resources.NP_close_2;



            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }


        }

        /// <summary>
        /// Resolves a code to an entity at the current level. On a miss the name is empty, Guid
        /// becomes null and the label shows "---"; for example, text that parses to 0 and matches
        /// nothing shows "---" without raising the event.
        /// </summary>
        private async Task GetAsync(long code, CancellationToken token)
        {
            try
            {
                _selectedCode = code;

                // Checked before any database call, so a lookup that was superseded before it
                // started does no work.
                if (token.IsCancellationRequested || this.IsDisposed) return;
                {
                    var name = "";
                    switch (HesabLevel)
                    {
                        case ENHesabLevel.Kol:
                            {
                                var entity = await KolBusiness.GetAsync(ContextGuid, (int)code, token, "");
                                name = entity?.Name ?? "";
                                Guid = entity?.Guid;
                                // Raised before the label update is posted, so a handler may still
                                // see the previous name in lblName.
                                if (entity != null) OnHesabSelected?.Invoke();
                                break;
                            }
                        case ENHesabLevel.Moein:
                            {
                                var entity = await MoeinBusiness.GetAsync(ContextGuid, code, token, "");
                                name = entity?.Name ?? "";
                                Guid = entity?.Guid;
                                if (entity != null) OnHesabSelected?.Invoke();
                                break;
                            }
                        case ENHesabLevel.Tafsil:
                            {
                                var entity = await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Accounting, code, "", token);
                                name = entity?.Name ?? "";
                                Guid = entity?.Guid;
                                if (entity != null) OnHesabSelected?.Invoke();
                                break;
                            }
                    }

                    // Checked again because the await may have taken long enough for a newer
                    // lookup to cancel this one; only a lookup that is still current writes the
                    // label.
                    if (!token.IsCancellationRequested && !IsDisposed)
                        this.BeginInvoke(new Action(() =>
                        {
                            try
                            {
                                if (!string.IsNullOrEmpty(name))
                                    lblName.Text = name;
                                else
                                    lblName.Text = "---";
                            }
                            catch (Exception e)
                            {
                                Log.Error(e, "");
                            }

                        }));
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }

        }

        /// <summary>
        /// Resolves the stored Guid to an entity, then fills in both the name and the code. Writing
        /// txtCode.Text fires TXTCode_TextChanged, which starts a second lookup by code, and that
        /// lookup raises OnHesabSelected if the entity is found.
        /// </summary>
        private async Task GetAsync(CancellationToken token)
        {
            try
            {
                if (token.IsCancellationRequested || this.IsDisposed) return;
                {
                    if ((Guid ?? System.Guid.Empty) != System.Guid.Empty)
                    {
                        var name = "";
                        switch (HesabLevel)
                        {
                            case ENHesabLevel.Kol:
                                {
                                    var entity = await KolBusiness.GetAsync(ContextGuid, Guid.Value, token, "");
                                    name = entity?.Name ?? "";
                                    _selectedCode = entity?.Code ?? 0;
                                    break;
                                }
                            case ENHesabLevel.Moein:
                                {
                                    var entity = await MoeinBusiness.GetAsync(ContextGuid, Guid.Value, "", token);
                                    name = entity?.Name ?? "";
                                    _selectedCode = entity?.Code ?? 0;
                                    break;
                                }
                            case ENHesabLevel.Tafsil:
                                {
                                    var entity = await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Accounting, Guid.Value, "", token);
                                    name = entity?.Name ?? "";
                                    _selectedCode = entity?.Code ?? 0;
                                    break;
                                }
                        }

                        if (!token.IsCancellationRequested && !IsDisposed)
                            this.BeginInvoke(new Action(() =>
                            {
                                try
                                {
                                    if (!string.IsNullOrEmpty(name)) lblName.Text = name;
                                    else lblName.Text = "---";

                                    // A miss leaves the code at 0, which is shown as an empty box
                                    // rather than "0".
                                    if (SelectedCode <= 0) txtCode.Text = "";
                                    else txtCode.Text = SelectedCode.ToString();
                                }
                                catch (Exception e)
                                {
                                    Log.Error(e, "");
                                }

                            }));
                    }
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }


        }

        public UcSelectHesab()
        {
            InitializeComponent();
        }
        #endregion

        #region Events
        /// <summary>
        /// Every keystroke cancels the pending lookup and starts a new one, so only the text that
        /// was typed last can update the label. The code is parsed here on the UI thread and
        /// captured, so the background task never reads the textbox.
        /// </summary>
        private void TXTCode_TextChanged(object sender, EventArgs e)
        {
            try
            {
                //Start the timer
                _token?.Cancel();
                _token = new CancellationTokenSource(60000);
                var token = _token.Token;

                var code = txtCode.Text.ParseToLong(0);
                Task.Run(() => GetAsync(code, token));

            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }

        }

        /// <summary>
        /// Opens the browse dialog for the current level. Cancelling the dialog returns before the
        /// event is raised. On OK, the chosen entity is reloaded by its Guid, and its code and name
        /// are written straight into the controls.
        /// </summary>
        private  async void btnSearch_OnClick(object sender, EventArgs e)
        {
            try
            {
                switch (HesabLevel)
                {
                    case ENHesabLevel.Kol:
                        {
                            var f = new FRMKolMain(ContextGuid);
                            if (await f.ShowAsync(this) == DialogResult.OK)
                            {
                                var entity = await KolBusiness.GetAsync(ContextGuid, f.SelectedGuid, CancellationToken.None);
                                Guid = entity?.Guid;
                                // If the entity is not found, the box shows "0" and the label is
                                // blank rather than "---".
                                txtCode.Text = (entity?.Code ?? 0).ToString();
                                lblName.Text = entity?.Name ?? "";
                            }
                            else return;
                        }
                        // Setting txtCode.Text above has already started a lookup through
                        // TextChanged; the SelectedCode assignment after the switch cancels that
                        // lookup and starts its own.
                        break;
                    case ENHesabLevel.Moein:
                        {
                            var f = new FRMKolMoein(ContextGuid, true);
                            if (await f.ShowAsync(this) == DialogResult.OK)
                            {
                                var entity = await MoeinBusiness.GetAsync(ContextGuid, f.SelectedMoeinGuid, "", CancellationToken.None);
                                Guid = entity?.Guid;
                                txtCode.Text = (entity?.Code ?? 0).ToString();
                                lblName.Text = entity?.Name ?? "";
                            }
                            else return;
                        }
                        break;
                    case ENHesabLevel.Tafsil:
                        {
                            var f = new FRMTafsil_Main(ContextGuid);
                            if (await f.ShowAsync(this) == DialogResult.OK)
                            {
                                var entity = await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Accounting, f.SelectedGuid, "", CancellationToken.None);
                                Guid = entity?.Guid;
                                txtCode.Text = (entity?.Code ?? 0).ToString();
                                lblName.Text = entity?.Name ?? "";
                            }
                            else return;
                        }
                        break;
                }

                // Routing the code through the setter starts another lookup, which raises
                // OnHesabSelected again if it finds the entity, so a single dialog selection can
                // raise the event twice.
                SelectedCode = txtCode.Text.ParseToLong();

                OnHesabSelected?.Invoke();
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Clears the selection without raising OnHesabSelected. Emptying the textbox fires
        /// TextChanged, which starts a lookup for the parsed empty text; that lookup is what sets
        /// the label back to "---" later on.
        /// </summary>
        private void picRemove_Click(object sender, EventArgs e)
        {
            try
            {
                _selectedCode = 0;
                Guid = null;

                txtCode.Text = "";
                lblName.Text = "---";
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private void txtCode_Enter(object sender, EventArgs e)
        {
            // The focus colours come from application settings, so each selector changes colour in
            // the same way as the other text boxes.
            txtCode.BackColor = ApllicationSettings.APPSettings.TXTBackColorFocusedV6;
        }

        private void txtCode_Leave(object sender, EventArgs e)
        {
            txtCode.BackColor = ApllicationSettings.APPSettings.TXTColorLosetFocuse;
        }



        private void txtCode_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Enter opens the browse dialog; the typed code has already been looked up by
                // TextChanged.
                if (e.KeyCode != Keys.Return) return;
                btnSearch.PerformClick();
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
        #endregion
    }
}
