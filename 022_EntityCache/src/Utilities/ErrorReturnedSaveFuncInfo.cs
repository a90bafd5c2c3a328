using PacketParser.BusinessLayer;

namespace EntityCache.Utilities
{
    /// <summary>
    /// A result that carries one error from its start: the message, under the given key.
    /// </summary>
    public class ErrorReturnedSaveFuncInfo : ReturnedSaveFuncInfo
    {
        public ErrorReturnedSaveFuncInfo(string message, string key)
        {
            AddError(message, key ?? "");
        }
    }
}
