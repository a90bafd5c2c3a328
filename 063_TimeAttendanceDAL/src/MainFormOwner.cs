using System.Threading.Tasks;

namespace TimeAttendanceDAL
{
    public static class MainFormOwner
    {
        /// <summary>
        /// Shared completion signal for the main form; callers set and await it.
        /// </summary>
        public static TaskCompletionSource<bool> TaskCompletion { get; set; }
        /// <summary>
        /// The main window, once it has opened: the licence windows open over it.
        /// </summary>
        public static PacketParser.Assistance.ILkUiFactory owner { get; set; }
    }
}
