/*
 * Wraps an EnDeviceTravel value and exposes its GetDisplay text, computed again whenever
 * ForDisplay is read.
 */
using PacketParser;
using PacketParser.Entities;

public class TravelVehicleForDisplay
{
    public EnDeviceTravel TravelVehicle { get; set; }
    public string ForDisplay => TravelVehicle.GetDisplay();
    public TravelVehicleForDisplay(EnDeviceTravel deviceTravel)
    {
        TravelVehicle = deviceTravel;
    }
}
