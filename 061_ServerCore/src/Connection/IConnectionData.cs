namespace Server.Core.Connection
{
    /// <summary>
    /// A client connection as the server holds it (ClsConnectionData); IClsConnectionData holds what the
    /// data-access classes read.
    /// </summary>
    public interface IConnectionData
    {
    }
}
