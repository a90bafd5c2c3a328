/*
 * Hosts a UCMoein list control that fills a dialog and turns its double-click selection into a
 * dialog result. Each constructor builds the control and sets its context and font, then sets a
 * kol id, a tafsil group guid or a search string. Only the context-only constructor starts loading
 * at once, in the background with a 60-second timeout, and it hides the select button. Escape
 * cancels the dialog, and Ctrl+S flips the control's Status and reloads it. Closing the form calls
 * Dispose, which cancels the stored search token once; SelectedGuid holds the chosen id when the
 * result is OK.
 */
using AccountingDal.Settings;
using AccountingUi.Hesab.Forms.UC;
using EntityCache.Business.Accounting;
using FormCustom.Cache;
using Serilog;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace AccountingUi.Hesab.Forms.Moein
{
    public class FRMMoein_Main : CacheBaseForm
    {
        private System.ComponentModel.IContainer components;
        private UCMoein ucMoein1;
        private Guid _selectedGuid = Guid.Empty;
        /// <summary>
        /// Cancelled and replaced before each stored load, and cancelled again in Dispose so an
        /// unfinished load stops with the form.
        /// </summary>
        private CancellationTokenSource _searchToken = new CancellationTokenSource();
        /// <summary>
        /// Lets Dispose run its body only once, since FormClosed calls it and the framework may
        /// call it again later.
        /// </summary>
        private bool _isDisposed;
        bool Status = true;
        public FRMMoein_Main(string contextGuid, Guid kolId)
            : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                ucMoein1.ContextGuid = contextGuid;
                ucMoein1.KolGuid = kolId;
                // The font is applied after InitializeComponent, so it overrides any font the
                // designer code set.
                ucMoein1.Font = ApllicationSettings.APPSettings.Font;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        public FRMMoein_Main(string contextGuid, TafsilBusiness tafsil)
            : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                ucMoein1.ContextGuid = contextGuid;
                ucMoein1.Font = ApllicationSettings.APPSettings.Font;
                ucMoein1.TafsilLevelGuid = tafsil.TafsilGroupGuid;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public FRMMoein_Main(string contextGuid) : base(contextGuid)
        {
            // These repeat the field initializers, so the token from the initializer exists and is
            // cancelled a few lines below.
            _selectedGuid = Guid.Empty;
            _searchToken = new CancellationTokenSource();
            Status = true;
            try
            {
                InitializeComponent();
                ucMoein1.ContextGuid = contextGuid;
                ucMoein1.Font = ApllicationSettings.APPSettings.Font;
                _searchToken?.Cancel();
                // 60000 ms means the load is cancelled after 60 seconds, even if no one cancels it
                // by hand.
                _searchToken = new CancellationTokenSource(60000);
                var tkn = _searchToken.Token;
                // The task is discarded, not awaited, so the catch below only sees exceptions
                // thrown while the task is being started.
                _ = Task.Run(() =>
                {
                    return ucMoein1.LoadDataAsync(tkn);
                });
                ucMoein1.BTNSelect.Visible = false;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        public FRMMoein_Main(string contextGuid, string searchString)
            : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                ucMoein1.ContextGuid = contextGuid;
                ucMoein1.Font = ApllicationSettings.APPSettings.Font;
                ucMoein1.SearchString = searchString;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        public Guid SelectedGuid
        {
            get
            {
                return _selectedGuid;
            }
        }
        private void FRMMoein_Main_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            try
            {
                switch (e.KeyCode)
                {
                    case System.Windows.Forms.Keys.Escape:
                        DialogResult = System.Windows.Forms.DialogResult.Cancel;
                        Close();
                        break;
                    case System.Windows.Forms.Keys.S:
                        if (e.Control)
                        {
                            // The reload uses a new 60-second token that is not kept in
                            // _searchToken, so Dispose cannot cancel it.
                            ucMoein1.Status = !ucMoein1.Status;
                            CancellationToken tkn = new CancellationTokenSource(60000).Token;
                            _ = Task.Run(() =>
                            {
                                return ucMoein1.LoadDataAsync(tkn);
                            });
                        }
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void ucMoein1_SelectHesab_1(object arg1, Guid selectedGuid)
        {
            try
            {
                // The id is stored before DialogResult is set, because setting it on a modal form
                // closes the form and the caller then reads SelectedGuid.
                _selectedGuid = selectedGuid;
                DialogResult = System.Windows.Forms.DialogResult.OK;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }


        /// <summary>
        /// Uses new, not override, so code holding a base-class reference still sees only
        /// base.IsDisposed.
        /// </summary>
        public new bool IsDisposed => base.IsDisposed || _isDisposed;

        protected override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed)
                {
                    return;
                }
                _isDisposed = true;

                // Stops a background load started by the context-only constructor; setting the
                // field to null makes a later Cancel call here skip safely.
                _searchToken?.Cancel();
                _searchToken = null;

                components?.Dispose();

                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void FRMMoein_Main_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
        {
            try
            {
                 // Closing the form disposes it at once, and the guard makes the framework's later
                 // Dispose call do nothing.
                 Dispose(true);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void ucMoein1_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// KeyPreview is set to true here, so the form's KeyDown handler gets Escape and Ctrl+S
        /// even while the docked control has focus.
        /// </summary>
        private void InitializeComponent()
        {
            ucMoein1 = new UCMoein();
            SuspendLayout();
            // 
            // ucMoein1
            // 
            ucMoein1.ContextGuid = null;
            ucMoein1.Dock = System.Windows.Forms.DockStyle.Fill;
            ucMoein1.KolGuid = Guid.Empty;
            ucMoein1.Location = new System.Drawing.Point(0, 0);
            ucMoein1.Margin = new System.Windows.Forms.Padding(6, 8, 6, 8);
            ucMoein1.Name = "ucMoein1";
            ucMoein1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            ucMoein1.SearchString = "";
            ucMoein1.SelectMode = true;
            ucMoein1.Size = new System.Drawing.Size(753, 851);
            ucMoein1.Status = true;
            ucMoein1.TabIndex = 0;
            ucMoein1.TafsilLevelGuid = Guid.Empty;
            ucMoein1.SelectHesab_DoubleClicked += ucMoein1_SelectHesab_1;
            ucMoein1.Load += ucMoein1_Load;
            // 
            // FRMMoein_Main
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(753, 851);
            Controls.Add(ucMoein1);
            KeyPreview = true;
            Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            Name = "FRMMoein_Main";
            RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            Text = "[دفتر معین]";
            FormClosed += FRMMoein_Main_FormClosed;
            KeyDown += FRMMoein_Main_KeyDown;
            ResumeLayout(false);
        }
    }
}
