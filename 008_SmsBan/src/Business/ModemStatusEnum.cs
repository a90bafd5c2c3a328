/*
 * Modem states stored as short; UnKnown is -1, Ready is 0.
 */
namespace Sms_Ban.Business
{
    public enum ModemStatusEnum : short
    {
        UnKnown = -1,
        Ready,
        SimNotExist,
        ModemNotConnect,
        ModemNotReady,
        NotStarted
    }
}
