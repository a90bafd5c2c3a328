/*
 * Wraps an EnRestApiAttendanceType from the constructor. RestApiAttendanceForDisplay returns its
 * Utilities.GetDisplay text, untranslated and recomputed on every read.
 */
using PacketParser.Entities;

namespace PacketParser.BusinessLayer.Models.Department
{
    public class RestApiAttendanceTypeForDisplay
    {
        public EnRestApiAttendanceType RestApiAttendanceType { get; set; }
        public string RestApiAttendanceForDisplay => Utilities.GetDisplay(RestApiAttendanceType);

        public RestApiAttendanceTypeForDisplay(EnRestApiAttendanceType restApiAttendanceType)
        {
            RestApiAttendanceType = restApiAttendanceType;
        }
    }
}
