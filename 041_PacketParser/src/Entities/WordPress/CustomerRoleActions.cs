/*
 * Lists customer-role actions with fixed numeric values, each tagged with a Persian display name.
 */
using static PacketParser.PersianNameAttribute;
using System.Text.Json.Serialization;

namespace PacketParser.Entities.WordPress
{
    public enum CustomerRoleActions
    {
        [PersianNameAttribute.PersianName("نامشخص")]
        Unknown = 0,
        [PersianNameAttribute.PersianName("درخواست ذخیره")]
        SaveRequest = 1,
        [PersianNameAttribute.PersianName("پاسخ به درخواست ذخیره")]
        SaveResponse = 2,
        /// <summary>
        /// Values 3 and 4 are skipped, so the numbers are not consecutive and cannot be derived
        /// from member order.
        /// </summary>
        [PersianNameAttribute.PersianName("درخواست خواندن")]
        ReadRequest = 5,
        [PersianNameAttribute.PersianName("سینک")]
        ReadResponse = 6,
        [PersianNameAttribute.PersianName("ریست")]
        Reset = 7
    }
}
