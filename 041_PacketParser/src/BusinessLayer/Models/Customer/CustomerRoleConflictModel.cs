/*
 * Reports a WordPressName's conflicting names. Names joins them with " , ", and Count is set
 * separately rather than taken from the list.
 */
using PacketParser.Entities;
using System.Collections.Generic;

namespace PacketParser.BusinessLayer.Models.Customer
{
    public class CustomerRoleConflictModel
    {
        public string WordPressName { get; set; }
        public List<string> ConflictName { get; set; }
        public string Names => string.Join(" , ", ConflictName);
        public int Count { get; set; }
    }
}
