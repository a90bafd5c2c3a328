/*
 * Selection kinds, with Text at 0, Control at 1 and None last at 2.
 */
namespace AccountingUi.SiteManagement
{
    public enum SelectionType
    {
        Text = 0,
        Control = 1,
        None = 2
    }
}
