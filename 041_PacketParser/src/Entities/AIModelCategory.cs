/*
 * Short-backed AI model categories, each with a Persian display name; None, value 0, carries the
 * all-groups label.
 */
using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities
{
    public enum AIModelCategory : short
    {
        [PersianName("<.. همه گروه ها ..>")]
        None,

        [PersianName("چت و تولید متن")]
        Text,

        [PersianName("برنامه نویسی")]
        Coding,

        [PersianName("استدلال و حل مسئله")]
        Reasoning,

        [PersianName("تولید تصویر")]
        Image,

        [PersianName("صوت و گفتار")]
        Audio,

        [PersianName("تولید ویدئو")]
        Video,

        [PersianName("مکالمه بلادرنگ")]
        Realtime,

        /// <summary>
        /// Values follow declaration order from 0, so MultiModal is 8.
        /// </summary>
        [PersianName("چندرسانه ای")]
        MultiModal
    }
}
