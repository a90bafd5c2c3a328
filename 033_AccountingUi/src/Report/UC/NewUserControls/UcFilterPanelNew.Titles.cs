namespace AccountingUi.Report.UC.NewUserControls;

/// <summary>
/// The two header parts the filter controls set: Title1 names the filter ("[مبلغ]"), Title2 tells
/// what is chosen now ("غیر فعال", "مابین ..."). The header shows both, one after the other.
/// </summary>
public partial class UcFilterPanelNew
{
    private string _title1 = "";
    private string _title2 = "";

    public string Title1
    {
        get => _title1;
        set
        {
            _title1 = value ?? "";
            ShowTitles();
        }
    }

    public string Title2
    {
        get => _title2;
        set
        {
            _title2 = value ?? "";
            ShowTitles();
        }
    }

    /// <summary>Shows or hides the fold icon; a panel without it cannot be folded by the user.</summary>
    public bool ShowExpandIcon
    {
        get => _showExpandIcon;
        set
        {
            _showExpandIcon = value;
            pictureBox1.Visible = value;
        }
    }

    private bool _showExpandIcon = true;

    private void ShowTitles()
    {
        Title = string.IsNullOrEmpty(_title2) ? _title1 : _title1 + " " + _title2;
    }
}
