/*
 * Event arguments built from a received packet whose whole content is a JSON date. The constructor
 * stores the parsed time in Modified along with the connection and its id. ToString renders the
 * arguments as JSON.
 */
using PacketParser.Entities;
using System;

namespace PacketParser.EventArgs
{
    public class Send2FriendReadEventArgs : BaseEventArgs
    {
        public DateTime  Modified { get; set; }
        public Send2FriendReadEventArgs() {

        }
        public Send2FriendReadEventArgs(Packet pack,string connectionUniqueId,ConnectionData connection)
        {
            this.ConnectionUniqueId = connectionUniqueId;
            // The entire packet content is parsed as one DateTime value.
            this.Modified = Json.FromJson<DateTime>(pack.PacketContents);
            this.Connection = connection;
        }
        public override string ToString()
        {
            return Json.ToStringJson(this);
        }

    }
  
}
