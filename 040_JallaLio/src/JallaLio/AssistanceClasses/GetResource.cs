/*
 * Exposes four string resources as static properties, each read from Properties.Resources on every
 * access.
 */
namespace JallaLio.AssistanceClasses
{
    public class GetResource
    {
      

        public static string GetGlobalResource  {get => Properties.Resources.Global_sp; }
        public static string GetAccountingResource => Properties.Resources.Acc_sp;
        public static string GetAdvertiseResource => Properties.Resources.Advertise_sp;
        public static string GetAttendanceResource => Properties.Resources.Attendance_sp;
    
    }
}
