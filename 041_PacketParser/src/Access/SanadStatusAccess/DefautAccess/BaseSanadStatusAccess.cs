/*
 * An abstract base holds two integer status defaults; its protected constructor allows only
 * subclasses, and the sync subclass adds InsertFromClients.
 */
namespace PacketParser.Access.SanadStatusAccess.DefautAccess
{
    public abstract class BaseDefaultSanadStatusAccess
    {
        public int InsertFromAccounting { get; set; }
        public int StatusAfterEdit { get; set; }

        protected BaseDefaultSanadStatusAccess()
        {
        }
    }

    public class BaseSyncDefaultSanadStatusAccess : BaseDefaultSanadStatusAccess
    {
        public int InsertFromClients { get; set; }
    }
}
