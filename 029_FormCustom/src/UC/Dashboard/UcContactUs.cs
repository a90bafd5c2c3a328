/*
 * Shows four clickable rows, each an icon plus a label, that open a web page in the default
 * browser. A row's label and icon both call the same launcher method. The support-request and
 * criticism rows open the same contact page. Labels turn red on hover and back to DimGray on
 * leave. Launch failures are only logged with Serilog, never shown to the user.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.Drawing;

namespace FormCustom.UC.Dashboard
{
    public partial class UcContactUs : UserControl
    {

        #region متد

        public void TelvebexStorWeb()
        {
            try
            {
                // Process.Start with a URL relies on the shell to open it in the default browser;
                // any exception is caught below and only logged, so a failed click shows nothing.
                Process.Start(@"https://shop.example/");
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");

            }
        }
        public void Learning()
        {
            try
            {
                Process.Start(@"https://support-site.example/category/accounting/");
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");

            }
        }
        public void BackUpRequest()
        {
            try
            {
                Process.Start(@"https://support-site.example/contact/");
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");

            }
        }
        public void Criticism()
        {
            try
            {
                // Same page as BackUpRequest, so these two rows lead to one destination.
                Process.Start(@"https://support-site.example/contact/");
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");

            }
        }
        #endregion
        public UcContactUs()
        {
            // This must run first: it creates the labels and pictures and wires their Click,
            // MouseEnter and MouseLeave events to the handlers below.
            InitializeComponent();
        }
        #region مدیریت رنگ عنوان و گزینه های آن

        private void lblBackUp_MouseEnter(object sender, EventArgs e)
        {
            try
            {


                // All four labels share this handler, so it acts on the sender; the as-cast gives
                // null for a non-Label sender, which is then skipped.
                Label lbl = sender as Label;

                if (lbl != null)
                {
                    lbl.ForeColor = Color.Red;
                }

            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");

            }
        }

        private void lblBackUp_MouseLeave(object sender, EventArgs e)
        {
            try
            {

                Label lbl = sender as Label;

                if (lbl != null)
                {
                    // DimGray is the designer's initial ForeColor, so leaving restores the
                    // starting look.
                    lbl.ForeColor = Color.DimGray;
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");

            }
        }

        #endregion
        #region متد ها فعال

        private void lblSite_Click(object sender, EventArgs e)
        {
            TelvebexStorWeb();
        }

        private void picSite_Click(object sender, EventArgs e)
        {
            TelvebexStorWeb();
        }


        private void lblBackUp_Click(object sender, EventArgs e)
        {
            BackUpRequest();
        }

        private void picBackUp_Click(object sender, EventArgs e)
        {
            BackUpRequest();
        }

        private void lblLearning_Click(object sender, EventArgs e)
        {
            Learning();
        }

        private void picLearning_Click(object sender, EventArgs e)
        {
            Learning();
        }

        private void lblOffer_Click(object sender, EventArgs e)
        {
            Criticism();
        }

        private void picOffer_Click(object sender, EventArgs e)
        {
            Criticism();
        }

        #endregion
    }
}
