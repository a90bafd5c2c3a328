/*
 * Supplies the generic IxPersistenceRepository base with the table name "Acc_IxProductNameField"
 * and a mapper, through the TableName and MapperToDatabase overrides. The nested mapper builds an
 * IxProductNameField from an IndexEntityBusiness by copying its EntityGuid and WordId, and hands
 * list mapping to MapperUtilities using itself as the per-item mapper. Dispose tears down only
 * once and drops the mapper before disposing the base.
 */
using JallaLio.Entities.Indexes;
using EntityCache.Business;
using EntityCache.Core.Repository.Indexes;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Indexes
{ 
    public class IxProductNameFieldPersistenceRepository : IxPersistenceRepository<IxProductNameField>,
                                                                        IIxProductNameFieldRepository
    {
        #region Variables

        /// <summary>
        /// Set on the first Dispose call, before teardown, so later calls return at once and a
        /// failed teardown is not retried.
        /// </summary>
        private bool _isDisposed = false;

        #endregion

        #region Properties

        protected override string TableName
        {
            get
            {
                return "Acc_IxProductNameField";
            }
        }

        /// <summary>
        /// One mapper instance serves every call through MapperToDatabase; Dispose sets it to null,
        /// so that property then returns null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();

        protected override IItemAsyncMapper<IndexEntityBusiness, IxProductNameField> MapperToDatabase
        {
            get
            {
                return Mapper;
            }
        }

        #endregion

        #region Constructors

        public IxProductNameFieldPersistenceRepository(ContextHolder dbContext) : base(dbContext)
        {
        }

        #endregion

        /// <summary>
        /// Exceptions from teardown, including from base.Dispose, are logged and not rethrown.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (_isDisposed == true)
                    return;

                _isDisposed = true;

                Mapper = null;

                base.Dispose();
            }
            catch (Exception ex7)
            {
                WebErrorLog.Instance.StartLog(ex7);
            }
        }

        #region Mapper class
        private class mapper : IItemAsyncMapper<IndexEntityBusiness, IxProductNameField>
        {
            /// <summary>
            /// Work is done synchronously and an already completed task is returned; as the method
            /// is not async, exceptions reach the caller on the call itself, not through the task.
            /// </summary>
            public Task<IxProductNameField> MapAsync(string contextGuid, IndexEntityBusiness source, IxProductNameField destination = default(IxProductNameField), string tranName = "", System.Threading.CancellationToken token = default)
            {
                using (new JaegerMonitor())
                {
                    try
                    {
                        // A null source yields a null result even when a destination was passed
                        // in.
                        if (source == null)
                        {
                            destination = null;
                            return Task.FromResult(destination);
                        }

                        // A passed destination is filled in place; only these two properties are
                        // overwritten and any others keep their values.
                        if (destination == null)
                            destination = new IxProductNameField();

                        destination.EntityGuid = source.EntityGuid;
                        destination.WordId = source.WordId;
                    }
                    catch (OperationCanceledException)
                    {
                        throw;
                    }
                    catch (Exception ex)
                    {
                        // A user cancel or closed connection, detected by message text, becomes an
                        // OperationCanceledException and is not logged; other errors are logged
                        // and rethrown unchanged.
                        if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                            throw new OperationCanceledException();

                        WebErrorLog.Instance.StartLog(ex);
                        throw;
                    }

                    return Task.FromResult(destination);
                }
            }

            public Task<List<IxProductNameField>> MapListAsync(string contextGuid, IEnumerable<IndexEntityBusiness> source, List<IxProductNameField> destination = default(List<IxProductNameField>), string tranName = "", System.Threading.CancellationToken token = default)
            {
                var parallelThreadNumber = (short)20;
                // Delegates the whole list to MapperUtilities with this mapper for each item; 20
                // is passed as its thread-count argument.
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, parallelThreadNumber);
            }
        }
        #endregion
    }
}
