/*
 * Runs a three-pane account picker. Choosing a row in the kol pane reloads the moein pane for that
 * row and empties the tafsil pane. Picking a moein passes its Guid to the tafsil pane and stores
 * it in MoeinGuid. Picking a tafsil stores TafsilGuid and ends the dialog with OK, so the caller
 * reads both properties afterwards. Escape closes the form, and closing disposes it once through
 * the _isDisposed guard.
 */
using System;
using System.Windows.Forms;
using AccountingDal;
using FormCustom;
using PacketParser;
using AccountingDal.Access.Interfaces;
using AccountingDal.Settings.ApllicationSettings;
using AccountingUi.Hesab.Forms.UC;
using PacketParser.Entities;
using System.Threading.Tasks;
using SmartAssembly.Attributes;





namespace AccountingUi.Hesab_Specify.UI
{
	[DoNotObfuscate]
    public partial class frmKolMoeinTafsil : AccountingBaseForm
    {
        #region " Fields & Properties "
        /// <summary>
        /// Set on the first Dispose call so that later calls return at once.
        /// </summary>
        private bool _isDisposed;
        /// <summary>
        /// Stays Guid.Empty until a tafsil row is picked; it is only meaningful when the dialog
        /// returns OK.
        /// </summary>
        public Guid TafsilGuid
        {
            get { return tafsilGuid; }
            set
            {
                tafsilGuid = value;
            }
        }
        /// <summary>
        /// Set on every moein pick, so it can hold a value even when the dialog is closed before a
        /// tafsil is chosen.
        /// </summary>
        public Guid MoeinGuid { get { return moeinGuidGuid; } set { moeinGuidGuid = value; } }

        private Guid tafsilGuid = Guid.Empty;
        private Guid moeinGuidGuid = Guid.Empty;
        
        #endregion

        #region " Constructors "


        /// <summary>
        /// Every pane gets the same context before any data loads, but only the tafsil pane
        /// receives the menu access.
        /// </summary>
        public frmKolMoeinTafsil(string contextGuid, IMenuAccess menu) : base(contextGuid)
        {
            try
            {

            InitializeComponent();

            
            ucKol1.ContextGuid = contextGuid;
            ucMoein1.ContextGuid = contextGuid;
            ucTafsil1.ContextGuid = contextGuid;
			ucTafsil1.Access = menu;


            ucKol1.Font = ucMoein1.Font = ucTafsil1.Font = APPSettings.Font;

            // The kol list loads on a thread-pool task that is not awaited, so the constructor
            // returns before the list is filled. The catch below covers only the synchronous
            // setup.
            Task.Run(() => ucKol1.LoadDataAsync(ContextGuid));
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
            }
        }
        #endregion

        #region " RowEnter "

        /// <summary>
        /// The event argument is overwritten with ucKol1.SelecteKolGuid, so the pane's own
        /// selection decides which moein list loads.
        /// </summary>
        private void ucKol1_RowEnter(object sender, Guid selectedGuid)
        {
            try
            {
                // The moein pane is cleared before it gets the new KolGuid, and the tafsil pane is
                // cleared after, so rows from the previous kol never remain below.
                ucMoein1.Clear();
                selectedGuid = ucKol1.SelecteKolGuid;
                ucMoein1.KolGuid = selectedGuid;
                ucTafsil1.Clear();
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }


        #endregion

        #region " MoeinSelection "

        /// <summary>
        /// The Guid argument is ignored; ucMoein1.SelectedGuid is read instead.
        /// </summary>
        private void ucMoein1_SelectHesab(object sender, Guid e)
        {
            try
            {
                ucTafsil1.Focus();
                ucTafsil1.MoeinGuid = ucMoein1.SelectedGuid;
                MoeinGuid = ucMoein1.SelectedGuid;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }

        }

        #endregion

        #region " TafsilSelectHesab "


        private void ucTafsil1_SelectHesab(object arg1, Guid arg2)
        {
            try
            {
                    TafsilGuid = ucTafsil1.SelectedGuid;
                // Setting DialogResult on a modal form ends ShowDialog, which returns OK with
                // TafsilGuid already filled.
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }
        #endregion

        private void frmKolMoeinTafsil_Load(object sender, EventArgs e)
        {
            try
            {
                ucMoein1.BTNSelect.Visible = false;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }
        private void frmKolMoeinTafsil_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Only Escape is handled. Closing a modal form this way gives the caller
                // DialogResult.Cancel.
                switch (e.KeyCode)
                {

                    case Keys.Escape:
                        Close();
                        break;
                }
            }
            catch (Exception ex)
            {

                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }
        #region " Disposed "
		[DoNotObfuscate]
        public new bool IsDisposed => base.IsDisposed || _isDisposed;
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed) return;

                _isDisposed = true;

                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
            }
        }
        /// <summary>
        /// Disposes as soon as the form closes; the guard in Dispose makes a second Dispose from
        /// the caller harmless.
        /// </summary>
        private void frmKolMoeinTafsil_FormClosed(object sender, FormClosedEventArgs e)
        {
            Dispose(true);
        }


        #endregion

    }
}
