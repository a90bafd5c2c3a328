/*
 * A flat row for the side bar list that stands for either a group or an item, as filled by
 * SideBarMenu.ItemsForDisplay. TypeForDisplay translates the Type's display text on each read.
 */
using System;
using PacketParser;
using PacketParser.Entities;
using EntityCache.Utilities;

namespace EntityCache.Business.SideBar
{
    public class SideBarMenuForDisplay
    {
        public Guid Guid { get; set; }
        public Guid? GroupGuid { get; set; }
        public string Title { get; set; }
        public short Ordinal { get; set; }
        public EnSideBarType Type { get; set; }
        public string TypeForDisplay
        {
            get
            {
                return PacketParser.Utilities.GetTranslate(Type.GetDisplay());
            }
        }
        /// <summary>
        /// Each read returns whatever ImageResourceManager.OpenInvoiceEdit holds, the same for
        /// every row. DeleteImage works the same way with OpenInvoiceDelete.
        /// </summary>
        public byte[] EditImage
        {
            get
            {
                return ImageResourceManager.OpenInvoiceEdit;
            }
        }
        public byte[] DeleteImage
        {
            get
            {
                return ImageResourceManager.OpenInvoiceDelete;
            }
        }

    }
}
