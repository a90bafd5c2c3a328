/*
 * One POS device entry giving a connection type and its device count; the computed display name
 * and IsChecked are left out of the JSON.
 */
using Newtonsoft.Json;
using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities.Department
{
    public class PspModel
    {
        public EnumConnectionType ConnectionType { get; set; }
        [PersianName("نام دستگاه پوز")]
        [JsonIgnore]
        public string ConnectionTypeForDisplay => Utilities.GetDisplay(ConnectionType);

        [PersianName("تعداد دستگاه پوز")]
        public int Count { get; set; }
        [JsonIgnore]
        public bool IsChecked { get; set; }
    }
}
