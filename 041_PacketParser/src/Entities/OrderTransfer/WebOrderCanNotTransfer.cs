/*
 * Collects key-value reasons; the list starts empty, not null.
 */
using System.Collections.Generic;

namespace PacketParser.Entities.OrderTransfer
{
    public class WebOrderCanNotTransfer
    {
        public List<KeyValuePairModel> Reasons { get; set; } = new List<KeyValuePairModel>();
    }
}
