/*
 * Reads a comma-separated device export row by its column positions, and the row's Persian date
 * and time become the punch's Gregorian DateTimeLogM.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TimeAttendanceDevices;
using Xunit;

namespace TimeAttendanceDAL.Tests
{
    /// <summary>A device's text export: each row read by its column positions into a punch.</summary>
    public class PunchTextTests
    {
        [Fact]
        public void ARowWithAPersianDateGivesThePunch()
        {
            // The person, IO mode and device number are read from the row through the given
            // positions.
            var row = new CLSLOG("1001,1405/09/24,08:05,1", ",", 0, -1, 2, 3, 4, 1);
            var punch = RecordAllDevice.GetAllFromClslog("ctx", new List<CLSLOG> { row }).Single();

            Assert.Equal(1001, punch.PersonNo);
            Assert.Equal(4, punch.DeviceNo);
            Assert.Equal(1, punch.IoMode);
            Assert.Equal(new DateTime(2026, 12, 15, 8, 5, 0), punch.DateTimeLogM);
        }
    }
}
