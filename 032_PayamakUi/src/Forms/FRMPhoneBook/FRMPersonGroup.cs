/*
 * Edits or creates a phone book group in a small dialog. One constructor loads an existing
 * PhonBookGroup into the text box through fillform, and the other starts from a new instance. On
 * register, GetData copies the trimmed text, passed through FixString, back into that same object,
 * which then saves itself with SaveAsync. A true result closes the form with DialogResult.OK,
 * while cancel closes it with DialogResult.Cancel. Every handler logs exceptions with Serilog and
 * swallows them, so a failure leaves the form open.
 */
using PacketParser;
using Serilog;
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using PayamakDAL.Business;

namespace PayamakUi.Forms.FRMPhoneBook
{
    public partial class FRMPersonGroup : Form
    {
        #region Property  

        #endregion

        #region Fild  

        /// <summary>
        /// Source for the token passed to the current save; each new click cancels the previous
        /// source before replacing it.
        /// </summary>
        private CancellationTokenSource TokenSave;
        /// <summary>
        /// The group being edited is both the form's data source and the object that saves itself,
        /// so when editing, the caller's instance is changed in place.
        /// </summary>
        private PhonBookGroup _cls;

        #endregion


        public FRMPersonGroup(string contextGuid, PhonBookGroup group)
        {
            KeyDown += FRMPersonGroup_KeyDown;
            Load += FRMPersonGroup_Load;
            try
            {
                InitializeComponent();

                #region Form
                Text = "ویرایش گروه مخاطبین";
                _cls = group;
                // fillform must run after InitializeComponent, since it writes to TXTGroup, which
                // is created there.
                fillform();
                TXTGroup.Focus();
                #endregion
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        public FRMPersonGroup(string contextGuid)
        {
            KeyDown += FRMPersonGroup_KeyDown;
            Load += FRMPersonGroup_Load;
            try
            {
                InitializeComponent();
                #region Form
                Text = "افزودن گروه مخاطبین";
                _cls = new PhonBookGroup();
                TXTGroup.Focus();
                #endregion
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void fillform()
        {
            try
            {
                TXTGroup.Text = _cls.Name;
            }
            catch (Exception e)
            {
                Log.Error(e, "");

            }
        }

        private void GetData()
        {
            try
            {
                // Whitespace is trimmed before FixString is applied; an empty box gives an empty
                // name, which this form passes to SaveAsync without a check.
                _cls.Name = PacketParser.Text.FixString(TXTGroup.Text.Trim());
            }
            catch (Exception e)
            {
                Log.Error(e, "");

            }
        }

        private void FRMPersonGroup_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                switch (e.KeyCode)
                {
                    case Keys.Escape:
                        Btncancela.PerformClick();
                        break;

                    case Keys.F5:
                        BtnRegister.PerformClick();
                        break;

                    // Enter is turned into a Tab press, so focus moves to the next control instead
                    // of submitting the form.
                    case Keys.Enter:
                        SendKeys.Send("{Tab}");
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async void BtnRegister_Click_1(object sender, EventArgs e)
        {
            try
            {
                // This handler is also reached through PerformClick from F5, and the check keeps
                // it from saving while the button is disabled or hidden.
                if (!(BtnRegister.Enabled) || !(BtnRegister.Visible))
                    return;
                GetData();
                TokenSave?.Cancel();
                TokenSave = new CancellationTokenSource();
                var token = TokenSave.Token;
                bool insertbool = await _cls.SaveAsync(token);
                // On a false result the dialog stays open, so the user can edit the name and
                // register again.
                if (insertbool)
                {
                    DialogResult = DialogResult.OK;
                    Close();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }




        private void TXTGroup_Enter(object sender, EventArgs e)
        {
            try
            {
                TXTGroup.BackColor = Color.Yellow;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void TXTGroup_Leave(object sender, EventArgs e)
        {
            try
            {
                TXTGroup.BackColor = Color.White;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void Btncancela_Click_1(object sender, EventArgs e)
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

        private void FRMPersonGroup_Load(object sender, EventArgs e)
        {

        }
    }
}
