using System.Threading.Tasks;

namespace TimeAttendanceDAL
{
    public static class MainFormOwner
    {
        /// <summary>
        /// Shared completion signal for the main form; callers set and await it.
        /// </summary>
        public static TaskCompletionSource<bool> TaskCompletion { get; set; }
    }
}
