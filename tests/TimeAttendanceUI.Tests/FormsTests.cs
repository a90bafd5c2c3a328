using System.Linq;
using System.Windows.Forms;
using TimeAttendanceUI.Forms;
using Xunit;

namespace TimeAttendanceUI.Tests
{
    /// <summary>
    /// The jobs of the windows under Forms/ that run without SQL Server. The windows are modal: a timer that ticks
    /// inside the dialog's own message loop plays the user.
    /// </summary>
    public class FormsTests
    {
        private static string Prompt(bool confirm)
        {
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                var prompt = Application.OpenForms.OfType<FrmPrompt.frmTest>().FirstOrDefault();
                if (prompt == null || !prompt.Visible)
                    return;
                timer.Stop();
                prompt.Controls.OfType<TextBox>().Single().Text = "نوبت دوم";
                if (confirm)
                    prompt.Controls.OfType<Button>().Single().PerformClick();
                else
                    prompt.Close();
            };
            timer.Start();
            return FrmPrompt.ShowDialogAsync(null, "forms-tests", "نام", "عنوان").Result;
        }

        [Fact]
        public void PromptGivesTheTypedTextWhenConfirmedAndNothingWhenClosed()
        {
            Assert.Equal("نوبت دوم", Prompt(confirm: true));
            Assert.Equal("", Prompt(confirm: false));
        }
    }
}
