/*
 * Edits one location entry (state, city, address, email, website) and reads each value straight
 * back from its control. InitAsync gives the instance a new Guid, loads the state and city lists,
 * waits until the hosting form has a window handle, then fills the combo boxes and fields on the
 * UI thread. The three text boxes share the focus color handlers, and clicking picClose raises
 * OnDeleteRequest with this instance's Guid so the owner can remove it.
 */
using System.Windows.Forms;
using AccountingDal.Settings.ApllicationSettings;
using FormCustom;
using PacketParser;
using PacketParser.Entities;


namespace AccountingUi.SarNakh.UserControls;

public partial class UcSarNakhLocation : UserControl
{
    public UcSarNakhLocation()
    {
        InitializeComponent();
        // Runs after InitializeComponent so the controls it walks already exist.
        FormCustom.ControlUtilities.Transelate(this);
    }

    #region Setter Getter

    public Guid Guid { get; private set; }

    public int Ordinal { get; set; }
    public string Address => txtAddress.Text;
    public string State => cmbState.Text;
    public string City => cmbCity.Text;
    public string Email => txtEmail.Text;
    public string WebSite => txtWebSite.Text;

    #endregion


    #region Constructor

    public async Task InitAsync(string contextGuid,
        EntityCache.Business.Global.Tasks.SarNakhLocationBusiness? location,CancellationToken token=default)
    {
        try
        {
            // A new Guid is made on every call, so calling InitAsync twice changes the identity
            // that delete requests carry.
            Guid = Guid.NewGuid();
            // A null location gives Ordinal 0.
            Ordinal = location?.Ordinal??0;
            var stateList =
                await EntityCache.Business.Global.Tasks.SarNakhBusiness.GetStateListAsync(contextGuid, token);
            var cityList = await EntityCache.Business.Global.Tasks.SarNakhBusiness.GetCityListAsync(contextGuid, token);

            // BeginInvoke needs a handle, so this polls every 100 ms until the form exists;
            // Task.Delay ignores the token, so cancellation is noticed only on the next check.
            while (!IsDisposed&&!token.IsCancellationRequested)
            {
                if (FindForm()?.IsHandleCreated == true)
                    break;
                await Task.Delay(100);
            }

            if (IsDisposed||token.IsCancellationRequested)
                return;

            // Only queues the work, so InitAsync returns before the fields are filled.
            BeginInvoke(new Action(() =>
            {
                try
                {
                    var tt = new ToolTip();
                    tt.SetToolTip(picClose, PacketParser.Utilities.GetTranslate("حذف اطلاعات"));

                    if (stateList?.Any() == true)
                    {
                        foreach (var state in stateList)
                        {
                            // Null and empty names are skipped.
                            if (!string.IsNullOrEmpty(state))
                                cmbState.Items.Add(state);
                        }
                    }

                    if (cityList?.Any() == true)
                    {
                        foreach (var city in cityList)
                        {
                            if (!string.IsNullOrEmpty(city))
                                cmbCity.Items.Add(city);
                        }
                    }

                    // With no location the lists are filled but the fields stay empty.
                    if (location == null)
                        return;

                    // Setting Text shows a value even when it is not in the loaded list.
                    cmbState.Text = location.State;
                    cmbCity.Text = location.City;
                    txtAddress.Text = location.Address;
                    txtEmail.Text = location.Email;
                    txtWebSite.Text = location.WebSite;
                }
                catch (Exception e)
                {
                    WebErrorLog.Instance.StartLog(e);
                }
            }));
        }
        catch (Exception e)
        {
            WebErrorLog.Instance.StartLog(e);
        }
    }

    #endregion


    #region DeleteRequest

    public event Func<Guid, Task> OnDeleteRequest;

    #endregion

    #region TextBox Color

    private void txtShaba1_Enter(object sender, EventArgs e)
    {
        try
        {
            if (sender is TextBox textBox)
            {
                textBox.BackColor = ApllicationSettings.APPSettings.TXTBackColorFocusedV6;
            }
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
            if (sender is TextBox textBox)
            {
                textBox.BackColor = Color.White;
            }
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
        }
    }

    private void picClose_Click(object sender, EventArgs e)
    {
        // The returned Task is not awaited, and nothing happens when no handler is attached.
        OnDeleteRequest?.Invoke(Guid);
    }

    #endregion
}
