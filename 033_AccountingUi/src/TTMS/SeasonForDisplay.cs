/*
 * Pairs an EnSeason value with a display name that Utilities.GetDisplay computes on every read.
 */
using PacketParser;
using PacketParser.Entities;

namespace AccountingUi.TTMS
{
    public class SeasonForDisplay
    {
        /// <summary>
        /// Assigned only in the constructor; the private setter blocks changes from outside the
        /// class.
        /// </summary>
        public EnSeason Season { get; private set; }
        public string SeasonName => Utilities.GetDisplay(Season);
        public SeasonForDisplay(EnSeason _season)
        {
            Season = _season;
        }
    }
}
