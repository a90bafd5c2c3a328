/*
 * A picker window that hosts one UCKol control filling the form and starts loading its data in the
 * background when constructed. When the control raises SelectHesab with a non-empty Guid, the form
 * stores it in SelectedGuid and closes with OK. Escape clears SelectedGuid and closes with Cancel.
 * Ctrl+S flips the control's Status and reloads with an empty search string. Closing the form
 * disposes it once, guarded by a flag.
 */
using AccountingDal.Settings;
using FormCustom;
using PacketParser.Entities;
using Serilog;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using static AccountingUi.Hesab.Forms.UC.UCKol;
namespace AccountingUi.Hesab.Forms.KOL
{
    public partial class FRMKolMain : AccountingBaseForm
    {
        private bool _isDisposed;
        private IContainer? components = null;
        private UC.UCKol ucKol1;
        public Guid SelectedGuid { get; private set; } = Guid.Empty;

        public FRMKolMain(string contextGuid, string searchString = "") : base(contextGuid)
        {
            InitializeComponent();
            // The token source cancels after 60000 ms, which gives the background load a
            // one-minute limit.
            var ct = new CancellationTokenSource(60000).Token;
            ucKol1.ContextGuid = contextGuid;
            ucKol1.Font = ApllicationSettings.APPSettings.Font;
            // The task is not awaited, so the constructor returns before loading finishes.
            Task.Run(() => ucKol1.LoadDataAsync(ContextGuid, searchString, ct));
        }

        public bool SelectMode
        {
            get { return ucKol1.SelectMode; }
            set { ucKol1.SelectMode = value; }
        }

        private void ucKol1_SelectHesab(object sender, Guid selectedGuid)
        {
            try
            {
                // An empty Guid leaves the form open and SelectedGuid unchanged.
                if (selectedGuid == Guid.Empty) return;

                SelectedGuid = selectedGuid;
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, "");
            }
        }

        private void FRMKolMain_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // KeyPreview, set in InitializeComponent, lets the form see these keys before the
                // hosted control does.
                if (e.KeyCode == Keys.Escape)
                {
                    SelectedGuid = Guid.Empty;
                    DialogResult = DialogResult.Cancel;
                    Close();
                }
                if (e.KeyCode == Keys.S)
                {
                    if (e.Control == true)
                    {
                        ucKol1.Status = !ucKol1.Status;
                        var ct = new CancellationTokenSource(60000).Token;
                        Task.Run(() => ucKol1.LoadDataAsync(ContextGuid, "", ct));
                    }
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, "");
            }
        }

        /// <summary>
        /// Also reports true once this class's Dispose has set the flag, even if base disposal then
        /// threw.
        /// </summary>
        public bool IsDisposed => base.IsDisposed || this._isDisposed == true;

        protected override void Dispose(bool disposing)
        {
            try
            {
                // The flag turns repeated calls, such as the one made from FormClosed followed by
                // later ones, into no-ops.
                if (this._isDisposed == true) return;
                this._isDisposed = true;

                if (disposing == true) this.components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        private void FRMKolMain_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Disposing on close means this instance can't be shown again, but SelectedGuid stays
            // readable because it is a plain auto-property.
            Dispose(true);
        }
        #region ios
        private void InitializeComponent()
        {
            ucKol1 = new UC.UCKol();
            SuspendLayout();
            // 
            // ucKol1
            // 
            ucKol1.ContextGuid = null;
            ucKol1.Dock = DockStyle.Fill;
            ucKol1.Location = new Point(0, 0);
            ucKol1.Margin = new Padding(6, 8, 6, 8);
            ucKol1.Name = "ucKol1";
            ucKol1.RightToLeft = RightToLeft.Yes;
            ucKol1.SearchString = "";
            ucKol1.SelecteKolGuid = new Guid("00000000-0000-0000-0000-000000000000");
            ucKol1.SelectMode = true;
            ucKol1.SelectMoeinMode = false;
            ucKol1.Size = new Size(768, 882);
            ucKol1.Status = true;
            ucKol1.TabIndex = 0;
            ucKol1.SelectHesab += ucKol1_SelectHesab;
            // 
            // FRMKolMain
            // 
            AutoScaleDimensions = new SizeF(9F, 20F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(768, 882);
            Controls.Add(ucKol1);
            KeyPreview = true;
            Margin = new Padding(4, 5, 4, 5);
            Name = "FRMKolMain";
            RightToLeft = RightToLeft.Yes;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "[حسابهای دفتر کل]";
            FormClosed += FRMKolMain_FormClosed;
            KeyDown += FRMKolMain_KeyDown;
            ResumeLayout(false);
        }

        #endregion

    }
}
