/*
 * Concrete repository with no behaviour of its own; it only hands the context holder to its base
 * class.
 */
using JallaLio.Model;
using PacketParser.BusinessLayer.Models;


namespace JallaLio.Persistence.Repositories.Accounting
{
    internal class ViewCheckMPersistenceRepository: ViewCheckMBasePersistenceRepository
    {
        public ViewCheckMPersistenceRepository(ContextHolder db) : base(db)
        {

        }
    }

}
