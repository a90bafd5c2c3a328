/*
 * An immutable holder that gives each URL string a bindable Url property for the grid.
 */
namespace AccountingUi.Setting.TaxServerManage;

public class TaxDefaultUrl
{
    public string Url { get; private set; }

    public TaxDefaultUrl(string _url)
    {
        Url = _url;
    }
}
