/*
 * Plain holder of a ticket's source, lock serial, department and user ids, user name and
 * AndroidIme.
 */
namespace PacketParser.Entities.MetaData
{
    public class TicketMetaData
    {
        public ENSource Source { get; set; }
        public long LkSerial { get; set; }
        public int DepId { get; set; }
        public int UserId { get; set; }
        public string UserName { get; set; }
        public string AndroidIme { get; set; }
    }
}
