/*
 * Binds the TolidFormula repository contract to the shared SQLite persistence base, with no
 * storage logic for this entity. The flags, both mappers and GetAllByProductAsync raise
 * NotImplementedException when used.
 */
using System.Threading;
using EntityCache.Business.Accounting.Tolid;
using EntityCache.Core.Repository.Accounting.Tolid;
using EntityCache.Entities;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using static PacketParser.Entities.WebErrorLog;
using PacketParser.Mapping;
using SQLite;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace EntityCache.Persistence.Repository.Accounting
{
    internal class TolidFormulaPersistenceRepository : PersistenceRepository<TolidFormulaBusiness, TolidFormula>, ITolidFormulaRepository
    {
        /// <summary>
        /// Only passes the connection and context to the base.
        /// </summary>
        public TolidFormulaPersistenceRepository(SQLiteAsyncConnection asyncConnection, WebContextHolder context) : base(asyncConnection, context)
        {
        }

        public override bool HasStatus =>throw new NotImplementedException();

        public override bool HasModified => throw new NotImplementedException();

        public override IItemAsyncMapper<TolidFormula, TolidFormulaBusiness> MapFromDatabase => throw new NotImplementedException();

        public override IItemAsyncMapper<TolidFormulaBusiness, TolidFormula> MapToDatabase => throw new NotImplementedException();


        /// <summary>
        /// Both this overload and the token overload below end here, so every call raises
        /// NotImplementedException for any product guid, and the token plays no part.
        /// </summary>
        public Task<List<TolidFormulaBusiness>> GetAllByProductAsync(Guid prdGuid, string tranName)
        {
            throw new NotImplementedException();
        }
        // The repository contract takes a CancellationToken; these forms hand each call to the
        // method of the same name that takes only the transaction name.
        public Task<List<TolidFormulaBusiness>> GetAllByProductAsync(Guid prdGuid, CancellationToken token, string tranName = null) => GetAllByProductAsync(prdGuid, tranName);

    }
}
