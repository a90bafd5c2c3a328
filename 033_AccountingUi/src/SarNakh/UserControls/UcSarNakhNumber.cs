/*
 * Shows one editable title-and-number row. The constructor builds and translates the controls;
 * InitAsync gives the row a fresh Guid, fetches title choices, waits for the form's window handle,
 * then fills the combo and any existing values on the UI thread. Title and Number read the
 * controls live. The close picture raises OnDeleteRequest with the Guid so the owner can remove
 * the row.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Settings.ApllicationSettings;
using EntityCache.Business.Accounting;
using EntityCache.Business.Global.Tasks;
using FormCustom;
using PacketParser;
using Serilog;
using Utilities = PacketParser.Utilities;

namespace AccountingUi.SarNakh.UserControls;

public partial class UcSarNakhNumber
{
    public UcSarNakhNumber()
    {
        InitializeComponent();
        ControlUtilities.Transelate(this, null);
    }

    public Guid Guid { get; private set; }

    public string Title => cmbTitle.Text;

    public string Number => txtNumber.Text;

    public event Func<Guid, Task> OnDeleteRequest;

    public async Task InitAsync(string contextGuid, SarNakhNumbersBusiness number,
        CancellationToken token = default)
    {
        try
        {
            // A new Guid on every InitAsync call, so calling it twice changes the key that later
            // delete requests carry.
            Guid = Guid.NewGuid();
            var titleList = await TafsilNumberBusiness.GetTitleListAsync(contextGuid, token, "");
            // Polls every 100 ms until the parent form has a window handle, since BeginInvoke
            // below needs one; FindForm is null until the row is on the form, and cancellation is
            // only seen at the next poll.
            while (!IsDisposed && !token.IsCancellationRequested && FindForm()?.IsHandleCreated != true)
                await Task.Delay(100);
            if (IsDisposed || token.IsCancellationRequested)
                return;
            // The work is queued on the UI thread, and disposal or cancellation can happen before
            // it runs, so the same checks are repeated inside.
            BeginInvoke(new Action(() =>
            {
                if (IsDisposed || token.IsCancellationRequested)
                    return;
                try
                {
                    ToolTip toolTip = new();
                    toolTip.SetToolTip(picClose, Utilities.GetTranslate("حذف اطلاعات"));
                    // Null or empty titles are skipped; duplicate titles are added as often as
                    // they appear.
                    if (titleList?.Any() == true)
                        foreach (var title in titleList)
                            if (!string.IsNullOrEmpty(title))
                                cmbTitle.Items.Add(title);
                    // A null number leaves a blank new row, but the title choices are still
                    // loaded.
                    if (number is null)
                        return;
                    cmbTitle.Text = number.Title;
                    txtNumber.Text = number.Number;
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                }
            }));
        }
        catch (Exception e)
        {
            Log.Error(e, "");
        }
    }

    private void txtShaba1_Enter(object sender, EventArgs e)
    {
        try
        {
            // Focused text boxes take the configured highlight color; Leave restores white.
            if (sender is TextBox textBox) textBox.BackColor = APPSettings.TXTBackColorFocusedV6;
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
            if (sender is TextBox textBox) textBox.BackColor = System.Drawing.Color.White;
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    private void picClose_Click(object sender, EventArgs e)
    {
        // With no subscriber nothing happens; the row never removes itself.
        OnDeleteRequest?.Invoke(Guid);
    }
}
