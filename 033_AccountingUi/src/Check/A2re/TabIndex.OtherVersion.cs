/*
 * Names two tabs by a short index, with Daryaftani at 0 and Pardakhtani at 1.
 */
namespace AccountingUi.Check.A2re
{
    public enum TabIndex : short
    {
        Daryaftani = 0,
        Pardakhtani = 1
    }
}
