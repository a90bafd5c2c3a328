/*
 * Shows a UCMoein control in a dialog and returns the account Guid the user double-clicks. Each
 * constructor sets the control's context and a filter: a kol id, or the tafsil group. A
 * double-click stores the Guid in SelectedGuid and closes with OK, and Escape closes with Cancel.
 * Ctrl+S toggles the control's Status and starts a background reload, cancelling the previous
 * token. Closing the form calls Dispose, which cancels the pending token.
 */
using AccountingDal.Settings;
using AccountingUi.Hesab.Forms.UC;
using EntityCache.Base;
using EntityCache.Business.Accounting;
using FormCustom;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace AccountingUi.Hesab.Forms.Moein
{
    public class FRMMoein_Main : AccountingBaseForm
    {
        /// <summary>
        /// Source for the latest background load, replaced on every Ctrl+S and cancelled in
        /// Dispose.
        /// </summary>
        private CancellationTokenSource? _searchToken;
        private bool _isDisposed;
        private System.ComponentModel.IContainer components;
        private UCMoein ucMoein1;
        public Guid SelectedGuid => _selectedGuid;
        public FRMMoein_Main(string contextGuid, Guid kolId) : base(contextGuid)
        {
            try
            {
                InitializeComponent();

                ucMoein1.ContextGuid = contextGuid;
                ucMoein1.KolGuid = kolId;
                ucMoein1.Font = ApllicationSettings.APPSettings.Font;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        public FRMMoein_Main(string contextGuid, TafsilBusiness tafsil) : base(contextGuid)
        {
            try
            {
                InitializeComponent();

                ucMoein1.ContextGuid = contextGuid;
                ucMoein1.Font = ApllicationSettings.APPSettings.Font;
                // With a null tafsil, the control keeps the empty TafsilLevelGuid set in
                // InitializeComponent.
                if (tafsil != null)
                    ucMoein1.TafsilLevelGuid = tafsil.TafsilGroupGuid;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        private void FRMMoein_Main_KeyDown(object? sender, System.Windows.Forms.KeyEventArgs e)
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
                            ucMoein1.Status = !ucMoein1.Status;
                            // The previous token is cancelled before it is replaced, and the new
                            // one also cancels itself after 60 seconds.
                            _searchToken?.Cancel();
                            _searchToken = new CancellationTokenSource(TimeSpan.FromSeconds(60));
                            var token = _searchToken.Token;
                            // The task is not awaited, so the catch below covers only starting it,
                            // not errors raised inside the load.
                            Task.Run(() => ucMoein1.LoadDataAsync(token));
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        private Guid _selectedGuid = Guid.Empty;
        /// <summary>
        /// Wired to SelectHesab_DoubleClicked, so SelectedGuid stays Guid.Empty unless the dialog
        /// closed with OK.
        /// </summary>
        private void ucMoein1_SelectHesab_1(object? arg1, Guid selectedGuid)
        {
            try
            {
                _selectedGuid = selectedGuid;
                DialogResult = System.Windows.Forms.DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        public bool IsDisposed => base.IsDisposed || _isDisposed;
        protected override void Dispose(bool disposing)
        {
            try
            {
                // FormClosed calls Dispose and it may be called again later, so this flag makes
                // repeat calls return at once.
                if (_isDisposed)
                    return;
                _isDisposed = true;

                _searchToken?.Cancel();
                _searchToken?.Dispose();
                _searchToken = null;

                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }
        private void FRMMoein_Main_FormClosed(object? sender, System.Windows.Forms.FormClosedEventArgs e)
        {
            Dispose(true);
        }

        /// <summary>
        /// KeyPreview lets the form's KeyDown see Escape and Ctrl+S before the focused control
        /// does.
        /// </summary>
        private void InitializeComponent()
        {
            this.ucMoein1 = new UCMoein();
            this.SuspendLayout();
            // 
            // ucMoein1
            // 
            this.ucMoein1.ContextGuid = null;
            this.ucMoein1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucMoein1.KolGuid = new Guid("00000000-0000-0000-0000-000000000000");
            this.ucMoein1.Location = new System.Drawing.Point(0, 0);
            this.ucMoein1.Margin = new System.Windows.Forms.Padding(6, 8, 6, 8);
            this.ucMoein1.Name = "ucMoein1";
            this.ucMoein1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucMoein1.SearchString = "";
            this.ucMoein1.SelectMode = true;
            this.ucMoein1.Size = new System.Drawing.Size(753, 851);
            this.ucMoein1.Status = true;
            this.ucMoein1.TabIndex = 0;
            this.ucMoein1.TafsilLevelGuid = new Guid("00000000-0000-0000-0000-000000000000");
            this.ucMoein1.SelectHesab_DoubleClicked += new Action<object, Guid>(this.ucMoein1_SelectHesab_1);
            // 
            // FRMMoein_Main
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(753, 851);
            this.Controls.Add(this.ucMoein1);
            this.KeyPreview = true;
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Name = "FRMMoein_Main";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "[دفتر معین]";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FRMMoein_Main_FormClosed);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FRMMoein_Main_KeyDown);
            this.ResumeLayout(false);
        }
    }
}
