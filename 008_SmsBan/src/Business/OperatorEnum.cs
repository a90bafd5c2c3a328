/*
 * SimInfo.SimOperator defaults to UnKnown (-1); SimOperatorName returns these member names.
 */
namespace Sms_Ban.Business
{
    public enum OperatorEnum : short
    {
        UnKnown = -1,
        IR_TCI,
        Mtn_inrancel,
        talia
    }
}
