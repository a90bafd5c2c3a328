/*
 * Concrete repository with no behaviour of its own; it only hands the context holder to its base
 * class.
 */
using JallaLio.Model;
using PacketParser.BusinessLayer.Models;


namespace JallaLio.Persistence.Repositories.Accounting
{
    internal class ViewCheckShPersistenceRepository : ViewCheckShBasePersistenceRepository
    {
        public ViewCheckShPersistenceRepository(ContextHolder db) : base(db)
        {

        }
    }

}
