/*
 * Wraps a reason travel value so a UI can read its display text, which GetDisplay recomputes on
 * every read.
 */
using PacketParser;
using PacketParser.Entities;

public class DitelReasonTravelForDisplay
{
    public EnReasonTravel ReasonTravel { get; set; }
    public string ReasonTravelForDisplay => ReasonTravel.GetDisplay();

    public DitelReasonTravelForDisplay(EnReasonTravel reasonTravel)
    {
        ReasonTravel = reasonTravel;
    }
}
