/*
 * Short-backed enums, with Persian display names, for a container's kind (form or action) and its
 * look (button or icon).
 */
using System;
using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities
{
    public enum AIContainerType : short
    {
        [PersianName("فرم")]
        Form,

        [PersianName("عملیات")]
        Action
    }

    public enum AIContainerVisualStyle : short
    {
        [PersianName("دکمه")]
        Button,

        [PersianName("آیکن")]
        Icon
    }
}
