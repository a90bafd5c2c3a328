/*
 * Pairs a HasError flag with an LkClientServerErrors value. Both are set by the constructor and
 * can still be changed afterward.
 */
using PacketParser.Entities;

namespace PacketParser.BusinessLayer.Models.LkService
{
    public class clsLkError
    {
        public clsLkError(bool hasError, LkClientServerErrors error)
        {
            HasError = hasError;
            Error = error;
        }

        public bool HasError { get; set; }
        public LkClientServerErrors Error { get; set; }
    }
}
