using PacketParser.Entities;

namespace TimeAttendanceDAL.Dal.User
{
    public partial class UserPermission
    {
        /// <summary>
        /// The licence tiers the device window (049 FrmDevice) names: at or below Inventory, the entry tier, a device
        /// is reached by USB only.
        /// </summary>
        public static class AccessLevelEnum
        {
            public const Level_Hozor Inventory = Level_Hozor.Level1;
        }
    }
}
