/*
 * Edits a number shown as a fixed "IR" prefix plus eight digit boxes; Init loads it in and the
 * ShabaNumber getter reads it out. The TextChanged handlers pass each box except the last through
 * RemoveNoNumbers and, once a box is full, move focus to the next one. The shared KeyDown handler
 * steps back on Backspace in an empty box, and on Ctrl+V in the first box it spreads a pasted 24-
 * to 26-character value over all boxes. Filling the second box raises OnBankDetect and filling the
 * last raises OnLeaveRequest. Exceptions are logged through WebErrorLog and not rethrown.
 */
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using System;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace FormCustom.UC
{
    public partial class UcShabaNumber : UserControl
    {
        /// <summary>
        /// Translation runs after InitializeComponent so that the designer-set texts already exist;
        /// Init runs it again.
        /// </summary>
        public UcShabaNumber()
        {
            InitializeComponent();
            ControlUtilities.Transelate(this);
        }
        #region token

        public string ShabaNumber
        {
            get
            {
                // Joins the boxes in order after the fixed "IR" prefix with no separators, so
                // boxes holding 12, 345, 6 and so on give "IR123456..."; partly filled boxes are
                // joined as they are, so the result can be shorter than 26 characters.
                var result = "IR" + txtShaba1.Text + txtShaba2.Text + txtShaba3.Text + txtShaba4.Text + txtShaba5.Text + txtShaba6.Text + txtShaba7.Text + txtShaba8.Text;
                // When every box is empty the result is "" and not a bare "IR", which is what
                // picCopyShaba_Click tests.
                return result == "IR" ? "" : result;
            }
        }
        #endregion token

        public void Init(ShabaNumberModel info)
        {
            try
            {
                ControlUtilities.Transelate(this);
                ToolTip toolTip = new ToolTip();
                toolTip.SetToolTip(picCopyShaba, PacketParser.Utilities.GetTranslate("کپی کردن شماره شبا"));
                // Model fields Shaba2 through Shaba9 feed boxes 1 through 8; setting Text raises
                // each box's TextChanged handler, so loading can move focus and raise OnBankDetect
                // or OnLeaveRequest.
                txtShaba1.Text = info.Shaba2;
                txtShaba2.Text = info.Shaba3;
                txtShaba3.Text = info.Shaba4;
                txtShaba4.Text = info.Shaba5;
                txtShaba5.Text = info.Shaba6;
                txtShaba6.Text = info.Shaba7;
                txtShaba7.Text = info.Shaba8;
                txtShaba8.Text = info.Shaba9;
            }
            catch (Exception ex)
            {
                // Failures are logged and swallowed, here and in every handler below, so these
                // methods do not rethrow to the host form.
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// OnLeaveRequest is raised once the last box holds two characters; OnBankDetect is raised
        /// once the second box holds three, and its returned task is not awaited.
        /// </summary>
        public  event Action OnLeaveRequest;
        public  event Func<Task> OnBankDetect;

        private void picCopyShaba_Click(object sender, EventArgs e)
        {
            try
            {
                // Nothing is copied and no notification is shown when every box is empty.
                if (String.IsNullOrEmpty(ShabaNumber)) return;
                Clipboard.SetText(ShabaNumber);
                ExtendedControls.Notification.NotificationManager.MessageBoxShowByNotif(true, EnNotification.Success, PacketParser.Utilities.GetTranslate("شماره شبا در کلیپ بورد کپی شد"));
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Shared by all eight boxes: tints the focused box, and txtShaba1_Leave resets it to
        /// white.
        /// </summary>
        private void txtShaba1_Enter(object sender, EventArgs e)
        {
            try
            {
                TextBox txt = sender as TextBox;
                if (txt == null) return;
                txt.BackColor = Color.FromArgb(210, 221, 251);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private void txtShaba1_Leave(object sender, EventArgs e)
        {
            try
            {
                TextBox txt = sender as TextBox;
                if (txt == null) return;
                txt.BackColor = Color.White;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Typing flows forward: once the box reaches its MaxLength of 2 after filtering, focus
        /// jumps to the next box with its text selected, so new typing overwrites it.
        /// </summary>
        private void txtShaba1_TextChanged(object sender, EventArgs e)
        {
            try
            {
                txtShaba1.Text = PacketParser.Text.RemoveNoNumbers(txtShaba1.Text);
                if (txtShaba1.Text.Length < 2) return;
                txtShaba2.Focus();
                txtShaba2.SelectAll();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private void txtShaba2_TextChanged(object sender, EventArgs e)
        {
            try
            {
                txtShaba2.Text = PacketParser.Text.RemoveNoNumbers(txtShaba2.Text);
                if (txtShaba2.Text.Length < 3) return;
                txtShaba3.Focus();
                txtShaba3.SelectAll();
                // Raised after the focus move, each time the second box reaches three characters,
                // including when Init or a paste fills it.
                OnBankDetect?.Invoke();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private void txtShaba3_TextChanged(object sender, EventArgs e)
        {
            try
            {
                txtShaba3.Text = PacketParser.Text.RemoveNoNumbers(txtShaba3.Text);
                // The third box holds a single digit, so any one character moves on to box 4.
                if (txtShaba3.Text.Length < 1) return;
                txtShaba4.Focus();
                txtShaba4.SelectAll();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private void txtShaba4_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // Shared by boxes 4 to 7; the sender's Name picks the next box, and box 7 moves on
                // to box 8.
                TextBox txt = sender as TextBox;
                if (txt == null) return;
                txt.Text = PacketParser.Text.RemoveNoNumbers(txt.Text);

                if (txt.Text.Length < 4) return;
                if (txt.Name == txtShaba4.Name)
                {
                    txtShaba5.Focus();
                    txtShaba5.SelectAll();
                }
                if (txt.Name == txtShaba5.Name)
                {
                    txtShaba6.Focus();
                    txtShaba6.SelectAll();
                }
                if (txt.Name == txtShaba6.Name)
                {
                    txtShaba7.Focus();
                    txtShaba7.SelectAll();
                }
                if (txt.Name == txtShaba7.Name)
                {
                    txtShaba8.Focus();
                    txtShaba8.SelectAll();
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private void txtShaba8_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // The last box is not passed through RemoveNoNumbers and has no next box; reaching
                // two characters only raises OnLeaveRequest.
                if (txtShaba8.Text.Length >= 2)
                    if (OnLeaveRequest != null) OnLeaveRequest?.Invoke();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private void txtShaba1_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                switch (e.KeyCode)
                {
                    #region back
                    case Keys.Back:
                        // Backspace in an empty box moves focus to the previous box with the caret
                        // at its end; a non-empty box keeps the normal delete, and box 1 has no
                        // box before it.
                        TextBox txt = (TextBox)sender;
                        if (txt.Name == txtShaba8.Name && String.IsNullOrEmpty(txt.Text))
                        {
                            txtShaba7.Focus();
                            txtShaba7.SelectionStart = txtShaba7.Text.Length;
                        }
                        else if (txt.Name == txtShaba7.Name && String.IsNullOrEmpty(txt.Text))
                        {
                            txtShaba6.Focus();
                            txtShaba6.SelectionStart = txtShaba6.Text.Length;
                        }
                        else if (txt.Name == txtShaba6.Name && String.IsNullOrEmpty(txt.Text))
                        {
                            txtShaba5.Focus();
                            txtShaba5.SelectionStart = txtShaba5.Text.Length;
                        }
                        else if (txt.Name == txtShaba5.Name && String.IsNullOrEmpty(txt.Text))
                        {
                            txtShaba4.Focus();
                            txtShaba4.SelectionStart = txtShaba4.Text.Length;
                        }
                        else if (txt.Name == txtShaba4.Name && String.IsNullOrEmpty(txt.Text))
                        {
                            txtShaba3.Focus();
                            txtShaba3.SelectionStart = txtShaba3.Text.Length;
                        }
                        else if (txt.Name == txtShaba3.Name && String.IsNullOrEmpty(txt.Text))
                        {
                            txtShaba2.Focus();
                            txtShaba2.SelectionStart = txtShaba2.Text.Length;
                        }
                        else if (txt.Name == txtShaba2.Name && String.IsNullOrEmpty(txt.Text))
                        {
                            txtShaba1.Focus();
                            txtShaba1.SelectionStart = txtShaba1.Text.Length;
                        }
                        break;
                    #endregion back  
                    #region ctrl+v
                    case Keys.V:
                        // Only Ctrl+V in the first box is handled here; the other boxes paste in
                        // the default way.
                        if (!e.Control) return;
                        if (((TextBox)sender).Name == txtShaba1.Name)
                        {
                            string clip = PacketParser.Text.RemoveNoNumbers(Clipboard.GetText());
                            if (String.IsNullOrEmpty(clip)) return;
                            // A value of one or two digits fills box 1 alone, and the default
                            // paste is suppressed.
                            if (clip.Length <= 2) { txtShaba1.Text = clip; e.SuppressKeyPress = true; }
                            // A 24-digit value gets "IR" prepended, giving 26 characters; slicing
                            // then skips positions 0-1 and takes 2-3, 4-6, 7, 8-11, 12-15, 16-19,
                            // 20-23 and 24-25. For example, 24 digits starting 12345 put 12 in box
                            // 1 and 345 in box 2. A 25-character value leaves box 8 empty, and
                            // other lengths get no custom handling here.
                            if (clip.Length == 24 || clip.Length == 25 || clip.Length == 26)
                            {
                                if (clip.Length == 24 && !clip.Contains("IR")) clip = "IR" + clip;
                                txtShaba1.Text = clip.Length < 4 ? "" : clip.Substring(2, 2);
                                txtShaba2.Text = clip.Length < 7 ? "" : clip.Substring(4, 3);
                                txtShaba3.Text = clip.Length < 8 ? "" : clip.Substring(7, 1);
                                txtShaba4.Text = clip.Length < 12 ? "" : clip.Substring(8, 4);
                                txtShaba5.Text = clip.Length < 16 ? "" : clip.Substring(12, 4);
                                txtShaba6.Text = clip.Length < 20 ? "" : clip.Substring(16, 4);
                                txtShaba7.Text = clip.Length < 24 ? "" : clip.Substring(20, 4);
                                txtShaba8.Text = clip.Length < 26 ? "" : clip.Substring(24, 2);
                            }
                        }
                        break;
                    #endregion ctrl+v
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
    }
}
