using System;

namespace PacketParser.Entities
{
    /// <summary>
    /// Solar (Persian) date text of a DateTime, as Calendar.MiladiToShamsi writes it.
    /// </summary>
    public static class PersianDateExtensions
    {
        public static string ToPersianDate(this DateTime dateM) => Calendar.MiladiToShamsi(dateM);
    }
}
