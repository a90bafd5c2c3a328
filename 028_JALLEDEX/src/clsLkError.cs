/*
 * Pairs an error flag with an LkClientServerErrors value; both can be changed after construction.
 */
using PacketParser.Entities;


namespace JALLEDEX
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
