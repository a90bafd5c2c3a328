/*
 * Stored as short, and Sandogh is zero, so it is the default value.
 */
namespace AccountingUi.factor;

public enum ReceptionType : short
{
    Sandogh,
    Bank
}
