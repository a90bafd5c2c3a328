/*
 * Generic holder that keeps the repository passed to it for an entity type that has a Guid and a
 * context.
 */
using EntityCache.Core;
using PacketParser.Entities.Interfaces;

namespace EntityCache.Business
{
    public class RepoHelper<T, U> where T : class, IHasGuid, IHasContext where U : IRepository<T>
    {
        IRepository<T> repo;
        T item;
        public RepoHelper(U repo, T item)
        {
            this.repo = repo;
        }
    }
}
