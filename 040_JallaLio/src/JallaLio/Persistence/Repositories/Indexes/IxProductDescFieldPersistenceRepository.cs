/*
 * Binds the generic index repository to IxProductDescField rows. It gives the table name and a
 * mapper that copies EntityGuid and WordId from IndexEntityBusiness items into IxProductDescField
 * entities. Saving uses the inherited SaveListAsync, which picks its table by entity type. Unlike
 * its sibling repositories, its mapper is an internal class at namespace level rather than a
 * nested one.
 */
using JallaLio.Entities;
using JallaLio.Entities.Indexes;
using JallaLio.Model;
using EntityCache.Business;
using EntityCache.Core.Repository.Indexes;
using EntityCache.Enums;
using Microsoft.EntityFrameworkCore;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Indexes
{
    /// <summary>
    /// Index repository for IxProductDescField; the inherited SaveListAsync targets
    /// Acc_IxProductDescField for this type.
    /// </summary>
    public class IxProductDescFieldPersistenceRepository : IxPersistenceRepository<IxProductDescField>, IIxProductDescFieldRepository
    {
        #region IDispose

        /// <summary>
        /// Kept apart from the base class's private flag, so each Dispose level guards its own
        /// body.
        /// </summary>
        private bool _isDisposed;
        #endregion

        #region Fields

        #endregion Fields
        #region Ctors
        public IxProductDescFieldPersistenceRepository(ContextHolder dbContext) : base(dbContext)
        {
        }
        #endregion Ctors

        #region Properties

        protected override string TableName => "Acc_IxProductDescField";
        /// <summary>
        /// Resolves to the namespace-level internal mapper below, because the base class's nested
        /// mapper is private; Dispose sets it to null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();
        /// <summary>
        /// Returns null once Dispose has cleared Mapper.
        /// </summary>
        protected override IItemAsyncMapper<IndexEntityBusiness, IxProductDescField> MapperToDatabase => Mapper;
        #endregion Properties

        /// <summary>
        /// Clears Mapper, then disposes the base; a second call returns at once, and exceptions are
        /// logged rather than thrown.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (_isDisposed)
                    return;
                _isDisposed = true;
                Mapper = null;
                base.Dispose();
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }
    }

    /// <summary>
    /// Declared at namespace level, so it is the type named mapper in this namespace for any class
    /// without a nested mapper of its own.
    /// </summary>
    internal class mapper : IItemAsyncMapper<IndexEntityBusiness, IxProductDescField>
    {
        public Task<IxProductDescField> MapAsync(string contextGuid, IndexEntityBusiness source, IxProductDescField destination = null, string tranName = "", CancellationToken token = default)
        {
            using var monitor = new JaegerMonitor("MapAsync");
            try
            {
                // A null source returns a completed task holding null.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                // An existing destination is filled in place, otherwise a new entity is created;
                // only EntityGuid and WordId are copied.
                if (destination == null)
                    destination = new IxProductDescField();

                destination.EntityGuid = source.EntityGuid;
                destination.WordId = source.WordId;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
            return Task.FromResult(destination);
        }

        /// <summary>
        /// Passes the sequence to MapperUtilities.MapListAsync with this mapper and a threadCount
        /// of 20.
        /// </summary>
        public Task<List<IxProductDescField>> MapListAsync(string contextGuid, IEnumerable<IndexEntityBusiness> source,
            List<IxProductDescField> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid,
                            this, destination, tranName: tranName, threadCount: 20);
        }
    }
}
