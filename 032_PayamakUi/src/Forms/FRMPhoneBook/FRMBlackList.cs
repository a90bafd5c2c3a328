/*
 * Shows the three mobile numbers of one phone-book record in a dialog. The constructor builds the
 * controls, then runs LoadDataAsync on a thread-pool task with a token that cancels after 60
 * seconds. That method fetches the record, waits for the window handle and passes the numbers to
 * the UI thread. Keyboard shortcuts route to the two buttons' click handlers.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using PayamakDAL.Business;
using Serilog;

namespace PayamakUi.Forms.FRMPhoneBook
{
    public partial class FRMBlackList : Form
    {
        private PhoneBook _cls;

        private async Task LoadDataAsync(int id, CancellationToken token = default)
        {
            try
            {
                // If no record comes back, _cls stays null and the ?. reads below set null text,
                // which leaves the boxes empty.
                _cls = await PhoneBook.GetAsync(id);

                // Wait until the underlying handle is created (race protection)
                while (!IsHandleCreated)
                {
                    // Polls every 100 ms, because BeginInvoke throws while the form has no window
                    // handle.
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                }

                if (IsDisposed || token.IsCancellationRequested) return;

                // Use BeginInvoke because this runs on a background thread
                BeginInvoke((Action)(() =>
                {
                    // Checked again on the UI thread, since the form may close or the token expire
                    // between queuing and running.
                    if (IsDisposed || token.IsCancellationRequested) return;
                    try
                    {
                        TxtMob1.Text = _cls?.Mob1;
                        TxtMob2.Text = _cls?.Mob2;
                        TxtMob3.Text = _cls?.Mob3;
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                }));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public FRMBlackList(int ID)
        {
            try
            {
                InitializeComponent();

                // create a token that expires after 60s
                var ct = new CancellationTokenSource(TimeSpan.FromSeconds(60)).Token;

                // Start a background task and don't block the UI thread
                _ = Task.Run(() => LoadDataAsync(ID, ct));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void BtnRegister_Click(object sender, EventArgs e)
        {
        }

        private void BtnCancel_Click(object sender, EventArgs e)
        {
            // Setting DialogResult lets a ShowDialog caller read Cancel after Close ends the form.
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void FRMBlackList_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                switch (e.KeyCode)
                {
                    case Keys.Escape:
                        BtnCancel.PerformClick();
                        break;
                    case Keys.F5:
                        BtnRegister.PerformClick();
                        break;
                    // Enter moves focus to the next control instead of submitting.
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
    }
}
