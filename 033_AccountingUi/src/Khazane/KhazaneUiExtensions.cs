using System;
using System.Linq;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.Khazane
{
    /// <summary>
    /// Small helpers of the treasury windows, written from their callers: the save picture put
    /// back to its first image once the window shows (frmKhazane), moving the focus to a control
    /// and reading back a separated number (frmHavale).
    /// </summary>
    internal static class KhazaneUiExtensions
    {
        /// <summary>Puts the focus on a control of the window and selects its text (frmHavale's missing-amount message).</summary>
        public static void GoTo(this Form form, Control control)
        {
            if (control == null || !control.CanFocus) return;
            form.ActiveControl = control;
            control.Focus();
            if (control is TextBoxBase box) box.SelectAll();
        }

        /// <summary>A number shown with separators ("1,250,000" or "-1,250"), back to plain digits, sign and decimal point.</summary>
        public static string SeparateNumber(this string text)
        {
            if (string.IsNullOrEmpty(text)) return "0";
            var digits = new string(text.Where(c => char.IsDigit(c) || c == '.' || c == '-').ToArray());
            return digits.Length == 0 ? "0" : digits;
        }

        public static async Task ResetSaveImageAsync(this PictureBox pic, CancellationToken token)
        {
            var image = pic.Image;
            while (!pic.IsHandleCreated)
            {
                if (pic.IsDisposed || token.IsCancellationRequested) return;
                await Task.Delay(100).ConfigureAwait(false);
            }

            pic.BeginInvoke(new Action(() =>
            {
                if (pic.IsDisposed || token.IsCancellationRequested) return;
                pic.Image = image ?? pic.InitialImage;
            }));
        }
    }
}
