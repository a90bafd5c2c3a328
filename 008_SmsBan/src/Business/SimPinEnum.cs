/*
 * SIM PIN states as short values, numbered from UnKnown at 0.
 */
namespace Sms_Ban.Business
{
    public enum SimPinEnum : short
    {
        UnKnown,
        Ready,
        SimPin,
        SimPin2,
        SimPuk,
        SimPuk2
    }
}
