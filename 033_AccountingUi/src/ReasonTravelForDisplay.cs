/*
 * Wraps an EnReasonTravel value and exposes its GetDisplay text, computed again on every read.
 */
using PacketParser;
using PacketParser.Entities;

public class ReasonTravelForDisplay
{
    public EnReasonTravel ReasonTravel { get; set; }
    public string ForDisplay => ReasonTravel.GetDisplay();
    public ReasonTravelForDisplay(EnReasonTravel reasonTravel)
    {
        ReasonTravel = reasonTravel;
    }
}
