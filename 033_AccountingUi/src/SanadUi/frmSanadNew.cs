using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using EntityCache.Business;
using FormCustom.Cache;
using PacketParser.Entities;

namespace AccountingUi.SanadUi
{
    /// <summary>
    /// The voucher form: it hosts the voucher editor (UcSanadNew) for one voucher and carries out
    /// the editor's save, delete, new-voucher and cover-print requests. A saved or deleted
    /// voucher closes the form with OK.
    /// </summary>
    public class frmSanadNew : CacheBaseForm
    {
        private readonly UcSanadNew ucSanad;
        private readonly IMenuAccess _access;
        private SanadBusiness _sanad;

        private readonly Guid _uid;

        public frmSanadNew(string contextGuid, SanadBusiness sanad, IMenuAccess access = null) : this(contextGuid, access)
        {
            _sanad = sanad ?? throw new ArgumentNullException(nameof(sanad));
        }

        /// <summary>
        /// For the voucher dialogs that load their voucher as they open: the voucher with this guid, or a new one
        /// where the guid is empty.
        /// </summary>
        protected frmSanadNew(string contextGuid, Guid uid, IMenuAccess access) : this(contextGuid, access)
        {
            _uid = uid;
        }

        private frmSanadNew(string contextGuid, IMenuAccess access) : base(contextGuid)
        {
            _access = access;
            ucSanad = new UcSanadNew { ContextGuid = contextGuid, Dock = DockStyle.Fill };
            SuspendLayout();
            ClientSize = new System.Drawing.Size(1100, 650);
            RightToLeft = RightToLeft.Yes;
            StartPosition = FormStartPosition.CenterScreen;
            Text = PacketParser.Utilities.GetTranslate("سند حسابداری");
            Controls.Add(ucSanad);
            ResumeLayout(false);
            ucSanad.OnSaveRequest += SaveAsync;
            ucSanad.OnDeleteRequest += DeleteAsync;
            ucSanad.OnCreateRequest += CreateAsync;
            ucSanad.OnPrintCoverRequest += PrintCoverAsync;
            Load += frmSanadNew_Load;
        }

        /// <summary>
        /// The form of the voucher with this number. A number no voucher has throws (the callers
        /// check the number first and log what they catch).
        /// </summary>
        public static async Task<frmSanadNew> GetFactoryAsync(string contextGuid, int sanadNo, IMenuAccess access)
        {
            var sanad = await SanadBusiness.GetAsync(contextGuid, sanadNo)
                        ?? throw new ArgumentException($"No voucher has number {sanadNo}.", nameof(sanadNo));
            return new frmSanadNew(contextGuid, sanad, access);
        }

        private async void frmSanadNew_Load(object sender, EventArgs e)
        {
            try
            {
                _sanad ??= _uid == Guid.Empty
                    ? await SanadBusiness.GenerateNewWithDefaultsAsync(ContextGuid, token: Token)
                    : await SanadBusiness.GetAsync(ContextGuid, _uid, Token);
                Text = $"{PacketParser.Utilities.GetTranslate("سند حسابداری")} {_sanad.SanadNo}";
                // The editor's designer already wires its buttons and menus; wiring them again
                // (initActions true) would run each click twice.
                await ucSanad.SetSanadAsync(_sanad, _access, false);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        private async Task SaveAsync()
        {
            try
            {
                var res = await _sanad.SaveAsync(EnSystem.Sanad, Token, false);
                if (res.HasError)
                {
                    this.ShowError(await res.GetErrorMessageAsync());
                    return;
                }

                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        private async Task DeleteAsync()
        {
            try
            {
                if (MessageBox.Show(this, PacketParser.Utilities.GetTranslate("مایل به حذف سند جاری هستید ؟"),
                        PacketParser.Utilities.GetTranslate("پیغام سیستم"), MessageBoxButtons.YesNo,
                        MessageBoxIcon.Question, MessageBoxDefaultButton.Button2,
                        MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading) != DialogResult.Yes)
                    return;
                var res = await _sanad.RemoveAsync(EnSystem.Sanad, cancellationToken: Token);
                if (res.HasError)
                {
                    this.ShowError(await res.GetErrorMessageAsync());
                    return;
                }

                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        private Task PrintCoverAsync()
        {
            try
            {
                new Dialogs.frmSanadCoverPrint(ContextGuid, _sanad.Guid).ShowDialog(this);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }

            return Task.CompletedTask;
        }

        private async Task CreateAsync()
        {
            try
            {
                _sanad = await SanadBusiness.GenerateNewWithDefaultsAsync(ContextGuid, token: Token);
                Text = $"{PacketParser.Utilities.GetTranslate("سند حسابداری")} {_sanad.SanadNo}";
                await ucSanad.SetSanadAsync(_sanad, _access, false);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }
    }
}
