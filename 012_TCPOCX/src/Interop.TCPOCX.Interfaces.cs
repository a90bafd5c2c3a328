namespace TCPOCX
{
    /// <summary>
    /// The OCX's event (source) interface, whose id the event provider looks up: the sink helper takes each
    /// ReceiveSalePacket call on it.
    /// </summary>
    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.Guid("B564F3F3-70AE-40F3-8AA6-1B27617E4A5E")]
    [System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    public interface __TCPOCX3
    {
        void ReceiveSalePacket(byte a, string b, string c, short d, short e, double f, double g, string h, short i);
    }

    /// <summary>The handler of a sale packet, given the event's nine arguments in order.</summary>
    public delegate void __TCPOCX3_ReceiveSalePacketEventHandler(byte a, string b, string c, short d, short e, double f, double g, string h, short i);

    /// <summary>The .NET side of the OCX's event interface (its provider is __TCPOCX3_EventProvider).</summary>
    public interface __TCPOCX3_Event
    {
    }

    /// <summary>The OCX's default (dispatch) interface; TCPOCX3Class carries its members with their DispIds.</summary>
    public interface _TCPOCX3
    {
    }

    /// <summary>The coclass interface: the default interface with the events.</summary>
    public interface TCPOCX3 : _TCPOCX3, __TCPOCX3_Event
    {
    }
}
