/*
 * Area row with identity, name, parent MasterGuid, an EnArea type and an IsChecked selection flag.
 */
using PacketParser.Entities;
using System;

namespace PacketParser.BusinessLayer.Models
{
    public class AreaViewModel
    {
        public Guid Guid { get; set; }

        public string Name { get; set; }

        public Guid MasterGuid { get; set; }

        public EnArea Type { get; set; }
        public bool IsChecked { get; set; }
    }
}
