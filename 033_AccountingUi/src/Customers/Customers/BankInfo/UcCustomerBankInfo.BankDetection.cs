/*
 * Edits one customer bank record: a sheba number split over eight digit boxes, a card number over
 * four, plus account number, owner name and owner national code. InitAsync fills the boxes from a
 * CustomerBankInfo and sets BankType, either from the stored value or by asking BankBusiness to
 * detect it from the card or sheba number. While the user types, TextChanged handlers strip
 * non-digits, move focus to the next box when one fills, and run bank detection again once enough
 * leading digits exist. The BankType setter keeps the bank label and logo in step with _bankType.
 * The close icon raises OnDeleteRequest with this control's Guid, which is only set by InitAsync,
 * so InitAsync must run first.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Forms;
using Serilog;
using System.Drawing;
using EntityCache.Business.Accounting;
using EntityCache.Business.Global;
using FormCustom;
using FormCustom.Cache;
using FormCustom.ExtendedControls.Notification;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using Clipboard = System.Windows.Forms.Clipboard;
using Color = System.Drawing.Color;
using HorizontalAlignment = System.Windows.Forms.HorizontalAlignment;
using TextBox = System.Windows.Forms.TextBox;
using Utilities = PacketParser.Utilities;

namespace AccountingUi.Customers.Customers.BankInfo
{
    public partial class UcCustomerBankInfo : UserControl, IHasContext
    {
        /// <summary>
        /// A new value is created on each InitAsync call and is not read from the stored record;
        /// until then it is Guid.Empty, which is what OnDeleteRequest would receive.
        /// </summary>
        public Guid Guid { get; private set; }
        /// <summary>
        /// Copied from the record in InitAsync when one is given; otherwise it keeps whatever the
        /// caller set, 0 by default.
        /// </summary>
        public short Ordinal { get; set; }

        /// <summary>
        /// Written only through the BankType setter, so that the label and logo always match it.
        /// </summary>
        private EnBank _bankType;

        /// <summary>
        /// Joins "IR" with the eight boxes in screen order. Their MaxLength values 2+3+1+4+4+4+4+2
        /// allow 24 digits, so a full value is 26 characters.
        /// </summary>
        public string ShabaNumber
        {
            get
            {
                var ret = "IR" + txtShaba1.Text + txtShaba2.Text + txtShaba3.Text + txtShaba4.Text + txtShaba5.Text +
                          txtShaba6.Text + txtShaba7.Text + txtShaba8.Text;
                // With every box empty the result is just "IR"; returning "" lets callers such as
                // picCopyShaba_Click treat the number as absent.
                return ret == "IR" ? "" : ret;
            }
        }

        public string CardNumber
        {
            // Four boxes of up to 4 digits each give up to 16 digits with no separators; all empty
            // gives "".
            get => txtCard1.Text + txtCard2.Text + txtCard3.Text + txtCard4.Text;
        }

        public string HesabNumber
        {
            get => txtHesabNumber.Text;
        }

        public string OwnerName
        {
            get => txtOwnerName.Text;
        }

        public string OwnerNationalCode
        {
            get => txtOwnerNationalCode.Text;
        }
        /// <summary>
        /// The setter is private, so only this control's handlers and InitAsync change the bank.
        /// </summary>
        public EnBank BankType
        {
            get => _bankType;
            private set
            {
                try
                {
                    _bankType = value;
                    // The label is updated before the logo, so if logo decoding throws, the catch
                    // below leaves the new name beside the previous image.
                    lblBankName.Text = Utilities.GetDisplay(_bankType);

                    // Logo bytes come from CustomerBankInfo; null means no logo and clears the
                    // picture.
                    var bankLogo = CustomerBankInfo.GetBankLogo(_bankType);
                    if (bankLogo == null)
                    {
                        picBankLogo.Image = null;
                    }
                    else
                    {
                        using var ms = new System.IO.MemoryStream(bankLogo);
                        using var img = Image.FromStream(ms);
                        // Image.FromStream needs its stream open for the image's lifetime, so a
                        // Bitmap copy is made before both usings dispose the stream and the source
                        // image.
                        picBankLogo.Image = new Bitmap(img);
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }
        }

        /// <summary>
        /// Raised from picClose_Click with Guid; the Task a handler returns is not awaited there.
        /// </summary>
        public event Func<Guid, Task> OnDeleteRequest;

        /// <summary>
        /// Assigning Text below fires each box's TextChanged handler, which filters digits and
        /// moves focus; a 3-digit value in txtShaba2 starts its own bank detection in the same way
        /// as typing would.
        /// </summary>
        public async Task InitAsync(string contextGuid, CustomerBankInfo info)
        {
            try
            {
                ContextGuid = contextGuid;
                Guid = Guid.NewGuid();
                var tp = new ToolTip();
                tp.SetToolTip(picClose, Utilities.GetTranslate("حذف اطلاعات"));
                tp.SetToolTip(picCopyShaba, Utilities.GetTranslate("کپی کردن شماره شبا"));
                tp.SetToolTip(picCopyCardNumber, Utilities.GetTranslate("کپی کردن شماره کارت"));
                // With no record the boxes stay empty and BankType stays None, so clicking the
                // bank label later offers a manual choice.
                if (info == null)
                    return;

                Ordinal = info.Ordinal;
                // Each sheba box takes the record field numbered one higher: txtShaba1 gets Shaba2
                // through txtShaba8 getting Shaba9.
                txtShaba1.Text = info.Shaba2;
                txtShaba2.Text = info.Shaba3;
                txtShaba3.Text = info.Shaba4;
                txtShaba4.Text = info.Shaba5;
                txtShaba5.Text = info.Shaba6;
                txtShaba6.Text = info.Shaba7;
                txtShaba7.Text = info.Shaba8;
                txtShaba8.Text = info.Shaba9;

                txtCard1.Text = info.Card1;
                txtCard2.Text = info.Card2;
                txtCard3.Text = info.Card3;
                txtCard4.Text = info.Card4;

                txtHesabNumber.Text = info.HesabNumber;

                txtOwnerName.Text = info.OwnerName;
                txtOwnerNationalCode.Text = info.OwnerNationalCode;

                // An unknown stored bank is detected from the record's own card number when it has
                // one, otherwise from its sheba number.
                if (info.BankType == EnBank.None)
                {
                    if (!string.IsNullOrEmpty(info.CardNumber))
                        BankType = await BankBusiness.DetecetBankAsync(info.CardNumber);
                    else
                        BankType = await BankBusiness.DetecetBankAsync(info.ShabaNumber);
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

        public UcCustomerBankInfo()
        {
            // Translation is started on the thread pool and not awaited, so the constructor
            // returns before it finishes.
            InitializeComponent();
            _ = Task.Run(() => ControlUtilities.TranselateAsync(this));
        }

        /// <summary>
        /// Null until InitAsync; lblBankName_Click passes it to frmCustomerBankInfo.
        /// </summary>
        public string ContextGuid { get; private set; } = null;


        /// <summary>
        /// The designer wires this to every text box in the control, not only txtShaba1; it paints
        /// the focused colour from application settings.
        /// </summary>
        private void txtShaba1_Enter(object sender, EventArgs e)
        {
            try
            {
                var a = sender as TextBox;
                if (a != null)
                    a.BackColor = AccountingDal.Settings.ApllicationSettings.APPSettings.TXTBackColorFocusedV6;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Shared by all text boxes like the Enter handler; it restores white rather than any
        /// earlier colour.
        /// </summary>
        private void txtShaba1_Leave(object sender, EventArgs e)
        {
            try
            {
                var a = sender as TextBox;
                if (a != null)
                    a.BackColor = Color.White;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Keeps only digits, and once the two-digit box is full moves to txtShaba2 and selects its
        /// contents so the next keystrokes overwrite it.
        /// </summary>
        private void txtShaba1_TextChanged(object sender, EventArgs e)
        {
            try
            {
                txtShaba1.Text = PacketParser.Text.RemoveNoNumbers(txtShaba1.Text);
                if (txtShaba1.Text.Length >= 2)
                {
                    txtShaba2.Focus();
                    txtShaba2.SelectAll();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// After its 3 digits, detection sees "IR" plus at least five digits, e.g. "IR12345"
        /// followed by whatever later boxes hold. BankType is set after the await, on the UI
        /// context this async void handler started on.
        /// </summary>
        private async void txtShaba2_TextChanged(object sender, EventArgs e)
        {
            try
            {
                txtShaba2.Text = PacketParser.Text.RemoveNoNumbers(txtShaba2.Text);
                if (txtShaba2.Text.Length >= 3)
                {
                    txtShaba3.Focus();
                    txtShaba3.SelectAll();

                    var ret = await BankBusiness.DetecetBankAsync(ShabaNumber);
                    BankType = ret;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// A one-digit box: any digit moves focus on to txtShaba4.
        /// </summary>
        private void txtShaba3_TextChanged(object sender, EventArgs e)
        {
            try
            {
                txtShaba3.Text = PacketParser.Text.RemoveNoNumbers(txtShaba3.Text);
                if (txtShaba3.Text.Length >= 1)
                {
                    txtShaba4.Focus();
                    txtShaba4.SelectAll();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Shared by boxes 4 to 7, which all take 4 digits; the sender's Name picks the next box,
        /// and box 7 leads to txtShaba8.
        /// </summary>
        private void txtShaba4_TextChanged(object sender, EventArgs e)
        {
            try
            {
                var a = sender as TextBox;
                if (a == null) return;

                a.Text = PacketParser.Text.RemoveNoNumbers(a.Text);
                if (a.Text.Length < 4)
                    return;

                if (a.Name == txtShaba4.Name)
                {
                    txtShaba5.Focus();
                    txtShaba5.SelectAll();
                }

                if (a.Name == txtShaba5.Name)
                {
                    txtShaba6.Focus();
                    txtShaba6.SelectAll();
                }

                if (a.Name == txtShaba6.Name)
                {
                    txtShaba7.Focus();
                    txtShaba7.SelectAll();
                }

                if (a.Name == txtShaba7.Name)
                {
                    txtShaba8.Focus();
                    txtShaba8.SelectAll();
                }

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Unlike the other sheba boxes, this handler does not filter digits; at 2 characters focus
        /// jumps to the first card box.
        /// </summary>
        private void txtShaba8_TextChanged(object sender, EventArgs e)
        {
            try
            {
                if (txtShaba8.Text.Length >= 2)
                {
                    txtCard1.Focus();
                    txtCard1.SelectAll();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Shared by all four card boxes. Detection runs when the second box holds exactly 2
        /// digits, before the fullness check, so with a full first box it sees 6 digits, e.g.
        /// "1234" and "56" give "123456".
        /// </summary>
        private async void txtCard1_TextChanged(object sender, EventArgs e)
        {
            try
            {
                var txt = sender as TextBox;
                if (txt == null) return;

                txt.Text = PacketParser.Text.RemoveNoNumbers(txt.Text);

                if (txt.Text.Length == 2 && txt.Name == txtCard2.Name)
                {
                    var ret = await BankBusiness.DetecetBankAsync(CardNumber);
                    BankType = ret;
                }

                // Only a full 4-digit box moves focus; the last card box leads to the account
                // number box.
                if (txt.Text.Length < 4)
                    return;

                if (txt.Name == txtCard1.Name)
                {
                    txtCard2.Focus();
                    txtCard2.SelectAll();
                }

                if (txt.Name == txtCard2.Name)
                {
                    txtCard3.Focus();
                    txtCard3.SelectAll();
                }

                if (txt.Name == txtCard3.Name)
                {
                    txtCard4.Focus();
                    txtCard4.SelectAll();
                }
                if (txt.Name == txtCard4.Name)
                {
                    txtHesabNumber.Focus();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Whatever the host does, such as removing the control, happens in its handler; this
        /// control does not remove itself.
        /// </summary>
        private void picClose_Click(object sender, EventArgs e)
        {
            OnDeleteRequest?.Invoke(Guid);
        }

        /// <summary>
        /// Also wired to the bank logo's Click. The empty check also matters because
        /// Clipboard.SetText throws on an empty string.
        /// </summary>
        private void picCopyShaba_Click(object sender, EventArgs e)
        {
            try
            {
                if (string.IsNullOrEmpty(ShabaNumber))
                    return;

                Clipboard.SetText(ShabaNumber);

                NotificationManager.MessageBoxShowByNotif(
                    true,
                    EnNotification.Copy,
                    Utilities.GetTranslate("شماره شبا در کلیپ بورد کپی شد")
                );
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Copies the 16 digits without separators; nothing is copied or shown when all four boxes
        /// are empty.
        /// </summary>
        private void picCopyCardNumber_Click(object sender, EventArgs e)
        {
            try
            {
                if (string.IsNullOrEmpty(CardNumber))
                    return;

                Clipboard.SetText(CardNumber);

                NotificationManager.MessageBoxShowByNotif(
                      true,
                      EnNotification.Copy,
                      Utilities.GetTranslate("شماره کارت در کلیپ بورد کپی شد")
                );

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }


        /// <summary>
        /// Shared by the eight sheba boxes. Backspace in an empty box moves focus to the one before
        /// it with the caret at its end; the first box has no predecessor, so nothing moves.
        /// </summary>
        private void txtShaba1_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {

                switch (e.KeyCode)
                {
                    case Keys.Back:
                        {
                            var control = (TextBox)sender;
                            if (control.Name == txtShaba8.Name && string.IsNullOrEmpty(control.Text))
                            {
                                txtShaba7.Focus();
                                txtShaba7.SelectionStart = txtShaba7.Text.Length;
                                return;
                            }
                            if (control.Name == txtShaba7.Name && string.IsNullOrEmpty(control.Text))
                            {
                                txtShaba6.Focus();
                                txtShaba6.SelectionStart = txtShaba6.Text.Length;
                                return;
                            }
                            if (control.Name == txtShaba6.Name && string.IsNullOrEmpty(control.Text))
                            {
                                txtShaba5.Focus();
                                txtShaba5.SelectionStart = txtShaba5.Text.Length;
                                return;
                            }
                            if (control.Name == txtShaba5.Name && string.IsNullOrEmpty(control.Text))
                            {
                                txtShaba4.Focus();
                                txtShaba4.SelectionStart = txtShaba4.Text.Length;
                                return;
                            }
                            if (control.Name == txtShaba4.Name && string.IsNullOrEmpty(control.Text))
                            {
                                txtShaba3.Focus();
                                txtShaba3.SelectionStart = txtShaba3.Text.Length;
                                return;
                            }
                            if (control.Name == txtShaba3.Name && string.IsNullOrEmpty(control.Text))
                            {
                                txtShaba2.Focus();
                                txtShaba2.SelectionStart = txtShaba2.Text.Length;
                                return;
                            }
                            if (control.Name == txtShaba2.Name && string.IsNullOrEmpty(control.Text))
                            {
                                txtShaba1.Focus();
                                txtShaba1.SelectionStart = txtShaba1.Text.Length;
                                return;
                            }
                            break;
                        }
                    // Ctrl+V is handled only in the first box; in the others the text box pastes
                    // on its own and the TextChanged handlers filter the result.
                    case Keys.V:
                        {
                            if (!e.Control) return;

                            var control = (TextBox)sender;
                            if (control.Name != txtShaba1.Name) return;

                            var paste = PacketParser.Text.RemoveNoNumbers(Clipboard.GetText());
                            if (string.IsNullOrEmpty(paste)) return;

                            // Up to 2 digits fit the first box directly, and the default paste is
                            // suppressed so they are not inserted twice.
                            if (paste.Length <= 2)
                            {
                                ((TextBox)sender).Text = paste;
                                e.SuppressKeyPress = true;
                                return;
                            }

                            // For 24 digits "IR" is prepended so the fixed offsets skip two
                            // characters: digits d0..d23 give box 1 = d0d1, box 2 = d2d3d4, box 3
                            // = d5, then four 4-digit boxes, box 8 = d22d23. With 25 or 26 digits
                            // no prefix is added, so the first two digits are skipped, and 25
                            // digits leave box 8 empty.
                            if (paste.Length >= 24 && paste.Length <= 26)
                            {
                                if (paste.Length == 24 && !paste.Contains("IR"))
                                    paste = "IR" + paste;

                                txtShaba1.Text = paste.Length < 4 ? "" : paste.Substring(2, 2);
                                txtShaba2.Text = paste.Length < 7 ? "" : paste.Substring(4, 3);
                                txtShaba3.Text = paste.Length < 8 ? "" : paste.Substring(7, 1);
                                txtShaba4.Text = paste.Length < 12 ? "" : paste.Substring(8, 4);
                                txtShaba5.Text = paste.Length < 16 ? "" : paste.Substring(12, 4);
                                txtShaba6.Text = paste.Length < 20 ? "" : paste.Substring(16, 4);
                                txtShaba7.Text = paste.Length < 24 ? "" : paste.Substring(20, 4);
                                txtShaba8.Text = paste.Length < 26 ? "" : paste.Substring(24, 2);
                            }

                            // Any other length falls through to the text box's own paste, which
                            // the two-character MaxLength and the TextChanged filter then limit.
                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Shared by the four card boxes; Backspace steps back from an empty box just as the sheba
        /// handler does.
        /// </summary>
        private async void txtCard1_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                switch (e.KeyCode)
                {
                    case Keys.Back:
                        {
                            var control = (TextBox)sender;
                            if (control.Name == txtCard4.Name && string.IsNullOrEmpty(control.Text))
                            {
                                txtCard3.Focus();
                                txtCard3.SelectionStart = txtCard3.Text.Length;
                                return;
                            }
                            if (control.Name == txtCard3.Name && string.IsNullOrEmpty(control.Text))
                            {
                                txtCard2.Focus();
                                txtCard2.SelectionStart = txtCard2.Text.Length;
                                return;
                            }

                            if (control.Name == txtCard2.Name && string.IsNullOrEmpty(control.Text))
                            {
                                txtCard1.Focus();
                                txtCard1.SelectionStart = txtCard1.Text.Length;
                                return;
                            }
                            break;
                        }

                    case Keys.V:
                        {
                            if (!e.Control) return;

                            var paste = PacketParser.Text.RemoveNoNumbers(Clipboard.GetText());
                            if (string.IsNullOrEmpty(paste)) return;
                            // The default paste is suppressed for any non-empty digit string, so
                            // only the assignments below change the text.
                            e.SuppressKeyPress = true;
                            // Up to 4 digits go into whichever card box has focus.
                            if (paste.Length <= 4)
                            {
                                ((TextBox)sender).Text = paste;
                                return;
                            }

                            // Longer pastes always fill from the first box, whatever box had
                            // focus, and only complete groups are written: 10 digits set boxes 1
                            // and 2 and drop the last 2, leaving boxes 3 and 4 as they were.
                            if (paste.Length >= 4)
                                txtCard1.Text = paste.Length < 4 ? "" : paste.Substring(0, 4);
                            if (paste.Length >= 8)
                                txtCard2.Text = paste.Length < 8 ? "" : paste.Substring(4, 4);
                            if (paste.Length >= 12)
                                txtCard3.Text = paste.Length < 12 ? "" : paste.Substring(8, 4);
                            if (paste.Length >= 16)
                                txtCard4.Text = paste.Length < 16 ? "" : paste.Substring(12, 4);



                            // Detection runs once on the combined card number after all boxes are
                            // set.
                            var ret = await BankBusiness.DetecetBankAsync(CardNumber);
                            BankType = ret;
                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// A manual bank choice is offered only while the bank is unknown; after detection or a
        /// choice the label no longer reacts.
        /// </summary>
        private async void lblBankName_Click(object sender, EventArgs e)
        {
            try
            {
                if (BankType != EnBank.None)
                    return;

                var frm = new frmCustomerBankInfo(ContextGuid);
                if (await frm.ShowAsync(this) != DialogResult.OK)
                    return;

                // Only an OK result changes the bank; cancelling keeps None so the label stays
                // clickable.
                BankType = frm.Bank;

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Shows the hand cursor only in the state where lblBankName_Click will open the bank
        /// picker.
        /// </summary>
        private void lblBankName_MouseEnter(object sender, EventArgs e)
        {
            try
            {
                if (BankType == EnBank.None)
                {
                    lblBankName.Cursor = Cursors.Hand;
                }
                else
                {
                    lblBankName.Cursor = Cursors.Default;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

        }
    }
}
