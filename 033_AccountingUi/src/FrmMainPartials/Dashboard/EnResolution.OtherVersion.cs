/*
 * Resolution levels VGA, HD and FULLHD numbered 0 to 2, with None set apart at 100.
 */
namespace AccountingUi.FrmMainPartials.Dashboard
{
    public enum EnResolution
    {
        VGA = 0,
        HD = 1,
        FULLHD = 2,
        None = 100
    }
}
