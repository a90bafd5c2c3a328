/*
 * A short enum of two reception kinds, Sandogh at 0 and Bank at 1, so Sandogh is the default.
 */
namespace AccountingUi.factor
{
    public enum ReceptionType : short
    {
        Sandogh = 0,
        Bank = 1
    }
}
