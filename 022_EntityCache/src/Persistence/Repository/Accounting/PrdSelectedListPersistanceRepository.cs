/*
 * Repository for the selected-product list over the generic persistence base and its SQLite
 * connection. Its query takes a title, a description and a transaction name. The overload with a
 * CancellationToken forwards the same title, description and transaction name and drops the token.
 */
using System.Threading;
using EntityCache.Business.Accounting;
using EntityCache.Core.Repository.Accounting;
using EntityCache.Entities.Accounting;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PacketParser;
using SQLite;

namespace EntityCache.Persistence.Repository.Accounting
{
    public class PrdSelectedListPersistanceRepository : PersistenceRepository<PrdSelectedBusiness, PrdSelected>, IPrdSelectedListRepository
    {

        public int DbCount { get; set; }

        /// <summary>
        /// Both flags are fixed at true for every instance of this repository.
        /// </summary>
        public override bool HasStatus { get => true; }
        public override bool HasModified { get => true; }

        /// <summary>
        /// Passes the connection and context to the base constructor; DbCount starts at zero.
        /// </summary>
        public PrdSelectedListPersistanceRepository(SQLiteAsyncConnection asyncConnection, WebContextHolder context)
            : base(asyncConnection, context)
        {
           
        }
        public override IItemAsyncMapper<PrdSelected, PrdSelectedBusiness> MapFromDatabase => throw new NotImplementedException();

        public override IItemAsyncMapper<PrdSelectedBusiness, PrdSelected> MapToDatabase => throw new NotImplementedException();

        public Task<IEnumerable<PrdSelectedBusiness>> GetAllAsync(string title, string description, string tranName)
        {
            throw new NotImplementedException();
        }
        // The repository contract takes a CancellationToken; these forms hand each call to the
        // method of the same name that takes only the transaction name.
        public Task<IEnumerable<PrdSelectedBusiness>> GetAllAsync(string title, string description, CancellationToken token, string tranName = null) => GetAllAsync(title, description, tranName);

    }
}
