/*
 * Holds one attendance log entry as plain integers: machine and enroll numbers, verify mode, and a
 * timestamp split into year through second. The constructor fills every property except
 * vMaxLogCnt, and DateM rebuilds a DateTime from the six time parts on each read, so later changes
 * to those parts show up.
 */
using System;

namespace TimeAttendanceDevices.DALNENOREbio
{
    public class RecordEbio
    {
        #region Variables
        /// <summary>
        /// The constructor never sets this, so it stays 30000 unless assigned afterwards.
        /// </summary>
        public int vMaxLogCnt { get; set; } = 30000;
        public int vTMachineNumber { get; set; } = 0;
        public int vSEnrollNumber { get; set; } = 0;
        public int vSMachineNumber { get; set; } = 0;
        public int vVerifyMode { get; set; } = 0;


        public int vYear { get; set; } = 1900;
        public int vMonth { get; set; } = 1;
        public int vDay { get; set; } = 1;
        public int vHour { get; set; } = 0;
        public int vMinute { get; set; } = 0;
        public int vSecond { get; set; } = 0;

        public DateTime DateM
        {
            get
            {
                // Throws ArgumentOutOfRangeException when the parts form no real date, such as
                // vMonth 4 with vDay 31; the defaults give 1900-01-01 00:00:00.
                return new DateTime(vYear, vMonth, vDay, vHour, vMinute, vSecond);
            }
        }
        #endregion

        #region Constructor
        public RecordEbio(int vTMachineNumber, int vSEnrollNumber, int vSMachineNumber, int vVerifyMode, int vYear, int vMonth, int vDay, int vHour, int vMinute, int vSecond)
        {
            this.vTMachineNumber = vTMachineNumber;
            this.vSEnrollNumber = vSEnrollNumber;
            this.vSMachineNumber = vSMachineNumber;
            this.vVerifyMode = vVerifyMode;
            this.vYear = vYear;
            this.vMonth = vMonth;
            this.vDay = vDay;
            this.vHour = vHour;
            this.vMinute = vMinute;
            this.vSecond = vSecond;
        }
        #endregion
    }
}
