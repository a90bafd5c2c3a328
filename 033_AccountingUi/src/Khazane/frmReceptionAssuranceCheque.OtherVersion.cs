/*
 * Shows a dialog for entering a received cheque and saves it with fixed debit and credit accounts
 * against one chosen tafsil. The constructor stores the business object and starts SetDataAsync on
 * the thread pool. SetDataAsync loads ReceptionCheque, starts the cheque control's initialisation
 * and sets the title once the window handle exists. Load asks for a tafsil if none came in. The
 * insert handler validates the control, copies its values into ReceptionCheque and Cheque, runs a
 * duplicate-number check, then saves the cheque, a suggested-bank record and the control's
 * selections.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.Hesab.Forms.Tafsil;
using AccountingUi.Khazane.Reception;
using AccountingUi.Khazane.UserControls;
using AccountingDal.Access.Interfaces;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Khazane.Reception;
using FormCustom;
using FormCustom.UC;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.MetaData;
using Serilog;
using MoeinCoding = PacketParser.DefaultsCoding.ParentDefaults.MoeinCoding;
using Utilities = PacketParser.Utilities;

namespace AccountingUi.Khazane
{
    public class frmReceptionAssuranceCheque : AccountingBaseForm
    {
        #region Variables

        private System.ComponentModel.IContainer components;
        private UcButtons BTNClose;
        private UcButtons BTNInsert;
        private UcReceptionCheque ucCheque;

        /// <summary>
        /// Supplied by the caller; the insert handler fills its cheque link, cashier and accounts
        /// and then saves it.
        /// </summary>
        public ReceptionChequeEntezamiBusiness Cheque { get; private set; }
        /// <summary>
        /// Loaded by SetDataAsync from Cheque; the insert handler overwrites its fields with the
        /// control's values before saving.
        /// </summary>
        public ReceptionCheckBusiness ReceptionCheque { get; private set; }
        public IMenuAccess Access { get; private set; }
        /// <summary>
        /// Comes from the business object's DebitTafsilGuid or from the chooser opened in Load;
        /// used on both the debit and credit side.
        /// </summary>
        public Guid TafsilGuid { get; private set; }

        #endregion

        #region استخراج سند انتظامی

        /// <summary>
        /// Runs on a thread-pool thread, so the title change is posted to the UI thread with
        /// BeginInvoke.
        /// </summary>
        private async Task SetDataAsync()
        {
            try
            {
                // Only a 60-second timeout cancels this token; it limits how long the method waits
                // for the window handle.
                var token = new CancellationTokenSource(60_000).Token;

                ReceptionCheque = await Cheque.GetReceptionChequeAsync(ENUMCheck.SandAmani_Dadsetan_NotSaved);

                // Not awaited, so the control's initialisation runs alongside the rest of this
                // method and its exceptions are not observed here.
                _ = Task.Run(() => ucCheque.InitAsync(ContextGuid, ReceptionCheque));

                if (IsDisposed || token.IsCancellationRequested)
                    return;

                // BeginInvoke needs a handle, and this method can start before the form is shown;
                // polling every 100 ms gives up after about 600 rounds when the token times out.
                while (!IsHandleCreated)
                {
                    await Task.Delay(100);

                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                }

                if (IsDisposed || token.IsCancellationRequested)
                    return;

                _ = BeginInvoke(new Action(() =>
                {
                    // Checked again because the form can close between posting the delegate and
                    // running it.
                    if (IsDisposed || token.IsCancellationRequested)
                        return;

                    try
                    {
                        // A missing record or an empty Guid picks the issue title; any other Guid
                        // picks the edit title, and Aval2re adds a suffix.
                        Text = Utilities.GetTranslate((ReceptionCheque?.Guid ?? Guid.Empty) == Guid.Empty
                            ? "صدور سند انتظامی"
                            : "ویرایش سند انتظامی");

                        if (ReceptionCheque?.Aval2re ?? false)
                        {
                            Text += Utilities.GetTranslate(" ابتدای دوره");
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                }));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        #endregion

        #region Constructor

        public frmReceptionAssuranceCheque(string contextGuid, ReceptionChequeEntezamiBusiness _str, IMenuAccess _menu) : base(contextGuid)
        {
            try
            {
                InitializeComponent();

                Cheque = _str;
                Access = _menu;

                // A null business object leaves Guid.Empty, which makes Load open the tafsil
                // chooser.
                TafsilGuid = _str?.DebitTafsilGuid ?? Guid.Empty;

                ucCheque.Focus();

                // Started without awaiting, so the constructor returns before the data has loaded.
                _ = Task.Run(SetDataAsync);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        #endregion

        #region System Methods

        #region KeyDown

        /// <summary>
        /// KeyPreview is set in InitializeComponent, so the form sees keys before its controls;
        /// Escape and F5 press the buttons and other keys go to the cheque control.
        /// </summary>
        private async void frmReceptionAssuranceCheque_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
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
                Log.Error(ex, "");
            }
        }

        #endregion

        #region Buttons

        private void BTNClose_OnClick(object sender, EventArgs e)
        {
            try
            {
                DialogResult = DialogResult.Cancel;
                Close();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async void BTNInsert_OnClick(object sender, EventArgs e)
        {
            // Collects validation, save and exception errors; the finally block reports them or
            // closes the form.
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            // Needed because a cancelled duplicate check and a successful save both leave res free
            // of errors.
            var duplicateCancelled = false;

            try
            {
                // Assigned before validation, so a later attempt after a failed check keeps the
                // same Guid.
                if (ReceptionCheque.Guid == Guid.Empty)
                {
                    ReceptionCheque.Guid = Guid.NewGuid();
                }

                #region Checker

                // Both checks run before returning, so an empty serial and a bad amount are
                // reported together.
                if (ucCheque.Price <= 0)
                {
                    res.AddError(system, Utilities.GetTranslate("مبلغ وارد شده صحیح نیست"));
                }

                // A number made only of spaces counts as empty.
                if (ucCheque.Number.Trim() == "")
                {
                    res.AddError(system, Utilities.GetTranslate("لطفا سریال چک را وارد کنید ."));
                }

                if (res.HasError)
                    return;

                #endregion

                ReceptionCheque.SayadiName = ucCheque.SayadiName;
                ReceptionCheque.SayadiNationalCode = ucCheque.SayadiNationalCode;
                ReceptionCheque.SayadiIdentity = ucCheque.SayadiIdentity;
                ReceptionCheque.Description = ucCheque.Description;
                ReceptionCheque.PoshtNomreh = ucCheque.PoshtNomre;
                ReceptionCheque.Personal = ucCheque.IsPersonal;
                ReceptionCheque.HesabNum = ucCheque.HesabNumber;
                ReceptionCheque.SetPrice(system, ucCheque.Price);
                ReceptionCheque.BankName = ucCheque.BankName;
                ReceptionCheque.Number = ucCheque.Number;
                ReceptionCheque.Date = ucCheque.DateM;
                ReceptionCheque.SayadiRegistered = ucCheque.SayadiRegistered;

                // Created when absent so that ChequeType can be stored.
                ReceptionCheque.MetaData ??= new ReceptionChequeMetaData();
                ReceptionCheque.MetaData.ChequeType = ucCheque.ChequeType;

                ReceptionCheque.DebitMoeinGuid = MoeinCoding.CLSMoein_HesabEntezami_Digaran;
                ReceptionCheque.DebitTafsilGuid = TafsilGuid;

                // For Aval2re records the payer account is set to the same moein and tafsil as the
                // debit side.
                if (ReceptionCheque.Aval2re)
                {
                    ReceptionCheque.A2re_PardazandeMoeinGuid = MoeinCoding.CLSMoein_HesabEntezami_Digaran;
                    ReceptionCheque.A2re_PardazandeTafsilGuid = TafsilGuid;
                }

                // Links the saved business object to the reception cheque by its Guid.
                Cheque.ChequeGuid = ReceptionCheque.Guid;

                // A cashier already set on Cheque is kept; only an empty one is replaced with the
                // current cashier.
                if (Cheque.CashierGuid == Guid.Empty)
                {
                    Cheque.CashierGuid = CashierBusiness.GetCurrentCashierGuid(ContextGuid);
                }

                Cheque.DebitMoeinGuid = MoeinCoding.CLSMoein_HesabEntezami_Digaran;
                Cheque.DebitTafsilGuid = TafsilGuid;

                // The credit side uses another moein but the same tafsil as the debit side.
                Cheque.CreditMoeinGuid = MoeinCoding.CLSMoein29994;
                Cheque.CreditTafsilGuid = TafsilGuid;

                Cheque.Description = ucCheque.Description;

                using FRMCheckTekrari frmCheck = new FRMCheckTekrari(ContextGuid, ReceptionCheque.Number,
                    ReceptionCheque.Guid, Access);
                // The dialog is shown only when Count is above zero; Cancel ends the handler
                // without saving or closing, and any other result goes on to save.
                if (frmCheck.Count > 0)
                {
                    FormCustom.Utilities.CheckVisibility(this);

                    if (frmCheck.ShowDialog(this) == DialogResult.Cancel)
                    {
                        duplicateCancelled = true;
                        return;
                    }
                }

                // Looked up by bank name; when none exists, a new record is built from the bank
                // name, the account number, and the cheque number as ShobeCode.
                var suggested_bank = await SuggestedBankBusiness.GetAsync(ContextGuid, ucCheque.BankName);

                suggested_bank ??= new SuggestedBankBusiness(ContextGuid)
                {
                    Guid = Guid.NewGuid(),
                    Modified = DateTime.Now,
                    BankName = PacketParser.Text.FixString(ucCheque.BankName),
                    AccountNo = ucCheque.HesabNumber,
                    ShobeCode = ucCheque.Number
                };

                // The cheque is saved first; if that fails, neither the suggested bank nor the
                // control's selections are saved.
                res.AddReturnedValue(await Cheque.SaveAsync(this.system), ReturnedState.ContinueWithError);

                if (res.HasError)
                    return;

                // Errors from these two saves are added to res, but the second save still runs.
                res.AddReturnedValue(await suggested_bank.SaveAsync(saveMode: 10), ReturnedState.ContinueWithError);

                res.AddReturnedValue(await ucCheque.SaveSelectedValueAsync(), ReturnedState.ContinueWithError);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");

                // Added to res so the finally block shows the exception instead of closing the
                // form.
                res.AddReturnedValue(ex);

                return;
            }
            finally
            {
                // Runs on every exit: validation failures, save errors and the catch block all
                // report through here. Any path that reaches here without errors, other than a
                // cancelled duplicate check, closes the form with OK.
                if (res.HasError)
                {
                    await this.ShowReturnedSavedFuncInfoAsync(res, _title: "پیغام سیستم");
                }
                else if (!duplicateCancelled)
                {
                    DialogResult = DialogResult.OK;
                    Close();
                }
            }
        }

        #endregion

        #region Load

        /// <summary>
        /// Runs only when no tafsil came in; if the chooser is not confirmed, TafsilGuid stays
        /// empty and the form stays open.
        /// </summary>
        private void frmReceptionAssuranceCheque_Load(object sender, EventArgs e)
        {
            try
            {
                if (TafsilGuid != Guid.Empty)
                {
                    return;
                }

                var frmTafsil_Main = new FRMTafsil_Main(ContextGuid, Access);

                if (frmTafsil_Main.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }

                TafsilGuid = frmTafsil_Main.SelectedGuid;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        #endregion

        #endregion

        #region Designer

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Besides layout, this wires the button handlers, Load and KeyDown, and sets KeyPreview,
        /// which the key handler needs.
        /// </summary>
        private void InitializeComponent()
        {
            this.BTNClose = new UcButtons();
            this.BTNInsert = new UcButtons();
            this.ucCheque = new UcReceptionCheque();
            this.SuspendLayout();
            // 
            // BTNClose
            // 
            this.BTNClose.BackColor = System.Drawing.Color.Transparent;
            this.BTNClose.CornerType = default(EnButtonCornerType);
            this.BTNClose.DisplayText = "[انصراف (Esc)]";
            this.BTNClose.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.BTNClose.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.BTNClose.IsShowMoreDetails = false;
            this.BTNClose.Location = new System.Drawing.Point(18, 503);
            this.BTNClose.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.BTNClose.Name = "BTNClose";
            this.BTNClose.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.BTNClose.Size = new System.Drawing.Size(134, 28);
            this.BTNClose.TabIndex = 5;
            this.BTNClose.TitleFont = new System.Drawing.Font("B Yekan", 9.75F);
            this.BTNClose.Type = default(EnButtonType);
            this.BTNClose.OnClick += new UcButtons.OnClickEventHandler(this.BTNClose_OnClick);
            // 
            // BTNInsert
            // 
            this.BTNInsert.BackColor = System.Drawing.Color.Transparent;
            this.BTNInsert.CornerType = default(EnButtonCornerType);
            this.BTNInsert.DisplayText = "[تایید (F5)]";
            this.BTNInsert.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.BTNInsert.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.BTNInsert.IsShowMoreDetails = false;
            this.BTNInsert.Location = new System.Drawing.Point(258, 503);
            this.BTNInsert.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.BTNInsert.Name = "BTNInsert";
            this.BTNInsert.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.BTNInsert.Size = new System.Drawing.Size(164, 28);
            this.BTNInsert.TabIndex = 4;
            this.BTNInsert.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.BTNInsert.Type = EnButtonType.Save;
            this.BTNInsert.OnClick += new UcButtons.OnClickEventHandler(this.BTNInsert_OnClick);
            // 
            // ucCheque
            // 
            this.ucCheque.BackColor = System.Drawing.Color.Transparent;
            this.ucCheque.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucCheque.Location = new System.Drawing.Point(2, 2);
            this.ucCheque.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucCheque.Name = "ucCheque";
            this.ucCheque.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucCheque.Size = new System.Drawing.Size(446, 496);
            this.ucCheque.TabIndex = 6;
            // 
            // frmReceptionAssuranceCheque
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(12F, 30F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(449, 537);
            this.Controls.Add(this.ucCheque);
            this.Controls.Add(this.BTNClose);
            this.Controls.Add(this.BTNInsert);
            this.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.KeyPreview = true;
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmReceptionAssuranceCheque";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Load += new System.EventHandler(this.frmReceptionAssuranceCheque_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmReceptionAssuranceCheque_KeyDown);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
