/*
 * Wraps an EnSeason fixed at construction. SeasonName is its display text passed through
 * GetDisplay and GetTranslate on each read.
 */
using PacketParser.Entities;

namespace PacketParser.BusinessLayer.Models
{
    public class SeasonForDisplay
    {
        public EnSeason Season { get; private set; }

        public string SeasonName { get { return Utilities.GetTranslate(Utilities.GetDisplay(Season)); } }

        public SeasonForDisplay(EnSeason _season)
        {
            this.Season = _season;
        }
    }
}
