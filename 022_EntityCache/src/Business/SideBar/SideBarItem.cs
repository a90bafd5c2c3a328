/*
 * Describes one side bar entry: the action it opens, its shortcut text, its position and optional
 * group, and separate appearances for the enabled and disabled states. Colours are kept as text.
 */
using System;
using PacketParser;
using PacketParser.Entities;
using PacketParser.BusinessLayer.Models.SideBar;
using Newtonsoft.Json;

namespace EntityCache.Business.SideBar
{
    public class SideBarItem
    {
        public Guid Guid { get; set; }
        public string Title { get; set; }
        public string ShortcutKey { get; set; }
        public short Ordinal { get; set; }
        public Guid? GroupGuid { get; set; }
        public string BackColor { get; set; }

        public EnSideBarAction Action { get; set; }

        /// <summary>
        /// Looks up and translates the display text of Action on every read, with nothing cached.
        /// </summary>
        public string ActionForDisplay
        {
            get
            {
                return PacketParser.Utilities.GetTranslate(Action.GetDisplay());
            }
        }

        public SideBarAppearance EnableAppearance { get; set; }

        public SideBarAppearance DisabledAppearance { get; set; }
    }
}
