/*
 * Counts as valid only once GuidBank holds a non-empty Guid.
 */
using PacketParser.Entities;
using System;

namespace PacketParser.Settings.PayOnline
{
    public class Meldalix
    {
        public bool IsValid => GuidBank != Guid.Empty;
        public Guid GuidBank { get; set; } = Guid.Empty;


    }
}
