/*
 * Two print targets, with FRMContactUS at 0 and FRMNewsMain at 1.
 */
namespace AccountingUi.SiteManagement.Classess
{
    public enum PrintType
    {
        FRMContactUS = 0,
        FRMNewsMain = 1
    }
}
