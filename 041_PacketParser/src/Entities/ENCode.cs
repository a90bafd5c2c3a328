using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities
{
    /// <summary>
    /// Licensed accounting edition of a lock, stored as a short. None means no accounting
    /// edition is licensed.
    /// </summary>
    public enum ENCode : short
    {
        [PersianName("ندارد")]
        None = 0,

        [PersianName("ساده")]
        ForoshgahiSade = 1,

        [PersianName("متوسط")]
        ForoshgahiMotavaset = 2,

        [PersianName("پیشرفته")]
        ForoshgahiPishrafteh = 3,

        [PersianName("جامع")]
        Jame = 4,

        [PersianName("آموزشی")]
        Training = 5,

        [PersianName("مدیریت ارتباط با مشتری")]
        Crm = 6,

        /// <summary>
        /// Other names used by callers for the same editions.
        /// </summary>
        [PersianName("ساده")]
        Sade = ForoshgahiSade,

        [PersianName("متوسط")]
        Motavaset = ForoshgahiMotavaset,

        [PersianName("پیشرفته")]
        Pishrafteh = ForoshgahiPishrafteh,

        // The name the activation layer's SMS (034, SharedActivation.CLSSMS) gives None.
        [PersianName("ندارد")]
        No = None,
    }
}
