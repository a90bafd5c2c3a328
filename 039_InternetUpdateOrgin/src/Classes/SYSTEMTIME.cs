using System.Runtime.InteropServices;

namespace Internet_UpdateOrgin.Classes
{
    /// <summary>The system time as kernel32's SetSystemTime takes it (UTC).</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct SYSTEMTIME
    {
        public short wYear;
        public short wMonth;
        public short wDayOfWeek;
        public short wDay;
        public short wHour;
        public short wMinute;
        public short wSecond;
        public short wMilliseconds;
    }
}
