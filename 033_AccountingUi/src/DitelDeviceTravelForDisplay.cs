/*
 * Wraps a device travel value so a UI can read its display text, which GetDisplay recomputes on
 * every read.
 */
using PacketParser;
using PacketParser.Entities;

public class DitelDeviceTravelForDisplay
{
    public EnDeviceTravel DeviceTravel { get; set; }
    public string DeviceTravelForDisplay => DeviceTravel.GetDisplay();

    public DitelDeviceTravelForDisplay(EnDeviceTravel deviceTravel)
    {
        DeviceTravel = deviceTravel;
    }
}
