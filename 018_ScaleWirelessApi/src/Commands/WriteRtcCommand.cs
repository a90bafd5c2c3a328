/*
 * Sets the scale's real-time clock with I99, sending the given time as Persian-calendar fields
 * inside a computer-mode session, with a 1000 ms timeout.
 */
using Serilog;
using PacketParser.Scale;
using System;
using System.Globalization;
using System.Threading;
using ScaleWirelessApi.Commands.Core;

namespace ScaleWirelessApi.Commands
{
    public class WriteRtcCommand : ComputerModeCommand
    {
        public WriteRtcCommand(int scaleNumber, DateTime date, IScalePacketParser parser, SemaphoreSlim connectionLock, ILogger logger, bool bypassComputerMode = false)
            : base(scaleNumber, parser, connectionLock, 1000, bypassComputerMode, logger)
        {
            // The DateTime's own fields are used with no time-zone conversion, and seconds are
            // dropped.
            CommandBody = string.Format("S{0},I99,A0,D{1},", scaleNumber, FormatDate(date));
            ResponseBody = string.Format("S{0},I99,D0,", scaleNumber);
        }

        private string FormatDate(DateTime date)
        {
            var persianCalendar = new PersianCalendar();
            // Only the last two year digits are kept, so a year of 1405 becomes "05".
            var year = (persianCalendar.GetYear(date) % 100).ToString("D2");
            var month = persianCalendar.GetMonth(date).ToString("D2");
            var day = persianCalendar.GetDayOfMonth(date).ToString("D2");
            var hour = persianCalendar.GetHour(date).ToString("D2");
            var minute = persianCalendar.GetMinute(date).ToString("D2");
            // The result has the form yy/MM/dd_HH:mm; D2 pads each field, so month 7 becomes "07".
            return year + "/" + month + "/" + day + "_" + hour + ":" + minute;
        }
    }
}
