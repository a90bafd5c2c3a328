/*
 * Pairs a success flag with a T1 value and a T2 error, and leaves it to callers which one is set.
 */
namespace PacketParser.Entities.Sms
{
    public class SepahanWrapperModel<T1, T2>
    {
        public bool isSuccess { get; set; }
        public T1 value { get; set; }

        public T2 error { get; set; }
    }
}
