/*
 * Lists how a backup is timed, as int values 0 to 6: at a set time, after minutes, hours or days,
 * at once, retried, or TimeSpan, the only one without a PersianName label.
 */
namespace PacketParser.Entities
{
     public enum BackupType : int
    {
        [PersianNameAttribute.PersianName("در زمان مشخص")]
        SpecialTime = 0,

        [PersianNameAttribute.PersianName("بعداز دقیقه")]
        AfterXmin = 1,

        [PersianNameAttribute.PersianName("بعداز ساعت")]
        AfterXHoures = 2,

        [PersianNameAttribute.PersianName("بعداز روز")]
        AfterXday = 3,
        [PersianNameAttribute.PersianName("بک اپ فوری")]
        ForceBackup = 4,

        [PersianNameAttribute.PersianName("پشتیبانگیری مجدد")]
        RetryBackup = 5,
        // Members EntityCache callers name.
        TimeSpan = 6,

    }
}
