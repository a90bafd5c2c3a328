/*
 * Replaces NaN and both infinities with 0 and returns finite values unchanged, so callers always
 * get an ordinary number.
 */
using System;
using PacketParser.Entities;

namespace PacketParser;

public class DoubleFix {
    public static double FixDouble(double value) {
        try
        {
            if (double.IsInfinity(value) || double.IsInfinity(value) || double.IsNaN(value) || double.IsNaN(value) ||
                double.IsPositiveInfinity(value) || double.IsPositiveInfinity(value) ||
                double.IsNegativeInfinity(value) || double.IsNegativeInfinity(value))
            {
                // For example, 1.0/0.0 (positive infinity) and 0.0/0.0 (NaN) both come back as 0.
                return 0;
            }

            return value;
        }
        catch (Exception ex)
        {
            ex.StartLog();
            return 0;
        }
    }
}
