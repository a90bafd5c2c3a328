/*
 * Main window of the cheque printing tool. Menu handlers open modal child forms (style selector,
 * designer, about), passing them the form's ContextGuid and disposing each once ShowDialog
 * returns; other items reset stored data or launch Notepad and a calculator. Two timers keep the
 * status-bar clock and date labels current, and Load runs both tick handlers once so the labels
 * are filled at start. Every handler wraps its body in try/catch and logs through Serilog without
 * rethrowing, so a failing action leaves the window open. Dispose is guarded by a flag because
 * FormClosed calls it explicitly and the framework can call it again.
 */
using FormCustom.Cache;
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Stimulsoft.Report;
using Stimulsoft.Report.Dictionary;
using PacketParser;
using PacketParser.Assistance.MultiLingual;
using static PacketParser.ResourceManagement;
using Serilog;

namespace CheckPrint
{
    [Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
    public sealed partial class FrmCheckPrintMain : CacheBaseForm
    {
        /// <summary>
        /// The contextGuid goes to the base form; the handlers read it back as ContextGuid and
        /// forward it to every child window they open.
        /// </summary>
        public FrmCheckPrintMain(string contextGuid) : base(contextGuid)
        {
            try
            {
                // This call is required by the designer.
                InitializeComponent();
            }
            catch (Exception ex)
            {
                // The error is logged and not rethrown, so construction still completes.
                Log.Error(ex, "");
            }
        }


        private void OKButton_Click(object sender, EventArgs e)
        {
            try
            {
                Close();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public void چاپچکToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                FrmCheckStyleSelector NewWindows = new FrmCheckStyleSelector(ContextGuid);
                FormCustom.Utilities.CheckVisibility(this, "چاپچکToolStripMenuItem_Click", @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\CheckPrint\CheckPrint\FrmCheckPrintMain.cs");
                NewWindows.ShowDialog(this);
                // A form shown with ShowDialog is not disposed when it closes, so it is disposed
                // here explicitly.
                NewWindows.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public void دربارهToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                FRMAbout NewWindows = new FRMAbout(ContextGuid);
                FormCustom.Utilities.CheckVisibility(this, "دربارهToolStripMenuItem_Click", @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\CheckPrint\CheckPrint\FrmCheckPrintMain.cs");
                NewWindows.ShowDialog(this);
                NewWindows.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public void طراحچکپرینتToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                FRMDesignerMain NewWindows = new FRMDesignerMain(ContextGuid);
                FormCustom.Utilities.CheckVisibility(this, "طراحچکپرینتToolStripMenuItem_Click", @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\CheckPrint\CheckPrint\FrmCheckPrintMain.cs");
                NewWindows.ShowDialog(this);
                NewWindows.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public void حذفکلیهاطلاعاتچکهایطراحیشدهوانتقالبهحالتاولیهToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Button2 makes No the default, so pressing Enter does not wipe the designs.
                if (MessageBox.Show("در صورت ادامه کلیه فرمهای چک طراحی شده حذف میگردد و نرم افزار به حالت اولیه پس از نصب منتقل میشود ؟", "هشدار", MessageBoxButtons.YesNo, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button2, MessageBoxOptions.RightAlign) == DialogResult.Yes)
                {
                    // The data file is only replaced when it exists; if it is absent, the user is
                    // told nothing has been changed yet.
                    if (File.Exists(Application.StartupPath + @"\" + "CheckPrintV6.Data") == true)
                    {
                        try
                        {
                            // The file is deleted and then rewritten from the embedded CheckPrint
                            // resource bytes, which restores the designs shipped with the program.
                            File.Delete(Application.StartupPath + @"\" + "CheckPrintV6.Data");
                            File.WriteAllBytes(Application.StartupPath + @"\" + "CheckPrintV6.Data", My.Resources.Resources.CheckPrint);
                            MessageBox.Show("عملیات با موفقیت انجام شد.", "پیغام سیستم", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
                        }
                        catch (Exception ex)
                        {
                            // This inner catch reports the failure to the user instead of logging
                            // it, so the outer catch is not reached for delete or write errors.
                            MessageBox.Show(Convert.ToString("عملیات با شکست مواجه شد." + "\r\n" + ex.Message), "پیغام سیستم", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        }
                    }
                    else
                    {
                        MessageBox.Show("هنوز هیچگونه تغییری در فایل طراح اعمال نگردیده .", "پیغام سیستم", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// پاکسازی اطلاعات اشخاص: forgets the payees printed before (offered again in the print-cheque window).
        /// </summary>
        public void ToolStripMenuItem4_Click(object sender, EventArgs e)
        {
            try
            {
                // No is the default button; the reset runs only after an explicit Yes.
                if (MessageBox.Show("در وجه های ثبت شده پاک شوند؟", "هشدار", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2, MessageBoxOptions.RightAlign) == DialogResult.Yes)
                    DAL.ResetDarVajhe();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public void Timer_Time_Tick(object sender, EventArgs e)
        {
            try
            {
                // The parts are not zero-padded: at 9:05:07 the label reads "9:5:7". The timer
                // ticks once a second.
                LBLTime.Text = System.DateTime.Now.Hour.ToString() + ":" + System.DateTime.Now.Minute.ToString() + ":" + System.DateTime.Now.Second.ToString();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public void Timer_Date_Tick(object sender, EventArgs e)
        {
            try
            {
                // Only the date part of the current time is converted. This timer ticks every ten
                // seconds, so after midnight the label changes within that delay.
                LBLDate.Text = Calendar.MiladitoShamsiFarsi(System.DateTime.Now.Date).ToString();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public void FRMMain_Load(object sender, EventArgs e)
        {
            try
            {
                // Both tick handlers run here so the labels replace their "----" placeholders at
                // once, rather than after the first one-second and ten-second ticks.
                Timer_Time_Tick(sender, e);
                Timer_Date_Tick(sender, e);
                LanguageAndCalendar.Instance.ChangeLanguage(LanguageTypes.Farsi, "", false);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public void خروجToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                Close();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public void ToolStripMenuItem2_Click(object sender, EventArgs e)
        {
            try
            {
                Calc.show(ContextGuid);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public void ToolStripMenuItem5_Click(object sender, EventArgs e)
        {
            try
            {
                // The bare file name is resolved by the system's search path; if it cannot be
                // started, the error is only logged.
                Process.Start("NotePad.exe");
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void FRMMain_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                // Disposing here releases the form and its timers as soon as the window closes;
                // the flag below prevents a second pass.
                Dispose(true);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Set on the first Dispose call so that later calls return at once.
        /// </summary>
        private bool _IsDisposed;
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (_IsDisposed)
                    return;
                _IsDisposed = true;
                // components holds the two timers, so disposing it stops their ticks.
                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
