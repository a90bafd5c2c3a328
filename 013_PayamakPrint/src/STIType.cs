/*
 * Report kind codes stored as short; Log is 6, PhoneBook 7.
 */
namespace PayamakPrint
{
    public enum STIType : short
    {
        Inbox = 1,
        Outbox,
        Sent,
        Bulk,
        Blacklist,
        PhoneBook = 7,
        Log = 6
    }
}
