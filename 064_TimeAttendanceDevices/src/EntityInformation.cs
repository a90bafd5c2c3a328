using System.Runtime.CompilerServices;

namespace TimeAttendanceDevices
{
    /// <summary>The calling source file and line, as the device classes put them in their step results and logs.</summary>
    public static class EntityInformation
    {
        public static string ThisFilePath([CallerFilePath] string path = "") => path;

        public static int CurrentLine([CallerLineNumber] int line = 0) => line;
    }

    /// <summary>The names the device classes give their steps in results and logs.</summary>
    public static class Constants
    {
        public const string GetNewAttendanceRecordAsync = nameof(GetNewAttendanceRecordAsync);
        public const string GetProductCodeAsync = nameof(GetProductCodeAsync);
    }
}
