/*
 * Stored as short, with export, mavad and Hazine valued zero, one and two.
 */
namespace AccountingUi.Tolid
{
    public enum TabIndex : short
    {
        export,
        mavad,
        Hazine
    }
}
