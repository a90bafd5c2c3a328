/*
 * Edits one customer bank-account entry shown as a card: the Shaba and card numbers live in two
 * custom child controls, while the account number, owner name and owner national code are plain
 * text boxes. Init must run after construction. It assigns a fresh Guid, wires the children's
 * bank-detect and leave events, and, when an entry is given, fills the fields and picks the bank.
 * Every bank change goes through the BankType setter, which refreshes the name label and logo. The
 * close icon raises OnDeleteRequest, the logo copies the Shaba number, and the SMS icon builds a
 * list of fields for a share form.
 */
using AccountingUi.Assistance.ShareInformation;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Coding;
using EntityCache.Business.Global;
using FormCustom;
using FormCustom.ExtendedControls.Notification;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using Serilog;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.Customers.Customers.BankInfo
{
    public partial class UcCustomerBankInfo : UserControl, IHasContext
    {
        /// <summary>
        /// Backing value for BankType; it is written only through the private setter, so the label
        /// and logo stay in step with it.
        /// </summary>
        EnBank _bankType;
        /// <summary>
        /// Lets Dispose run its cleanup only once, even when it is called repeatedly.
        /// </summary>
        bool _isDisposed;

        /// <summary>
        /// Raised by picClose_Click with this instance's Guid. The Task a handler returns is not
        /// awaited, so the click handler returns at once.
        /// </summary>
        public event Func<Guid, Task> OnDeleteRequest;

        /// <summary>
        /// Created anew by each Init call rather than read from the stored entry, so it identifies
        /// this control instance, not the saved record.
        /// </summary>
        public Guid Guid { get; private set; }
        /// <summary>
        /// Copied from the entry in Init; it stays at its default when Init gets a null entry.
        /// </summary>
        public short Ordinal { get; set; }


        public string ShabaNumber
        {
            get { return ucShabaNumber1.ShabaNumber; }
        }

        public string CardNumber
        {
            get
            {
                return ucCardNumber1.CardNumber;
            }
        }

        public string HesabNumber
        {
            get { return txtHesabNumber.Text; }
        }

        public string OwnerName
        {
            get { return txtOwnerName.Text; }
        }

        public string OwnerNationalCode
        {
            get { return txtOwnerNationalCode.Text; }
        }

        /// <summary>
        /// The setter stores the value, shows its display name and loads logo bytes for it. Null
        /// bytes clear the logo.
        /// </summary>
        public EnBank BankType
        {
            get { return _bankType; }
            private set
            {
                try
                {
                    _bankType = value;
                    lblBankName.Text = _bankType.GetDisplay();

                    var result = CustomerBankInfo.GetBankLogo(_bankType);
                    if (result == null)
                    {
                        picBankLogo.Image = null;
                        return;
                    }

                    // Image.FromStream needs its stream for the image's lifetime, so a Bitmap copy
                    // is taken before the stream and the source image are disposed.
                    using (MemoryStream ms = new MemoryStream(result))
                    using (Image img = Image.FromStream(ms))
                    {
                        picBankLogo.Image = new Bitmap(img);
                    }
                }
                catch (Exception ex)
                {

                    // On failure the exception is only logged, and _bankType may already hold the
                    // new value while the logo is stale.
                    Log.Error(ex, "");
                }
            }
        }


        /// <summary>
        /// Passed to the bank picker, the share form and the business lookups.
        /// </summary>
        public string ContextGuid { get; private set; }
        /// <summary>
        /// Selects the tafsil numbers and account sum that picShare_Click adds to the shared
        /// fields.
        /// </summary>
        public Guid TafsilGuid { get; private set; }

        /// <summary>
        /// The method has no await, so despite being async void it runs to completion on the
        /// caller's thread. Exceptions are logged, not thrown.
        /// </summary>
        public async void Init(string contextGuid, CustomerBankInfo info , Guid tafsilGuid)
        {
            try
            {
                ControlUtilities.Transelate(this, null);
                ContextGuid = contextGuid;
                Guid = Guid.NewGuid();
                TafsilGuid = tafsilGuid;

                ToolTip toolTip = new ToolTip();
                toolTip.SetToolTip(picClose, "حذف اطلاعات".GetTranslate());
                toolTip.SetToolTip(picSms, "اشتراک گذاری در پیامک".GetTranslate());

                // These subscriptions are removed again in Dispose.
                this.ucShabaNumber1.OnBankDetect += UcShabaNumber1_OnBankDetect;
                this.ucShabaNumber1.OnLeaveRequest += UcShabaNumber1_OnLeaveRequest;

                this.ucCardNumber1.OnBankDetect += UcCardNumber1_OnBankDetect;
                this.ucCardNumber1.OnLeaveRequest += UcCardNumber1_OnLeaveRequest;



                // A null entry gives a blank card: the handlers are wired, but the BankType setter
                // never runs, so the label keeps its designer text.
                if (info == null)
                    return;

                Ordinal = info.Ordinal;
                this.ucShabaNumber1.Init(info.ShabaModel);
                this.ucCardNumber1.Init(info.CardModel);
                txtHesabNumber.Text = info.HesabNumber;
                txtOwnerName.Text = info.OwnerName;
                txtOwnerNationalCode.Text = info.OwnerNationalCode;



                // A stored bank wins. Otherwise detection uses the stored card number when it is
                // non-empty, else the Shaba number. For example, BankType None with CardNumber ""
                // detects from ShabaNumber.
                if (info.BankType == EnBank.None)
                {
                    if (string.IsNullOrEmpty(info.CardNumber) == false)
                    {
                        BankType = BankBusiness.DetecetBank(info.CardNumber);
                    }
                    else
                    {
                        BankType = BankBusiness.DetecetBank(info.ShabaNumber);
                    }

                }
                else
                {
                    BankType = info.BankType;
                }

            }
            catch (Exception ex)
            {

                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Continues the entry order Shaba → card → account number when the card control asks to
        /// leave.
        /// </summary>
        void UcCardNumber1_OnLeaveRequest()
        {
            txtHesabNumber.Focus();
        }

        /// <summary>
        /// Reads the child control's current card number, so the bank follows what the user typed,
        /// not the stored entry.
        /// </summary>
        async Task UcCardNumber1_OnBankDetect()
        {
            try
            {
                BankType = BankBusiness.DetecetBank(CardNumber);
            }
            catch (Exception ex)
            {

                Log.Error(ex, "");
            }
        }

        void UcShabaNumber1_OnLeaveRequest()
        {
            ucCardNumber1.GetFocus();
        }

        async Task UcShabaNumber1_OnBankDetect()
        {
            try
            {

                BankType = BankBusiness.DetecetBank(ShabaNumber);
            }
            catch (Exception ex)
            {

                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// _isDisposed is set before any cleanup, so a failure partway through is not retried.
        /// Exceptions are logged and never leave Dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed)
                    return;

                _isDisposed = true;

                if (this.ucShabaNumber1 != null)
                {
                    this.ucShabaNumber1.OnBankDetect -= UcShabaNumber1_OnBankDetect;
                    this.ucShabaNumber1.OnLeaveRequest -= UcShabaNumber1_OnLeaveRequest;

                }
                if (this.ucCardNumber1 != null)
                {
                    this.ucCardNumber1.OnBankDetect -= UcCardNumber1_OnBankDetect;
                    this.ucCardNumber1.OnLeaveRequest -= UcCardNumber1_OnLeaveRequest;

                }


                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public UcCustomerBankInfo()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shared Enter handler for all three text boxes: it paints the focused box with the
        /// configured focus color. The matching Leave handler sets it back to white.
        /// </summary>
        private void txtShaba1_Enter(object sender, EventArgs e)
        {
            try
            {
                var txt = sender as TextBox;
                if (txt != null)
                {
                    txt.BackColor = AccountingDal.Settings.ApllicationSettings.APPSettings.TXTBackColorFocusedV6;
                }
            }
            catch (Exception ex)
            {

                Log.Error(ex, "");
            }
        }

        private void txtShaba1_Leave(object sender, EventArgs e)
        {
            try
            {
                var txt = sender as TextBox;
                if (txt != null)
                {
                    txt.BackColor = Color.White;
                }
            }
            catch (Exception ex)
            {

                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// The owner decides what deleting means; this control does not remove itself.
        /// </summary>
        private void picClose_Click(object sender, EventArgs e)
        {
            OnDeleteRequest?.Invoke(Guid);
        }


        /// <summary>
        /// Wired to the bank logo. When the Shaba number is empty, nothing is copied and no
        /// notification is shown.
        /// </summary>
        private void picCopyShaba_Click(object sender, EventArgs e)
        {
            try
            {
                if (String.IsNullOrEmpty(ShabaNumber))
                    return;

                Clipboard.SetText(ShabaNumber);

                NotificationManager.MessageBoxShowByNotif(true, EnNotification.Success, "شماره شبا در کلیپ بورد کپی شد".GetTranslate(), "", 1);
            }
            catch (Exception ex)
            {

                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// The manual bank picker opens only while no bank is set. Once a bank is detected or
        /// chosen, clicks are ignored, and MouseEnter shows the hand cursor under the same rule.
        /// </summary>
        private async void lblBankName_Click(object sender, EventArgs e)
        {
            try
            {
                if(BankType != EnBank.None)
                {
                    return;
                }
                frmCustomerBankInfo frm = new frmCustomerBankInfo(ContextGuid);
                if (await frm.ShowAsync(this) != DialogResult.OK) return;


                // Reached only when the picker closes with OK; any other result keeps BankType as
                // None.
                BankType = frm.Bank;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void lblBankName_MouseEnter(object sender, EventArgs e)
        {
            try
            {
                if (BankType == EnBank.None)
                {
                    lblBankName.Cursor = Cursors.Hand;
                }
                else
                    lblBankName.Cursor = Cursors.Default;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Fetches the tafsil numbers and the account sum, then builds share fields. Fixed ordinals
        /// 0–5 are used first, and the running ordinal starts at 6.
        /// </summary>
        private async void picShare_Click(object sender, EventArgs e)
        {
            try
            {
                var tafsilNumbers = await TafsilNumberBusiness.GetAsync(ContextGuid, TafsilGuid,  cancellationToken: default);
                var accountSum = await AccountBusiness.GetAccountSumAsync(ContextGuid, default, TafsilGuid, true, "");

                var fields = new List<clsShareInformation>()
                {
                    new clsShareInformation("شماره شبا".GetTranslate(), ShabaNumber, 0),
                    new clsShareInformation("شماره کارت".GetTranslate(), CardNumber, 1),
                    new clsShareInformation("شماره حساب".GetTranslate(), txtHesabNumber.Text, 2),
                    new clsShareInformation("نام صاحب حساب".GetTranslate(), txtOwnerName.Text, 3),
                    new clsShareInformation("کدملی صاحب حساب".GetTranslate(), txtOwnerNationalCode.Text, 4),

                };

                // With no bank, ordinal 5 is skipped. For example, two tafsil numbers then get 6
                // and 7, and a non-zero sum gets 8.
                if (BankType != EnBank.None)
                {
                    fields.Add(new clsShareInformation("نام بانک".GetTranslate(), BankType.GetDisplay(), 5));
                }
                short ordinal = 6;
                if (tafsilNumbers?.Any() == true)
                    foreach (var num in tafsilNumbers)
                    {
                        if (num != null)
                        {
                            fields.Add(new clsShareInformation(num.Title, num.CalcedNumber.ToString(), ordinal));
                            ordinal++;
                        }
                    }



                // A zero sum is left out entirely instead of being shown as zero.
                if (accountSum != 0)
                {
                    fields.Add(new clsShareInformation("مانده حساب".GetTranslate(), accountSum.AccountFormated(), ordinal));
                    ordinal++;
                }

                // Fields with empty values are removed after the ordinals are assigned, so the
                // remaining ordinals can have gaps.
                fields = fields.Where(q => !String.IsNullOrEmpty(q.Value)).ToList();

                // Shows an error and skips the share form when every field was empty and no sum
                // was added.
                if (fields == null || !fields.Any())
                {
                    this.ShowError("هیچ اطلاعاتی جهت به اشتراک گذاری وارد نشده است".GetTranslate(), "خطا");
                    return;
                }

                await new frmShareInformation(ContextGuid, fields).ShowAsync(this);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
