/*
 * Declares an internal class that has only an empty public constructor and no data.
 */
namespace GSMWorkerService

{
    internal class DTO_Message
    {
        public DTO_Message()
        {
        }
    }
}
