/*
 * Tab indexes as short values, with export at 0, mavad at 1 and Hazine at 2.
 */
namespace AccountingUi.Tolid
{
    public enum TabIndex : short
    {
        export = 0,
        mavad = 1,
        Hazine = 2
    }
}
