/*
 * Implicit numbering gives VGA 0, HD 1 and FULLHD 2, while None is pinned at 100.
 */
namespace AccountingUi.FrmMainPartials.Dashboard;

public enum EnResolution
{
    VGA,
    HD,
    FULLHD,
    None = 100
}
