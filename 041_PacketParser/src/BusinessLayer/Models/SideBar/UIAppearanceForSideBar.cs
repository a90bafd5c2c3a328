/*
 * Appearance data for a side bar item: tooltip text, icon bytes, and a SideBarFontAttribute with
 * color, italic and bold flags, font name, size and alignment. Font and Icon are null until
 * assigned.
 */
using PacketParser.Entities;

namespace PacketParser.BusinessLayer.Models.SideBar
{
    public class SideBarAppearance
    {
        public string ToolTipText { get; set; }
        public SideBarFontAttribute Font { get; set; }
        public byte[] Icon { get; set; }
    }

    public class SideBarFontAttribute
    {
        public string ForeColor { get; set; }
        public bool IsItalic { get; set; }
        public bool Bold { get; set; }
        public string FontName { get; set; }
        public float FontSize { get; set; }
        public ContentAlignment TextAlign { get; set; }
    }
}
