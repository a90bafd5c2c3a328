/*
 * Wraps an EnSiteWordPressType from the constructor. SiteWordPressForDisplay returns its
 * Utilities.GetDisplay text, untranslated and recomputed on each read.
 */
using PacketParser.Entities;

namespace PacketParser.BusinessLayer.Models.Department
{
    public class SiteWordPressTypeForDisplay
    {
        public EnSiteWordPressType SiteWordPressType { get; set; }
        public string SiteWordPressForDisplay => Utilities.GetDisplay(SiteWordPressType);

        public SiteWordPressTypeForDisplay(EnSiteWordPressType siteWordPressType)
        {
            SiteWordPressType = siteWordPressType;
        }
    }
}
