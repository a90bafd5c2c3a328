/*
 * A modal WinForms dialog for entering or editing a single cheque record of type
 * PardakhtCheckShBusiness, attached to the PardakhtChequeEntezamiBusiness passed in. The
 * constructor stores its inputs and starts SetDataAsync in the background, which loads the cheque,
 * fills the UcPardakhtCheque control and sets the title. The Load handler asks for a TafsilGuid
 * when none came with the input. BTNInsert_OnClick validates the control's values, copies them
 * onto both objects, checks for duplicate numbers, saves, and closes with OK only when nothing
 * failed.
 */
using AccountingDal.Access.Interfaces;
using EntityCache.Business;
using EntityCache.Business.Accounting.Khazane.Pardakht;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.DefaultsCoding;
using PacketParser.Entities;
using PacketParser.Entities.MetaData;
using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using FormCustom;
using FormCustom.UC;
using AccountingUi.Hesab.Forms.Tafsil;
using AccountingUi.Khazane.Pardakht;
using Utilities = PacketParser.Utilities;

namespace AccountingUi.Khazane
{
    public class frmPardakhtAssuranceCheque : AccountingBaseForm
    {
        private IContainer components;
        private AccountingUi.Khazane.UserControls.UcPardakhtCheque ucCheque;
        private UcButtons BTNClose;
        private UcButtons BTNInsert;

        public PardakhtChequeEntezamiBusiness Cheque { get; private set; }
        public PardakhtCheckShBusiness PardakhtCheque { get; private set; }
        public IMenuAccess Access { get; private set; }
        public Guid TafsilGuid { get; private set; }

        /// <summary>
        /// Runs on a thread-pool thread, so it never touches controls directly. BeginInvoke needs a
        /// window handle, so the loop polls every 100 ms until the handle exists. It gives up after
        /// 60 seconds or when the form is disposed. Once a handle exists it queues a single title
        /// update and returns.
        /// </summary>
        private async Task SetDataAsync()
        {
            try
            {
                CancellationToken token = new CancellationTokenSource(60000).Token;
                // PardakhtCheque is assigned only here, asynchronously. Until this await finishes
                // the property is still unset for the rest of the form.
                PardakhtCheque = await Cheque.GetPardakhtChequeAsync(ENCheckSHStatus.ExtraBars);
                // Not awaited, so filling the control can still be running while the title is set,
                // or after it.
                _ = Task.Run(() => ucCheque.InitAsync(ContextGuid, PardakhtCheque, Access));

                while (!IsDisposed && !token.IsCancellationRequested)
                {
                    if (!IsHandleCreated)
                    {
                        await Task.Delay(100);
                        continue;
                    }

                    if (IsDisposed || token.IsCancellationRequested)
                        return;

                    // Rechecked inside the delegate because the form may be closed between
                    // queueing the update and running it on the UI thread.
                    this.BeginInvoke(new Action(() =>
                    {
                        if (IsDisposed || token.IsCancellationRequested)
                            return;

                        try
                        {
                            // An empty Guid picks the first title text and any other Guid picks
                            // the second, so new records and edits get different titles.
                            if ((PardakhtCheque?.Guid ?? Guid.Empty) == Guid.Empty)
                                this.Text = Utilities.GetTranslate("صدور سند انتظامی");
                            else
                                this.Text = Utilities.GetTranslate("ویرایش سند انتظامی");

                            if (PardakhtCheque?.Aval2re ?? false)
                                this.Text += Utilities.GetTranslate(" ابتدای دوره");
                        }
                        catch (Exception ex)
                        {
                            Serilog.Log.Error(ex, "");
                        }
                    }));
                    return;
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }
        public frmPardakhtAssuranceCheque(string contextGuid, PardakhtChequeEntezamiBusiness _str, IMenuAccess _menu) : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                Cheque = _str;
                Access = _menu;
                // The Guid falls back to Guid.Empty when no business object is given. The Load
                // handler then asks the user to pick one.
                TafsilGuid = _str?.DebitTafsilGuid ?? Guid.Empty;
                ucCheque.Focus();
                _ = Task.Run(SetDataAsync);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }
        /// <summary>
        /// KeyPreview is set in InitializeComponent, so the form sees keys before the focused
        /// child. Escape and F5 act like the two buttons, and any other key goes to the cheque
        /// control.
        /// </summary>
        private async void frmPardakhtAssuranceCheque_KeyDown(object sender, KeyEventArgs e)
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
                Serilog.Log.Error(ex, "");
            }
        }
        private void BTNClose_OnClick(object sender, EventArgs e)
        {
            try
            {
                DialogResult = DialogResult.Cancel;
                this.Close();
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Errors go into info instead of returning early. Both validation messages can then show
        /// together, and the finally block decides whether to show errors or close.
        /// </summary>
        private async void BTNInsert_OnClick(object sender, EventArgs e)
        {
            ReturnedSaveFuncInfo info = new ReturnedSaveFuncInfo();
            var duplicateCancelled = false;
            try
            {
                try
                {

                    // The Guid is given before the duplicate check and before Cheque.ChequeGuid is
                    // set, so both see the same value a new record will be saved with.
                    if (PardakhtCheque.Guid == Guid.Empty)
                        PardakhtCheque.Guid = Guid.NewGuid();

                    if (ucCheque.Number.Trim() == "")
                        info.AddError(system, Utilities.GetTranslate("لطفا سریال چک را وارد کنید ."));

                    if (ucCheque.SelectedBankGuid == Guid.Empty)
                        info.AddError(Utilities.GetTranslate("بانک مشخص نشده است"));

                    // Returning here still runs the finally block, which shows the collected
                    // validation errors and leaves the form open.
                    if (info.HasError)
                        return;


                    PardakhtCheque.RowDesc = PacketParser.Text.FixString(ucCheque.Description) ?? "";
                    PardakhtCheque.SayadiIdentity = ucCheque.SayadiIdentity;
                    PardakhtCheque.SayadiName = PacketParser.Text.FixString(ucCheque.SayadiName)?.Trim() ?? "";
                    PardakhtCheque.SayadiNationalCode = ucCheque.SayadiNationalCode;
                    PardakhtCheque.DateSaresid = ucCheque.DateM;
                    PardakhtCheque.SetPrice(system, ucCheque.Price);
                    PardakhtCheque.Number = ucCheque.Number;
                    PardakhtCheque.BankTafsilGuid = ucCheque.SelectedBankGuid;
                    PardakhtCheque.SayadiRegistered = ucCheque.SayadiRegistered;
                    // The credit Moein and Tafsil defaults apply only when these are still empty,
                    // so an edited cheque keeps the values it already had.
                    if (PardakhtCheque.CreditMoeinGuid == Guid.Empty)
                        PardakhtCheque.CreditMoeinGuid = ParentDefaults.MoeinCoding.CLSMoein_HesabEntezami_Ma;
                    if ((PardakhtCheque?.CreditTafsilGuid ?? Guid.Empty) == Guid.Empty)
                        PardakhtCheque.CreditTafsilGuid = TafsilGuid;
                    PardakhtCheque.MetaData ??= new PardakhtChequeShMetaData();
                    PardakhtCheque.MetaData.ChequeType = ucCheque.ChequeType;

                    if (PardakhtCheque.Aval2re)
                    {
                        PardakhtCheque.A2re_MoeinGuid = ParentDefaults.MoeinCoding.CLSMoein_HesabEntezami_Ma;
                        PardakhtCheque.A2re_TafsilGuid = TafsilGuid;
                    }

                    // The duplicate check uses the number and the record's own Guid. The dialog
                    // appears only when Count is above zero, and cancelling it stops the save
                    // without closing the form.
                    using (FrmCheckTekrari frm = new FrmCheckTekrari(ContextGuid, PardakhtCheque.Number, PardakhtCheque.Guid, Access))
                    {
                        if (frm.Count > 0)
                        {
                            FormCustom.Utilities.CheckVisibility(this);
                            if (frm.ShowDialog(this) == DialogResult.Cancel)
                            {
                                duplicateCancelled = true;
                                return;
                            }
                        }
                    }
                    Cheque.ChequeGuid = PardakhtCheque.Guid;
                    // The cashier is filled in only when missing. The debit and credit fields
                    // below are overwritten on every save.
                    if (Cheque.CashierGuid == Guid.Empty)
                        Cheque.CashierGuid = EntityCache.Business.Accounting.CashierBusiness.GetCurrentCashierGuid(ContextGuid);
                    Cheque.DebitMoeinGuid = ParentDefaults.MoeinCoding.CLSMoein29995;
                    Cheque.DebitTafsilGuid = TafsilGuid;
                    Cheque.CreditMoeinGuid = ParentDefaults.MoeinCoding.CLSMoein_HesabEntezami_Ma;
                    Cheque.CreditTafsilGuid = TafsilGuid;
                    Cheque.Description = ucCheque.Description;
                    // The parent record is saved first. If that save reports an error,
                    // SaveSelectedValueAsync is skipped.
                    info.AddReturnedValue(await Cheque.SaveAsync(system), ReturnedState.None, "BTNInsert_OnClick", @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\AccountingUi\AccountingUi\Khazane\Pardakht\frmPardakhtAssuranceCheque.cs", 147);
                    if (info.HasError)
                        return;
                    info.AddReturnedValue(await ucCheque.SaveSelectedValueAsync(), ReturnedState.None, "BTNInsert_OnClick", @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\AccountingUi\AccountingUi\Khazane\Pardakht\frmPardakhtAssuranceCheque.cs", 149);
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "");
                    // An exception is added to info as well as logged, so the finally block shows
                    // it to the user and does not close the form.
                    info.AddReturnedValue(ex, "", "BTNInsert_OnClick", @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\AccountingUi\AccountingUi\Khazane\Pardakht\frmPardakhtAssuranceCheque.cs", 154);
                }
            }
            finally
            {
                // Without errors the dialog closes with OK, unless the duplicate dialog was
                // cancelled. With errors it stays open so the user can correct the input.
                if (info.HasError)
                {
                    await System.Windows.Forms.AggregatorExtention.ShowReturnedSavedFuncInfoAsync(this, info, "پیغام سیستم", "BTNInsert_OnClick", @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\AccountingUi\AccountingUi\Khazane\Pardakht\frmPardakhtAssuranceCheque.cs");
                }
                else if (!duplicateCancelled)
                {
                    DialogResult = DialogResult.OK;
                    this.Close();
                }
            }
        }

        /// <summary>
        /// Runs only when no TafsilGuid came from the business object. If the picker is not closed
        /// with OK, TafsilGuid stays empty and the form still opens.
        /// </summary>
        private void frmPardakhtAssuranceCheque_Load(object sender, EventArgs e)
        {
            try
            {
                if (TafsilGuid != Guid.Empty)
                    return;

                // The picker opens at the TafsilGardan level, and its SelectedGuid becomes the
                // Tafsil used for both debit and credit when saving.
                FRMTafsil_Main frm = new FRMTafsil_Main(ContextGuid, Access, "", null, EnMoeinTafsilRelationLevel.TafsilGardan);

                if (frm.ShowDialog(this) != DialogResult.OK)
                    return;

                TafsilGuid = frm.SelectedGuid;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Disposes the designer container and then lets the base form release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout of the cheque control and the two buttons. It also sets KeyPreview and
        /// attaches the Load, KeyDown and button click handlers that the code above relies on.
        /// </summary>
        private void InitializeComponent()
        {
            this.ucCheque = new AccountingUi.Khazane.UserControls.UcPardakhtCheque();
            this.BTNClose = new FormCustom.UC.UcButtons();
            this.BTNInsert = new FormCustom.UC.UcButtons();
            this.SuspendLayout();
            // 
            // ucCheque
            // 
            this.ucCheque.BackColor = System.Drawing.Color.Transparent;
            this.ucCheque.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucCheque.Location = new System.Drawing.Point(2, 3);
            this.ucCheque.Margin = new System.Windows.Forms.Padding(6, 8, 6, 8);
            this.ucCheque.Name = "ucCheque";
            this.ucCheque.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucCheque.Size = new System.Drawing.Size(669, 763);
            this.ucCheque.TabIndex = 9;
            // 
            // BTNClose
            // 
            this.BTNClose.BackColor = System.Drawing.Color.Transparent;
            this.BTNClose.CornerType = FormCustom.UC.EnButtonCornerType.Round;
            this.BTNClose.DisplayText = "انصراف (Esc)";
            this.BTNClose.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.BTNClose.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.BTNClose.IsShowMoreDetails = false;
            this.BTNClose.Location = new System.Drawing.Point(26, 774);
            this.BTNClose.Margin = new System.Windows.Forms.Padding(6, 8, 6, 8);
            this.BTNClose.Name = "BTNClose";
            this.BTNClose.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.BTNClose.Size = new System.Drawing.Size(201, 43);
            this.BTNClose.TabIndex = 8;
            this.BTNClose.TitleFont = new System.Drawing.Font("B Yekan", 9.75F);
            this.BTNClose.Type = FormCustom.UC.EnButtonType.Cancel;
            this.BTNClose.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.BTNClose_OnClick);
            // 
            // BTNInsert
            // 
            this.BTNInsert.BackColor = System.Drawing.Color.Transparent;
            this.BTNInsert.CornerType = FormCustom.UC.EnButtonCornerType.Round;
            this.BTNInsert.DisplayText = "تایید (F5)";
            this.BTNInsert.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.BTNInsert.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.BTNInsert.IsShowMoreDetails = false;
            this.BTNInsert.Location = new System.Drawing.Point(386, 774);
            this.BTNInsert.Margin = new System.Windows.Forms.Padding(6, 8, 6, 8);
            this.BTNInsert.Name = "BTNInsert";
            this.BTNInsert.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.BTNInsert.Size = new System.Drawing.Size(246, 43);
            this.BTNInsert.TabIndex = 7;
            this.BTNInsert.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.BTNInsert.Type = FormCustom.UC.EnButtonType.Ok;
            this.BTNInsert.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.BTNInsert_OnClick);
            // 
            // frmPardakhtAssuranceCheque
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(674, 826);
            this.Controls.Add(this.ucCheque);
            this.Controls.Add(this.BTNClose);
            this.Controls.Add(this.BTNInsert);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.KeyPreview = true;
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmPardakhtAssuranceCheque";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Load += new System.EventHandler(this.frmPardakhtAssuranceCheque_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmPardakhtAssuranceCheque_KeyDown);
            this.ResumeLayout(false);
        }
    }
}
