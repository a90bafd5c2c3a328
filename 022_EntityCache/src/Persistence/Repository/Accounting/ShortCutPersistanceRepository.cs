/*
 * Shortcut repository over the generic persistence base and its SQLite connection. GetAsync takes
 * a form name, a name and a transaction name. The overload that also takes a CancellationToken
 * forwards those three values and drops the token, so both forms give the same result.
 */
using System.Threading;
using EntityCache.Business.Accounting;
using EntityCache.Core.Repository.Accounting;
using EntityCache.Entities.Accounting;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Threading.Tasks;
using PacketParser;
using SQLite;

namespace EntityCache.Persistence.Repository.Accounting
{
    public class ShortCutPersistanceRepository : PersistenceRepository<ShortCutBusiness, ShortCut>, IShortCutRepository
    {
        public override bool HasStatus { get => throw new NotImplementedException(); }

        public override bool HasModified { get => throw new NotImplementedException(); }

        /// <summary>
        /// Passes the connection and context to the base constructor and sets nothing else.
        /// </summary>
        public ShortCutPersistanceRepository(SQLiteAsyncConnection asyncConnection, WebContextHolder context)
            : base(asyncConnection, context)
        {
        }

        public override IItemAsyncMapper<ShortCut, ShortCutBusiness> MapFromDatabase => throw new NotImplementedException();

        public override IItemAsyncMapper<ShortCutBusiness, ShortCut> MapToDatabase => throw new NotImplementedException();

        public Task<ShortCutBusiness> GetAsync(string formName, string name, string tranName)
        {
            throw new NotImplementedException();
        }
        // The repository contract takes a CancellationToken; these forms hand each call to the
        // method of the same name that takes only the transaction name.
        public Task<ShortCutBusiness> GetAsync(string formName, string name, CancellationToken token, string tranName = null) => GetAsync(formName, name, tranName);

    }
}
