/*
 * Lists the hotel room categories as a short-backed enum, each member tagged with a PersianName
 * display label. No values are given, so members number from 0 in declaration order.
 */
using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities
{
    public enum EnRoomType : short
    {
        [PersianName("سینگل رویال")] SingleRoyal,
        [PersianName("دبل رویال")] DoubleRoyal,
        [PersianName("توئین رویال")] TweeneRoyal,
        [PersianName("تریپل (D) رویال")] TripleRoyal_D,
        [PersianName(" تریپل (T) رویال")] TripleRoyal_T,
        [PersianName("کانکت رویال")] RoyalConnect,

        [PersianName("سینگل لوکس")] LuxurySingle,
        [PersianName("دبل لوکس")] DoubleLuxury,
        [PersianName("توئین لوکس")] TwinLuxury,
        [PersianName("تریپل لوکس D")] TriplLux_D,
        [PersianName("سوئیت لوکس")] LuxurySuite,
        [PersianName("کانکت لوکس")] LuxuryConnection,

        /// <summary>
        /// DuplexSuite and TripleLux_T follow the luxury group and take 12 and 13; inserting
        /// members anywhere renumbers those after it.
        /// </summary>
        [PersianName("سوییت دوبلکس")] DuplexSuite,
        [PersianName("تریپل لوکس T")] TripleLux_T,

        /// <summary>
        /// None is last, so it is 14.
        /// </summary>
        [PersianName("همه اتاق ها")] None
    }

}
