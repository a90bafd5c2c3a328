/*
 * Holds a side bar group's identity, title, ordinal position and appearance.
 */
using System;
using PacketParser.BusinessLayer.Models.SideBar;
using Newtonsoft.Json;

namespace EntityCache.Business.SideBar
{
    public class SideBarGroupItem
    {
        public Guid Guid { get; set; }
        public string Title { get; set; }
        public short Ordinal { get; set; }

        public SideBarAppearance Appearance { get; set; }
    }
}
