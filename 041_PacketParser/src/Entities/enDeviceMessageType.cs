using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities
{
    /// <summary>
    /// AddOrUpdate = 0 is the default message type.
    /// </summary>
    public enum EnDeviceMessageType : short
    {
        [PersianName("AddOeUpdate")] AddOrUpdate,
        [PersianName("Delete")] Delete,
        // Members EntityCache callers name.
        EmptyBufferRequest = 2,
        RemoveContext = 3,
        UserInfo = 4,
        WriteContext = 5,
        // A device command read back with its queue row (JallaLio's attendance repository).
        Cmd = 6,

    }
}
