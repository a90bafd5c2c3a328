/*
 * A grid row for one person-to-device hardware code, mostly forwarding device and person details
 * from the wrapped view. HardwareCodeCusView must be set before any forwarded property is read, or
 * those getters throw NullReferenceException.
 */
using System;
using System.Drawing;
using DevComponents.DotNetBar.Controls;
using Serilog;
using TimeAttendanceDAL.Properties;

namespace TimeAttendanceDAL.Dal.Device
{
    public class Person_Hardwarecodes
    {
        public HardwareCodeCUSView HardwareCodeCusView { get; set; }

        public int DeviceId => HardwareCodeCusView.DeviceId;

        public Guid DeviceGuid => HardwareCodeCusView.DeviceGuid;
        public int PersonId => HardwareCodeCusView.PersonId;
        public Guid PersonGuid => HardwareCodeCusView.PersonGuid;
        public string DeviceName => HardwareCodeCusView.DeviceName;
        /// <summary>
        /// Stored on the row itself rather than read from HardwareCodeCusView.
        /// </summary>
        public string HardWareCode { get; set; }
        public string PersonFullName => HardwareCodeCusView.FullName;
        public int RowNumber { get; set; } = 1;

        public string NameInDevice { get; set; }
        /// <summary>
        /// Both status images start as the question-mark resource until something assigns another
        /// image.
        /// </summary>
        public Image InsertInTableImage { get; set; } = Resources.question_mark;
        public Image InsertInDevice { get; set; } = Resources.question_mark;

        public bool IsSelected { get; set; }
    }
}
