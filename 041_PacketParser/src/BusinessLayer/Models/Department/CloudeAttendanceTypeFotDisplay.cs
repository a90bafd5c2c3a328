/*
 * Wraps an EnCloudeAttendanceType from the constructor. CloudeAttendanceForDisplay returns its
 * Utilities.GetDisplay text, untranslated and computed afresh on every read.
 */
using PacketParser.Entities;

namespace PacketParser.BusinessLayer.Models.Department
{
    public class CloudeAttendanceTypeFotDisplay
    {
        public EnCloudeAttendanceType CloudeAttendanceType { get; set; }
        public string CloudeAttendanceForDisplay => Utilities.GetDisplay(CloudeAttendanceType);

        public CloudeAttendanceTypeFotDisplay(EnCloudeAttendanceType cloudeAttendanceType)
        {
            CloudeAttendanceType = cloudeAttendanceType;
        }
    }
}
