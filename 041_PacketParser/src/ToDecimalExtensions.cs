using System;

namespace PacketParser
{
    /// <summary>
    /// Converts a number, a numeric text or a grid cell's value to decimal; null and DBNull give 0.
    /// </summary>
    public static class ToDecimalExtensions
    {
        public static decimal ToDecimal(this object value) =>
            value == null || value is DBNull ? 0 : Convert.ToDecimal(value);
    }
}
