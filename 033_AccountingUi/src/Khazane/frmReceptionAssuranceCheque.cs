/*
 * Shows a dialog for entering or editing a received cheque on the off-balance account. The
 * constructor stores the business object the caller passes and starts SetDataAsync on a pool
 * thread. SetDataAsync loads the reception cheque, hands it to the ucCheque control, waits for the
 * window handle and then sets the title on the UI thread. On insert, the button handler checks the
 * control's values, copies them into both objects, sets their debit and credit accounts and asks
 * about duplicate numbers. It then saves the cheque, the bank suggestion and the control's
 * selected values, in that order.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using AccountingUi.Hesab.Forms;
using AccountingUi.Hesab.Forms.Tafsil;
using AccountingUi.Khazane.Reception;
using AccountingUi.Khazane.UserControls;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Khazane.Reception;
using FormCustom;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.DefaultsCoding;
using PacketParser.Entities;
using PacketParser.Entities.MetaData;
using static PacketParser.Utilities;
using Serilog;
using FormCustom.UC;

namespace AccountingUi.Khazane
{
    public class frmReceptionAssuranceCheque : AccountingBaseForm
    {
        private System.ComponentModel.IContainer components;
        private UcButtons BTNClose;
        private UcButtons BTNInsert;
        private UcReceptionCheque ucCheque;

        /// <summary>
        /// Business object given by the caller; on insert its ChequeGuid, cashier and accounts are
        /// filled, and it is the first object saved.
        /// </summary>
        public ReceptionChequeEntezamiBusiness Cheque { get; private set; }
        /// <summary>
        /// Null until SetDataAsync has loaded it; the insert handler dereferences it, so it relies
        /// on that load having finished.
        /// </summary>
        public ReceptionCheckBusiness ReceptionCheque { get; private set; }
        public IMenuAccess Access { get; private set; }
        /// <summary>
        /// Comes from the caller's DebitTafsilGuid, or from the picker in the Load handler; it is
        /// used as the tafsil on every debit, credit and payer account set on insert.
        /// </summary>
        public Guid TafsilGuid { get; private set; }

        private async Task SetDataAsync()
        {
            try
            {
                CancellationToken tk;
                // The 60-second token only bounds the handle wait below and the checks inside the
                // UI callback; the fetch on the next line gets default instead.
                var cancellationTokenSource = new CancellationTokenSource(60000);
                tk = cancellationTokenSource.Token;


                // This local shadows the Cheque property; the right-hand side still reads the
                // property through this.
                var Cheque = await this.Cheque.GetReceptionChequeAsync(ENUMCheck.CHECK_Sabt_Ensheraby, default);

                ReceptionCheque = Cheque;

                // Not awaited, so setting the title does not wait for the control to finish its
                // initialization.
                var _ =
                    Task.Run(() => ucCheque.InitAsync(ContextGuid, ReceptionCheque));


                // This method is started from the constructor, often before the handle exists, and
                // BeginInvoke needs a handle. It polls every 100 ms and gives up after 60 s or
                // once the form is disposed.
                while (IsDisposed == false && tk.IsCancellationRequested == false &&
                       IsHandleCreated == false)
                {
                    await Task.Delay(100);

                    if (IsDisposed || tk.IsCancellationRequested) return;
                }


                if (IsDisposed || tk.IsCancellationRequested) return;

                // Marshals the title update onto the UI thread, because this code runs on a pool
                // thread.
                BeginInvoke(new Action(() =>
                {
                    if (IsDisposed || tk.IsCancellationRequested) return;

                    try
                    {
                        // A missing cheque or an empty Guid counts as a new entry and picks the
                        // first title; otherwise the edit title is used.
                        if ((ReceptionCheque?.Guid ?? Guid.Empty) == Guid.Empty)
                            Text = GetTranslate("صدور سند انتظامی");
                        else Text = GetTranslate("ویرایش سند انتظامی");

                        if ((ReceptionCheque?.Aval2re ?? false))
                            Text += GetTranslate(" ابتدای دوره");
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


        public frmReceptionAssuranceCheque(string contextGuid, ReceptionChequeEntezamiBusiness _str, IMenuAccess _menu) :
            base(contextGuid)
        {
            try
            {
                InitializeComponent();

                Cheque = _str;

                Access = _menu;

                // A null argument leaves this empty, so the Load handler then opens the tafsil
                // picker.
                TafsilGuid = _str?.DebitTafsilGuid ?? Guid.Empty;

                ucCheque.Focus();


                // Fire-and-forget, so the constructor returns without waiting for the database
                // fetch.
                var _ = Task.Run(SetDataAsync);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }


        #region event

        /// <summary>
        /// Gets keys before the child controls because KeyPreview is true. Esc and F5 trigger the
        /// two buttons, and every other key is forwarded to the cheque control.
        /// </summary>
        private async void frmReceptionAssuranceCheque_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                switch (e.KeyCode)
                {
                    case Keys.Escape:
                        BTNClose.PerformClick();
                        break;
                    case Keys.F5:
                        BTNInsert.PerformClick();
                        break;
                    default:
                        await ucCheque.KeysDownAsync(e);
                        break;
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private void BTNClose_OnClick(object sender, EventArgs e)
        {
            try
            {
                DialogResult = DialogResult.Cancel;
                Close();
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private async void BTNInsert_OnClick(object sender, EventArgs e)
        {
            // res gathers validation, save and exception errors for the finally block;
            // duplicateCancelled keeps that block from closing the form.
            var res = new ReturnedSaveFuncInfo();
            var duplicateCancelled = false;

            try
            {
                // A new cheque gets its identity here, so the duplicate dialog and
                // Cheque.ChequeGuid both see the final Guid.
                if (ReceptionCheque.Guid == Guid.Empty) ReceptionCheque.Guid = Guid.NewGuid();


                // Both checks run before anything is copied, so all problems are reported
                // together; for example a price of 0 with a blank serial yields two errors.
                if (ucCheque.Price <= 0)
                    res.AddError(system, GetTranslate("مبلغ وارد شده صحیح نیست"));

                if (ucCheque.Number.Trim() == "")
                    res.AddError(system, GetTranslate("لطفا سریال چک را وارد کنید ."));


                if (res.HasError == false)
                {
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

                    ReceptionCheque.MetaData ??= new ReceptionChequeMetaData();

                    ReceptionCheque.MetaData.ChequeType = ucCheque.ChequeType;


                    ReceptionCheque.DebitMoeinGuid = ParentDefaults.MoeinCoding.CLSMoein_HesabEntezami_Digaran;
                    ReceptionCheque.DebitTafsilGuid = TafsilGuid;


                    // A cheque marked Aval2re also needs its payer accounts, which are set to the
                    // same off-balance moein and tafsil as the debit side.
                    if (ReceptionCheque.Aval2re)
                    {
                        ReceptionCheque.A2re_PardazandeMoeinGuid = ParentDefaults.MoeinCoding.CLSMoein_HesabEntezami_Digaran;
                        ReceptionCheque.A2re_PardazandeTafsilGuid = TafsilGuid;
                    }

                    Cheque.ChequeGuid = ReceptionCheque.Guid;

                    // Keeps the cashier already stored on an edited record and only fills in the
                    // current cashier when none is set.
                    if (Cheque.CashierGuid == Guid.Empty)
                        Cheque.CashierGuid = CashierBusiness.GetCurrentCashierGuid(this.ContextGuid);

                    Cheque.DebitMoeinGuid = ParentDefaults.MoeinCoding.CLSMoein_HesabEntezami_Digaran;
                    Cheque.DebitTafsilGuid = TafsilGuid;
                    // The credit side uses a different moein from the debit side but the same
                    // TafsilGuid.
                    Cheque.CreditMoeinGuid = ParentDefaults.MoeinCoding.CLSMoein29994;
                    Cheque.CreditTafsilGuid = TafsilGuid;
                    Cheque.Description = ucCheque.Description;


                    var frm = new FRMCheckTekrari(ContextGuid, ReceptionCheque.Number, ReceptionCheque.Guid, Access);


                    // The dialog is shown only when other cheques match this number. Cancelling
                    // returns with no errors, so the finally block leaves the form open and
                    // nothing is saved.
                    if (frm.Count > 0)
                    {
                        this.CheckVisibility();

                        if (frm.ShowDialog(this) == DialogResult.Cancel)
                        {
                            duplicateCancelled = true;
                            return;
                        }
                    }


                    frm.Dispose();


                    // Reuses the stored suggestion for this bank name, or builds a new one from
                    // the control's values.
                    var cls = await SuggestedBankBusiness.GetAsync(ContextGuid, ucCheque.BankName) ??
                              new SuggestedBankBusiness(ContextGuid)
                              {
                                  Guid = Guid.NewGuid(),
                                  Modified = DateTime.Now,
                                  BankName = ucCheque.BankName.FixString(),
                                  AccountNo = ucCheque.HesabNumber,
                                  ShobeCode = ucCheque.Number
                              };


                    // The cheque is saved first; if that reports errors, the bank suggestion and
                    // the control's selected values are not saved.
                    res.AddReturnedValue( await Cheque.SaveAsync(system));

                    if (res.HasError)
                        return;
                    res.AddReturnedValue( await cls.SaveAsync());
                    res.AddReturnedValue(await ucCheque.SaveSelectedValueAsync());
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");

                // Adding the exception to res makes the finally block show it rather than close
                // the form.
                res.AddReturnedValue(exception);
            }
            finally
            {
                // With errors the form stays open and shows them. Without errors it closes with
                // OK, unless the duplicate dialog was cancelled.
                if (res.HasError)
                {
                    await this.ShowReturnedSavedFuncInfoAsync(res);
                }
                else if (!duplicateCancelled)
                {
                    DialogResult = DialogResult.OK;
                    Close();
                }
            }
        }

        private void frmReceptionAssuranceCheque_Load(object sender, EventArgs e)
        {
            try
            {
                // The picker opens only when no tafsil was supplied; if it is cancelled,
                // TafsilGuid stays empty.
                if (TafsilGuid != Guid.Empty) return;

                var frm = new FRMTafsil_Main(
                    ContextGuid, this.Access, "",
                    null,
                    EnMoeinTafsilRelationLevel.Everything);

                if (frm.ShowDialog(this) != DialogResult.OK) return;

                TafsilGuid = frm.SelectedGuid;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the buttons and the cheque control. It also sets KeyPreview, which the KeyDown
        /// handler depends on, and wires the Load, KeyDown and button click handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.BTNClose = new FormCustom.UC.UcButtons();
            this.BTNInsert = new FormCustom.UC.UcButtons();
            this.ucCheque = new AccountingUi.Khazane.UserControls.UcReceptionCheque();
            this.SuspendLayout();
            // 
            // BTNClose
            // 
            this.BTNClose.BackColor = System.Drawing.Color.Transparent;
            this.BTNClose.CornerType = default(FormCustom.UC.EnButtonCornerType);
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
            this.BTNClose.Type = default(FormCustom.UC.EnButtonType);
            this.BTNClose.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.BTNClose_OnClick);
            // 
            // BTNInsert
            // 
            this.BTNInsert.BackColor = System.Drawing.Color.Transparent;
            this.BTNInsert.CornerType = default(FormCustom.UC.EnButtonCornerType);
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
            this.BTNInsert.Type = FormCustom.UC.EnButtonType.Save;
            this.BTNInsert.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.BTNInsert_OnClick);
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
    }
}
