/*
 * Lists short statuses 0 to 7 for a bug fix report, each with a PersianName label: unknown, queued
 * for review, accepted, rejected, deleted, expired, needing rework and fixed.
 */
namespace PacketParser.Entities
{
    public enum BugsFixStatus : short
    {
        [PersianNameAttribute.PersianName("نامشخص")]
        None = 0,
        [PersianNameAttribute.PersianName("در صف بررسی")]
        InPublishQueue = 1,

        [PersianNameAttribute.PersianName("پذیرفته شده")]
        Accept = 2,

        [PersianNameAttribute.PersianName("رد شده")]
        Failed = 3,

        [PersianNameAttribute.PersianName("حذف شده")]
        Deleted = 4,
        [PersianNameAttribute.PersianName("منقضی شده")]
        Expired = 5,

        [PersianNameAttribute.PersianName("نیاز به اصلاح مجدد")]
        EditNeeded = 6,

        /// <summary>
        /// TestOk carries the Persian label for fixed.
        /// </summary>
        [PersianNameAttribute.PersianName("اصلاح شده")]
        TestOk = 7
    }
}
