using System.Threading;
using System.Threading.Tasks;
using EntityCache;
using PacketParser.BusinessLayer;
using PacketParser.Entities;

namespace AccountingUi.SanadUi
{
    /// <summary>
    /// A named unit of work of the voucher cache: its context, the system it runs for and its
    /// transaction name (CrudName). changeState tells whether the unit changes a voucher's state.
    /// </summary>
    public class sanadCrudPrm
    {
        public string ContextGuid { get; }
        public EnSystem System { get; }
        public bool changeState { get; set; }
        public string CrudName { get; set; } = "";

        public sanadCrudPrm(string contextGuid, EnSystem system)
        {
            ContextGuid = contextGuid;
            System = system;
        }
    }

    /// <summary>Ends the transaction of a unit of work: commits or rolls back the cache transaction of its name.</summary>
    public static class Crud
    {
        public static Task<ReturnedSaveFuncInfo> SaveChangesTransaction(sanadCrudPrm prm, CancellationToken token = default)
            => token.IsCancellationRequested
                ? Task.FromResult(new ReturnedSaveFuncInfo().AddErrorTokenIsCancelled())
                : ClsCache.TransactionDestiny(prm.ContextGuid, prm.CrudName, false);

        public static Task<ReturnedSaveFuncInfo> RollBackTransaction(sanadCrudPrm prm, CancellationToken token = default)
            => ClsCache.TransactionDestiny(prm.ContextGuid, prm.CrudName, true);
    }
}
