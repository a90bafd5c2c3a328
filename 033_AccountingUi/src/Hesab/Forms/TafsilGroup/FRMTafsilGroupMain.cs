/*
 * Hosts a tafsil-group user control that fills the form, loads its data asynchronously behind a
 * waiting indicator, and in select mode hands back the chosen group's Guid. When the control
 * raises its selection event with a non-empty Guid, the form stores it in SelecteTafsilLevelGuid,
 * sets DialogResult to OK and closes. Escape closes with Cancel, and Ctrl+S toggles the control's
 * Status. Closing calls Dispose, which a flag guards so that only the first call does anything.
 */
#region Using Directives
using System;
using System.Windows.Forms;
using AccountingUi.Hesab.Forms.UC;
using FormCustom;
using FormCustom.Waiting;
#endregion

namespace AccountingUi.Hesab.Forms.TafsilGroup
{
    public partial class FRMTafsilGroupMain : AccountingBaseForm
    {

        #region Field
        //بررسی می کند فرم دوباره بسته نشود
        private bool _isDisposed;
        #endregion


        #region Constuctor
        public FRMTafsilGroupMain(string contextGuid,bool selectMode):base(contextGuid)
        {
            try
            {
                InitializeComponent();

                if (selectMode)
                {
                    Text = @"لطفا گروه تفصیلی را انتخاب نمایید...";
                }

     
                ucTafsilLevel1.ContextGuid = contextGuid;
                ucTafsilLevel1.Font = AccountingDal.Settings.ApllicationSettings.APPSettings.Font;
                ucTafsilLevel1.SelecMode = selectMode;

                // The token is cancelled after 60000 ms, which is one minute, and it is passed
                // into the load below.
                var token = new System.Threading.CancellationTokenSource(60000).Token;

                // Calling LoadDataAsync starts the load here; the resulting task and this form are
                // handed to the Waiter.
                new Waiter(@"بارگذاری داده", this, ucTafsilLevel1.LoadDataAsync(token), false);

               

            }
            catch (Exception exception)
            {
                // Failures during construction are only logged, so the form may still open with
                // the control partly set up.
                Serilog.Log.Error(exception, "");
            }
        }
        #endregion

        #region Properties
       
        /// <summary>
        /// Also reports true once this form's own Dispose has run, not only when the base form says
        /// so.
        /// </summary>
        public bool IsDisposed => base.IsDisposed || _isDisposed;
        public Guid SelecteTafsilLevelGuid { get; private set; }
        #endregion


        #region Events

        private void ucKol1_SelectHesab(object sender, Guid selectedGuid)
        {
            try
            {

                if (selectedGuid == Guid.Empty)
                    return;

                this.DialogResult = DialogResult.OK;
                Close();

            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }
        private void FRMKolMain_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Escape)
                {
                    this.DialogResult = DialogResult.Cancel;
                    Close();
                }


                // Each Ctrl+S press flips the control's Status flag.
                if (e.KeyCode == Keys.S && e.Control)
                {
                    ucTafsilLevel1.Status = !ucTafsilLevel1.Status;
                }

            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }
        private void ucTafsilLevel1_SelectHesab(object sender, Guid selectedGuid)
        {
            try
            {

                // An empty Guid is not a real selection, so the form stays open and its result is
                // left unchanged.
                if (selectedGuid == Guid.Empty)
                    return;

                // The Guid is stored before Close so that a caller can still read it once the form
                // has closed.
                SelecteTafsilLevelGuid = selectedGuid;
                this.DialogResult = DialogResult.OK;
                Close();

            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }

        private void FRMTafsilLevelMain_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Disposes as soon as the form is closed.
            Dispose(true);
        }

        protected override void Dispose(bool disposing)
        {
            try
            {

                // Makes every call after the first do nothing, for example a later dispose after
                // this FormClosed call.
                if (_isDisposed)
                    return;

                // The flag is set before anything is disposed, so a call made again from inside
                // base.Dispose returns at once.
                _isDisposed = true;
                components?.Dispose();

                base.Dispose(disposing);

            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }
        #endregion


    }
}
