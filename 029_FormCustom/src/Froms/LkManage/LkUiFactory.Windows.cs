namespace FormCustom.Froms.LkManage;

using JALLEDEX;
using JALLEDEX.Activation;
using PacketParser.Assistance;
using PacketParser.Entities;

/// <summary>The licence windows ILkUiFactory names that the factory's first part does not make.</summary>
public partial class LkUiFactory
{
    public ILkUiFactory NewFrmActivation(string contextGuid, Package package)
    {
        return new FRMActivation(contextGuid, package);
    }

    public ILkUiFactory NewFrmNotConnect(string contextGuid, string ip, short Port, string errorText)
    {
        return new FRMNotConnect(contextGuid, ip, Port, errorText);
    }
}
