using System.Threading.Tasks;

namespace EntityCache.Core.Repository
{
    /// <summary>
    /// A buffer of pending documents (vouchers of orders, transactions waiting to be sent) whose
    /// totals are recalculated after a save.
    /// </summary>
    public interface IBufCalculatorRepository
    {
        Task CalculateBufAsync();
    }
}
