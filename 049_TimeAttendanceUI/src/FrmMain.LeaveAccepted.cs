using System.Threading.Tasks;
using EntityCache.Business.Attendance;
using PacketParser;
using PacketParser.Entities;
using TimeAttendanceDAL.Utility;

namespace TimeAttendanceUI
{
    public partial class FrmMain
    {
        /// <summary>
        /// A leave request accepted through the web service (the cache's PersonLeave repository saved it): the main
        /// window tells the user, as it tells of the other events it listens to.
        /// </summary>
        private Task PersonLeave_OnLeaveAcceptedAsync(object sender, AttPersonLeaveBusiness leave)
        {
            Utility.MessageBoxShowByNotif(true, NotificationEnum.Information,
                $"[درخواست مرخصی تایید شد] {Calendar.MiladiToCalture(leave.DateFrom)}", "مرخصی");
            return Task.CompletedTask;
        }
    }
}
