/*
 * Runs a dialog that issues or edits a payment cheque under the Entezami status. The constructor
 * stores the business object, menu access and a tafsil Guid, then starts SetDataAsync in the
 * background. SetDataAsync loads the cheque, starts the user control's init and sets the title on
 * the UI thread. On Load, a tafsil picker runs if no tafsil Guid was supplied. Confirm validates
 * the control's input, copies it onto the cheque, asks FrmCheckTekrari about matching numbers,
 * then saves the business object and the control's selections, and closes with OK only when no
 * error was collected.
 */
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.DefaultsCoding;
using PacketParser.Entities;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Khazane.Pardakht;
using FormCustom;
using FormCustom.UC;
using AccountingDal.Access.Interfaces;
using AccountingUi.Hesab.Forms.Tafsil;
using AccountingUi.Khazane.Pardakht;
using AccountingUi.Khazane.UserControls;
using Utilities = PacketParser.Utilities;

namespace AccountingUi.Khazane
{
    public partial class frmPardakhtAssuranceCheque : AccountingBaseForm
    {
        /// <summary>
        /// Business object passed to the constructor; SetDataAsync loads the cheque through it, and
        /// the confirm handler fills its account fields and saves it.
        /// </summary>
        public PardakhtChequeEntezamiBusiness Cheque { get; private set; }

        /// <summary>
        /// Cheque loaded by SetDataAsync; it stays null until that load finishes, and the confirm
        /// handler reads it directly.
        /// </summary>
        public PardakhtCheckShBusiness PardakhtCheque { get; private set; }
        public IMenuAccess Access { get; private set; }
        /// <summary>
        /// Comes from the constructor argument's DebitTafsilGuid, or from the picker in the Load
        /// handler when that is empty; at save time it fills the tafsil on both debit and credit
        /// sides.
        /// </summary>
        public Guid TafsilGuid { get; private set; }

        private async Task SetDataAsync()
        {
            try
            {
                // Gives the background work a 60 second limit (60000 ms); each later check returns
                // quietly once it expires or the form is disposed.
                var token = new CancellationTokenSource(60000).Token;
                var tmp = await Cheque.GetPardakhtChequeAsync(ENCheckSHStatus.Entezami);
                PardakhtCheque = tmp;
                // Control initialization is started without being awaited, so the title setup
                // below does not wait for it.
                Task.Run(() => ucCheque.InitAsync(ContextGuid, PardakhtCheque, Access));
                if (IsDisposed || token.IsCancellationRequested) return;
                // BeginInvoke needs the form handle, and this code starts from the constructor, so
                // it polls every 100 ms until the handle exists.
                while (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested) return;
                }
                if (IsDisposed || token.IsCancellationRequested) return;

                // Marshals the title update to the UI thread; the check is repeated inside because
                // the form may close between queuing and running.
                BeginInvoke(new Action(() =>
                {
                    if (IsDisposed || token.IsCancellationRequested) return;
                    try
                    {
                        // An empty or missing Guid means a new document and picks the issue title,
                        // otherwise the edit title; an Aval2re cheque gets a suffix appended.
                        Text = (PardakhtCheque?.Guid ?? Guid.Empty) == Guid.Empty ?
                            Utilities.GetTranslate("صدور سند انتظامی") :
                            Utilities.GetTranslate("ویرایش سند انتظامی");
                        if (PardakhtCheque?.Aval2re == true)
                            Text += Utilities.GetTranslate(" ابتدای دوره");
                    }
                    catch (Exception e)
                    {
                        Serilog.Log.Error(e, "");
                    }
                }));
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
            }
        }

        /// <summary>
        /// A null _str leaves TafsilGuid empty, which makes the Load handler ask for one.
        /// </summary>
        public frmPardakhtAssuranceCheque(string contextGuid, PardakhtChequeEntezamiBusiness _str, IMenuAccess _menu) : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                Cheque = _str;
                Access = _menu;
                TafsilGuid = _str?.DebitTafsilGuid ?? Guid.Empty;
                ucCheque.Focus();
                // Loading is started without awaiting, so construction returns at once.
                Task.Run(SetDataAsync);
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
            }
        }

        private async void frmPardakhtAssuranceCheque_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Escape and F5 match the button captions; every other key is passed to the user
                // control.
                switch (e.KeyCode)
                {
                    case Keys.Escape:
                        BTNClose.PerformClick();
                        return;
                    case Keys.F5:
                        BTNInsert.PerformClick();
                        return;
                }

                await ucCheque.KeysDownAsync(e);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        private void BTNClose_OnClick(object sender, EventArgs e)
        {
            try
            {
                DialogResult = DialogResult.Cancel;
                Close();
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        private async void BTNInsert_OnClick(object sender, EventArgs e)
        {
            ReturnedSaveFuncInfo returnedValue = new ReturnedSaveFuncInfo();

            try
            {
                // A new cheque gets its Guid here so the duplicate check and Cheque.ChequeGuid can
                // refer to it before anything is saved.
                if (PardakhtCheque.Guid == Guid.Empty)
                {
                    PardakhtCheque.Guid = Guid.NewGuid();
                }

                // Both checks run before anything is copied, so every missing-field error is
                // reported together.
                if (ucCheque.Number.Trim() == "")
                    returnedValue.AddError(system, Utilities.GetTranslate("لطفا سریال چک را وارد کنید ."));

                if (ucCheque.SelectedBankGuid == Guid.Empty)
                    returnedValue.AddError(Utilities.GetTranslate("بانک مشخص نشده است"));

                if (!returnedValue.HasError)
                {
                    PardakhtCheque.RowDesc = ucCheque.Description.FixString() ?? "";
                    PardakhtCheque.SayadiIdentity = ucCheque.SayadiIdentity;
                    PardakhtCheque.SayadiName = ucCheque.SayadiName.FixString()?.Trim() ?? "";
                    PardakhtCheque.SayadiNationalCode = ucCheque.SayadiNationalCode;
                    PardakhtCheque.DateSaresid = ucCheque.DateM;
                    PardakhtCheque.SetPrice(system, ucCheque.Price);
                    PardakhtCheque.Number = ucCheque.Number;
                    PardakhtCheque.BankTafsilGuid = ucCheque.SelectedBankGuid;
                    PardakhtCheque.SayadiRegistered = ucCheque.SayadiRegistered;

                    // Credit moein and tafsil are filled only when empty, so an edited cheque
                    // keeps the accounts it already has.
                    if (PardakhtCheque.CreditMoeinGuid == Guid.Empty) PardakhtCheque.CreditMoeinGuid = ParentDefaults.MoeinCoding.CLSMoein_HesabEntezami_Ma;
                    if ((PardakhtCheque?.CreditTafsilGuid ?? Guid.Empty) == Guid.Empty) PardakhtCheque.CreditTafsilGuid = TafsilGuid;

                    PardakhtCheque.MetaData ??= new PacketParser.Entities.MetaData.PardakhtChequeShMetaData();
                    PardakhtCheque.MetaData.ChequeType = ucCheque.ChequeType;

                    // Aval2re cheques also record the Entezami moein and the tafsil in their A2re
                    // fields.
                    if (PardakhtCheque.Aval2re)
                    {
                        PardakhtCheque.A2re_MoeinGuid = ParentDefaults.MoeinCoding.CLSMoein_HesabEntezami_Ma;
                        PardakhtCheque.A2re_TafsilGuid = TafsilGuid;
                    }

                    // Built with the number and the cheque's Guid; the dialog is shown only when
                    // Count is above zero, and Cancel there returns at once without showing
                    // messages or closing the form.
                    var dlgUcCheqCheck = new FrmCheckTekrari(ContextGuid, PardakhtCheque.Number, PardakhtCheque.Guid, Access);

                    if (dlgUcCheqCheck.Count > 0)
                        FormCustom.Utilities.CheckVisibility(this);

                    if (dlgUcCheqCheck.Count > 0 && dlgUcCheqCheck.ShowDialog(this) == DialogResult.Cancel)
                    {
                        returnedValue.AddWarning("DialogResult is Cancel");
                        dlgUcCheqCheck.Dispose();
                        return;
                    }
                    else
                    {
                        dlgUcCheqCheck.Dispose();
                        Cheque.ChequeGuid = PardakhtCheque.Guid;

                        // Current cashier is used only when none is set yet.
                        if (Cheque.CashierGuid == Guid.Empty) Cheque.CashierGuid = CashierBusiness.GetCurrentCashierGuid(ContextGuid);

                        Cheque.DebitMoeinGuid = ParentDefaults.MoeinCoding.CLSMoein29995;
                        Cheque.DebitTafsilGuid = TafsilGuid;

                        Cheque.CreditMoeinGuid = ParentDefaults.MoeinCoding.CLSMoein_HesabEntezami_Ma;
                        Cheque.CreditTafsilGuid = TafsilGuid;

                        Cheque.Description = ucCheque.Description;

                        returnedValue.AddReturnedValue(await Cheque.SaveAsync(system),
                            ReturnedState.SaveMethod);

                        // The control's selected values are saved only after the business object
                        // saves without error.
                        if (!returnedValue.HasError)
                            returnedValue.AddReturnedValue(await ucCheque.SaveSelectedValueAsync(),
                                ReturnedState.SaveMethod);
                    }
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                returnedValue.AddReturnedValue(ex);
            }

            // Any collected error, including a caught exception, keeps the form open and shows the
            // messages; otherwise the form closes with OK.
            if (returnedValue.HasError)
            {
                await this.ShowReturnedSavedFuncInfoAsync(returnedValue);
            }
            else
            {
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        private void frmPardakhtAssuranceCheque_Load(object sender, EventArgs e)
        {
            try
            {
                // The picker opens only when the constructor got no tafsil; cancelling it leaves
                // TafsilGuid empty.
                if (TafsilGuid != Guid.Empty) return;

                FRMTafsil_Main Frm = new FRMTafsil_Main(ContextGuid, Access, "", null, EnMoeinTafsilRelationLevel.Tafsil);
                if (Frm.ShowDialog(this) != DialogResult.OK)
                    return;

                TafsilGuid = Frm.SelectedGuid;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }
    }
}
