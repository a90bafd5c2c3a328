// ReSharper disable once CheckNamespace

namespace PacketParser.Entities
{
    /// <summary>
    /// Implicit values are Design = 0, Preview = 1 and Print = 2.
    /// </summary>
    public enum EnPrintMode : short
    {
        Design,
        Preview,
        Print,
    }
}
