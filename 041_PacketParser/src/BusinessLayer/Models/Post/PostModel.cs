/*
 * Pairs an item's Guid with NewOrdinal, a short position value.
 */
using System;
using PacketParser.Entities;

namespace PacketParser.BusinessLayer.Models.Post
{
    public class PostModel
    {
        public Guid Guid { get; set; }
        public short NewOrdinal { get; set; }
    }
}
