/*
 * Formats a byte count as a whole number of the largest fitting binary unit, from B up to TB.
 */
namespace PacketParser
{
    public static class DiskUnit
    {
        public static string ToUnit(this long value)
        {
            if (value < 1024)
            {
                return $"{value} B";
            }
            if (value < 1048576)
            {
                return $"{value/1024} KB";
            }
            if (value < 1073741824)
            {
                return $"{value/1048576} MB";
            }
            if (value < 1099511627776)
            {
                return $"{value/1073741824} GB";
            }
            if (value < 1125899906842624)
            {
                return $"{value/1099511627776} TB";
            }
            // Integer division truncates, so 5000 gives "4 KB"; a count of 1024 TB or more comes
            // back as a bare number with no unit.
            return value.ToString();
        }
    }
}
