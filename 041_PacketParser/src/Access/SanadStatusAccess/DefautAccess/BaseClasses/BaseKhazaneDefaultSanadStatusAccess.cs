/*
 * Extends the sync status defaults with one more integer, StatusFromSmsParser, for subclasses.
 */
namespace PacketParser.Access.SanadStatusAccess.DefautAccess.BaseClasses
{
    public class BaseKhazaneDefaultSanadStatusAccess : BaseSyncDefaultSanadStatusAccess
    {
        public int StatusFromSmsParser { get; set; }
    }
}
